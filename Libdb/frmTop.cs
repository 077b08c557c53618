/*
 * Builds the library's top page in code: a large label with the library name and three buttons.
 * The name comes from CAppSetting, loaded once in the constructor. The loan and return buttons
 * hand the work to the MDI parent, which must be a Form1. The search button opens a frmSearch as
 * another child of the same parent.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Libdb
{
	/// <summary>
	/// トップページ。図書館名と、カウンター業務への入口。
	/// </summary>
	public class frmTop : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblLibName;
		private System.Windows.Forms.Button btnKashi;
		private System.Windows.Forms.Button btnHenkyaku;
		private System.Windows.Forms.Button btnSearch;

		public frmTop()
		{
			// The setting is read only here, so a changed library name shows only on a top page
			// built after the change.
			CAppSetting setting = new CAppSetting();
			setting.LoadAppSetting();
			this.lblLibName = new System.Windows.Forms.Label();
			this.btnKashi = new System.Windows.Forms.Button();
			this.btnHenkyaku = new System.Windows.Forms.Button();
			this.btnSearch = new System.Windows.Forms.Button();
			this.lblLibName.Font = new System.Drawing.Font("MS UI Gothic", 20F, System.Drawing.FontStyle.Bold);
			this.lblLibName.Location = new System.Drawing.Point(16, 16);
			this.lblLibName.Size = new System.Drawing.Size(400, 40);
			this.lblLibName.Text = setting.LibraryName;
			this.btnKashi.Location = new System.Drawing.Point(16, 72);
			this.btnKashi.Size = new System.Drawing.Size(120, 48);
			// The F9 to F11 in the captions are only text; this form handles no keys itself.
			this.btnKashi.Text = "貸出 (F9)";
			this.btnKashi.Click += new System.EventHandler(this.btnKashi_Click);
			this.btnHenkyaku.Location = new System.Drawing.Point(152, 72);
			this.btnHenkyaku.Size = new System.Drawing.Size(120, 48);
			this.btnHenkyaku.Text = "返却 (F10)";
			this.btnHenkyaku.Click += new System.EventHandler(this.btnHenkyaku_Click);
			this.btnSearch.Location = new System.Drawing.Point(288, 72);
			this.btnSearch.Size = new System.Drawing.Size(120, 48);
			this.btnSearch.Text = "検索・予約 (F11)";
			this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
			this.ClientSize = new System.Drawing.Size(432, 140);
			this.Controls.AddRange(new System.Windows.Forms.Control[] { this.lblLibName, this.btnKashi, this.btnHenkyaku, this.btnSearch });
			this.Text = "トップページ";
		}

		/// <summary>
		/// The cast needs a Form1 parent: with no MDI parent the call throws
		/// NullReferenceException, and with another form type the cast throws InvalidCastException.
		/// </summary>
		private void btnKashi_Click(object sender, System.EventArgs e)
		{
			((Form1)this.MdiParent).ShowKashidashiDialog();
		}

		private void btnHenkyaku_Click(object sender, System.EventArgs e)
		{
			((Form1)this.MdiParent).ShowHenkyakuDialog();
		}

		/// <summary>
		/// Every click opens another search window; an open one is never reused.
		/// </summary>
		private void btnSearch_Click(object sender, System.EventArgs e)
		{
			frmSearch search = new frmSearch();
			search.MdiParent = this.MdiParent;
			search.Show();
		}
	}
}
