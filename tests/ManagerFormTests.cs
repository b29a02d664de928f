/*
 * NUnit tests that drive the dictionary manager window through its menu items and buttons. File
 * dialogs are answered with paths in a fresh temporary folder per test, and each test checks the
 * word text box or the bytes written.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using BoggleDictionaryManager;
using NUnit.Framework;

namespace Tests
{
	[TestFixture]
	public class ManagerFormTests
	{
		ManagerForm form;
		string dir;

		[SetUp]
		public void SetUp()
		{
			dir = Dialogs.NewFolder();
			form = new ManagerForm();
			form.Show();
		}

		[TearDown]
		public void TearDown()
		{
			form.Dispose();
		}

		string Words
		{
			get { return ((TextBox)Dialogs.Get(form, "wordsBox")).Text; }
			set { ((TextBox)Dialogs.Get(form, "wordsBox")).Text = value; }
		}

		void Click(string item, params object[] answers)
		{
			Dialogs.Click(form, item, answers);
		}

		string Write(string name, byte[] bytes)
		{
			string path = Path.Combine(dir, name);
			File.WriteAllBytes(path, bytes);
			return path;
		}

		[Test]
		public void ImportTextKeepsLettersOfEachLine()
		{
			// Non-letters are dropped and the empty line is skipped, but case is kept: "do-g2"
			// becomes "dog" and "Cat" stays "Cat".
			string path = Write("in.txt", Encoding.ASCII.GetBytes("Cat\r\ndo-g2\n\nbird"));
			Click("importTextItem", path);
			Assert.AreEqual("Cat\r\ndog\r\nbird\r\n", Words);
		}

		[Test]
		public void OpenDatAppendsItsWords()
		{
			Words = "zebra\r\n";
			// Each word starts with a count of characters shared with the previous word, and its
			// last character is upper case. So 0 'A' gives "a", 0 "caT" gives "cat", and 3 'S'
			// keeps "cat" and adds "s"; the words are appended after "zebra".
			string path = Write("in.dat", new byte[] { 0, (byte)'A', 0, (byte)'c', (byte)'a', (byte)'T', 3, (byte)'S' });
			Click("importDatItem", path);
			Assert.AreEqual("zebra\r\na\r\ncat\r\ncats\r\n", Words);
			// A last word whose final character has no upper case ends at the end of the file.
			Words = "";
			Click("importDatItem", Write("digit.dat", new byte[] { 0, (byte)'A', 1, (byte)'b', (byte)'1' }));
			Assert.AreEqual("a\r\nab1\r\n", Words);
		}

		[Test]
		public void SortLowersSortsAndDropsDuplicatesAndEmptyLines()
		{
			Words = "b\r\nA\r\n\r\n b \r\na\r\nab";
			Click("fixupButton");
			Assert.AreEqual("a\r\nab\r\nb\r\n", Words);
		}

		[Test]
		public void SaveTextWritesTheSortedList()
		{
			Words = "b\r\na\r\n";
			string path = Path.Combine(dir, "out.txt");
			Click("saveTextItem", path);
			// The list is sorted, and the text ends with an extra "\n" after the last CRLF line.
			Assert.AreEqual("a\r\nb\r\n\n", File.ReadAllText(path));
		}

		[Test]
		public void SaveDatWritesSharedCountsAndReopensToTheSameList()
		{
			Words = "dog\r\ncats\r\nCat\r\na\r\ncat\r\n";
			string path = Path.Combine(dir, "out.dat");
			Click("saveDatItem", path);
			// "Cat" and "cat" collapse into one word once lowered, and "cats" shares three letters
			// with "cat", so only 3 'S' is written for it.
			Assert.AreEqual(new byte[] { 0, (byte)'A', 0, (byte)'c', (byte)'a', (byte)'T', 3, (byte)'S', 0, (byte)'d', (byte)'o', (byte)'G' },
				File.ReadAllBytes(path));
			string saved = Words;
			Click("clearButton");
			Assert.AreEqual("", Words);
			Click("importDatItem", path);
			Assert.AreEqual("a\r\ncat\r\ncats\r\ndog\r\n", saved);
			Assert.AreEqual(saved, Words);
		}

		[Test]
		public void QuitClosesTheWindow()
		{
			Click("quitItem");
			Assert.IsTrue(form.IsDisposed);
		}

		[Test]
		public void CancelledDialogsChangeNothing()
		{
			Words = "b\r\na\r\n";
			Click("importTextItem", "Cancel");
			Click("importDatItem", "Cancel");
			Click("saveTextItem", "Cancel");
			Click("saveDatItem", "Cancel");
			Assert.AreEqual("b\r\na\r\n", Words);
			// No cancelled dialog may leave a file in the temporary folder.
			Assert.AreEqual(0, Directory.GetFiles(dir).Length);
		}
	}
}
