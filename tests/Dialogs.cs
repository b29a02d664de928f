using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace Tests
{
	/// <summary>
	/// Answers the modal dialogs that a call opens, one answer each in order, as a user would:
	/// a string is a full path for a file dialog or the text of the button to press; an
	/// Action&lt;Form&gt; fills in the program's own dialog and presses its button.
	/// </summary>
	public static class Dialogs
	{
		public const BindingFlags Any = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static;

		/// <summary>Runs the call and returns the text of each dialog it opened.</summary>
		public static ArrayList Answer(MethodInvoker call, params object[] answers)
		{
			Queue queue = new Queue(answers);
			ArrayList before = new ArrayList(Application.OpenForms);
			ArrayList seen = new ArrayList();
			ArrayList answered = new ArrayList();
			Timer timer = new Timer();
			timer.Interval = 200;
			timer.Tick += delegate
			{
				foreach (Form f in new ArrayList(Application.OpenForms))
				{
					if (before.Contains(f) || answered.Contains(f) || !f.Visible)
						continue;
					answered.Add(f);
					FieldInfo text = f.GetType().GetField("msgbox_text", Any);
					seen.Add(text != null ? text.GetValue(f) : f.Text);
					if (queue.Count == 0)
					{
						f.Close();
						continue;
					}
					object answer = queue.Dequeue();
					ComboBox fileName = (ComboBox)Find(f, null);
					if (answer is Action<Form>)
						((Action<Form>)answer)(f);
					else if (fileName != null && Path.IsPathRooted((string)answer))
					{
						fileName.Text = (string)answer;
						((Button)f.AcceptButton).PerformClick();
					}
					else
						((Button)Find(f, (string)answer)).PerformClick();
				}
			};
			timer.Start();
			try
			{
				call();
			}
			finally
			{
				timer.Dispose();
			}
			NUnit.Framework.Assert.AreEqual(0, queue.Count, "dialogs left unanswered; saw: " + string.Join(" | ", (string[])seen.ToArray(typeof(string))));
			return seen;
		}

		/// <summary>Finds the button with the text given, or with null the editable file name box.</summary>
		static Control Find(Control parent, string buttonText)
		{
			foreach (Control c in parent.Controls)
			{
				if (buttonText != null && c is Button && c.Text.Replace("&", "") == buttonText)
					return c;
				if (buttonText == null && c is ComboBox && ((ComboBox)c).DropDownStyle == ComboBoxStyle.DropDown)
					return c;
				Control inner = Find(c, buttonText);
				if (inner != null)
					return inner;
			}
			return null;
		}

		/// <summary>Clicks the owner's menu item or button of that name and answers its dialogs.</summary>
		public static ArrayList Click(object owner, string item, params object[] answers)
		{
			object o = Get(owner, item);
			return Answer(delegate
			{
				if (o is MenuItem) ((MenuItem)o).PerformClick();
				else ((Button)o).PerformClick();
			}, answers);
		}

		/// <summary>Pumps messages until the condition holds or the time runs out.</summary>
		public static bool Pump(Func<bool> done, int seconds)
		{
			DateTime end = DateTime.Now.AddSeconds(seconds);
			while (!done() && DateTime.Now < end)
			{
				Application.DoEvents();
				System.Threading.Thread.Sleep(20);
			}
			return done();
		}

		public static object Get(object o, string name)
		{
			FieldInfo f = o.GetType().GetField(name, Any);
			return f != null ? f.GetValue(o) : o.GetType().GetProperty(name, Any).GetValue(o, null);
		}

		public static void Set(object o, string name, object value)
		{
			o.GetType().GetField(name, Any).SetValue(o, value);
		}

		public static object Call(object o, string name, params object[] args)
		{
			return o.GetType().GetMethod(name, Any).Invoke(o, args);
		}

		/// <summary>Gives each test a fresh temporary folder as the current directory.</summary>
		public static string NewFolder()
		{
			string dir = Path.Combine(Path.GetTempPath(), "t" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			Environment.CurrentDirectory = dir;
			return dir;
		}
	}
}
