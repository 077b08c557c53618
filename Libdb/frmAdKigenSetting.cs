/*
 * Edits only the loan limit and the loan period from the application settings. The constructor
 * builds the controls by hand and shows the stored values. Save parses both boxes and rejects the
 * whole save if either is not an integer. It then reloads the settings file, sets the two values
 * and writes the file back, so any other settings stored since the form opened are kept.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Libdb
{
	/// <summary>
	/// 貸出冊数・返却日設定
	/// </summary>
	public class frmAdKigenSetting : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox txtSassu;
		private System.Windows.Forms.TextBox txtKigen;
		private System.Windows.Forms.Button btnSave;
		private CAppSetting setting = new CAppSetting();

		public frmAdKigenSetting()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.txtSassu = new System.Windows.Forms.TextBox();
			this.txtKigen = new System.Windows.Forms.TextBox();
			this.btnSave = new System.Windows.Forms.Button();
			this.label1.Location = new System.Drawing.Point(12, 15);
			this.label1.Size = new System.Drawing.Size(150, 20);
			this.label1.Text = "貸出冊数（一人あたり）";
			this.txtSassu.Location = new System.Drawing.Point(170, 12);
			this.label2.Location = new System.Drawing.Point(12, 43);
			this.label2.Size = new System.Drawing.Size(150, 20);
			this.label2.Text = "返却日までの日数";
			this.txtKigen.Location = new System.Drawing.Point(170, 40);
			this.btnSave.Location = new System.Drawing.Point(195, 72);
			this.btnSave.Text = "保存";
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			this.ClientSize = new System.Drawing.Size(284, 108);
			this.Controls.AddRange(new System.Windows.Forms.Control[] { this.label1, this.txtSassu, this.label2, this.txtKigen, this.btnSave });
			this.Text = "貸出冊数・返却日設定";
			// Loading comes after the controls are built, so the text boxes show stored values, or
			// the defaults of 5 and 14 when no file exists.
			setting.LoadAppSetting();
			this.txtSassu.Text = setting.KashidashiSassu.ToString();
			this.txtKigen.Text = setting.KashidashiKigen.ToString();
		}

		private void btnSave_Click(object sender, System.EventArgs e)
		{
			int sassu, kigen;
			// TryParse takes any 32-bit integer, signed or zero, but no decimals or spaces in
			// between; if the first box fails, the second is not parsed.
			if (!int.TryParse(txtSassu.Text, out sassu) || !int.TryParse(txtKigen.Text, out kigen)){
				MessageBox.Show("数値を入力してください");
				return;
			}
			// Reloading here, rather than reusing the copy loaded in the constructor, keeps
			// changes that the settings dialog saved meanwhile.
			setting.LoadAppSetting();
			setting.KashidashiSassu = sassu;
			setting.KashidashiKigen = kigen;
			setting.SaveAppSetting();
			MessageBox.Show("保存しました");
		}
	}
}
