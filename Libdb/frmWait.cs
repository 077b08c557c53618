/*
 * Shows a message centred in a small window that has no control box, so the caller closes it. The
 * label is public so the text can be changed while it is shown, and topMost keeps the window above
 * other windows.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Libdb
{
	/// <summary>
	/// 処理中の表示。
	/// </summary>
	public class frmWait : System.Windows.Forms.Form
	{
		public System.Windows.Forms.Label Label;

		public frmWait(string message, bool topMost)
		{
			this.Label = new System.Windows.Forms.Label();
			this.Label.Dock = System.Windows.Forms.DockStyle.Fill;
			this.Label.Text = message;
			this.Label.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.ClientSize = new System.Drawing.Size(240, 60);
			this.Controls.Add(this.Label);
			this.ControlBox = false;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.TopMost = topMost;
		}
	}
}
