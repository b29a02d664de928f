/*
 * A fixed-size dialog that gathers the next round's settings; OK and Cancel close it through their
 * DialogResult. The form adds no items to either drop-down list, so whoever shows it must fill
 * them and then read the public fields afterwards.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace WordlePC
{
	/// <summary>
	/// Asks for the next round: the variety, the player, a board number (empty for a random
	/// board) and whether it is an untimed, unscored practice round.
	/// </summary>
	public class NewGameForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		public System.Windows.Forms.ComboBox variantBox;
		public System.Windows.Forms.ComboBox playerBox;
		public System.Windows.Forms.TextBox gameNumber;
		public System.Windows.Forms.CheckBox practiceCheck;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button cancelButton;

		public NewGameForm()
		{
			InitializeComponent();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.variantBox = new System.Windows.Forms.ComboBox();
			this.playerBox = new System.Windows.Forms.ComboBox();
			this.gameNumber = new System.Windows.Forms.TextBox();
			this.practiceCheck = new System.Windows.Forms.CheckBox();
			this.okButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 12);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(88, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "Variety:";
			// 
			// variantBox
			// 
			this.variantBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.variantBox.Location = new System.Drawing.Point(104, 8);
			this.variantBox.Name = "variantBox";
			this.variantBox.Size = new System.Drawing.Size(144, 21);
			this.variantBox.TabIndex = 1;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 44);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(88, 16);
			this.label2.TabIndex = 2;
			this.label2.Text = "Player:";
			// 
			// playerBox
			// 
			this.playerBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.playerBox.Location = new System.Drawing.Point(104, 40);
			this.playerBox.Name = "playerBox";
			this.playerBox.Size = new System.Drawing.Size(144, 21);
			this.playerBox.TabIndex = 3;
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(8, 76);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(96, 16);
			this.label3.TabIndex = 4;
			this.label3.Text = "Game number:";
			// 
			// gameNumber
			// 
			this.gameNumber.Location = new System.Drawing.Point(104, 72);
			this.gameNumber.Name = "gameNumber";
			this.gameNumber.Size = new System.Drawing.Size(144, 20);
			this.gameNumber.TabIndex = 5;
			this.gameNumber.Text = "";
			// 
			// practiceCheck
			// 
			this.practiceCheck.Location = new System.Drawing.Point(104, 100);
			this.practiceCheck.Name = "practiceCheck";
			this.practiceCheck.Size = new System.Drawing.Size(144, 20);
			this.practiceCheck.TabIndex = 6;
			this.practiceCheck.Text = "Practice (untimed)";
			// 
			// okButton
			// 
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.Location = new System.Drawing.Point(88, 132);
			this.okButton.Name = "okButton";
			this.okButton.TabIndex = 7;
			this.okButton.Text = "OK";
			// 
			// cancelButton
			// 
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(172, 132);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.TabIndex = 8;
			this.cancelButton.Text = "Cancel";
			// 
			// NewGameForm
			// 
			this.AcceptButton = this.okButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(256, 164);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.practiceCheck);
			this.Controls.Add(this.gameNumber);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.playerBox);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.variantBox);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "NewGameForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "New Game";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
