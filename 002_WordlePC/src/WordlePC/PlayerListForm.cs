/*
 * Lets the player names be edited as free text in a multiline box. The OK handler sets okayed
 * before the button's DialogResult closes the dialog, while Cancel, Escape or the title bar leave
 * it as it was.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace WordlePC
{
	/// <summary>
	/// Edits the player names, one a line. okayed tells whether the list was accepted with OK.
	/// </summary>
	public class PlayerListForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		public System.Windows.Forms.TextBox playerListBox;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button cancelButton;

		public bool okayed = false;

		public PlayerListForm()
		{
			InitializeComponent();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.playerListBox = new System.Windows.Forms.TextBox();
			this.okButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(200, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "Players (one name a line):";
			// 
			// playerListBox
			// 
			this.playerListBox.AcceptsReturn = true;
			this.playerListBox.Location = new System.Drawing.Point(8, 28);
			this.playerListBox.Multiline = true;
			this.playerListBox.Name = "playerListBox";
			this.playerListBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.playerListBox.Size = new System.Drawing.Size(200, 160);
			this.playerListBox.TabIndex = 1;
			this.playerListBox.Text = "";
			// 
			// okButton
			// 
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.Location = new System.Drawing.Point(48, 196);
			this.okButton.Name = "okButton";
			this.okButton.TabIndex = 2;
			this.okButton.Text = "OK";
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// cancelButton
			// 
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(132, 196);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.TabIndex = 3;
			this.cancelButton.Text = "Cancel";
			// 
			// PlayerListForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(216, 228);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.playerListBox);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "PlayerListForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Edit Player List";
			this.ResumeLayout(false);
		}
		#endregion

		private void okButton_Click(object sender, System.EventArgs e)
		{
			okayed = true;
		}
	}
}
