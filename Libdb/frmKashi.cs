/*
 * Handles lending, holding one open connection for the form's lifetime. Entering a user number
 * looks the user up and stores it in userNo. Each scanned barcode then goes through Lend, which
 * checks the book, the user's loan limit and any reservation before recording the loan, raising
 * the user's count and refreshing the user line.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Drawing;
using System.Windows.Forms;

namespace Libdb
{
	/// <summary>
	/// 貸出。利用者番号を読んでから、図書のバーコードを１冊ずつ読む。
	/// </summary>
	public class frmKashi : System.Windows.Forms.Form
	{
		private OleDbConnection myConn = new OleDbConnection();
		private CCounterWork work;
		private CBBCachedTrans trans;
		/// <summary>
		/// 0 means no user is selected, so a user numbered 0 cannot borrow.
		/// </summary>
		private long userNo = 0;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox txtUser;
		private System.Windows.Forms.TextBox txtBook;
		private System.Windows.Forms.Label lblUser;
		private System.Windows.Forms.ListView lvBooks;

		public frmKashi()
		{
			InitializeComponent();
			myConn.ConnectionString = CCounterWork.GetConnString();
			myConn.Open();
			work = new CCounterWork(myConn);
			trans = new CBBCachedTrans(myConn, new string[] { "図書名" });
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing){
				myConn.Close();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.txtUser = new System.Windows.Forms.TextBox();
			this.txtBook = new System.Windows.Forms.TextBox();
			this.lblUser = new System.Windows.Forms.Label();
			this.lvBooks = new System.Windows.Forms.ListView();
			this.label1.Location = new System.Drawing.Point(12, 15);
			this.label1.Text = "利用者番号";
			this.txtUser.Location = new System.Drawing.Point(120, 12);
			this.txtUser.Size = new System.Drawing.Size(150, 19);
			this.txtUser.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtUser_KeyDown);
			this.lblUser.Location = new System.Drawing.Point(280, 15);
			this.lblUser.Size = new System.Drawing.Size(400, 20);
			this.label2.Location = new System.Drawing.Point(12, 43);
			this.label2.Text = "図書バーコード";
			this.txtBook.Location = new System.Drawing.Point(120, 40);
			this.txtBook.Size = new System.Drawing.Size(150, 19);
			this.txtBook.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtBook_KeyDown);
			this.lvBooks.Location = new System.Drawing.Point(12, 72);
			this.lvBooks.Size = new System.Drawing.Size(660, 300);
			this.lvBooks.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.lvBooks.View = System.Windows.Forms.View.Details;
			this.lvBooks.Columns.Add("図書名", 420);
			this.lvBooks.Columns.Add("返却日", 200);
			this.ClientSize = new System.Drawing.Size(684, 384);
			this.Controls.AddRange(new System.Windows.Forms.Control[] { this.label1, this.txtUser, this.lblUser, this.label2, this.txtBook, this.lvBooks });
			this.Text = "貸出";
		}

		private void txtUser_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode != Keys.Enter) return;
			long no;
			// The previous user, label and list are cleared first so a failed lookup leaves
			// nothing stale. Non-numeric input skips the lookup and falls into the not-registered
			// message.
			userNo = 0;
			lblUser.Text = "";
			lvBooks.Items.Clear();
			if (long.TryParse(txtUser.Text, out no)){
				ShowUser(no);
			}
			if (userNo == 0){
				MessageBox.Show("利用者が登録されていません");
				txtUser.SelectAll();
				return;
			}
			txtBook.Focus();
		}

		/// <summary>
		/// 利用者の氏名、学年、組と貸出中の冊数を表示する。登録されている利用者なら、その番号をuserNoにする。
		/// </summary>
		private void ShowUser(long no)
		{
			OleDbCommand cmd = new OleDbCommand("SELECT 氏名, 学年, 組, 現在貸出冊数 FROM 図書館利用者 WHERE 利用者番号 = ?", myConn);
			cmd.Parameters.Add(CCounterWork.MakeParameter("利用者番号", OleDbType.Integer, no));
			OleDbDataReader dr = cmd.ExecuteReader();
			if (dr.Read()){
				userNo = no;
				lblUser.Text = dr["氏名"] + "　" + dr["学年"] + "年" + dr["組"] + "組　貸出中 " + dr["現在貸出冊数"] + "冊";
			}
			dr.Close();
		}

		private void txtBook_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode != Keys.Enter) return;
			string message = Lend(txtBook.Text);
			if (message != null){
				MessageBox.Show(message);
			}
			txtBook.Text = "";
		}

		/// <summary>
		/// 図書１冊を貸し出す。貸し出せないときはその理由を返す。
		/// </summary>
		private string Lend(string barcord)
		{
			// Checks run in this order: user chosen, barcode known, book not already out, limit
			// not reached, reservation belonging to this user.
			if (userNo == 0) return "利用者番号を入力してください";
			long book = trans.Barcord2Book(barcord);
			if (book == 0) return "登録されていない図書です";
			OleDbCommand cmd = new OleDbCommand("SELECT 図書名, 貸出中 FROM 蔵書 WHERE 内部図書番号 = ?", myConn);
			cmd.Parameters.Add(CCounterWork.MakeParameter("内部図書番号", OleDbType.Integer, book));
			OleDbDataReader dr = cmd.ExecuteReader();
			dr.Read();
			string title = dr["図書名"].ToString();
			bool lent = (bool)dr["貸出中"];
			dr.Close();
			if (lent) return "この図書は貸出中です";
			CAppSetting setting = new CAppSetting();
			setting.LoadAppSetting();
			// With a limit of 3, a user already holding 3 books is refused.
			if (Convert.ToInt32(work.KashidashiSassu(userNo)) >= setting.KashidashiSassu) return "貸出冊数の上限に達しています";
			bool isYoyaku = false;
			if (work.IsYoyaku(book)){
				OleDbCommand own = new OleDbCommand("SELECT COUNT(予約番号) FROM 予約記録 WHERE 図書登録番号 = ? AND 利用者番号 = ? AND 予約図書貸出済み = false", myConn);
				own.Parameters.Add(CCounterWork.MakeParameter("図書登録番号", OleDbType.Integer, book));
				own.Parameters.Add(CCounterWork.MakeParameter("利用者番号", OleDbType.Integer, userNo));
				// A reserved book is lent only to a user who has an unfilled reservation for it.
				if ((int)own.ExecuteScalar() == 0) return "この図書は他の利用者が予約しています";
				work.CancelYoyaku(book, userNo);
				// Once this user's reservation is cancelled, isYoyaku is true only if other
				// reservations remain, and it is passed into Kashidashi.
				isYoyaku = work.CountYoyaku(book) > 0;
			}
			DateTime henkyaku = DateTime.Today.AddDays(setting.KashidashiKigen);
			work.Kashidashi(book, userNo, henkyaku, isYoyaku);
			work.RiyosyaSassu_UpDown(userNo, true);
			// Re-reads the user so the label shows the raised loan count.
			ShowUser(userNo);
			lvBooks.Items.Add(new ListViewItem(new string[] { title, henkyaku.ToString("yyyy/MM/dd") }));
			return null;
		}
	}
}
