/*
 * Shows a read-only, scrollable multi-line text window that stays hidden until the first
 * AppendText call.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Libdb
{
	/// <summary>
	/// 複数行のメッセージ窓。文字が追加されると表示される。
	/// </summary>
	public class frmMLMessage : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TextBox txtMessage;

		public frmMLMessage(string title)
		{
			this.txtMessage = new System.Windows.Forms.TextBox();
			this.txtMessage.Dock = System.Windows.Forms.DockStyle.Fill;
			this.txtMessage.Multiline = true;
			this.txtMessage.ReadOnly = true;
			this.txtMessage.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.ClientSize = new System.Drawing.Size(480, 320);
			this.Controls.Add(this.txtMessage);
			this.Text = title;
		}

		public void AppendText(string text)
		{
			// Text accumulates; later calls only append, since the form is already visible.
			this.txtMessage.AppendText(text);
			if (!this.Visible){
				this.Show();
			}
		}
	}
}
