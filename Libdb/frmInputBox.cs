/*
 * Provides a small modal dialog with a prompt label, one text box and OK/Cancel buttons whose
 * DialogResult values close it when shown with ShowDialog.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Libdb
{
	/// <summary>
	/// 一行入力ダイアログ。OKならDialogResult.OK、入力はtxtInputに残る。
	/// </summary>
	public class frmInputBox : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblPrompt;
		/// <summary>
		/// Public so the caller can read the entered text after the dialog closes.
		/// </summary>
		public System.Windows.Forms.TextBox txtInput;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;

		/// <summary>
		/// A passwordChar of '\0' leaves input unmasked; Enter presses OK and Escape presses
		/// Cancel.
		/// </summary>
		public frmInputBox(string prompt, string caption, char passwordChar)
		{
			InitializeComponent();
			this.lblPrompt.Text = prompt;
			this.Text = caption;
			this.txtInput.PasswordChar = passwordChar;
		}

		private void InitializeComponent()
		{
			this.lblPrompt = new System.Windows.Forms.Label();
			this.txtInput = new System.Windows.Forms.TextBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.lblPrompt.Location = new System.Drawing.Point(12, 12);
			this.lblPrompt.Size = new System.Drawing.Size(300, 20);
			this.txtInput.Location = new System.Drawing.Point(12, 36);
			this.txtInput.Size = new System.Drawing.Size(300, 19);
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(156, 66);
			this.btnOK.Text = "OK";
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(237, 66);
			this.btnCancel.Text = "キャンセル";
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(324, 100);
			this.Controls.AddRange(new System.Windows.Forms.Control[] { this.lblPrompt, this.txtInput, this.btnOK, this.btnCancel });
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = this.MinimizeBox = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
		}
	}
}
