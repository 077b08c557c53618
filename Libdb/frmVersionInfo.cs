/*
 * A small fixed-size dialog that shows the application's product name and version, both read from
 * Application when it is built, with a single OK button.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Libdb
{
	/// <summary>
	/// バージョン情報
	/// </summary>
	public class frmVersionInfo : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblName;
		private System.Windows.Forms.Label lblVersion;
		private System.Windows.Forms.Button btnOK;

		public frmVersionInfo()
		{
			this.lblName = new System.Windows.Forms.Label();
			this.lblVersion = new System.Windows.Forms.Label();
			this.btnOK = new System.Windows.Forms.Button();
			this.lblName.Location = new System.Drawing.Point(12, 16);
			this.lblName.Size = new System.Drawing.Size(260, 20);
			this.lblName.Text = Application.ProductName;
			this.lblVersion.Location = new System.Drawing.Point(12, 40);
			this.lblVersion.Size = new System.Drawing.Size(260, 20);
			this.lblVersion.Text = "バージョン " + Application.ProductVersion;
			// A button with a DialogResult closes a dialog opened with ShowDialog without needing
			// a Click handler.
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(197, 70);
			this.btnOK.Text = "OK";
			// The one OK button is both accept and cancel button, so Enter and Esc both close the
			// dialog with DialogResult.OK.
			this.AcceptButton = this.CancelButton = this.btnOK;
			this.ClientSize = new System.Drawing.Size(284, 104);
			this.Controls.AddRange(new System.Windows.Forms.Control[] { this.lblName, this.lblVersion, this.btnOK });
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = this.MinimizeBox = false;
			this.Text = "バージョン情報";
		}
	}
}
