using System;
using System.Data;
using System.Data.OleDb;
using System.Drawing;
using System.Windows.Forms;

namespace Libdb
{
	/// <summary>
	/// 蔵書情報管理。図書名かバーコードで探した蔵書を編集・削除・紛失処理する。
	/// </summary>
	public class frmAdTosyoJohoKanri : System.Windows.Forms.Form
	{
		private OleDbConnection myConn = new OleDbConnection();
		private OleDbDataAdapter daZosyo;
		private DataTable dtZosyo = new DataTable("蔵書");
		private System.Windows.Forms.TextBox txtFind;
		private System.Windows.Forms.RadioButton rdoTitle;
		private System.Windows.Forms.RadioButton rdoBarcord;
		private System.Windows.Forms.Button btnFind;
		private System.Windows.Forms.DataGrid dataGrid1;
		private System.Windows.Forms.Button btnSave;
		private System.Windows.Forms.Button btnDelete;
		private System.Windows.Forms.Button btnLost;
		private System.Windows.Forms.Button btnNoTitle;

		public frmAdTosyoJohoKanri()
		{
			this.txtFind = new System.Windows.Forms.TextBox();
			this.rdoTitle = new System.Windows.Forms.RadioButton();
			this.rdoBarcord = new System.Windows.Forms.RadioButton();
			this.btnFind = new System.Windows.Forms.Button();
			this.dataGrid1 = new System.Windows.Forms.DataGrid();
			this.btnSave = new System.Windows.Forms.Button();
			this.btnDelete = new System.Windows.Forms.Button();
			this.btnLost = new System.Windows.Forms.Button();
			this.btnNoTitle = new System.Windows.Forms.Button();
			this.txtFind.Location = new System.Drawing.Point(12, 12);
			this.txtFind.Size = new System.Drawing.Size(200, 19);
			this.rdoTitle.Checked = true;
			this.rdoTitle.Location = new System.Drawing.Point(222, 10);
			this.rdoTitle.Text = "図書名";
			this.rdoBarcord.Location = new System.Drawing.Point(330, 10);
			this.rdoBarcord.Text = "バーコード";
			this.btnFind.Location = new System.Drawing.Point(440, 10);
			this.btnFind.Text = "検索";
			this.btnFind.Click += new System.EventHandler(this.btnFind_Click);
			this.dataGrid1.Location = new System.Drawing.Point(12, 40);
			this.dataGrid1.Size = new System.Drawing.Size(760, 360);
			this.dataGrid1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.dataGrid1.DataSource = dtZosyo;
			this.btnSave.Text = "保存";
			this.btnDelete.Text = "削除";
			this.btnLost.Text = "紛失";
			this.btnNoTitle.Text = "無題図書の削除";
			this.btnNoTitle.Width = 110;
			int x = 12;
			foreach (Button b in new Button[] { btnSave, btnDelete, btnLost, btnNoTitle }){
				b.Location = new System.Drawing.Point(x, 410);
				b.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
				x += b.Width + 8;
			}
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
			this.btnLost.Click += new System.EventHandler(this.btnLost_Click);
			this.btnNoTitle.Click += new System.EventHandler(this.btnNoTitle_Click);
			this.AcceptButton = this.btnFind;
			this.ClientSize = new System.Drawing.Size(784, 444);
			this.Controls.AddRange(new System.Windows.Forms.Control[] { this.txtFind, this.rdoTitle, this.rdoBarcord, this.btnFind, this.dataGrid1, this.btnSave, this.btnDelete, this.btnLost, this.btnNoTitle });
			this.Text = "蔵書情報管理";
			myConn.ConnectionString = CCounterWork.GetConnString();
		}

		private void btnFind_Click(object sender, System.EventArgs e)
		{
			if (rdoTitle.Checked){
				daZosyo = new OleDbDataAdapter("SELECT * FROM 蔵書 WHERE 図書名 LIKE ?", myConn);
				daZosyo.SelectCommand.Parameters.Add(CCounterWork.MakeParameter("図書名", OleDbType.VarWChar, "%" + txtFind.Text + "%"));
			}else{
				daZosyo = new OleDbDataAdapter("SELECT * FROM 蔵書 WHERE 内部図書番号 = ?", myConn);
				daZosyo.SelectCommand.Parameters.Add(CCounterWork.MakeParameter("内部図書番号", OleDbType.Integer, new CBBCachedTrans(myConn, null).Barcord2Book(txtFind.Text)));
			}
			OleDbCommandBuilder builder = new OleDbCommandBuilder(daZosyo);
			builder.QuotePrefix = "[";
			builder.QuoteSuffix = "]";
			dtZosyo.Clear();
			daZosyo.Fill(dtZosyo);
		}

		private void btnSave_Click(object sender, System.EventArgs e)
		{
			if (daZosyo == null) return;
			try{
				daZosyo.Update(dtZosyo);
				MessageBox.Show("保存しました");
			}catch(Exception ex){
				MessageBox.Show("保存できませんでした\n\n" + ex.Message);
			}
		}

		/// <summary>選ばれている行。なければnull</summary>
		private DataRow SelectedBook()
		{
			if (dtZosyo.Rows.Count == 0 || dataGrid1.CurrentRowIndex < 0) return null;
			return dtZosyo.DefaultView[dataGrid1.CurrentRowIndex].Row;
		}

		private void btnDelete_Click(object sender, System.EventArgs e)
		{
			DataRow row = SelectedBook();
			if (row == null) return;
			if (MessageBox.Show(row["図書名"] + " を削除しますか", "削除", MessageBoxButtons.OKCancel) != DialogResult.OK) return;
			myConn.Open();
			string error;
			try{
				error = new CCounterWork(myConn).DeleteBook(Convert.ToInt32(row["内部図書番号"]));
			}finally{
				myConn.Close();
			}
			if (error != null){
				MessageBox.Show(error);
				return;
			}
			dtZosyo.Rows.Remove(row);
		}

		private void btnLost_Click(object sender, System.EventArgs e)
		{
			DataRow row = SelectedBook();
			if (row == null) return;
			long book = Convert.ToInt64(row["内部図書番号"]);
			myConn.Open();
			try{
				CCounterWork work = new CCounterWork(myConn);
				OleDbCommand cmd = new OleDbCommand("SELECT 利用者番号 FROM 貸出記録 WHERE 貸出図書番号 = ? AND 返却完了 = false", myConn);
				cmd.Parameters.Add(CCounterWork.MakeParameter("貸出図書番号", OleDbType.Integer, book));
				object user = cmd.ExecuteScalar();
				work.BookLost(book);
				if (user != null){
					work.RiyosyaSassu_UpDown(Convert.ToInt64(user), false);
				}
			}finally{
				myConn.Close();
			}
			btnFind_Click(sender, e);
		}

		private void btnNoTitle_Click(object sender, System.EventArgs e)
		{
			myConn.Open();
			try{
				new CCounterWork(myConn).CheckNoTitleBook();
			}finally{
				myConn.Close();
			}
			MessageBox.Show("無題図書を削除しました");
		}
	}
}
