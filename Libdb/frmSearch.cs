/*
 * Searches books and takes reservations. Searching joins 蔵書 with T_検索テーブル, matches the transformed
 * keyword anywhere in the chosen search column, and binds a fresh result table to the grid.
 * Reserving reads the book from the selected grid row, checks the user number through
 * KashidashiSassu, inserts a reservation row, sets the book's 予約中 flag and mirrors that flag in
 * the shown row. The connection is opened only while reserving, since the adapter opens it itself
 * for searching.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Drawing;
using System.Windows.Forms;

namespace Libdb
{
	/// <summary>
	/// 検索・予約。検索テーブルから図書名か著者名で探し、選んだ図書を予約する。
	/// </summary>
	public class frmSearch : System.Windows.Forms.Form
	{
		private OleDbConnection myConn = new OleDbConnection();
		/// <summary>
		/// Starts empty and is replaced on every search; btnYoyaku_Click always reads the current
		/// one.
		/// </summary>
		private DataTable dtResult = new DataTable("蔵書");
		private System.Windows.Forms.TextBox txtKeyword;
		private System.Windows.Forms.RadioButton rdoTitle;
		private System.Windows.Forms.RadioButton rdoAuthor;
		private System.Windows.Forms.Button btnSearch;
		private System.Windows.Forms.DataGrid dataGrid1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtUser;
		private System.Windows.Forms.Button btnYoyaku;

		public frmSearch()
		{
			this.txtKeyword = new System.Windows.Forms.TextBox();
			this.rdoTitle = new System.Windows.Forms.RadioButton();
			this.rdoAuthor = new System.Windows.Forms.RadioButton();
			this.btnSearch = new System.Windows.Forms.Button();
			this.dataGrid1 = new System.Windows.Forms.DataGrid();
			this.label1 = new System.Windows.Forms.Label();
			this.txtUser = new System.Windows.Forms.TextBox();
			this.btnYoyaku = new System.Windows.Forms.Button();
			this.txtKeyword.Location = new System.Drawing.Point(12, 12);
			this.txtKeyword.Size = new System.Drawing.Size(250, 19);
			this.rdoTitle.Checked = true;
			this.rdoTitle.Location = new System.Drawing.Point(272, 10);
			this.rdoTitle.Text = "図書名";
			this.rdoAuthor.Location = new System.Drawing.Point(380, 10);
			this.rdoAuthor.Text = "著者名";
			this.btnSearch.Location = new System.Drawing.Point(490, 10);
			this.btnSearch.Text = "検索";
			this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
			this.dataGrid1.Location = new System.Drawing.Point(12, 40);
			this.dataGrid1.Size = new System.Drawing.Size(660, 300);
			this.dataGrid1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.dataGrid1.ReadOnly = true;
			// AllowNew set to false removes the grid's blank new-row line.
			dtResult.DefaultView.AllowNew = false;
			this.dataGrid1.DataSource = dtResult;
			this.label1.Location = new System.Drawing.Point(12, 355);
			this.label1.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.label1.Text = "予約する利用者番号";
			this.txtUser.Location = new System.Drawing.Point(120, 352);
			this.txtUser.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.btnYoyaku.Location = new System.Drawing.Point(230, 350);
			this.btnYoyaku.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.btnYoyaku.Text = "予約";
			this.btnYoyaku.Click += new System.EventHandler(this.btnYoyaku_Click);
			this.AcceptButton = this.btnSearch;
			this.ClientSize = new System.Drawing.Size(684, 384);
			this.Controls.AddRange(new System.Windows.Forms.Control[] { this.txtKeyword, this.rdoTitle, this.rdoAuthor, this.btnSearch, this.dataGrid1, this.label1, this.txtUser, this.btnYoyaku });
			this.Text = "検索・予約";
			myConn.ConnectionString = CCounterWork.GetConnString();
		}

		private void btnSearch_Click(object sender, System.EventArgs e)
		{
			// The keyword is passed through TransformKeyword, and an empty result stops the
			// search.
			string keyword = CCounterWork.TransformKeyword(txtKeyword.Text);
			if (keyword.Length == 0){
				MessageBox.Show("検索する言葉を入力してください");
				return;
			}
			// Only these two fixed names are concatenated into the SQL; the keyword itself goes in
			// as a parameter.
			string column = rdoTitle.Checked ? "図書名検索用" : "著者名検索用";
			OleDbDataAdapter da = new OleDbDataAdapter("SELECT 蔵書.内部図書番号, 蔵書.図書名, 蔵書.著者名, 蔵書.出版社, 蔵書.分類№, 蔵書.貸出中, 蔵書.予約中 FROM 蔵書 INNER JOIN T_検索テーブル ON 蔵書.内部図書番号 = T_検索テーブル.内部図書番号 WHERE T_検索テーブル." + column + " LIKE ? ORDER BY 蔵書.図書名", myConn);
			// The % wildcards on both sides match the keyword anywhere, so abc becomes %abc%.
			da.SelectCommand.Parameters.Add(CCounterWork.MakeParameter(column, OleDbType.VarWChar, "%" + keyword + "%"));
			// A new table replaces the old one and is rebound, rather than refilling the bound
			// table.
			dtResult = new DataTable("蔵書");
			da.Fill(dtResult);
			dtResult.DefaultView.AllowNew = false;
			this.dataGrid1.DataSource = dtResult;
		}

		private void btnYoyaku_Click(object sender, System.EventArgs e)
		{
			// CurrentRowIndex is -1 with no selection, and an empty result has no row to read.
			if (dataGrid1.CurrentRowIndex < 0 || dtResult.Rows.Count == 0){
				MessageBox.Show("予約する図書を選んでください");
				return;
			}
			// Indexes DefaultView, the view the grid is bound to, so the row matches the one
			// displayed.
			long book = Convert.ToInt64(dtResult.DefaultView[dataGrid1.CurrentRowIndex]["内部図書番号"]);
			long user;
			myConn.Open();
			try{
				CCounterWork work = new CCounterWork(myConn);
				// A null from KashidashiSassu is taken as an unknown user; the early return still
				// closes the connection through finally.
				if (!long.TryParse(txtUser.Text, out user) || work.KashidashiSassu(user) == null){
					MessageBox.Show("利用者が登録されていません");
					return;
				}
				// The reservation is stored as unfulfilled with today's date, and the parameters
				// follow the order of the ? marks.
				OleDbCommand cmd1 = new OleDbCommand("INSERT INTO 予約記録 (図書登録番号, 利用者番号, 予約日, 予約図書貸出済み) VALUES (?, ?, ?, false)", myConn);
				cmd1.Parameters.Add(CCounterWork.MakeParameter("図書登録番号", OleDbType.Integer, book));
				cmd1.Parameters.Add(CCounterWork.MakeParameter("利用者番号", OleDbType.Integer, user));
				cmd1.Parameters.Add(CCounterWork.MakeParameter("予約日", OleDbType.Date, DateTime.Today));
				cmd1.ExecuteNonQuery();
				// The book row is flagged 予約中 as well, separately from the reservation record.
				OleDbCommand cmd2 = new OleDbCommand("UPDATE 蔵書 SET 予約中 = true WHERE 内部図書番号 = ?", myConn);
				cmd2.Parameters.Add(CCounterWork.MakeParameter("内部図書番号", OleDbType.Integer, book));
				cmd2.ExecuteNonQuery();
			}finally{
				myConn.Close();
			}
			// Updates the shown row locally instead of re-running the search.
			dtResult.DefaultView[dataGrid1.CurrentRowIndex]["予約中"] = true;
			MessageBox.Show("予約しました");
		}
	}
}
