/*
 * Builds the end-of-round summary once, in the constructor: the score line and both word lists
 * come straight from the arguments. The histogram then gets one group of two bars, found and on
 * the board, for each word length from the round's minimum up to eight.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace WordlePC
{
	/// <summary>
	/// Shows a finished round: the points scored out of those possible, the words found and
	/// missed, and a histogram of words found against words on the board for each length.
	/// </summary>
	public class ScoringDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label scoreLabel;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.ListBox foundBox;
		private System.Windows.Forms.ListBox missedBox;
		private WordlePC.Histogram histogram;
		private System.Windows.Forms.Button okButton;

		public ScoringDialog(GameRound round, ArrayList found, ArrayList missed, int score, int maxscore)
		{
			InitializeComponent();

			scoreLabel.Text = score + " of " + maxscore + " points";
			foundBox.Items.AddRange(found.ToArray());
			missedBox.Items.AddRange(missed.ToArray());

			// One column a word length, the last one for eight letters or more; each column
			// layers the words found in front of all the words on the board.
			double[] foundCounts = new double[9];
			// Found words go into both arrays and missed ones only into boardCounts, so a found
			// bar is never taller than its board bar. For example, "absolutely" has ten letters
			// and lands in slot 8.
			double[] boardCounts = new double[9];
			foreach (string s in found)
			{
				foundCounts[Math.Min(8, s.Length)]++;
				boardCounts[Math.Min(8, s.Length)]++;
			}
			foreach (string s in missed)
			{
				boardCounts[Math.Min(8, s.Length)]++;
			}
			// Columns start at round.minimumlength; a word shorter than that is counted but gets
			// no column.
			for (int length = round.minimumlength; length <= 8; length++)
			{
				histogram.Add(length < 8 ? "" + length : "8+", new double[] { foundCounts[length], boardCounts[length] });
			}
			histogram.AutoScale(false, true);
			// A board without words still needs a range to plot against.
			if (histogram.HighValue < 1)
				histogram.HighValue = 1;
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.scoreLabel = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.foundBox = new System.Windows.Forms.ListBox();
			this.missedBox = new System.Windows.Forms.ListBox();
			this.histogram = new WordlePC.Histogram();
			this.okButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// scoreLabel
			// 
			this.scoreLabel.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
			this.scoreLabel.Location = new System.Drawing.Point(8, 8);
			this.scoreLabel.Name = "scoreLabel";
			this.scoreLabel.Size = new System.Drawing.Size(476, 20);
			this.scoreLabel.TabIndex = 0;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 32);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(130, 16);
			this.label1.TabIndex = 1;
			this.label1.Text = "Found:";
			// 
			// foundBox
			// 
			this.foundBox.Font = new System.Drawing.Font("Courier New", 8F);
			this.foundBox.Location = new System.Drawing.Point(8, 48);
			this.foundBox.Name = "foundBox";
			this.foundBox.Size = new System.Drawing.Size(130, 200);
			this.foundBox.TabIndex = 2;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(146, 32);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(130, 16);
			this.label2.TabIndex = 3;
			this.label2.Text = "Missed:";
			// 
			// missedBox
			// 
			this.missedBox.Font = new System.Drawing.Font("Courier New", 8F);
			this.missedBox.Location = new System.Drawing.Point(146, 48);
			this.missedBox.Name = "missedBox";
			this.missedBox.Size = new System.Drawing.Size(130, 200);
			this.missedBox.TabIndex = 4;
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(284, 32);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(200, 16);
			this.label3.TabIndex = 5;
			this.label3.Text = "Words by length (found / on board):";
			// 
			// histogram
			// 
			this.histogram.Location = new System.Drawing.Point(284, 48);
			this.histogram.Name = "histogram";
			this.histogram.Size = new System.Drawing.Size(200, 200);
			this.histogram.TabIndex = 6;
			// 
			// okButton
			// 
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.Location = new System.Drawing.Point(409, 256);
			this.okButton.Name = "okButton";
			this.okButton.TabIndex = 7;
			this.okButton.Text = "OK";
			// 
			// ScoringDialog
			// 
			this.AcceptButton = this.okButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.okButton;
			this.ClientSize = new System.Drawing.Size(492, 288);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.histogram);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.missedBox);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.foundBox);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.scoreLabel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ScoringDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Round Over";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
