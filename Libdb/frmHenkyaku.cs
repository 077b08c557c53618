/*
 * Handles check-ins, keeping one OleDb connection open from construction until Dispose. For each
 * scanned barcode, Return finds the book's open loan with its title and borrower, marks it
 * returned via Henkyaku, lowers the borrower's loan count, and adds a row showing whether the book
 * has a reservation.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Drawing;
using System.Windows.Forms;

namespace Libdb
{
	/// <summary>
	/// 返却。図書のバーコードを１冊ずつ読む。
	/// </summary>
	public class frmHenkyaku : System.Windows.Forms.Form
	{
		private OleDbConnection myConn = new OleDbConnection();
		private CCounterWork work;
		private CBBCachedTrans trans;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtBook;
		private System.Windows.Forms.ListView lvBooks;

		public frmHenkyaku()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.txtBook = new System.Windows.Forms.TextBox();
			this.lvBooks = new System.Windows.Forms.ListView();
			this.label1.Location = new System.Drawing.Point(12, 15);
			this.label1.Text = "図書バーコード";
			this.txtBook.Location = new System.Drawing.Point(120, 12);
			this.txtBook.Size = new System.Drawing.Size(150, 19);
			this.txtBook.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtBook_KeyDown);
			this.lvBooks.Location = new System.Drawing.Point(12, 44);
			this.lvBooks.Size = new System.Drawing.Size(660, 320);
			this.lvBooks.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.lvBooks.View = System.Windows.Forms.View.Details;
			this.lvBooks.Columns.Add("図書名", 360);
			this.lvBooks.Columns.Add("利用者", 180);
			this.lvBooks.Columns.Add("予約", 80);
			this.ClientSize = new System.Drawing.Size(684, 376);
			this.Controls.AddRange(new System.Windows.Forms.Control[] { this.label1, this.txtBook, this.lvBooks });
			this.Text = "返却";
			myConn.ConnectionString = CCounterWork.GetConnString();
			// Opened once here and shared by work and trans; Dispose closes it.
			myConn.Open();
			work = new CCounterWork(myConn);
			trans = new CBBCachedTrans(myConn, null);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing){
				myConn.Close();
			}
			base.Dispose(disposing);
		}

		private void txtBook_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode != Keys.Enter) return;
			string message = Return(txtBook.Text);
			if (message != null){
				MessageBox.Show(message);
			}
			txtBook.Text = "";
		}

		/// <summary>
		/// 図書１冊を返却する。返却できないときはその理由を返す。
		/// </summary>
		private string Return(string barcord)
		{
			long book = trans.Barcord2Book(barcord);
			if (book == 0) return "登録されていない図書です";
			// Matches only a book flagged 貸出中 with an open loan record; the LEFT JOIN keeps the
			// loan even if the user row is missing.
			OleDbCommand cmd = new OleDbCommand("SELECT 蔵書.図書名, 貸出記録.利用者番号, 図書館利用者.氏名 FROM (貸出記録 INNER JOIN 蔵書 ON 貸出記録.貸出図書番号 = 蔵書.内部図書番号) LEFT JOIN 図書館利用者 ON 貸出記録.利用者番号 = 図書館利用者.利用者番号 WHERE 蔵書.内部図書番号 = ? AND 蔵書.貸出中 = true AND 貸出記録.返却完了 = false", myConn);
			cmd.Parameters.Add(CCounterWork.MakeParameter("内部図書番号", OleDbType.Integer, book));
			OleDbDataReader dr = cmd.ExecuteReader();
			if (!dr.Read()){
				dr.Close();
				return "この図書は貸出されていません";
			}
			string title = dr["図書名"].ToString();
			// A missing user gives DBNull, whose ToString is empty, so the name column is blank.
			string name = dr["氏名"].ToString();
			long user = Convert.ToInt64(dr["利用者番号"]);
			// The reader is closed before work sends further commands on the same connection,
			// which OleDb refuses while a reader is open.
			dr.Close();
			work.Henkyaku(book);
			// false lowers the count, as true raises it after lending in frmKashi.
			work.RiyosyaSassu_UpDown(user, false);
			// IsYoyaku is checked after the return, so the row flags books that still have a
			// reservation.
			lvBooks.Items.Add(new ListViewItem(new string[] { title, name, work.IsYoyaku(book) ? "予約あり" : "" }));
			return null;
		}
	}
}
