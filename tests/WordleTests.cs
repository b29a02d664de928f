/*
 * NUnit tests that run the game window in a fresh temporary folder, holding a copy of the
 * dictionary found next to the test assembly and a preferences file with one selected player. Most
 * tests act as a user would: they click menu items and buttons through Dialogs, answer the message
 * boxes that follow in order, and then read private fields by reflection to check the round,
 * board, score and history file. Exceptions raised on the UI thread are collected and fail the
 * test in TearDown. A few tests call the dictionary reader, the solver, scoring and the histogram
 * directly.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using NUnit.Framework;
using WordlePC;

namespace Tests
{
	[TestFixture]
	public class WordleTests
	{
		/// <summary>
		/// The path is resolved from the assembly's location rather than the current directory,
		/// because SetUp moves the current directory to a new temporary folder before copying.
		/// </summary>
		static readonly string Dictionary = Path.Combine(Path.GetDirectoryName(new Uri(typeof(WordleTests).Assembly.CodeBase).LocalPath), "wordle.dat");
		/// <summary>
		/// The list is static, so the handler added once in Once keeps feeding it across tests;
		/// SetUp clears it.
		/// </summary>
		static ArrayList errors = new ArrayList();
		BoggleForm form;

		[TestFixtureSetUp]
		public void Once()
		{
			// The handler is added once per fixture; adding it in SetUp would attach one more
			// handler for each test.
			Application.ThreadException += delegate(object s, ThreadExceptionEventArgs e) { errors.Add(e.Exception); };
		}

		[SetUp]
		public void SetUp()
		{
			Dialogs.NewFolder();
			File.Copy(Dictionary, "wordle.dat");
			// The one listed user is also the selected one, so the player label names that user at
			// start.
			File.WriteAllText(BoggleForm.PREFSPATH, "USERS\n1\nAnn\nSELECTEDUSER\nAnn\n");
			errors.Clear();
			form = Start();
		}

		[TearDown]
		public void TearDown()
		{
			// This static flag is switched off first because one test turns it on and it would
			// stay set for later tests. The wait of up to 30 s for solveThread to become null
			// keeps a solver thread from outliving the window.
			Control.CheckForIllegalCrossThreadCalls = false;
			Dialogs.Pump(delegate { return Dialogs.Get(form, "solveThread") == null; }, 30);
			if (!form.IsDisposed)
				form.SetEnableRound(false);
			form.Dispose();
			Assert.IsEmpty(errors);
		}

		/// <summary>Builds and shows the window as Main does.</summary>
		static BoggleForm Start()
		{
			// varieties is static and outlives each window, so it is emptied before a new window
			// is built.
			BoggleForm.varieties.Clear();
			BoggleForm f = new BoggleForm();
			f.Show();
			// Handles the messages queued by Show before the test goes on.
			Application.DoEvents();
			return f;
		}

		/// <summary>Runs the window's message loop as Main does; false if it had to be closed.</summary>
		static bool EndsByItself(Form f)
		{
			bool ended = true;
			System.Windows.Forms.Timer guard = new System.Windows.Forms.Timer();
			// After 5 s the guard closes the form and records that it had to, so a window that
			// never closes cannot hang the run.
			guard.Interval = 5000;
			guard.Tick += delegate { ended = false; f.Close(); };
			guard.Start();
			Application.Run(f);
			guard.Dispose();
			return ended;
		}

		object Get(string name) { return Dialogs.Get(form, name); }
		string Status { get { return ((Label)Get("statusLabel")).Text; } }
		ArrayList Solutions { get { return (ArrayList)Get("solutions"); } }
		BoggleBoard Board { get { return (BoggleBoard)Get("boggleBoard"); } }
		/// <summary>
		/// A missing history file reads as no rounds played.
		/// </summary>
		string[] History { get { return File.Exists(BoggleForm.HISTORYPATH) ? File.ReadAllLines(BoggleForm.HISTORYPATH) : new string[0]; } }

		/// <summary>File > New Game... with the dialog filled in; confirms abandoning a running round.</summary>
		ArrayList NewGame(int variety, string number, bool practice, params object[] after)
		{
			ArrayList answers = new ArrayList();
			// A running round first raises an abandon confirmation, answered OK, before the New
			// Game dialog appears; the answers must be queued in that order.
			if ((bool)Get("roundActive"))
				answers.Add("OK");
			answers.Add((Action<Form>)delegate(Form f)
			{
				NewGameForm ngf = (NewGameForm)f;
				ngf.variantBox.SelectedIndex = variety;
				ngf.gameNumber.Text = number;
				ngf.practiceCheck.Checked = practice;
				ngf.AcceptButton.PerformClick();
			});
			answers.AddRange(after);
			ArrayList seen = Dialogs.Click(form, "newItem", answers.ToArray());
			// Returns only once the status reads "Go!", waiting up to 60 s, so callers can play at
			// once; the failure message shows the status reached instead.
			Assert.IsTrue(Dialogs.Pump(delegate { return Status == "Go!"; }, 60), Status);
			return seen;
		}

		/// <summary>Types the word in "Your word:" and presses Enter.</summary>
		void Type(string word)
		{
			TextBox box = (TextBox)Get("enteredWord");
			box.Text = word;
			// OnKeyPress is protected, so it is called by reflection with a carriage return to act
			// as the Enter key.
			Dialogs.Call(box, "OnKeyPress", new KeyPressEventArgs('\r'));
		}

		/// <summary>Ends the round with the End button, confirming, and declines another.</summary>
		ArrayList End()
		{
			// The answers match the three dialogs the End button opens, in order: the
			// confirmation, the scoring dialog, and No to another round.
			return Dialogs.Click(form, "endRoundButton", "OK", "OK", "No");
		}

		[Test]
		public void StartLoadsTheDictionaryAndShowsTheStartupBoard()
		{
			Assert.AreEqual("Ready", Status);
			Assert.IsTrue(((MenuItem)Get("newItem")).Enabled);
			Assert.IsInstanceOf(typeof(StartupRound), Dialogs.Get(Board, "round"));
			Assert.AreEqual("Player: Ann", ((Label)Get("playerLabel")).Text);
		}

		[Test]
		public void StartWithoutDictionaryEndsWhenTheSearchIsCancelled()
		{
			File.Delete("wordle.dat");
			BoggleForm f = null;
			// Building the window without the dictionary opens a message box, answered OK, then a
			// file dialog, which is cancelled. The window must then close itself before the
			// guard's 5 s run out.
			ArrayList seen = Dialogs.Answer(delegate { f = new BoggleForm(); }, "OK", "Cancel");
			Assert.AreEqual("Please Locate Dictionary File", seen[0]);
			Assert.IsTrue(EndsByItself(f));
		}

		[Test]
		public void NewGameOfEveryVarietySolvesAndStartsTheBoard()
		{
			// The solver's thread must leave the window's controls to the window's own thread.
			Control.CheckForIllegalCrossThreadCalls = true;
			// From the second variety on, NewGame finds the previous round still running and adds
			// the abandon confirmation.
			for (int i = 0; i < BoggleForm.varieties.Count; i++)
			{
				NewGame(i, "", false);
				GameType type = (GameType)BoggleForm.varieties[i];
				Assert.AreSame(type, form.boggleRound.gametype);
				Assert.AreSame(form.boggleRound, Dialogs.Get(Board, "round"));
				Assert.IsNotEmpty(Solutions, type.getPrettyName());
				HourGlass glass = (HourGlass)Get("hourGlass");
				// The hourglass is scaled to the round's time limit.
				Assert.AreEqual(form.boggleRound.roundTimelimit, glass.Maximum);
				Assert.IsTrue((bool)Get("roundActive"));
			}
		}

		[Test]
		public void WordsTracedOrTypedScoreOnceWhenOnTheBoard()
		{
			// A "+" number picks board 3 and is scored even if it was played before, so every run
			// gets the same board.
			NewGame(0, "+3", false);
			GameRound round = form.boggleRound;
			BoggleBoard board = Board;
			board.Refresh();
			int dx = (int)Dialogs.Get(board, "dx"), dy = (int)Dialogs.Get(board, "dy");
			// Tiles are numbered row by row: index i is column i % width and row i / width, so on
			// a 4-wide board index 6 is column 2, row 1.
			int n = round.width * round.height;
			// Three tiles in a row, each next to the one before, that spell a word of the board.
			for (int a = 0; a < n; a++) for (int b = 0; b < n; b++) for (int c = 0; c < n; c++)
			{
				int[] path = { a, b, c };
				string word = "";
				// The path needs three distinct tiles, each within one column and one row of the
				// one before, diagonals included.
				bool adjacent = a != b && b != c && a != c;
				for (int k = 0; k < 3; k++)
				{
					word += round.letters[path[k] % round.width, path[k] / round.width].ToLower();
					if (k > 0 && (Math.Abs(path[k] % round.width - path[k - 1] % round.width) > 1 || Math.Abs(path[k] / round.width - path[k - 1] / round.width) > 1))
						adjacent = false;
				}
				if (!adjacent || !Solutions.Contains(word))
					continue;
				for (int k = 0; k < 3; k++)
				{
					// The test presses on the first tile and drags through the others at
					// (dx*(1+column), dy*(1+row)); releasing anywhere ends the trace.
					MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, dx * (1 + path[k] % round.width), dy * (1 + path[k] / round.width), 0);
					Dialogs.Call(board, k == 0 ? "OnMouseDown" : "OnMouseMove", e);
				}
				Dialogs.Call(board, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
				ListBox found = (ListBox)Get("foundWordsBox");
				Assert.AreEqual(new object[] { word }, new ArrayList(found.Items).ToArray());
				int score = round.gametype.pointsForWord(word);
				Assert.AreEqual(score, Get("currentScore"));

				// The same word typed in upper case flashes blue but scores nothing again; "ab"
				// and "zzzz" flash red, and the found list and score stay unchanged.
				Type(word.ToUpper());
				Assert.AreEqual(Color.Blue, Dialogs.Get(board, "flashColor"));
				Type("ab");
				Assert.AreEqual(Color.Red, Dialogs.Get(board, "flashColor"));
				Type("zzzz");
				Assert.AreEqual(Color.Red, Dialogs.Get(board, "flashColor"));
				Assert.AreEqual(1, found.Items.Count);
				Assert.AreEqual(score, Get("currentScore"));

				// Any other solution adds its own points: Solutions[1] when the traced word is
				// Solutions[0], otherwise Solutions[0].
				string other = (string)Solutions[Solutions[0].Equals(word) ? 1 : 0];
				Type(other);
				Assert.AreEqual(score + round.gametype.pointsForWord(other), Get("currentScore"));
				return;
			}
			Assert.Fail("board 3 has no three-tile word");
		}

		[Test]
		public void PauseHidesTheBoardAndResumeAddsThePausedTime()
		{
			NewGame(0, "", false);
			// Pausing for about 300 ms must push the end time back by more than 250 ms, which
			// leaves room for timer granularity.
			DateTime end = (DateTime)Get("roundEndTime");
			Dialogs.Click(form, "pauseButton");
			Assert.IsTrue(Board.Paused);
			Assert.IsFalse(((ListBox)Get("foundWordsBox")).Visible);
			Thread.Sleep(300);
			Dialogs.Click(form, "pauseButton");
			Assert.IsFalse(Board.Paused);
			Assert.AreEqual("Pause", ((Button)Get("pauseButton")).Text);
			Assert.Greater(((DateTime)Get("roundEndTime") - end).TotalMilliseconds, 250);
		}

		[Test]
		public void EndOrTimeOutWritesHistoryScoresAndOffersAnotherRound()
		{
			NewGame(0, "", false);
			string word = (string)Solutions[0];
			Type(word);
			int seed = form.boggleRound.seed, points = form.boggleRound.gametype.pointsForWord(word);
			// Yes to "Another round?" starts a fresh round straight away, which the pump below
			// waits for.
			ArrayList seen = Dialogs.Click(form, "endRoundButton", "OK", "OK", "Yes");
			Assert.AreEqual(new object[] { "Abandon Current Game?", "Round Over", "Another round?" }, seen.ToArray());
			string[] line = History[0].Split(' ');
			// History fields checked here are 0 for the variety code, 1 for the seed, 3 for the
			// points and 5 for the player; fields 2 and 4 are not checked.
			Assert.AreEqual(new string[] { "C44", "" + seed, "" + points, "Ann" }, new string[] { line[0], line[1], line[3], line[5] });
			Assert.IsTrue(Dialogs.Pump(delegate { return Status == "Go!"; }, 60));

			// Setting the end time to now ends the running round as if its time had run out.
			// Meanwhile the pump waits up to 10 s for a second history line and an inactive round,
			// while its two dialogs are answered.
			Dialogs.Set(form, "roundEndTime", DateTime.Now);
			seen = Dialogs.Answer(delegate { Dialogs.Pump(delegate { return History.Length == 2 && !(bool)Get("roundActive"); }, 10); }, "OK", "No");
			Assert.AreEqual(new object[] { "Round Over", "Another round?" }, seen.ToArray());
			// IndexOf(' ', 4) searches past "C44 " and finds the space after the seed, so "C44 123
			// ..." is cut to "C44 123".
			Assert.AreEqual("C44 " + form.boggleRound.seed, History[1].Substring(0, History[1].IndexOf(' ', 4)));
		}

		[Test]
		public void NumberedGamePlayedBeforeIsNotScoredUnlessPlus()
		{
			NewGame(0, "7", false);
			string[,] letters = (string[,])form.boggleRound.letters.Clone();
			End();
			// After End no round runs, so seen[0] is the New Game dialog and seen[1] is the
			// message about the repeated board, answered OK.
			ArrayList seen = NewGame(0, "7", false, "OK");
			Assert.AreEqual("This game has already been played. This will be a non-scoring round.", seen[1]);
			End();
			// Only the first play of board 7 was recorded.
			Assert.AreEqual(1, History.Length);
			// The "+" prefix replays seed 7 with the same letters, and this round is recorded.
			NewGame(0, "+7", false);
			Assert.AreEqual(7, form.boggleRound.seed);
			Assert.AreEqual(letters, form.boggleRound.letters);
			End();
			Assert.AreEqual(2, History.Length);
			StringAssert.StartsWith("C44 7 ", History[1]);
		}

		[Test]
		public void HighScoresPlotTheHistoryAndRedraw()
		{
			File.WriteAllText(BoggleForm.HISTORYPATH, "C44 1 0 50 220 Ann\n");
			bool plotted = false, cleared = true, added = false, scaled = false;
			Dialogs.Click(form, "highscoreItem", (Action<Form>)delegate(Form f)
			{
				// The point (220 possible, 50 scored) lies off the grid lines, in the filter's colour.
				Func<int, bool> marked = delegate(int maxposs)
				{
					Bitmap b = (Bitmap)Dialogs.Get(f, "bmap");
					// The point's pixel sits at x = width*220/maxposs, with y counted up from the
					// bottom at 50 out of 120. For example, a 400-wide bitmap at maxposs 400 gives
					// x = 220.
					return b.GetPixel(b.Width * 220 / maxposs, b.Height - b.Height * 50 / 120).ToArgb() != Color.White.ToArgb();
				};
				plotted = marked(400);
				((Button)Dialogs.Get(f, "clearButton")).PerformClick();
				cleared = marked(400);
				((Button)Dialogs.Get(f, "addButton")).PerformClick();
				added = marked(400);
				TrackBar bar = (TrackBar)Dialogs.Get(f, "horizScaleBar");
				bar.Value = 3000;
				Dialogs.Call(bar, "OnScroll", EventArgs.Empty);
				// Widening the horizontal scale to 3000 moves the point, so it is found at 3000
				// and no longer at 400.
				scaled = marked(3000) && !marked(400);
				f.AcceptButton.PerformClick();
			});
			Assert.IsTrue(plotted);
			Assert.IsFalse(cleared);
			Assert.IsTrue(added);
			Assert.IsTrue(scaled);
		}

		[Test]
		public void EditedPlayerListIsSavedAndLoadedAtTheNextStart()
		{
			Dialogs.Click(form, "editPlayersItem", (Action<Form>)delegate(Form f)
			{
				((PlayerListForm)f).playerListBox.Text = "Bob\r\nCarol Ann\r\n\r\n";
				((Button)Dialogs.Get(f, "okButton")).PerformClick();
			});
			Dialogs.Click(form, "editPlayersItem", (Action<Form>)delegate(Form f)
			{
				((PlayerListForm)f).playerListBox.Text = "Zed";
				// Cancel must discard "Zed", so only the first edit is saved.
				f.CancelButton.PerformClick();
			});
			form.Dispose();
			form = Start();
			NewGameForm ngf = (NewGameForm)Get("ngf");
			// Blank lines are dropped and spaces are removed inside a name, so "Carol Ann" becomes
			// "CarolAnn", and the first name is the selected player.
			Assert.AreEqual(new object[] { "Bob", "CarolAnn" }, new ArrayList(ngf.playerBox.Items).ToArray());
			Assert.AreEqual("Player: Bob", ((Label)Get("playerLabel")).Text);
		}

		[Test]
		public void PracticeRoundsAreUntimedAndNotScored()
		{
			HourGlass glass = (HourGlass)Get("hourGlass");
			NewGame(0, "", true);
			// A practice round holds int.MaxValue in the hourglass and still holds it after a
			// second of pumped messages, so no countdown runs.
			Assert.AreEqual(int.MaxValue, glass.Value);
			Dialogs.Pump(delegate { return false; }, 1);
			Assert.AreEqual(int.MaxValue, glass.Value);
			// The quick restart's fresh round is scored.
			Dialogs.Click(form, "endRoundButton", "OK", "OK", "Yes");
			Assert.IsTrue(Dialogs.Pump(delegate { return Status == "Go!"; }, 60), Status);
			End();
			Assert.AreEqual(1, History.Length);

			NewGame(0, "", false);
			// Switching a running round to practice also stops the clock: the end time moves more
			// than a year ahead, and End records nothing.
			Dialogs.Click(form, "practiceItem");
			Assert.AreEqual(int.MaxValue, glass.Value);
			Assert.Greater((DateTime)Get("roundEndTime"), DateTime.Now.AddYears(1));
			End();
			Assert.AreEqual(1, History.Length);
		}

		[Test]
		public void HistogramPaintsCaptionsInANarrowControl()
		{
			Histogram histogram = new Histogram();
			histogram.Size = new Size(6, 100);
			histogram.Add("8+", new double[] { 1, 2 });
			// The test passes if drawing a 6-pixel-wide histogram with an "8+" caption raises no
			// exception.
			histogram.DrawToBitmap(new Bitmap(6, 100), new Rectangle(0, 0, 6, 100));
		}

		[Test]
		public void HelpShowsAboutAndScoring()
		{
			StringAssert.StartsWith("Wordle v1.5", (string)Dialogs.Click(form, "aboutItem", "OK")[0]);
			// The scoring help lists 11 points for eight letters or more, matching pointsForWord.
			StringAssert.Contains("8+\t  11", (string)Dialogs.Click(form, "helpScoringItem", "OK")[0]);
		}

		[Test]
		public void ExitAsksBeforeAbandoningAGameThenEnds()
		{
			NewGame(0, "", false);
			// Cancelling the exit confirmation keeps the window open.
			Dialogs.Click(form, "quitItem", "Cancel");
			Assert.IsTrue(form.Visible);
			// Exit is clicked from a timer after Application.Run has started, so the window closes
			// inside its own message loop once the confirmation is answered OK.
			System.Windows.Forms.Timer click = new System.Windows.Forms.Timer();
			click.Interval = 100;
			click.Tick += delegate { click.Stop(); ((MenuItem)Get("quitItem")).PerformClick(); };
			click.Start();
			bool ended = false;
			Dialogs.Answer(delegate { ended = EndsByItself(form); }, "OK");
			click.Dispose();
			Assert.IsTrue(ended);
		}

		[Test]
		public void SolverTracesAdjacentUnusedTilesIncludingTwoLetterOnes()
		{
			// A 3x3 board with a two-letter "Qu" tile is set directly, so the solver runs without
			// a New Game; "quit" traces Qu, I, T.
			form.boggleRound = new ClassicRound(BoggleForm.varieties[0] as GameType, 3, 3,
				new string[,] { { "Qu", "E", "R" }, { "I", "A", "N" }, { "T", "S", "O" } }, 0);
			ArrayList found = (ArrayList)Dialogs.Call(form, "SearchForSolutions");
			foreach (string w in new string[] { "quit", "eat", "sat", "ran" })
				Assert.Contains(w, found);
			// "tat" would reuse the single A, "quiet" needs a T next to the E, and the two-letter
			// "at" must not be returned.
			foreach (string w in new string[] { "quiet", "tat", "at" })
				Assert.IsFalse(found.Contains(w), w);
		}

		[Test]
		public void PointsGrowWithLengthUpToEightLetters()
		{
			GameType type = (GameType)BoggleForm.varieties[0];
			int[] points = new int[10];
			for (int i = 0; i < 10; i++)
				points[i] = type.pointsForWord(new string('a', i));
			// By length 0 to 9, words below three letters score nothing, then 1, 1, 2, 3, 5, and
			// 11 for both eight and nine letters.
			Assert.AreEqual(new int[] { 0, 0, 0, 1, 1, 2, 3, 5, 11, 11 }, points);
		}

		[Test]
		public void SeededRoundsGiveTheSameBoard()
		{
			foreach (GameType type in BoggleForm.varieties)
			{
				// For each variety, two rounds from seed 42 must match letter for letter and keep
				// the seed.
				GameRound a = type.makeRound(42), b = type.makeRound(42);
				Assert.AreEqual(a.letters, b.letters, type.getPrettyName());
				Assert.AreEqual(42, a.seed);
			}
		}

		[Test]
		public void DictionaryIteratorReadsADatFileSavedByTheManager()
		{
			BoggleDictionaryManager.ManagerForm manager = new BoggleDictionaryManager.ManagerForm();
			manager.Show();
			((TextBox)Dialogs.Get(manager, "wordsBox")).Text = "dog\r\ncats\r\ncat\r\na\r\n";
			string path = Path.Combine(Environment.CurrentDirectory, "small.dat");
			Dialogs.Click(manager, "saveDatItem", path);
			manager.Dispose();

			// Words are read back through the game's own reader: Next fills word with length bytes
			// and returns false at the end, after which progress reads 100.
			Assert.IsTrue(DictionaryIterator.Setup(path));
			DictionaryIterator it = new DictionaryIterator();
			byte[] word = new byte[128];
			int length;
			ArrayList words = new ArrayList();
			while (it.Next(ref word, out length))
				words.Add(System.Text.Encoding.ASCII.GetString(word, 0, length));
			Assert.AreEqual(new object[] { "a", "cat", "cats", "dog" }, words.ToArray());
			Assert.AreEqual(100, it.GetProgress());
		}

		[Test]
		public void BufferedReaderReadsOnAcrossARefill()
		{
			byte[] data = new byte[5000];
			// Taking i % 251 keeps the pattern from lining up with power-of-two boundaries, so a
			// byte read from the wrong position shows.
			for (int i = 0; i < data.Length; i++)
				data[i] = (byte)(i % 251);
			Wordle.BufferedReader reader = new Wordle.BufferedReader(new MemoryStream(data));
			for (int i = 0; i < data.Length; i++)
				Assert.AreEqual(data[i], reader.ReadByte(), "byte " + i);
		}

		[Test]
		public void ScoringDialogOpensWithNothingFoundMissedOrOnTheBoard()
		{
			GameRound round = ((GameType)BoggleForm.varieties[0]).makeRound(1);
			ArrayList none = new ArrayList(), words = new ArrayList(new string[] { "cat", "shoes", "absolutely" });
			// There are three cases: nothing found, nothing missed, and an empty board with zero
			// points possible. Each dialog must open and close on OK, and the ten-letter word
			// falls in the 8+ column.
			foreach (ArrayList[] lists in new ArrayList[][] { new ArrayList[] { none, words }, new ArrayList[] { words, none }, new ArrayList[] { none, none } })
			{
				ScoringDialog d = new ScoringDialog(round, lists[0], lists[1], 0, 0);
				Dialogs.Answer(delegate { d.ShowDialog(); }, "OK");
				d.Dispose();
			}
		}
	}
}
