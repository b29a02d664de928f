/*
 * Runs a timed word-grid game in a Windows Forms window: it builds a round, finds every dictionary
 * word the grid holds on a background thread, then checks the player's traced or typed words
 * against that list. Control goes from newItem_Click (or the quick restart in StopGame) to
 * StartNewGame, which starts FindSolutionsThreadProc; that thread runs SearchForSolutions and
 * hands back to the UI thread through Invoke to StartNewGamePartTwo, which starts the countdown.
 * The timer tick compares the clock with roundEndTime and calls StopGame at zero, which totals
 * found and missed points, appends a history line unless the round is practice, and shows the
 * scoring dialog. boggleRound, solutions, roundActive and solveThread are shared by all of these,
 * and a non-null solveThread blocks new games, ending a round and quitting. Each dictionary word
 * is filtered by length, then by the adjacent-pair bag from PrecomputeBoardData, then by a full
 * depth-first trace.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using System.Text;
using System.IO;

namespace WordlePC
{
	public partial class BoggleForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.MenuItem fileItem;
		private System.Windows.Forms.MenuItem menuItem4;
		private System.Windows.Forms.MenuItem quitItem;
		private System.Windows.Forms.ListBox foundWordsBox;
		private System.Windows.Forms.MainMenu mainMenu;
		private System.Windows.Forms.Button endRoundButton;
		private System.Windows.Forms.Timer hourGlassUpdateTimer;
		private System.Windows.Forms.Label statusLabel;
		private System.Windows.Forms.OpenFileDialog openFileDialog;

		/// <summary>
		/// The round being played or prepared; its letters grid, width, height, minimumlength,
		/// gametype and roundTimelimit drive the search, the word checks and the scoring.
		/// </summary>
		public GameRound boggleRound;
		/// <summary>
		/// Words found on boggleRound by SearchForSolutions; the solver thread replaces the whole
		/// list, and the word check and StopGame read it.
		/// </summary>
		protected ArrayList solutions;
		private System.Windows.Forms.MenuItem helpItem;
		private System.Windows.Forms.MenuItem aboutItem;
		private System.Windows.Forms.MenuItem helpScoringItem;
		private System.Windows.Forms.Label minWordLengthLabel;
		private System.Windows.Forms.Button pauseButton;
		protected DateTime findSolutionsStartTime;
		protected DateTime pausedTime;
		private System.Windows.Forms.MenuItem menuItem5;
		private System.Windows.Forms.MenuItem highscoreItem;
		private System.Windows.Forms.Label playerLabel;
		private System.Windows.Forms.MenuItem editPlayersItem;
		private System.Windows.Forms.MenuItem optionsItem;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox enteredWord;
		private System.Windows.Forms.MenuItem newItem;
		private WordlePC.BoggleBoard boggleBoard;
		private WordlePC.HourGlass hourGlass;
		private System.Windows.Forms.MenuItem practiceItem;

		/// <summary>
		/// Relative paths, so these files are opened against the process's current working
		/// directory.
		/// </summary>
		public const  string PREFSPATH = "wordle_prefs.txt";
		public const  string HISTORYPATH = "wordle_history.txt";
		/// <summary>
		/// Not const because the constructor replaces it with the file the user picks when Setup
		/// rejects the path.
		/// </summary>
		public static string DICTIONARYPATH = "wordle.dat";

		/// <summary>
		/// Filled by the constructor in the same order as ngf.variantBox; newItem_Click finds an
		/// entry by matching its pretty name to the box text.
		/// </summary>
		public static ArrayList varieties = new ArrayList();
		protected ArrayList dictionary = null;
		protected ArrayList dictionaryIndex = null;
		/// <summary>
		/// Set by FindSolutionsThreadProc once solutions has been assigned.
		/// </summary>
		protected AutoResetEvent findSolutionsThreadEvent = new AutoResetEvent(false);

		protected bool quitting = false;
		/// <summary>
		/// quitThread polls until this and solveThread are both null before exiting.
		/// </summary>
		protected Thread loadDictionaryThread = null;
		protected DateTime loadDictionaryStartTime = DateTime.Now;
		protected Thread solveThread = null;
		protected int currentScore = 0;
		/// <summary>
		/// Both stay -1 until a round has ended; they are handed to HighScoreDialog.
		/// </summary>
		protected int lastGameScore = -1;
		protected int lastGameMax = -1;
		protected string lastVariety="C44";

		/// <summary>
		/// Gate for word checks and timer ticks; it changes only through SetEnableRound.
		/// </summary>
		private bool roundActive = false;
		/// <summary>
		/// Absolute deadline of the round; resuming from pause pushes it later by the paused span.
		/// </summary>
		private DateTime roundEndTime = DateTime.Now;
		/// <summary>
		/// When true, StopGame writes no history line for the round.
		/// </summary>
		private bool practiceRound = false;

		/// <summary>
		/// One New Game dialog reused for the whole session; its player box is also the store that
		/// LoadPrefs, SavePrefs and the history line read.
		/// </summary>
		private NewGameForm ngf = new NewGameForm();

	
		public BoggleForm()
		{
			InitializeComponent();

			// Must follow InitializeComponent, because LoadPrefs writes playerLabel.
			LoadPrefs();
			solutions = new ArrayList();

			boggleBoard.WordTraced += new BoggleBoard.WordTracedEvent(boggleBoard_WordTraced);
			hourGlass.Maximum = 180;
			hourGlass.Value = 180;

			hourGlassUpdateTimer.Tick += new System.EventHandler(hourGlassUpdateTimer_Tick);
			hourGlassUpdateTimer.Enabled = false;
			SetEnableRound(false);
			// Stays disabled until a dictionary is accepted; BoggleForm_Load reads this flag to
			// tell whether setup was cancelled.
			newItem.Enabled = false;

			foundWordsBox.Items.Clear();
			varieties.Add(new ClassicXY(4, 4));
			varieties.Add(new ClassicXY(5, 5));
			varieties.Add(new WordleXY(4, 4));
			varieties.Add(new WordleXY(5, 5));
			varieties.Add(new WordsmithXY(4,4));
			varieties.Add(new WordsmithXY(5,5));

			foreach (GameType gt in varieties) {
				ngf.variantBox.Items.Add(gt.getPrettyName());
			}
			ngf.variantBox.SelectedIndex = 0;

			statusLabel.Text = "Loading Dictionary...";

			// Loops until Setup accepts a path, asking for a file after each failure.
			while (!DictionaryIterator.Setup(DICTIONARYPATH))
			{
				MessageBox.Show("Please Locate Dictionary File",
					"Error!", MessageBoxButtons.OK, MessageBoxIcon.Error,
					MessageBoxDefaultButton.Button1);
				openFileDialog.Filter = "Dat Files (*.dat)|*.dat|All Files (*.*)|*.*";
				DialogResult result = openFileDialog.ShowDialog();
				if(result != DialogResult.OK)
				{
					Application.Exit();
					// Returning here leaves newItem disabled, which BoggleForm_Load checks.
					return;
				}
				else
				{
					DICTIONARYPATH = openFileDialog.FileName;
					MessageBox.Show(DICTIONARYPATH);
				}
			}
			newItem.Enabled = true;
			statusLabel.Text = "Ready";
		}

		/// <summary>
		/// One switch for everything a running round needs: it also flips roundActive, so ticks and
		/// word checks stop when v is false.
		/// </summary>
		public void SetEnableRound(bool v) {
			roundActive = v;
			hourGlassUpdateTimer.Enabled = v;
			endRoundButton.Enabled = v;
			pauseButton.Enabled = v;
		}


		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(BoggleForm));
			this.mainMenu = new System.Windows.Forms.MainMenu();
			this.fileItem = new System.Windows.Forms.MenuItem();
			this.newItem = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.highscoreItem = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.quitItem = new System.Windows.Forms.MenuItem();
			this.optionsItem = new System.Windows.Forms.MenuItem();
			this.editPlayersItem = new System.Windows.Forms.MenuItem();
			this.helpItem = new System.Windows.Forms.MenuItem();
			this.aboutItem = new System.Windows.Forms.MenuItem();
			this.helpScoringItem = new System.Windows.Forms.MenuItem();
			this.foundWordsBox = new System.Windows.Forms.ListBox();
			this.endRoundButton = new System.Windows.Forms.Button();
			this.hourGlassUpdateTimer = new System.Windows.Forms.Timer(this.components);
			this.statusLabel = new System.Windows.Forms.Label();
			this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.minWordLengthLabel = new System.Windows.Forms.Label();
			this.pauseButton = new System.Windows.Forms.Button();
			this.playerLabel = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.enteredWord = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.boggleBoard = new WordlePC.BoggleBoard();
			this.hourGlass = new WordlePC.HourGlass();
			this.practiceItem = new System.Windows.Forms.MenuItem();
			this.SuspendLayout();
			// 
			// mainMenu
			// 
			this.mainMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.fileItem,
																					  this.optionsItem,
																					  this.helpItem});
			// 
			// fileItem
			// 
			this.fileItem.Index = 0;
			this.fileItem.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.newItem,
																					  this.menuItem4,
																					  this.highscoreItem,
																					  this.menuItem5,
																					  this.quitItem});
			this.fileItem.Text = "&File";
			// 
			// newItem
			// 
			this.newItem.Index = 0;
			this.newItem.Shortcut = System.Windows.Forms.Shortcut.CtrlN;
			this.newItem.Text = "&New Game...";
			this.newItem.Click += new System.EventHandler(this.newItem_Click);
			// 
			// menuItem4
			// 
			this.menuItem4.Index = 1;
			this.menuItem4.Text = "-";
			// 
			// highscoreItem
			// 
			this.highscoreItem.Index = 2;
			this.highscoreItem.Text = "High &Scores...";
			this.highscoreItem.Click += new System.EventHandler(this.highscoreItem_Click);
			// 
			// menuItem5
			// 
			this.menuItem5.Index = 3;
			this.menuItem5.Text = "-";
			// 
			// quitItem
			// 
			this.quitItem.Index = 4;
			this.quitItem.Text = "E&xit";
			this.quitItem.Click += new System.EventHandler(this.quitItem_Click);
			// 
			// optionsItem
			// 
			this.optionsItem.Index = 1;
			this.optionsItem.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						this.editPlayersItem,
																						this.practiceItem});
			this.optionsItem.Text = "&Options";
			// 
			// editPlayersItem
			// 
			this.editPlayersItem.Index = 0;
			this.editPlayersItem.Text = "&Edit Player List...";
			this.editPlayersItem.Click += new System.EventHandler(this.editPlayersItem_Click);
			// 
			// helpItem
			// 
			this.helpItem.Index = 2;
			this.helpItem.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.aboutItem,
																					  this.helpScoringItem});
			this.helpItem.Text = "&Help";
			// 
			// aboutItem
			// 
			this.aboutItem.Index = 0;
			this.aboutItem.Text = "About...";
			this.aboutItem.Click += new System.EventHandler(this.aboutItem_Click);
			// 
			// helpScoringItem
			// 
			this.helpScoringItem.Index = 1;
			this.helpScoringItem.Text = "Scoring...";
			this.helpScoringItem.Click += new System.EventHandler(this.helpScoringItem_Click);
			// 
			// foundWordsBox
			// 
			this.foundWordsBox.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.foundWordsBox.Font = new System.Drawing.Font("Courier New", 8F);
			this.foundWordsBox.ItemHeight = 14;
			this.foundWordsBox.Location = new System.Drawing.Point(364, 27);
			this.foundWordsBox.Name = "foundWordsBox";
			this.foundWordsBox.Size = new System.Drawing.Size(144, 270);
			this.foundWordsBox.TabIndex = 5;
			// 
			// endRoundButton
			// 
			this.endRoundButton.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.endRoundButton.Font = new System.Drawing.Font("Tahoma", 8F);
			this.endRoundButton.Location = new System.Drawing.Point(448, 336);
			this.endRoundButton.Name = "endRoundButton";
			this.endRoundButton.Size = new System.Drawing.Size(56, 20);
			this.endRoundButton.TabIndex = 4;
			this.endRoundButton.Text = "End";
			this.endRoundButton.Click += new System.EventHandler(this.endRoundButton_Click);
			// 
			// hourGlassUpdateTimer
			// 
			this.hourGlassUpdateTimer.Interval = 500;
			// 
			// statusLabel
			// 
			this.statusLabel.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.statusLabel.Location = new System.Drawing.Point(16, 336);
			this.statusLabel.Name = "statusLabel";
			this.statusLabel.Size = new System.Drawing.Size(336, 16);
			this.statusLabel.TabIndex = 3;
			this.statusLabel.Text = "Status";
			// 
			// minWordLengthLabel
			// 
			this.minWordLengthLabel.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.minWordLengthLabel.Font = new System.Drawing.Font("Tahoma", 8F);
			this.minWordLengthLabel.Location = new System.Drawing.Point(376, 304);
			this.minWordLengthLabel.Name = "minWordLengthLabel";
			this.minWordLengthLabel.Size = new System.Drawing.Size(128, 16);
			this.minWordLengthLabel.TabIndex = 2;
			this.minWordLengthLabel.Text = "Minimum length: 3";
			this.minWordLengthLabel.Click += new System.EventHandler(this.minWordLengthLabel_Click);
			// 
			// pauseButton
			// 
			this.pauseButton.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.pauseButton.Font = new System.Drawing.Font("Tahoma", 8F);
			this.pauseButton.Location = new System.Drawing.Point(376, 336);
			this.pauseButton.Name = "pauseButton";
			this.pauseButton.Size = new System.Drawing.Size(64, 20);
			this.pauseButton.TabIndex = 1;
			this.pauseButton.Text = "Pause";
			this.pauseButton.Click += new System.EventHandler(this.pauseButton_Click);
			// 
			// playerLabel
			// 
			this.playerLabel.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.playerLabel.Font = new System.Drawing.Font("Tahoma", 8F);
			this.playerLabel.Location = new System.Drawing.Point(376, 320);
			this.playerLabel.Name = "playerLabel";
			this.playerLabel.Size = new System.Drawing.Size(123, 16);
			this.playerLabel.TabIndex = 0;
			this.playerLabel.Text = "Player: Robin";
			this.playerLabel.ParentChanged += new System.EventHandler(this.playerLabel_ParentChanged);
			// 
			// label1
			// 
			this.label1.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.label1.Location = new System.Drawing.Point(368, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(144, 16);
			this.label1.TabIndex = 8;
			this.label1.Text = "Found words:";
			this.label1.Click += new System.EventHandler(this.label1_Click);
			// 
			// enteredWord
			// 
			this.enteredWord.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.enteredWord.Location = new System.Drawing.Point(88, 312);
			this.enteredWord.Multiline = true;
			this.enteredWord.Name = "enteredWord";
			this.enteredWord.Size = new System.Drawing.Size(264, 20);
			this.enteredWord.TabIndex = 9;
			this.enteredWord.Text = "";
			this.enteredWord.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.enteredWord_KeyPress);
			this.enteredWord.TextChanged += new System.EventHandler(this.enteredWord_TextChanged);
			// 
			// label2
			// 
			this.label2.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.label2.Location = new System.Drawing.Point(16, 312);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(72, 23);
			this.label2.TabIndex = 10;
			this.label2.Text = "Your word:";
			// 
			// boggleBoard
			// 
			this.boggleBoard.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.boggleBoard.Location = new System.Drawing.Point(16, 16);
			this.boggleBoard.Name = "boggleBoard";
			this.boggleBoard.Paused = false;
			this.boggleBoard.Size = new System.Drawing.Size(304, 280);
			this.boggleBoard.TabIndex = 11;
			// 
			// hourGlass
			// 
			this.hourGlass.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.hourGlass.Location = new System.Drawing.Point(331, 16);
			this.hourGlass.Maximum = 10;
			this.hourGlass.Name = "hourGlass";
			this.hourGlass.Size = new System.Drawing.Size(24, 280);
			this.hourGlass.TabIndex = 12;
			this.hourGlass.Value = 5;
			// 
			// practiceItem
			// 
			this.practiceItem.Index = 1;
			this.practiceItem.Text = "Set practice mode";
			this.practiceItem.Click += new System.EventHandler(this.practiceItem_Click);
			// 
			// BoggleForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(520, 361);
			this.Controls.Add(this.hourGlass);
			this.Controls.Add(this.boggleBoard);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.enteredWord);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.playerLabel);
			this.Controls.Add(this.pauseButton);
			this.Controls.Add(this.minWordLengthLabel);
			this.Controls.Add(this.statusLabel);
			this.Controls.Add(this.endRoundButton);
			this.Controls.Add(this.foundWordsBox);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Menu = this.mainMenu;
			this.MinimumSize = new System.Drawing.Size(400, 300);
			this.Name = "BoggleForm";
			this.Text = "Wordle";
			this.Load += new System.EventHandler(this.BoggleForm_Load);
			this.ResumeLayout(false);
		}
		#endregion

		[STAThread]
		static void Main() 
		{
			Application.Run(new BoggleForm());
		}
		
		private void quitItem_Click(object sender, System.EventArgs e)
		{
			// Quitting is refused while a puzzle is being built and needs confirmation during a
			// live round.
			if(!AbortCurrentGameIfAny())
			{
				return;
			}
			// Polling runs on its own thread so the UI thread stays free to finish the Invoke
			// calls the solver may be waiting on.
			Thread quittingThread = new Thread(new ThreadStart(quitThread));
			quittingThread.Start();
		}

		private void quitThread()
		{
			// Polls every 100 ms until both worker references are cleared, then exits.
			quitting = true;
			while(loadDictionaryThread != null)
			{
				Thread.Sleep(100);
			}
			while(solveThread != null)
			{
				Thread.Sleep(100);
			}
			Application.Exit();
		}

		/// <summary>
		/// Returns true for any valid word, new or already found, and false otherwise; the board
		/// flashes red for short or unknown words, blue for repeats and green for new ones. Both
		/// tracing and the text box feed this method.
		/// </summary>
		bool boggleBoard_WordTraced(string word) 
		{
			// Move on if we're not playing.

			word = word.ToLower();

			if(roundActive)
			{
				// A single letter is rejected without any flash.
				if(word.Length == 1)
				{
					return false;
				}

				// If word's not long enough, we shouldn't bother checking anything.
				if (word.Length < boggleRound.minimumlength) 
				{
					//Either "never mind" or a scramble.
					boggleBoard.Flash(Color.Red);
					return false;
				}

				// With minimumlength 3, "at" has already flashed red above, so only long-enough
				// words reach the list checks.
				if (foundWordsBox.Items.Contains(word))
				{
					// Already found, but it's valid.
					boggleBoard.Flash(Color.Blue);
					return true;
				} 
				else if(solutions.Contains(word))
				{
					// This is a good word!
					
					currentScore += boggleRound.gametype.pointsForWord(word);
					statusLabel.Text = "Score so far: " + currentScore;
					foundWordsBox.Items.Add(word);
					// Scrolls the list so the newest word is visible.
					foundWordsBox.TopIndex = foundWordsBox.Items.Count - 1;
					boggleBoard.Flash(Color.LightGreen);
					return true;
				}
				else
				{
					boggleBoard.Flash(Color.Red);
					return false;
				}
			}
			return false;
		}


		/// <summary>
		/// Runs on solveThread. Invoke blocks until StartNewGamePartTwo has run on the UI thread,
		/// which also clears solveThread.
		/// </summary>
		private void FindSolutionsThreadProc()
		{
			solutions = SearchForSolutions();
			findSolutionsThreadEvent.Set();
			Invoke(new EventHandler(StartNewGamePartTwo));
			solveThread = null;
		}

		/// <summary>
		/// SearchForSolutions calls this once each time its progress step grows, and StartNewGame
		/// set Maximum to 10, so the hourglass serves as a progress bar. A Value of int.MaxValue is
		/// left alone so the increment cannot overflow.
		/// </summary>
		private void FindSolutionsUpdateHourglass(Object o, EventArgs e)
		{
			if(hourGlass.Value != int.MaxValue)
			{
				hourGlass.Value++;
			}
		}

		/// <summary>
		/// Needs boggleRound already set; the heavy search runs below normal priority so the window
		/// stays responsive.
		/// </summary>
		private void StartNewGame()
		{
			minWordLengthLabel.Text = "Minimum length: " + boggleRound.minimumlength;
			statusLabel.Text = "Creating new puzzle...";


			hourGlass.Maximum = 10;
			hourGlass.Value = 0;
			solveThread = new Thread(new ThreadStart(FindSolutionsThreadProc));
			findSolutionsStartTime = DateTime.Now;
			solveThread.Priority = ThreadPriority.BelowNormal;
			solveThread.Start();
		}

		/// <summary>
		/// Runs on the UI thread. With roundTimelimit 180 the deadline is three minutes from now
		/// and the hourglass starts full at 180.
		/// </summary>
		private void StartNewGamePartTwo(Object o, EventArgs e)
		{
			solveThread = null;
			currentScore = 0;
			roundEndTime = DateTime.Now.AddSeconds(boggleRound.roundTimelimit);
			hourGlass.Maximum = boggleRound.roundTimelimit;
			hourGlass.Value = boggleRound.roundTimelimit;

			boggleBoard.Paused = false;
			pauseButton.Text = "Pause";
			boggleBoard.SetRound(boggleRound);

			foundWordsBox.Items.Clear();
			foundWordsBox.Visible = true;
			hourGlassUpdateTimer.Enabled = true;
			SetEnableRound(true);
			enteredWord.Focus();
			statusLabel.Text = "Go!";
			this.Text = "Wordle " + boggleRound.gametype.getPrettyName() +
					" #" + boggleRound.seed + (practiceRound ? " (practice)" : "");

		}

		/// <summary>
		/// Found words come only from solutions, so score plus missedScore is the worth of every
		/// solution. Example: found words worth 7 and missed worth 5 show "Game Over: 7/12 points".
		/// </summary>
		private void StopGame()
		{
			boggleBoard.Paused = false;
			pauseButton.Text = "Pause";
			foundWordsBox.Visible = true;
			hourGlassUpdateTimer.Enabled = false;
			SetEnableRound(false);
			int score = 0;
			int missedScore = 0;
			foreach(string s in foundWordsBox.Items)
			{
				score += boggleRound.gametype.pointsForWord(s);
			}
			// missedScore holds only the points of missed words. The full total is score +
			// missedScore.
			foreach(string s in solutions)
			{
				if(!foundWordsBox.Items.Contains(s))
				{
					missedScore += boggleRound.gametype.pointsForWord(s);
				}
			}

			statusLabel.Text = "Game Over: " + score + "/" + (score+missedScore) + " points";

			// The dialog gets a sorted copy of the found words; missed keeps the order of
			// solutions.
			ArrayList found = new ArrayList();
			foreach(string s  in foundWordsBox.Items)
			{
				found.Add(s);
			}
			found.Sort();
			ArrayList missed = new ArrayList();
			foreach(string s in solutions)
			{
				if(!found.Contains(s))
				{
					missed.Add(s);
				}
			}
			lastGameScore = score;
			lastGameMax = score+missedScore;
			// Write history
			if(!practiceRound)
			{
				try
				{
					StreamWriter f = File.AppendText(HISTORYPATH);
					// Six space-separated fields: short name, seed, ticks, score, maximum and
					// player; previouslyPlayed parses this layout.
					f.WriteLine(boggleRound.gametype.getShortName() + " " +
						boggleRound.seed + " " + DateTime.Now.Ticks + " " +
						lastGameScore + " " + lastGameMax + " " + ngf.playerBox.Text);
					f.Close();
				} 
				catch
				{
					MessageBox.Show("Error writing history!");
				}
			}
			ScoringDialog sd = new ScoringDialog(boggleRound, found, missed, score, score+missedScore);
			sd.ShowDialog();
			sd.Dispose();
			DialogResult result = MessageBox.Show(
				"Another round?", "Quick Restart", 
				MessageBoxButtons.YesNo,
				MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
			// A quick restart makes a seedless round of the same game type and always scores.
			if(result == DialogResult.Yes)
			{
				SetEnableRound(false);
				practiceRound = false;
				boggleRound = boggleRound.gametype.makeRound();
				StartNewGame();
			}
		}

		/// <summary>
		/// Fires every 500 ms. The remaining time is truncated, e.g. 2.7 s shows as 2; a Value of
		/// int.MaxValue leaves the hourglass untouched.
		/// </summary>
		private void hourGlassUpdateTimer_Tick(object sender, System.EventArgs e)
		{
			if(!roundActive)
			{
				return;
			}
			TimeSpan remainingTime = roundEndTime.Subtract(DateTime.Now);
			if(hourGlass.Value != int.MaxValue)
			{
				hourGlass.Value = (int)(remainingTime.TotalSeconds);
			}
			if(remainingTime.TotalSeconds <= 0)
			{
				StopGame();
			}
		}

		/// <summary>
		/// True when the caller may go on: no puzzle is being built, and either no round is live or
		/// the user agreed to abandon it. It does not stop the round itself.
		/// </summary>
		private bool AbortCurrentGameIfAny()
		{
			if(solveThread != null)
			{
				MessageBox.Show("Sorry, I'm in the middle of creating a game already.",
					"Oops!", MessageBoxButtons.OK, MessageBoxIcon.Warning,
					MessageBoxDefaultButton.Button1);
				return false;
			}
			if(!roundActive)
			{
				return true;
			}

			else 
			{
				DialogResult yn = MessageBox.Show(
					"Abandon Current Game?", "Abandon?", 
					MessageBoxButtons.OKCancel,
					MessageBoxIcon.Warning,
					MessageBoxDefaultButton.Button1);
				return yn == DialogResult.OK;
			}
		}
		
		/// <summary>
		/// After confirmation the round is scored at once by StopGame.
		/// </summary>
		private void endRoundButton_Click(object sender, System.EventArgs e)
		{
			if(!AbortCurrentGameIfAny())
			{
				return;
			}
			StopGame();
		}
		
		/// <summary>
		/// Compares a tile's string with the word bytes from off on, ignoring case; false when the
		/// tile would run past the end. Example: tile "Qu" matches "quit" at off 0, and the trace
		/// goes on at off 2.
		/// </summary>
		protected bool Matches(ref byte[] word, int wordlen, int off, ref string letters) 
		{
			if (off + letters.Length > wordlen) return false;

			for (int i = 0; i < letters.Length; i++) 
			{
				if (char.ToLower(letters[i]) != char.ToLower((char)word[off + i])) {
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// True when the word can be traced on the board: a path of distinct tiles, each next to
		/// the one before (diagonals included), whose strings spell the whole word in order.
		/// </summary>
		protected bool ContainsWord(ref byte[] word, int wordlen)
		{
			// One grid serves every start; TraceWord clears each mark on backtracking, so it is
			// all false again before the next start.
			bool[,] used = new bool[boggleRound.width, boggleRound.height];
			for(int y=0; y<boggleRound.height; y++)
			{
				for(int x=0; x<boggleRound.width; x++)
				{
					if(TraceWord(ref word, wordlen, 0, x, y, used))
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Spells the word from offset off on, starting with tile (x, y) and going on through its
		/// unused neighbours. The tiles of the path are marked in used while it is searched.
		/// </summary>
		private bool TraceWord(ref byte[] word, int wordlen, int off, int x, int y, bool[,] used)
		{
			string letters = boggleRound.letters[x,y];
			// Rejects a tile already on the current path before comparing letters.
			if(used[x,y] || !Matches(ref word, wordlen, off, ref letters))
			{
				return false;
			}
			off += letters.Length;
			// Success only when this tile uses up exactly the rest of the word.
			if(off == wordlen)
			{
				return true;
			}
			// Marked before recursing so the path cannot come back here; the neighbour loop also
			// visits (x, y) itself, which this mark rejects.
			used[x,y] = true;
			for(int nx=Math.Max(0, x-1); nx<=Math.Min(boggleRound.width-1, x+1); nx++)
			{
				for(int ny=Math.Max(0, y-1); ny<=Math.Min(boggleRound.height-1, y+1); ny++)
				{
					if(TraceWord(ref word, wordlen, off, nx, ny, used))
					{
						return true;
					}
				}
			}
			// Unmarked on backtracking so other paths may use the tile.
			used[x,y] = false;
			return false;
		}

		/// <summary>
		/// Keys are (first &lt;&lt; 8) ^ second for lowercase letters. A two-letter tile adds its
		/// own inner pair and then uses its second letter as the start of pairs to its neighbours;
		/// each neighbour adds only its first letter. Example: "qu" next to "e" adds the pairs q-u
		/// and u-e.
		/// </summary>
		protected IntBag PrecomputeBoardData() 
		{
			// Here, we're going to build an open hash table of pairs.  These
			// pairs contain every two letters that are adjacent on the board.
			// When testing a word, first we'll quickly run through the word
			// and eliminate any which have "impossible" pairs of letters.
			int pair = 0;
			int ch = 0;
			char letter=' ';
			int i=0;
			IntBag ib=new IntBag(256*256);

			for(int y=0; y<boggleRound.height; y++)
			{
				for(int x=0; x<boggleRound.width; x++)
				{
					ch=0;
					if(boggleRound.letters[x,y].Length == 2)
					{
						pair=0;
						for(i=0; i<2; i++)
						{
							letter = boggleRound.letters[x,y][i];
							letter = Char.ToLower(letter);
							pair = (pair<<8) ^ letter;
						}
						ib.Set(pair);
						ch = letter;
					}
					else
					{
						letter = boggleRound.letters[x,y][0];
						letter = Char.ToLower(letter);
						ch = letter;
					}
					
					int x1 = Math.Max(0, x-1);
					int x2 = Math.Min(boggleRound.width-1, x+1);
					int y1 = Math.Max(0, y-1);
					int y2 = Math.Min(boggleRound.height-1, y+1);
					for(int dx=x1; dx<=x2; dx++)
					{
						for(int dy=y1; dy<=y2; dy++)
						{
							if(dx != x || dy != y)
							{
								pair = ch;
								letter = boggleRound.letters[dx,dy][0];
								letter = char.ToLower(letter);
								
								pair = (pair<<8) ^ letter;
								ib.Set(pair);
							}
						}
					}
				}
			}
			return ib;
		}


		/// <summary>
		/// Checks pairs (j, j+1) for j from 1 to wordlen-2; "cart" tests "ar" and "rt". A word of
		/// two letters or fewer passes untested.
		/// </summary>
		protected bool QuickTestBoard(ref IntBag ib, ref byte[] word, 
			int wordlen)
		{	

			// Because we already know that the first letter is at least
			// adjacent to its successor, we begin j=1.
			for(int j=1; j<wordlen-1; j++)
			{
				int pair = 0;
				for(int k=0; k<2; k++)
				{
					pair = (pair<<8) ^ word[j+k];
				}
				if(!ib.Get(pair))
				{
					// couldn't find the pair, so word isn't possible
					return false;
				}
			}
			// Otherwise, all the combinations were present.			
			return true;
		}

		/// <summary>
		/// Runs on the solver thread and reuses one 128-byte buffer that Next overwrites, so each
		/// hit is copied out as a string. Cheapest filters come first: length, pair test, then the
		/// full trace.
		/// </summary>
		protected ArrayList SearchForSolutions()
		{
			// Returns the ArrayList of solutions

			ArrayList bruteSolutions = new ArrayList();
			IntBag ib = PrecomputeBoardData();

			byte[] word = new byte[128];
			DictionaryIterator di = new DictionaryIterator();
			int wordlen=0;
			int j=0;
			int prog=0;

			while (di.Next(ref word, out wordlen)) { 
				// The hourglass steps once whenever GetProgress()/10 rises, even when it rises by
				// more than one, e.g. from 1 straight to 3.
				prog=di.GetProgress()/10;
				if (prog > j) {
					Invoke(new EventHandler(FindSolutionsUpdateHourglass));
					j = prog;
				}

				if(wordlen >= boggleRound.minimumlength)
				{
					if(QuickTestBoard(ref ib, ref word, wordlen))
					{
						if(ContainsWord(ref word, wordlen))
						{
							bruteSolutions.Add(ByteArrayToString(word, wordlen));
						}
					}
				}
			}
			return bruteSolutions;
		}

		/// <summary>
		/// Maps each of the first wordlen bytes to the char with the same code, with no text
		/// decoding.
		/// </summary>
		private string ByteArrayToString(byte[] word, int wordlen)
		{
			StringBuilder sb = new StringBuilder();

			for(int i=0; i<wordlen; i++)
			{
				sb.Append((char)(word[i]));
			}
			return sb.ToString();
		}

		private void checkWordsButton_Click(object sender, System.EventArgs e)
		{

		}

		private void helpScoringItem_Click(object sender, System.EventArgs e)
		{
			// Fixed text; the actual points come from the game type's pointsForWord.
			MessageBox.Show(
				"Length\t Points\r\n ---\t ---\r\n  3\t  1\r\n  4\t  1\r\n  5\t  2\r\n  6\t  3\r\n  7\t  5\r\n  8+\t  11\r\n",
				"Scoring");
		}

		private void aboutItem_Click(object sender, System.EventArgs e)
		{
			MessageBox.Show(
				"Wordle v1.5\r\n(C) 2004 by Sam Porter\r\nsam.porter@mail.example\r\n\r\nhttp://www.wordgames.example/software\r\n\r\nThe word list is derived from the ENABLE2K \r\npublic domain scrabble dictionary.",
				"About");

		}

		/// <summary>
		/// Resuming moves the deadline by the paused span, so 90 s left at pause is still 90 s
		/// after a 30 s break. Pausing hides the found list and pauses the board.
		/// </summary>
		private void pauseButton_Click(object sender, System.EventArgs e)
		{
			if(boggleBoard.Paused)
			{
				roundEndTime = roundEndTime.Add(DateTime.Now.Subtract(pausedTime));
				boggleBoard.Paused = false;
				pauseButton.Text = "Pause";
				this.hourGlassUpdateTimer.Enabled = true;
				foundWordsBox.Visible = true;
				enteredWord.Focus();
			}
			else
			{
				hourGlassUpdateTimer.Enabled = false;
				pausedTime = DateTime.Now;
				boggleBoard.Paused = true;
				pauseButton.Text = "Resume";
				foundWordsBox.Visible = false;
			}

		}

		private void highscoreItem_Click(object sender, System.EventArgs e)
		{
			if(lastVariety == "")
			{
				lastVariety = "*";
			}
			// Passes the current player, the selected variant text, the player list, and the last
			// score and maximum, which are -1 before any round has ended.
			HighScoreDialog hsd = new HighScoreDialog(
				ngf.playerBox.Text, ngf.variantBox.Text,
				ngf.playerBox.Items, lastGameScore, lastGameMax);
			hsd.ShowDialog();

		}

		private void playerLabel_ParentChanged(object sender, System.EventArgs e)
		{
			
		}

		/// <summary>
		/// Edits the player list as one name per line. Splitting on '\r' and '\n' separately leaves
		/// empty entries, which the length check drops; spaces are removed, so " P 1 " becomes
		/// "P1". On OK the new list is saved.
		/// </summary>
		private void editPlayersItem_Click(object sender, System.EventArgs e)
		{
			PlayerListForm plf = new PlayerListForm();

			StringBuilder sb = new StringBuilder();
			foreach(string s in ngf.playerBox.Items)
			{
				sb.Append(s + "\r\n");
			}
			plf.playerListBox.Text = sb.ToString();
			plf.ShowDialog();
			if(plf.okayed)
			{
				string str = plf.playerListBox.Text;
				string[] lines = str.Split(new char[] {'\r', '\n'});
				ngf.playerBox.Items.Clear();
				foreach(string s0 in lines)
				{
					string s2=s0.Trim();
					s2 = s2.Replace(" ", "");
					if(s2.Length>0)
					{
						ngf.playerBox.Items.Add(s2);
					}
				}
				SavePrefs();
			}
		}

		/// <summary>
		/// Overwrites the file with USERS, the count, one name per line, then SELECTEDUSER and the
		/// chosen name; LoadPrefs reads this layout.
		/// </summary>
		void SavePrefs()
		{
			try
			{
				StreamWriter sw = new StreamWriter(PREFSPATH);
				sw.WriteLine("USERS");
				sw.WriteLine(ngf.playerBox.Items.Count);
				foreach(string s in ngf.playerBox.Items)
				{
					sw.WriteLine(s);
				}
				sw.WriteLine("SELECTEDUSER");
				sw.WriteLine(ngf.playerBox.Text);
				sw.Close();
			}
			catch
			{
				MessageBox.Show("Storing prefs failed!", "Wordle");
			}
		}
	
		/// <summary>
		/// Reads key lines: "USERS\n2\nP1\nP2\nSELECTEDUSER\nP2" loads two names at i=0, jumps to
		/// i=4 and selects P2; unknown lines are skipped one by one. A missing file, a bad count or
		/// too few lines shows the failure message and keeps whatever was loaded so far.
		/// </summary>
		void LoadPrefs()
		{
			try
			{
				StreamReader sr = new StreamReader(PREFSPATH);
				string str = sr.ReadToEnd();
				str = str.Replace("\r", "");
				string[] prefs = str.Split("\n".ToCharArray());
				sr.Close();

				for(int i=0; i<prefs.Length; )
				{
					if(prefs[i] == "USERS")
					{
						int j = int.Parse(prefs[i+1]);
						ngf.playerBox.Items.Clear();
						for(int l=0; l<j; l++)
						{
							ngf.playerBox.Items.Add(prefs[i+2+l]);
						}
						i = i+2+j;
					}
					else if(prefs[i] == "SELECTEDUSER")
					{
						ngf.playerBox.Text = prefs[i+1];
						i=i+2;
					}
					else // Unknown
					{
						i++;
					}
				}
			}
			catch
			{
				MessageBox.Show("Failed to load prefs", "Wordle");
			}
			// Falls back to a "Default" player and to the first name, so the label and history
			// always have a player.
			if(ngf.playerBox.Items.Count == 0)
			{
				ngf.playerBox.Items.Add("Default");
			}
			if(ngf.playerBox.Text == "")
			{
				ngf.playerBox.Text = (string)ngf.playerBox.Items[0];
			}
			playerLabel.Text = "Player: " + ngf.playerBox.Text;
		}

		private void BoggleForm_Load(object sender, System.EventArgs e)
		{
			// Cancelling the dictionary search called Application.Exit before any message loop
			// ran, so the window closes as soon as it opens.
			if(!newItem.Enabled)
			{
				// Close is queued with BeginInvoke so it runs once the message loop is processing
				// messages.
				BeginInvoke(new MethodInvoker(Close));
			}
		}
		
		/// <summary>
		/// Times one full pass over the dictionary and reports the word count; it calls Setup again
		/// first.
		/// </summary>
		private void runTestItem_Click(object sender, System.EventArgs e)
		{
			DateTime before = DateTime.Now;
			DictionaryIterator.Setup(DICTIONARYPATH);
			DictionaryIterator it = new DictionaryIterator();
			byte[] word = new byte[128];
			int i = 0;
			int wordlen=0;
			while(it.Next(ref word, out wordlen))
			{
				i++;
			}
			DateTime after = DateTime.Now;
			TimeSpan ts = after-before;
			MessageBox.Show("" + ts.TotalSeconds + " seconds " + i + " words");
		}

		private void minWordLengthLabel_Click(object sender, System.EventArgs e)
		{
		
		}

		private void enteredWord_TextChanged(object sender, System.EventArgs e)
		{
		
		}

		private void enteredWord_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// Enter submits the trimmed text through the same check as tracing; the result is
			// ignored and the box is cleared either way.
			if(e.KeyChar == '\n' || e.KeyChar=='\r')
			{
				boggleBoard_WordTraced(enteredWord.Text.Trim());
				enteredWord.Text = "";
			}
		}

		private void label1_Click(object sender, System.EventArgs e)
		{
		
		}

		/// <summary>
		/// Needs a confirmed abort, an OK from the dialog and a variety whose pretty name matches
		/// the box text; otherwise no round starts.
		/// </summary>
		private void newItem_Click(object sender, System.EventArgs e)
		{
			// Existing game => warn!

			if(!AbortCurrentGameIfAny())
			{
				return;
			}

			DialogResult dr = ngf.ShowDialog();
			if(dr != DialogResult.OK)
			{
				return;
			}

			string shortname="";

			practiceRound = false;
			foreach(GameType gt in varieties)
			{
				if(gt.getPrettyName() == ngf.variantBox.Text)
				{
					shortname = gt.getShortName();
					try
					{
						// int.Parse accepts a leading '+', so "+12" plays seed 12 as a scoring
						// round even if it is already in the history.
						int gn = int.Parse(ngf.gameNumber.Text);
						boggleRound = gt.makeRound(gn);
						if(previouslyPlayed(shortname, gn)
							&& ngf.gameNumber.Text[0] != '+')
						{
							practiceRound = true;
							this.Text += " (practice)";
							MessageBox.Show("This game has already been played. This will be a non-scoring round.",
								"Non-scoring round");
						}
					} /* Wasn't an int */ catch { boggleRound = gt.makeRound(); }
					if(ngf.practiceCheck.Checked)
					{
						practiceRound = true;
						this.Text += " (practice)";
						// An int.MaxValue limit makes the deadline lie decades ahead, so the round
						// does not time out.
						boggleRound.roundTimelimit = int.MaxValue;
					}
					SavePrefs();
					playerLabel.Text = "Player: " + ngf.playerBox.Text;
					StartNewGame();
					break;
				}
			}
		}

		/// <summary>
		/// Scans history lines for the same short name and seed, skipping lines with fewer than six
		/// fields. A missing file or an unparsable field ends the scan and yields false.
		/// </summary>
		private bool previouslyPlayed(string searchvariety, int searchseed)
		{
			try
			{
				using(StreamReader sr = new StreamReader(HISTORYPATH))
				{
					string line;
					char[] splitChars = {' '};
					while((line = sr.ReadLine()) != null)
					{
						string[] parts = line.Split(splitChars);
						if(parts.Length >= 6)
						{
							string variety = parts[0];
							int seed = int.Parse(parts[1]);
							long time = long.Parse(parts[2]);
							int score = int.Parse(parts[3]);
							int maxscore = int.Parse(parts[4]);
							if(variety == searchvariety && seed == searchseed)
							{
								return true;
							}
						}
					}
				}
			}
			catch{}
			return false;
		}

		private void practiceItem_Click(object sender, System.EventArgs e)
		{
			// Marks the current round non-scoring without ending it; int.MaxValue is the value the
			// timer tick leaves unchanged.
			practiceRound = true;
			hourGlass.Value = int.MaxValue;
			// Like the New Game dialog's practice box, the round no longer runs out.
			roundEndTime = DateTime.Now.AddSeconds(int.MaxValue);
			this.Text += " (practice)";
		}
		public class DictionaryIndexEntry
		{
			public byte[] prefix;
			public int index;

			public DictionaryIndexEntry(byte[] prefix, int index)
			{
				// Clones the prefix so later writes to a reused caller buffer do not change the
				// stored entry.
				this.prefix = (byte[])prefix.Clone();
				this.index = index;
			}
		}
	}
}
