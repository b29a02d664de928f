/*
 * Plots a scatter chart of past games read from the history file, with the possible points on the
 * x axis and the points scored on the y axis. Each entry in currentVariants is a filter, a user
 * and a variant short name, and each filter is drawn in its own color; the last game is also
 * circled in red. Redraw clears the shared bitmap bmap, draws the grid and then replays every
 * filter through AddScoreHistory, which rereads the file on each call. Resizing recreates bmap,
 * and the scale bar changes maxposs before redrawing.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Text;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace WordlePC {
    public class HighScoreDialog : System.Windows.Forms.Form {
        public Label[] poss;
        public Label[] who;
        public Label[] date;
        public Label[] score;
        public Hashtable highScores = null;
        public ArrayList scoreHistory = null;

        /// <summary>
        /// Each entry is a string pair {user, variant short name}, where "*" matches anything;
        /// Redraw replots the entries in list order, so entry k gets colors[k % 6].
        /// </summary>
        public ArrayList currentVariants = new ArrayList();

        private Label label1;
        private int lastGameScore;
        private int lastGameMax;
        private Pen blackPen = new Pen(Color.Black);
        private Pen redPen = new Pen(Color.Red);
        private Pen bluePen = new Pen(Color.Blue);
        private Pen yellowPen = new Pen(Color.Yellow);
        private Brush whiteBrush = new SolidBrush(Color.White);
        private Bitmap bmap;
        private System.Windows.Forms.Button clearButton;
        private System.Windows.Forms.ComboBox variantBox;
        private System.Windows.Forms.ComboBox userBox;
        private System.Windows.Forms.Button addButton;
        private System.Windows.Forms.PictureBox historyPicture;
        private System.Windows.Forms.Button okayButton;
        private System.Windows.Forms.TrackBar horizScaleBar;
        private System.Windows.Forms.Label label2;

        // Add variant to the plot currently uses a predefined set of colors
        private Color[] colors = new Color[] {
            Color.Blue, Color.Red, Color.Orange,
            Color.DarkGreen, Color.Aqua, Color.Black
        };
        // Ptr to next guy to draw!
        private int colorCount = 0;
        // y Axis is score
        private int maxscore = 120;
        // x Axis is possible number of points
        private int maxposs = 500;

        public HighScoreDialog(string player, string variety, ICollection players, int lastGameScore, int lastGameMax) {
            this.lastGameScore = lastGameScore;
            this.lastGameMax = lastGameMax;
            InitializeComponent();
            // bmap is the canvas that every drawing method paints on, and historyPicture only
            // shows it, so drawing must go through bmap and then invalidate the picture box.
            bmap = new Bitmap(historyPicture.Width, historyPicture.Height);
            Graphics g = Graphics.FromImage(bmap);
            g.FillRectangle(whiteBrush, 0, 0, historyPicture.Width, historyPicture.Height);
            g.DrawRectangle(blackPen, 0, 0, bmap.Width - 1, bmap.Height - 1);
            g.Dispose();
            historyPicture.Image = bmap;

            // Drop down boxes to support adding plots
            // Adding users
            userBox.Items.Add("*");
            foreach (string user in players) {
                userBox.Items.Add(user);
            }
            // IndexOf returns -1 when the player is not in the list, and the check that follows
            // then falls back to "*" at index 0.
            userBox.SelectedIndex = userBox.Items.IndexOf(player);
            if (userBox.SelectedIndex < 0)
                userBox.SelectedIndex = 0;
            variantBox.Items.Add("*");

            // Adding variants
            GameType realvariant = null;
            foreach (GameType v in BoggleForm.varieties) {
                if (v.getPrettyName() == variety)
                    realvariant = v;
                variantBox.Items.Add(v.getPrettyName());
            }
            // If several varieties share the pretty name, realvariant is the last one found,
            // because the loop keeps overwriting it.
            variantBox.SelectedIndex = realvariant == null ? 0 : variantBox.Items.IndexOf(realvariant.getPrettyName());
            if (variantBox.SelectedIndex < 0)
                variantBox.SelectedIndex = 0;
            // The filter stores the short name because AddScoreHistory compares the variant
            // against column 0 of each history line.
            if (realvariant == null) {
                currentVariants.Add(new string[] { player, "*" });
            }
            else {
                currentVariants.Add(new string[] { player, realvariant.getShortName() });
            }
            // The axis is rounded up to the next hundred plus one more hundred, with at least 400;
            // for example lastGameMax 250 gives 100*(2+2)=400, and 730 gives 900.
            maxposs = Math.Max(400, 100*(lastGameMax/100+2));

            Redraw();
        }

        protected override void Dispose(bool disposing) {
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        private void InitializeComponent() {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(HighScoreDialog));
            this.label1 = new System.Windows.Forms.Label();
            this.clearButton = new System.Windows.Forms.Button();
            this.variantBox = new System.Windows.Forms.ComboBox();
            this.userBox = new System.Windows.Forms.ComboBox();
            this.addButton = new System.Windows.Forms.Button();
            this.historyPicture = new System.Windows.Forms.PictureBox();
            this.okayButton = new System.Windows.Forms.Button();
            this.horizScaleBar = new System.Windows.Forms.TrackBar();
            this.label2 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.horizScaleBar)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right) 
            | System.Windows.Forms.AnchorStyles.Bottom)));
            this.label1.Font = new System.Drawing.Font("Tahoma", 8F);
            this.label1.Location = new System.Drawing.Point(16, 280);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(456, 32);
            this.label1.TabIndex = 4;
            this.label1.Text = "The X axis is the possible number of points, and the Y axis is the number of poin" +
                "ts scored. Different varieties are plotted in different colors.";
            this.label1.Resize += new System.EventHandler(this.label1_Resize);
            // 
            // clearButton
            // 
            this.clearButton.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Bottom);
            this.clearButton.Location = new System.Drawing.Point(128, 336);
            this.clearButton.Name = "clearButton";
            this.clearButton.Size = new System.Drawing.Size(48, 20);
            this.clearButton.TabIndex = 5;
            this.clearButton.Text = "Clear";
            this.clearButton.Click += new System.EventHandler(this.clearButton_Click);
            // 
            // variantBox
            // 
            this.variantBox.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Bottom);
            this.variantBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.variantBox.Font = new System.Drawing.Font("Tahoma", 8F);
            this.variantBox.Location = new System.Drawing.Point(16, 312);
            this.variantBox.Name = "variantBox";
            this.variantBox.Size = new System.Drawing.Size(104, 21);
            this.variantBox.TabIndex = 7;
            // 
            // userBox
            // 
            this.userBox.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Bottom);
            this.userBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.userBox.Font = new System.Drawing.Font("Tahoma", 8F);
            this.userBox.Location = new System.Drawing.Point(16, 336);
            this.userBox.Name = "userBox";
            this.userBox.Size = new System.Drawing.Size(104, 21);
            this.userBox.TabIndex = 8;
            // 
            // addButton
            // 
            this.addButton.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Bottom);
            this.addButton.Location = new System.Drawing.Point(128, 312);
            this.addButton.Name = "addButton";
            this.addButton.Size = new System.Drawing.Size(40, 20);
            this.addButton.TabIndex = 6;
            this.addButton.Text = "Add";
            this.addButton.Click += new System.EventHandler(this.addButton_Click);
            // 
            // historyPicture
            // 
            this.historyPicture.Anchor = (System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.historyPicture.Location = new System.Drawing.Point(16, 8);
            this.historyPicture.Name = "historyPicture";
            this.historyPicture.Size = new System.Drawing.Size(456, 272);
            this.historyPicture.TabIndex = 9;
            this.historyPicture.TabStop = false;
            // 
            // okayButton
            // 
            this.okayButton.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Bottom);
            this.okayButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.okayButton.Location = new System.Drawing.Point(392, 328);
            this.okayButton.Name = "okayButton";
            this.okayButton.TabIndex = 10;
            this.okayButton.Text = "Okay";
            this.okayButton.Click += new System.EventHandler(this.okayButton_Click);
            // 
            // horizScaleBar
            // 
            this.horizScaleBar.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Bottom);
            this.horizScaleBar.LargeChange = 500;
            this.horizScaleBar.Location = new System.Drawing.Point(264, 312);
            this.horizScaleBar.Maximum = 3000;
            this.horizScaleBar.Minimum = 200;
            this.horizScaleBar.Name = "horizScaleBar";
            this.horizScaleBar.Size = new System.Drawing.Size(120, 45);
            this.horizScaleBar.SmallChange = 100;
            this.horizScaleBar.TabIndex = 11;
            this.horizScaleBar.TickFrequency = 500;
            this.horizScaleBar.Value = 500;
            this.horizScaleBar.Scroll += new System.EventHandler(this.horizScaleBar_Scroll);
            // 
            // label2
            // 
            this.label2.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Bottom);
            this.label2.Location = new System.Drawing.Point(200, 320);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(64, 23);
            this.label2.TabIndex = 12;
            this.label2.Text = "Horiz Scale";
            // 
            // HighScoreDialog
            // 
            this.AcceptButton = this.okayButton;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.okayButton;
            this.ClientSize = new System.Drawing.Size(480, 366);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.horizScaleBar);
            this.Controls.Add(this.okayButton);
            this.Controls.Add(this.historyPicture);
            this.Controls.Add(this.clearButton);
            this.Controls.Add(this.variantBox);
            this.Controls.Add(this.userBox);
            this.Controls.Add(this.addButton);
            this.Controls.Add(this.label1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(450, 300);
            this.Name = "HighScoreDialog";
            this.Text = "High Scores";
            this.Resize += new System.EventHandler(this.HighScoreDialog_Resize);
            this.Load += new System.EventHandler(this.HighScoreDialog_Load);
            ((System.ComponentModel.ISupportInitialize)(this.horizScaleBar)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        private void scoreVarietyBox_SelectedIndexChanged(object sender, EventArgs e) {
        }

        /// <summary>
        /// The color index wraps after six filters, so a seventh filter is drawn in blue again.
        /// </summary>
        public void AddScoreHistory(string userfilter, string variantfilter) {
            AddScoreHistory(userfilter, variantfilter, colors[colorCount]);
            colorCount++;
            if (colorCount >= colors.Length)
               colorCount = 0;
        }

        public void Redraw() {
            Graphics g = Graphics.FromImage(bmap);
            g.FillRectangle(System.Drawing.Brushes.White, 0, 0, bmap.Width-1, bmap.Height-1);
            int hdivs = 10;
            Font f = new Font(FontFamily.GenericSansSerif, 8);
            for (int i = 0; i < hdivs; i++) {
               // With maxposs 400 the labels are 0, 40, ..., 360, and x = width*val/maxposs places
               // each label proportionally; the line at 0 is skipped because the border covers it.
               int val = maxposs*i/hdivs;
               int x = bmap.Width * val / maxposs;
               if (i > 0)
                  g.DrawLine(System.Drawing.Pens.LightBlue, x, 1, x, bmap.Height-2);
               g.DrawString("" + val, f, System.Drawing.Brushes.Blue, x,
                            bmap.Height - 16);
            }
            for (int i = 1; i < 8; i++) {
               int val = maxscore*i/8;
               // y is measured up from the bottom; with maxscore 120 the lines mark 15, 30, ...,
               // 105.
               int y = bmap.Height - bmap.Height * val/maxscore;
               g.DrawLine(System.Drawing.Pens.LightBlue, 1, y, bmap.Width-2, y);
               g.DrawString("" + val, f, System.Drawing.Brushes.Blue, 0, y-14);
            }
            g.DrawRectangle(System.Drawing.Pens.Black, 0, 0, bmap.Width-1, bmap.Height-1);
            g.Dispose();
            // Resetting the index before replaying the filters gives each filter the same color on
            // every redraw.
            colorCount = 0;
            foreach (String[] filt in currentVariants) {
               AddScoreHistory(filt[0], filt[1]);
            }
        }

        /// <summary>
        /// Each history line is split on spaces into fields: 0 is the variant short name, 3 is the
        /// score, 4 is the possible points and 5 is the user. Lines with fewer than six fields are
        /// skipped. Any exception from reading or parsing ends this filter's plot and shows a
        /// message box.
        /// </summary>
        public void AddScoreHistory(string userfilter,
                                    string variantfilter, Color c) {
            Graphics g = Graphics.FromImage(bmap);
            Pen cpen = new Pen(c);
            Pen cpen2 = new Pen(Color.FromArgb(64, cpen.Color));
            StreamReader sr = null;
            try {
                sr = new StreamReader(BoggleForm.HISTORYPATH);
                if (sr == null)
                    return;
                string line;
                char[] delim = { ' ' };
                while ((line = sr.ReadLine()) != null) {
                    string[] sl = line.Split(delim);
                    if (sl.Length >= 6) {
                        // These fields are still parsed, so a non-numeric seed or time value
                        // throws just as a bad score would.
                        int seed = int.Parse(sl[1]); // unused
                        long datetime = long.Parse(sl[2]); // unused
                        int computerscore = int.Parse(sl[3]);
                        int possiblepoints = int.Parse(sl[4]);
                        // Check user filter
                        if (userfilter != "*" &&
                            userfilter != sl[5])
                            continue;
                        // Check variety filter
                        if (variantfilter != "*" &&
                            variantfilter != sl[0])
                            continue;

				        // Example: a width of 456, 200 possible points and maxposs 400 give x=228.
				        // Both coordinates are clamped to the range 1 to size-1, so a score above
				        // maxscore is pinned to the top edge.
				        int x = Math.Min(bmap.Width-1, bmap.Width*possiblepoints/maxposs);
                        int y = Math.Min(bmap.Height-1, bmap.Height - bmap.Height*computerscore/maxscore);
				        x = Math.Max(1, x);
				        y = Math.Max(1, y);
                        // The two thin rectangles form a small plus in the color at alpha 64, so
                        // points that overlap build up a darker mark.
                        g.DrawRectangle(cpen2, x-1, y, 3, 1);
                        g.DrawRectangle(cpen2, x, y-1, 1, 3);
                    }
                }
                // Every filter call draws this red circle again at the same spot, and a negative
                // lastGameMax leaves it out.
                if (lastGameMax >= 0) {
                    int x = Math.Min(bmap.Width-1, bmap.Width*lastGameMax/maxposs);
                    int y = Math.Min(bmap.Height-1, bmap.Height-bmap.Height*lastGameScore/maxscore);
                    x = Math.Max(1, x);
                    y = Math.Max(1, y);
                    g.DrawEllipse(redPen, x - 3, y - 3, 7, 7);
                }

                // The border is drawn again because clamped points can be painted over the edge
                // pixels.
                g.DrawRectangle(blackPen, 0, 0, bmap.Width - 1, bmap.Height - 1);
                // The bitmap was changed in place, so the picture box is invalidated to repaint
                // it.
                historyPicture.Invalidate();
            }
            catch (Exception e) {
                MessageBox.Show("Couldn't open history file " + e,
                                "Wordle");
            }
            finally {
                if (sr != null)
                    sr.Close();
                g.Dispose();
                cpen.Dispose();
                cpen2.Dispose();
            }
        }

        private void okayButton_Click(object sender, System.EventArgs e) {
            Close();
        }

        private void HighScoreDialog_Load(object sender, System.EventArgs e) {
        }

        private void label1_Resize(object sender, System.EventArgs e) {

        }

        private void HighScoreDialog_Resize(object sender, System.EventArgs e) {
            // Bitmap cannot be created with a zero dimension, which a minimized window can give,
            // so the resize is skipped in that case.
            if (historyPicture.Width == 0 || historyPicture.Height == 0) return;
            if (bmap != null)
                bmap.Dispose();
            // The old bitmap is disposed and replaced by one that matches the new size, and Redraw
            // then rebuilds the whole plot onto it.
            bmap = new Bitmap(historyPicture.Width, historyPicture.Height);
            Graphics g = Graphics.FromImage(bmap);
            g.FillRectangle(whiteBrush, 0, 0, historyPicture.Width, historyPicture.Height);
            g.DrawRectangle(blackPen, 0, 0, bmap.Width - 1, bmap.Height - 1);
            g.Dispose();
            historyPicture.Image = bmap;
            Redraw();
            Invalidate();
        }

        private void addButton_Click(object sender, System.EventArgs e) {
            string v = "*";
            // We need to convert between pretty name and short name
            if (variantBox.Text == "*") {
                v = "*";
            }
            else {
                // The combo box shows pretty names, but the filters need short names; a pretty
                // name with no match keeps "*".
                foreach (GameType var in BoggleForm.varieties) {
                    if (var.getPrettyName() == variantBox.Text) {
                        v = var.getShortName();
                        break;
                    }
                }
            }
            colorCount++;
            if (colorCount >= colors.Length)
                colorCount = 0;
            currentVariants.Add(new string[] { userBox.Text, v });
            Redraw();
        }

        private void clearButton_Click(object sender, System.EventArgs e) {
            Graphics g = Graphics.FromImage(bmap);
            g.FillRectangle(whiteBrush, 0, 0, bmap.Width, bmap.Height);
            g.DrawRectangle(blackPen, 0, 0, bmap.Width - 1, bmap.Height - 1);
            g.Dispose();
            // With the filter list empty, Redraw draws only the grid, so the last-game circle also
            // disappears until a filter is added.
            currentVariants = new ArrayList();
            historyPicture.Invalidate();
            colorCount = 0;
            Redraw();
        }

        private void horizScaleBar_Scroll(object sender, System.EventArgs e) {
           // The bar ranges from 200 to 3000 and sets the x-axis maximum directly, which overrides
           // the value computed in the constructor.
           maxposs = horizScaleBar.Value;
           Redraw();
        }
    }
}
