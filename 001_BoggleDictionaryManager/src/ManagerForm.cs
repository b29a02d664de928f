/*
 * Loads a word list into a multiline text box from either a plain text file or a prefix-compressed
 * DAT file, and writes it back out in either format. The text box is the only store the handlers
 * share: importers fill it, FixUp lower-cases, sorts and removes duplicate and empty lines in
 * place, and both save handlers run FixUp before reading it back. The DAT writer depends on that
 * sorted order, since each entry stores only the characters it does not share with the word before
 * it. A progress bar is updated every few thousand bytes or words during long loops.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Text;

namespace BoggleDictionaryManager
{
	public class ManagerForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.MainMenu mainMenu;
		private System.Windows.Forms.MenuItem fileItem;
		private System.Windows.Forms.MenuItem menuItem6;
		private System.Windows.Forms.MenuItem menuItem7;
		private System.Windows.Forms.MenuItem importTextItem;
		private System.Windows.Forms.MenuItem importDatItem;
		private System.Windows.Forms.MenuItem saveDatItem;
		private System.Windows.Forms.MenuItem saveTextItem;
		private System.Windows.Forms.MenuItem quitItem;
		/// <summary>
		/// Holds the current word list as CR LF separated lines; every import, FixUp and save reads
		/// or replaces its Text.
		/// </summary>
		private System.Windows.Forms.TextBox wordsBox;
		private System.Windows.Forms.OpenFileDialog openFileDialog;
		private System.Windows.Forms.SaveFileDialog saveFileDialog;
		private System.Windows.Forms.Button fixupButton;
		private System.Windows.Forms.ProgressBar progressBar;
		private System.Windows.Forms.Button clearButton;
		private System.ComponentModel.Container components = null;

		public ManagerForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.mainMenu = new System.Windows.Forms.MainMenu();
			this.fileItem = new System.Windows.Forms.MenuItem();
			this.importTextItem = new System.Windows.Forms.MenuItem();
			this.importDatItem = new System.Windows.Forms.MenuItem();
			this.saveDatItem = new System.Windows.Forms.MenuItem();
			this.saveTextItem = new System.Windows.Forms.MenuItem();
			this.menuItem6 = new System.Windows.Forms.MenuItem();
			this.menuItem7 = new System.Windows.Forms.MenuItem();
			this.quitItem = new System.Windows.Forms.MenuItem();
			this.wordsBox = new System.Windows.Forms.TextBox();
			this.fixupButton = new System.Windows.Forms.Button();
			this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
			this.progressBar = new System.Windows.Forms.ProgressBar();
			this.clearButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 48);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(96, 16);
			this.label1.TabIndex = 2;
			this.label1.Text = "Loaded Words:";
			// 
			// mainMenu
			// 
			this.mainMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					 this.fileItem});
			// 
			// fileItem
			// 
			this.fileItem.Index = 0;
			this.fileItem.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.importTextItem,
																					  this.importDatItem,
																					  this.menuItem6,
																					  this.saveTextItem,
																					  this.saveDatItem,
																					  this.menuItem7,
																					  this.quitItem});
			this.fileItem.Text = "File";
			// 
			// importTextItem
			// 
			this.importTextItem.Index = 0;
			this.importTextItem.Text = "Import Text File...";
			this.importTextItem.Click += new System.EventHandler(this.importTextItem_Click);
			// 
			// importDatItem
			// 
			this.importDatItem.Index = 1;
			this.importDatItem.Text = "Open DAT File...";
			this.importDatItem.Click += new System.EventHandler(this.importDatItem_Click);
			// 
			// saveDatItem
			// 
			this.saveDatItem.Index = 4;
			this.saveDatItem.Text = "Save DAT File...";
			this.saveDatItem.Click += new System.EventHandler(this.saveDatItem_Click);
			// 
			// saveTextItem
			// 
			this.saveTextItem.Index = 3;
			this.saveTextItem.Text = "Save Text File...";
			this.saveTextItem.Click += new System.EventHandler(this.saveTextItem_Click);
			// 
			// menuItem6
			// 
			this.menuItem6.Index = 2;
			this.menuItem6.Text = "-";
			// 
			// menuItem7
			// 
			this.menuItem7.Index = 5;
			this.menuItem7.Text = "-";
			// 
			// quitItem
			// 
			this.quitItem.Index = 6;
			this.quitItem.Text = "Quit";
			this.quitItem.Click += new System.EventHandler(this.quitItem_Click);
			// 
			// wordsBox
			// 
			this.wordsBox.AcceptsReturn = true;
			this.wordsBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.wordsBox.Location = new System.Drawing.Point(8, 72);
			this.wordsBox.MaxLength = 1000000000;
			this.wordsBox.Multiline = true;
			this.wordsBox.Name = "wordsBox";
			this.wordsBox.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.wordsBox.Size = new System.Drawing.Size(392, 376);
			this.wordsBox.TabIndex = 3;
			this.wordsBox.Text = "";
			// 
			// fixupButton
			// 
			this.fixupButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.fixupButton.Location = new System.Drawing.Point(232, 40);
			this.fixupButton.Name = "fixupButton";
			this.fixupButton.Size = new System.Drawing.Size(168, 23);
			this.fixupButton.TabIndex = 4;
			this.fixupButton.Text = "Sort and Eliminate Duplicates";
			this.fixupButton.Click += new System.EventHandler(this.fixupButton_Click);
			// 
			// progressBar
			// 
			this.progressBar.Location = new System.Drawing.Point(8, 8);
			this.progressBar.Name = "progressBar";
			this.progressBar.Size = new System.Drawing.Size(392, 23);
			this.progressBar.TabIndex = 5;
			// 
			// clearButton
			// 
			this.clearButton.Location = new System.Drawing.Point(120, 40);
			this.clearButton.Name = "clearButton";
			this.clearButton.TabIndex = 6;
			this.clearButton.Text = "Clear Words";
			this.clearButton.Click += new System.EventHandler(this.clearButton_Click);
			// 
			// ManagerForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(408, 462);
			this.Controls.Add(this.clearButton);
			this.Controls.Add(this.progressBar);
			this.Controls.Add(this.fixupButton);
			this.Controls.Add(this.wordsBox);
			this.Controls.Add(this.label1);
			this.Menu = this.mainMenu;
			this.Name = "ManagerForm";
			this.Text = "Dictionary Manager";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main() 
		{
			Application.Run(new ManagerForm());
		}

		private void importTextItem_Click(object sender, System.EventArgs e)
		{
			openFileDialog.Filter = "Text Files | *.txt | All Files | *.*";
			
			DialogResult dr = openFileDialog.ShowDialog();

			if (dr != DialogResult.OK)
				return;

			// Bytes are read one at a time as characters, so only single-byte text is read as
			// intended.
			FileStream fis = new FileStream(openFileDialog.FileName, FileMode.Open, FileAccess.Read);
			BufferedStream bis = new BufferedStream(fis, 16*1024);
			StringBuilder word = new StringBuilder();
			StringBuilder words = new StringBuilder();

			progressBar.Maximum = (int)bis.Length;
			
			int b, dc = 0, count = 0;
			int length = (int)bis.Length;
			// Runs one step past the last byte so ReadByte returns -1, which flushes a final word
			// that has no line break after it.
			while (count <= length)
			{
				if (dc > 10000)
				{
					progressBar.Value = count;
					dc = 0;
				}
				else
					dc++;

				b = bis.ReadByte();
				count++;
				// A CR always ends a line, even with no letters collected, so blank lines can
				// appear; FixUp drops them later. LF and end of file end a word only if it has
				// letters, so in "cat\r\ndog" the CR emits "cat", the LF emits nothing and -1
				// emits "dog".
				if (b == 13 || ((b == 10 || b == -1) && word.Length > 0))
				{
					words.Append(word.ToString() + "\r\n");
					word.Remove(0, word.Length);
				}
				// Digits, spaces and punctuation are dropped, so "it's" becomes "its".
				if (Char.IsLetter((char)b))
					word.Append((char)b);
			}
			wordsBox.Text = words.ToString();

			bis.Close();
			fis.Close();
		}

		private void importDatItem_Click(object sender, System.EventArgs e)
		{
			openFileDialog.Filter = "Dat Files | *.dat | All Files | *.*";
			
			DialogResult dr = openFileDialog.ShowDialog();

			if (dr != DialogResult.OK)
				return;

			FileStream fis = new FileStream(openFileDialog.FileName, FileMode.Open, FileAccess.Read);
			BufferedStream bis = new BufferedStream(fis);
			try
			{
				String lastword = "";
				StringBuilder word = new StringBuilder(32);

				progressBar.Maximum = (int)bis.Length;

				int count = 0;
				int length = (int)bis.Length;
				StringBuilder words = new StringBuilder();
				int dc = 0;

				// Each entry is one count byte followed by the rest of the word. After "cat", the
				// bytes 3, 'S' give "cats", and then 0, 'd', 'o', 'G' give "dog".
				while (count < length)
				{
					dc++;
					if (dc > 10000)
					{
						dc = 0;
						progressBar.Value = count;
					}
					// Reverses the DAT layout: copy the shared prefix from the previous word, then
					// read letters until an upper-case one, which ends the word and is stored
					// lower-cased, or until the end of the file.
					int common = bis.ReadByte(); 
					count++;
					word.Append(lastword.Substring(0, common));
					char b;
					do
					{
						b = (char)bis.ReadByte();
						count++;
						word.Append(Char.ToLower(b));
					} while (!Char.IsUpper(b) && count < length);
					lastword = word.ToString();
					words.Append(lastword + "\r\n");
					word.Remove(0, word.Length);
				}

				// Appends to the words already loaded, whereas the text import replaces them.
				wordsBox.Text += words.ToString();
			}
			finally
			{
				bis.Close();
				fis.Close();
			}
		}

		private void fixupButton_Click(object sender, System.EventArgs e)
		{
			FixUp();
		}

		protected void FixUp()
		{
			// The bar goes to 5 of 10 while the lines are trimmed and sorted, then switches to a
			// scale of one step per word for the duplicate scan.
			progressBar.Value = 0;
			progressBar.Maximum = 10;
			String text = wordsBox.Text;
			String[] words = text.Split(new char[] {'\n'});

			for (int i = 0; i < words.Length; i++)
				words[i] = words[i].Trim().ToLower();

			progressBar.Value = 5;
			
			Array.Sort(words);

			progressBar.Maximum = words.Length;
			StringBuilder temp = new StringBuilder();
			for (int i = 0; i < words.Length; i++)
			{
				if ((i % 1000) == 0)
					progressBar.Value = i;
				// Because the array is sorted, duplicates sit next to each other.
				// "Dog\r\ncat\r\ndog\r\n" sorts to "", "cat", "dog", "dog" and is rebuilt as
				// "cat\r\ndog\r\n".
				if (i == 0 || words[i] != words[i-1])
				{
					// Don't add empty lines.
					if (words[i].Length > 0)
						temp.Append(words[i] + "\r\n");
				}
			}

			wordsBox.Text = temp.ToString();
		}

		private void saveTextItem_Click(object sender, System.EventArgs e)
		{
			saveFileDialog.Filter = "Text Files | *.txt | All Files | *.*";
			
			DialogResult dr = saveFileDialog.ShowDialog();

			if (dr != DialogResult.OK)
				return;

			// Reformat the words list.
			FixUp();

			string text = wordsBox.Text;
			// These lines are not trimmed, so each one keeps its '\r' and is written with a CR LF
			// ending.
			string[] words = text.Split(new char[] {'\n'});

			FileStream fos = new FileStream(saveFileDialog.FileName, FileMode.Create);
			BufferedStream bos = new BufferedStream(fos);
			progressBar.Maximum = words.Length;

			for (int i = 0; i < words.Length; i++)
			{
				if ((i%1000) == 0)
					progressBar.Value = i;
				// Encoding.ASCII writes '?' for any character outside ASCII.
				byte[] line = System.Text.Encoding.ASCII.GetBytes(words[i]);
				bos.Write(line, 0, line.Length);
				bos.WriteByte(10); // newline
			}

			bos.Close();
			fos.Close();
		}

		private void saveDatItem_Click(object sender, System.EventArgs e)
		{
			saveFileDialog.Filter = "Dat Files | *.dat | All Files | *.*";
			
			DialogResult dr = saveFileDialog.ShowDialog();

			if (dr != DialogResult.OK)
				return;

			// Reformat the words list.
			FixUp();

			FileStream fos = new FileStream(saveFileDialog.FileName, FileMode.Create);
			BufferedStream bos = new BufferedStream(fos);

			string text = wordsBox.Text;
			string[] words = text.Split(new char[] {'\n'});

			String lastWord = "";
			progressBar.Maximum = words.Length;

			for (int w = 0; w < words.Length; w++)
			{
				progressBar.Value = w;
				// Blank lines, including the one after the final CR LF, are skipped and do not
				// change lastWord.
				words[w] = words[w].Trim();
				if (words[w].Length == 0)
					continue;
				// Counts how many leading characters match the previous word. With the previous
				// word "cat" and the current word "cats", common is 3.
				int common = 0;
				while (common < lastWord.Length && common < words[w].Length 
						&& lastWord[common] == words[w][common])
					common++;

				// Write out the number of characters that common to the previous word.
				bos.WriteByte((byte)common);
				// Write out the rest, but mask out the last character
				byte[] line = System.Text.Encoding.ASCII.GetBytes(words[w].Substring(common, words[w].Length - common - 1));
				bos.Write(line, 0, line.Length);
				// Mask the last character
				bos.WriteByte((byte)Char.ToUpper(words[w][words[w].Length-1]));

				// Every entry is encoded against the word written just before it, so the reader
				// must decode the entries in the same order.
				lastWord = words[w];
			}

			bos.Close();
			fos.Close();
		}

		private void clearButton_Click(object sender, System.EventArgs e)
		{
			wordsBox.Text = "";
		}

		private void quitItem_Click(object sender, System.EventArgs e)
		{
			Close();
		}
	}
}
