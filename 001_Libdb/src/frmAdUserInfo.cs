using System;
using System.Data;
using System.Data.OleDb;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace Libdb
{
	/// <summary>
	/// 利用者情報管理。利用者の編集、削除、一括異動。
	/// </summary>
	public class frmAdUserInfo : System.Windows.Forms.Form
	{
		private OleDbConnection myConn = new OleDbConnection();
		private OleDbDataAdapter daUser;
		private DataTable dtUser = new DataTable("図書館利用者");
		private System.Windows.Forms.DataGrid dataGrid1;
		private System.Windows.Forms.Button btnSave;
		private System.Windows.Forms.Button btnDelete;
		private System.Windows.Forms.TextBox txtFrom;
		private System.Windows.Forms.TextBox txtTo;
		private System.Windows.Forms.Button btnRangeDelete;
		private System.Windows.Forms.Button btnClassChange;
		private System.Windows.Forms.Button btnHankaku;

		public frmAdUserInfo()
		{
			this.dataGrid1 = new System.Windows.Forms.DataGrid();
			this.btnSave = new System.Windows.Forms.Button();
			this.btnDelete = new System.Windows.Forms.Button();
			this.txtFrom = new System.Windows.Forms.TextBox();
			this.txtTo = new System.Windows.Forms.TextBox();
			this.btnRangeDelete = new System.Windows.Forms.Button();
			this.btnClassChange = new System.Windows.Forms.Button();
			this.btnHankaku = new System.Windows.Forms.Button();
			this.dataGrid1.Location = new System.Drawing.Point(12, 12);
			this.dataGrid1.Size = new System.Drawing.Size(660, 330);
			this.dataGrid1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.dataGrid1.DataSource = dtUser;
			this.btnSave.Text = "保存";
			this.btnDelete.Text = "削除";
			this.txtFrom.Width = this.txtTo.Width = 70;
			this.btnRangeDelete.Text = "範囲削除";
			this.btnClassChange.Text = "一括異動";
			this.btnHankaku.Text = "学年を半角に";
			this.btnHankaku.Width = 90;
			int x = 12;
			foreach (Control c in new Control[] { btnSave, btnDelete, txtFrom, txtTo, btnRangeDelete, btnClassChange, btnHankaku }){
				c.Location = new System.Drawing.Point(x, 352);
				c.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
				x += c.Width + 8;
			}
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
			this.btnRangeDelete.Click += new System.EventHandler(this.btnRangeDelete_Click);
			this.btnClassChange.Click += new System.EventHandler(this.btnClassChange_Click);
			this.btnHankaku.Click += new System.EventHandler(this.btnHankaku_Click);
			this.ClientSize = new System.Drawing.Size(684, 388);
			this.Controls.AddRange(new System.Windows.Forms.Control[] { this.dataGrid1, this.btnSave, this.btnDelete, this.txtFrom, this.txtTo, this.btnRangeDelete, this.btnClassChange, this.btnHankaku });
			this.Text = "利用者情報管理";
			myConn.ConnectionString = CCounterWork.GetConnString();
			daUser = new OleDbDataAdapter("SELECT * FROM 図書館利用者 ORDER BY 利用者番号", myConn);
			OleDbCommandBuilder builder = new OleDbCommandBuilder(daUser);
			builder.QuotePrefix = "[";
			builder.QuoteSuffix = "]";
			LoadUsers();
		}

		private void LoadUsers()
		{
			dtUser.Clear();
			daUser.Fill(dtUser);
		}

		private void btnSave_Click(object sender, System.EventArgs e)
		{
			try{
				daUser.Update(dtUser);
				MessageBox.Show("保存しました");
			}catch(Exception ex){
				MessageBox.Show("保存できませんでした\n\n" + ex.Message);
			}
		}

		/// <summary>
		/// 利用者を操作する。connを開いてworkを渡し、終わったら一覧を読み直す。
		/// </summary>
		private void Work(Action<CCounterWork> action)
		{
			myConn.Open();
			try{
				action(new CCounterWork(myConn));
			}finally{
				myConn.Close();
			}
			LoadUsers();
		}

		private void btnDelete_Click(object sender, System.EventArgs e)
		{
			if (dtUser.Rows.Count == 0 || dataGrid1.CurrentRowIndex < 0) return;
			DataRowView row = dtUser.DefaultView[dataGrid1.CurrentRowIndex];
			if (MessageBox.Show(row["氏名"] + " を削除しますか", "削除", MessageBoxButtons.OKCancel) != DialogResult.OK) return;
			Work(w => w.UserDel(Convert.ToInt64(row["利用者番号"])));
		}

		private void btnRangeDelete_Click(object sender, System.EventArgs e)
		{
			long from, to;
			if (!long.TryParse(txtFrom.Text, out from) || !long.TryParse(txtTo.Text, out to)){
				MessageBox.Show("利用者番号の範囲を数値で入力してください");
				return;
			}
			if (MessageBox.Show(from + " から " + to + " までの利用者を削除しますか", "削除", MessageBoxButtons.OKCancel) != DialogResult.OK) return;
			int count = 0;
			Work(w => count = w.UserDel(from, to));
			MessageBox.Show(count.ToString() + "人削除しました");
		}

		private void btnClassChange_Click(object sender, System.EventArgs e)
		{
			OpenFileDialog dlg = new OpenFileDialog();
			dlg.Filter = "CSV files (*.csv)|*.csv|All files (*.*)|*.*";
			if (dlg.ShowDialog(this) != DialogResult.OK) return;
			int count = 0;
			Work(w => {
				using (StreamReader sr = new StreamReader(dlg.FileName, Encoding.GetEncoding("shift_jis"))){
					count = w.ChangeUserClass(sr);
				}
			});
			if (count >= 0){
				MessageBox.Show(count.ToString() + "人変更しました");
			}
		}

		private void btnHankaku_Click(object sender, System.EventArgs e)
		{
			Work(w => w.Gakunen_mb2sb());
		}
	}
}
