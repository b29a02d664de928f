namespace WordlePC {
	using System;
	using System.Drawing;
	using System.Collections;
	using System.Threading;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Text;

	/// <summary>
	/// Shows the round's letter grid as bubbles and lets the user drag across neighbouring bubbles
	/// to build a path; releasing the mouse raises WordTraced with the letters along that path,
	/// joined in order.
	/// </summary>
	public class BoggleBoard : System.Windows.Forms.UserControl {

		private GameRound round;

		/// <summary>
		/// These are filled in by OnPaint. Cell spacing is dx and dy, and each margin equals one
		/// cell. FindNearestLetter uses the values from the most recent paint.
		/// </summary>
		private int dx, dy, marginx, marginy, bubblediameter;

		/// <summary>
		/// Holds grid Points (column, row) in the order they were visited. TraceMouse never adds a
		/// repeated cell, and each new cell touches the previous one, diagonals included.
		/// </summary>
		private ArrayList wordTrace;

		/// <summary>
		/// MouseUp ignores the handler's bool result.
		/// </summary>
		public delegate bool WordTracedEvent(string word);
		public event WordTracedEvent WordTraced;
		
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public static Brush blackBrush = new SolidBrush(Color.Black);
		public static Brush whiteBrush = new SolidBrush(Color.White);
		public static Brush traceBrush = new SolidBrush(Color.MediumSeaGreen);
		public static Brush aquaBrush = new SolidBrush(Color.Aqua);
		public static Pen blackPen = new Pen(Color.Black);
		public static Pen tracePen = new Pen(Color.MediumSeaGreen);

		protected System.Threading.Timer timer;

		protected Color flashColor = Color.Empty;

		protected Bitmap bmap;

		protected bool paused = false;

		public BoggleBoard() {
			round = new StartupRound();
			wordTrace = new ArrayList();
			InitializeComponent();
			// Both times are -1, so the timer stays disabled until Flash starts it.
			timer = new System.Threading.Timer(new TimerCallback(TimerEvent), null, -1, -1);
			
			SetStyle(ControlStyles.DoubleBuffer, true);
			SetStyle(ControlStyles.UserPaint, true);
		}

		public BoggleBoard(GameRound round) {
			this.round = round;
			wordTrace = new ArrayList();
			InitializeComponent();
			timer = new System.Threading.Timer(new TimerCallback(TimerEvent), null, -1, -1);

			SetStyle(ControlStyles.DoubleBuffer, true);
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.ResizeRedraw, true);
		}

		/// <summary>
		/// Repaints at once with the flash colour, then clears it in one callback after 200 ms.
		/// Calling Flash again within that time restarts the countdown.
		/// </summary>
		public void Flash(Color c) {
			flashColor = c;
			Invalidate();
			timer.Change(200, -1);
		}

		protected void TimerEvent(object o) {
			flashColor = Color.Empty;
			timer.Change(-1, -1);
			Invalidate();
		}

		/// <summary>
		/// Drops the current trace, because its coordinates refer to the previous grid.
		/// </summary>
		public void SetRound(GameRound round) {
			this.round = round;
			wordTrace = new ArrayList();
			Invalidate();
		}



		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.Resize += new System.EventHandler(this.BoggleBoard_Resize);
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.BoggleBoard_MouseUp);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.BoggleBoard_MouseMove);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.BoggleBoard_MouseDown);
		}
		#endregion

		/// <summary>
		/// Setting this repaints so the "paused" label replaces the letters. TraceMouse ignores
		/// input while it is true.
		/// </summary>
		public bool Paused {
			get {
				return paused;
			}
			set {
				paused = value;
				Invalidate();
			}
		}

		/// <summary>
		/// OnPaint covers the whole surface from the bitmap, so erasing first would only add
		/// flicker.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e) {
			// Do not paint background
		}

		protected override void OnPaint(PaintEventArgs e) {
			// The off-screen bitmap is rebuilt only when the size changes, and the old one is
			// disposed.
			if (bmap == null || bmap.Width != Width || bmap.Height != Height) {
				if (bmap != null)
					bmap.Dispose();
				bmap = new Bitmap(Width, Height);
			}

			if (round == null)
				return;

			Graphics g = Graphics.FromImage(bmap);

			g.FillRectangle(whiteBrush, 0, 0, Width, Height);

			// One spare cell is split into half-cell edges. For example, Width 500 with 4 columns
			// gives dx 100, so centres sit at x = 100, 200, 300 and 400. With dy 80, the bubble
			// diameter is (100+80)/3 = 60.
			this.dx = Width / (round.width + 1);
			this.dy = Height / (round.height + 1);

			System.Diagnostics.Debug.Assert(dx > 10 && dy > 10);

			this.marginx = dx;
			this.marginy = dy;
			this.bubblediameter = (dx + dy) / 3;

			// The flash spans half a cell either side of the outer centres: x from 50, width 400
			// in the example above.
			if (flashColor != Color.Empty) {
				using (Brush flashBrush = new SolidBrush(flashColor))
					g.FillRectangle(flashBrush, marginx - (dx/2), marginy - (dy/2), 
						dx * round.width, dy * round.height);
			}

			for (int j = 0; j < round.height; j ++) {
				for (int i = 0; i < round.width; i ++) {
					// Contains relies on Point value equality.
					if (wordTrace.Contains(new Point(i,j)))
						g.FillEllipse(traceBrush, marginx - (bubblediameter / 2) + dx * i, marginy - (bubblediameter / 2) + dy * j, 
							bubblediameter, bubblediameter);
					else
						g.FillEllipse(aquaBrush, marginx - (bubblediameter / 2) + dx * i, marginy - (bubblediameter / 2) + dy * j, 
							bubblediameter, bubblediameter);
				}
			}

			for (int k = 0 ; k < wordTrace.Count - 1; k ++) {
				Point p1 = (Point)wordTrace[k];
				Point p0 = (Point)wordTrace[k + 1];
				
				Point a = new Point(marginx + dx * p1.X, marginy + dy * p1.Y);
				Point b = new Point(marginx + dx * p0.X, marginy + dy * p0.Y);
				
				g.DrawLine(tracePen, a.X, a.Y, b.X, b.Y);
			}

			if (!paused) {
				
				int smallest = Math.Min(dx, dy);

				Font f1 = new Font(FontFamily.GenericMonospace, smallest * 3 / 4, FontStyle.Regular);
				Font f2 = new Font(FontFamily.GenericMonospace, smallest * 3 / 5, FontStyle.Regular);

				for (int j = 0; j < round.height; j ++) {
					for (int i = 0; i < round.width; i ++) {
						Font f;
						if (round.letters[i,j].Length == 1)
							f = f1;
						else
							f = f2;
						// The text is measured with the screen Graphics and drawn into the bitmap,
						// centred on the bubble by subtracting half its size. Any entry whose
						// length is not 1 gets the smaller font.
						SizeF os = e.Graphics.MeasureString(round.letters[i,j], f);
						g.DrawString(round.letters[i,j], f, blackBrush, marginx + dx * i - os.Width / 2, 
							marginy + dy * j -  os.Height / 2);
					}
				}
				f1.Dispose();
				f2.Dispose();

			}
			else {
				string s = "paused";
				// Sizes the label so its six characters roughly span the grid. With dx 100 and 4
				// columns, 400/6 = 66, giving a font size of 59.
				int smallest = dx * round.width / s.Length;

				Font f = new Font(FontFamily.GenericMonospace, smallest * 9 / 10, FontStyle.Bold | FontStyle.Italic);
				SizeF os = e.Graphics.MeasureString(s, f);
				g.DrawString(s, f, blackBrush, 
					marginx + (dx * (round.width-1)) / 2 - os.Width / 2, 
					marginy + (dy * (round.height-1)) / 2 - os.Height / 2);
				f.Dispose();
			}

			e.Graphics.DrawImage(bmap, 0, 0);
			g.Dispose();
		}

		private void BoggleBoard_Resize(object sender, System.EventArgs e) {
			Invalidate();
		}

		/// <summary>
		/// Rounds the offset from the first centre to the nearest index. For example, mouse x 260
		/// gives (260-100)/100 = 1.6, which rounds to 2, with centre 300. The point is accepted
		/// only if it lies within the bubble radius (30) of that centre; otherwise the result is
		/// (-1, -1).
		/// </summary>
		private void FindNearestLetter(int mousex, int mousey, out int letterx, out int lettery) {
			letterx = (int)Math.Round((double)(mousex - marginx) / dx);
			lettery = (int)Math.Round((double)(mousey - marginy) / dy);

			int gridx = letterx * dx + marginx;
			int gridy = lettery * dy + marginy;

			if (Math.Sqrt(Math.Pow(mousex - gridx, 2) + Math.Pow(mousey - gridy, 2)) > 
				(this.bubblediameter / 2)) {
				letterx = -1;
				lettery = -1;
			}

			// Rounding near the edges can yield -1 or width, so both are rejected here.
			if (letterx < 0 || letterx >= round.width || lettery < 0 || lettery >= round.height) {
				letterx = -1;
				lettery = -1;
			}
		}

		private void TraceMouse(int mousex, int mousey) {
			int letterx, lettery;
			FindNearestLetter(mousex, mousey, out letterx, out lettery);
			if (letterx == -1 || paused)
				return;

			// Moving within the current bubble changes nothing.
			if (wordTrace.Count > 0) {
				Point p = (Point)wordTrace[wordTrace.Count - 1];
				if (letterx == p.X && lettery == p.Y)
					return;
			}

			// Moving back onto an earlier cell undoes the path after it. For example, a trace of
			// (0,0),(1,0),(1,1) that returns to (0,0) is cut back to just (0,0).
			for (int i = 0; i < wordTrace.Count; i ++) {
				Point p = (Point)wordTrace[i];
				if (p.X == letterx && p.Y == lettery) {
					if (i == wordTrace.Count - 1)
						return;
					wordTrace.RemoveRange(i + 1, wordTrace.Count - i - 1);
					Invalidate();
					return;
				}
			}

			foreach (Point p in wordTrace) {
				if (p.X == letterx && p.Y == lettery)
					return;
			}
			// Only the eight neighbours of the last cell are accepted: from (1,1), that means
			// columns 0–2 and rows 0–2.
			if (wordTrace.Count > 0) {
				Point p = (Point)wordTrace[wordTrace.Count - 1];
				if (Math.Abs(letterx - p.X) > 1 || Math.Abs(lettery - p.Y) > 1)
					return;
			}

			wordTrace.Add(new Point(letterx, lettery));

			Invalidate();
		}

		private void BoggleBoard_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e) {
			TraceMouse(e.X, e.Y);
		}

		private void BoggleBoard_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e) {
			// Moves only trace while a button is held.
			if (e.Button == MouseButtons.None)
				return;
			TraceMouse(e.X, e.Y);
		}

		private void BoggleBoard_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e) {
			// A click that hit no bubble reports nothing.
			if (wordTrace.Count == 0)
				return;

			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < wordTrace.Count; i ++) {
				Point p = (Point)wordTrace[i];
				// Letters are indexed [column, row], matching Point X and Y.
				sb.Append(round.letters[p.X, p.Y]);
			}

			if (WordTraced != null) {
				WordTraced(sb.ToString());
			}

			// The trace is cleared after every report.
			wordTrace = new ArrayList();

			Invalidate();
		}

	}
}
