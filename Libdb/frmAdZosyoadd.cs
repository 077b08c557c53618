/*
 * Registers books from CSV rows in the column order shown in label1, taking either text typed into
 * the box or a Shift_JIS file. Both buttons turn their source into a StreamReader and share
 * AddZosyo, which passes it to the worker and reports how many books were registered.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace Libdb
{
	/// <summary>
	/// 蔵書登録。CSVの行（入力またはShift_JISのファイル）から蔵書を登録する。
	/// 列: 登録番号,種別コード,図書名,図書名フリガナ,著者名,著者名フリガナ,出版社,出版年,叢書注記,ISBN,区別,金額,分類№,所在,購入年度,配架位置,テーマ,備考
	/// </summary>
	public class frmAdZosyoadd : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtCSV;
		private System.Windows.Forms.Button btnAdd;
		private System.Windows.Forms.Button btnFile;

		public frmAdZosyoadd()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.txtCSV = new System.Windows.Forms.TextBox();
			this.btnAdd = new System.Windows.Forms.Button();
			this.btnFile = new System.Windows.Forms.Button();
			this.label1.Location = new System.Drawing.Point(12, 9);
			this.label1.Size = new System.Drawing.Size(660, 30);
			this.label1.Text = "登録番号,種別コード,図書名,図書名フリガナ,著者名,著者名フリガナ,出版社,出版年,叢書注記,ISBN,区別,金額,分類№,所在,購入年度,配架位置,テーマ,備考";
			this.txtCSV.Location = new System.Drawing.Point(12, 42);
			this.txtCSV.Size = new System.Drawing.Size(660, 280);
			this.txtCSV.Multiline = true;
			this.txtCSV.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.btnAdd.Location = new System.Drawing.Point(516, 330);
			this.btnAdd.Text = "登録";
			this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
			this.btnFile.Location = new System.Drawing.Point(597, 330);
			this.btnFile.Text = "ファイル";
			this.btnFile.Click += new System.EventHandler(this.btnFile_Click);
			this.ClientSize = new System.Drawing.Size(684, 364);
			this.Controls.AddRange(new System.Windows.Forms.Control[] { this.label1, this.txtCSV, this.btnAdd, this.btnFile });
			this.Text = "蔵書登録";
		}

		private void btnAdd_Click(object sender, System.EventArgs e)
		{
			// Typed text is encoded to UTF-8 bytes and read back as UTF-8, so it reaches the same
			// StreamReader-based path as a file with its characters unchanged.
			AddZosyo(new StreamReader(new MemoryStream(Encoding.UTF8.GetBytes(txtCSV.Text)), Encoding.UTF8));
		}

		private void btnFile_Click(object sender, System.EventArgs e)
		{
			OpenFileDialog dlg = new OpenFileDialog();
			dlg.Filter = "CSV files (*.csv)|*.csv|All files (*.*)|*.*";
			if (dlg.ShowDialog(this) != DialogResult.OK) return;
			// Files are read as Shift_JIS, and the using block closes the file after AddZosyo
			// returns.
			using (StreamReader sr = new StreamReader(dlg.FileName, Encoding.GetEncoding("shift_jis"))){
				AddZosyo(sr);
			}
		}

		private void AddZosyo(StreamReader reader)
		{
			// Shows the wait cursor while the worker runs.
			Cursor.Current = Cursors.WaitCursor;
			int count = 0;
			// count stays 0 unless the worker's AddZosyo inside Work assigns it, and that value is
			// reported as is.
			frmAdTable.Work(w => count = w.AddZosyo(reader));
			MessageBox.Show(count.ToString() + "冊登録しました");
		}
	}
}
