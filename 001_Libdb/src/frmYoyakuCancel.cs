using System;
using System.Data;
using System.Data.OleDb;
using System.Drawing;
using System.Windows.Forms;

namespace Libdb
{
	/// <summary>
	/// 予約取消。利用者番号からその人の予約を一覧し、選んだ予約を取り消す。
	/// </summary>
	public class frmYoyakuCancel : System.Windows.Forms.Form
	{
		private OleDbConnection myConn = new OleDbConnection();
		private DataTable dtYoyaku = new DataTable("予約記録");
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtUser;
		private System.Windows.Forms.DataGrid dataGrid1;
		private System.Windows.Forms.Button btnCancel;

		public frmYoyakuCancel()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.txtUser = new System.Windows.Forms.TextBox();
			this.dataGrid1 = new System.Windows.Forms.DataGrid();
			this.btnCancel = new System.Windows.Forms.Button();
			this.label1.Location = new System.Drawing.Point(12, 15);
			this.label1.Text = "利用者番号";
			this.txtUser.Location = new System.Drawing.Point(120, 12);
			this.txtUser.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtUser_KeyDown);
			this.dataGrid1.Location = new System.Drawing.Point(12, 40);
			this.dataGrid1.Size = new System.Drawing.Size(460, 200);
			this.dataGrid1.ReadOnly = true;
			this.dataGrid1.DataSource = dtYoyaku;
			this.btnCancel.Location = new System.Drawing.Point(397, 248);
			this.btnCancel.Text = "取消";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			this.ClientSize = new System.Drawing.Size(484, 280);
			this.Controls.AddRange(new System.Windows.Forms.Control[] { this.label1, this.txtUser, this.dataGrid1, this.btnCancel });
			this.Text = "予約取消";
			myConn.ConnectionString = CCounterWork.GetConnString();
		}

		public void myOpenForm(Form parent)
		{
			this.MdiParent = parent;
			this.Show();
		}

		private void txtUser_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode != Keys.Enter) return;
			long user;
			long.TryParse(txtUser.Text, out user);
			OleDbDataAdapter da = new OleDbDataAdapter("SELECT 予約記録.予約番号, 蔵書.図書名, 予約記録.予約日 FROM 予約記録 INNER JOIN 蔵書 ON 予約記録.図書登録番号 = 蔵書.内部図書番号 WHERE 予約記録.利用者番号 = ? AND 予約記録.予約図書貸出済み = false", myConn);
			da.SelectCommand.Parameters.Add(CCounterWork.MakeParameter("利用者番号", OleDbType.Integer, user));
			dtYoyaku.Clear();
			da.Fill(dtYoyaku);
			if (dtYoyaku.Rows.Count == 0){
				MessageBox.Show("予約はありません");
			}
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			if (dtYoyaku.Rows.Count == 0 || dataGrid1.CurrentRowIndex < 0) return;
			DataRowView row = dtYoyaku.DefaultView[dataGrid1.CurrentRowIndex];
			myConn.Open();
			try{
				new CCounterWork(myConn).RemoveYoyaku(Convert.ToInt64(row["予約番号"]));
			}finally{
				myConn.Close();
			}
			row.Delete();
			dtYoyaku.AcceptChanges();
		}
	}
}
