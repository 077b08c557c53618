/*
 * Extends loans. Each scanned barcode opens the connection, resolves the book through
 * CBBCachedTrans, refuses reserved books, and rewrites the open loan's due date to today plus the
 * configured loan period, logging the result in a list. The connection stays open only for the
 * duration of one scan.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Drawing;
using System.Windows.Forms;

namespace Libdb
{
	/// <summary>
	/// 貸出延長。図書のバーコードを読むと、その貸出の返却日を今日から貸出期間後にする。
	/// </summary>
	public class frmEntyo : System.Windows.Forms.Form
	{
		private OleDbConnection myConn = new OleDbConnection();
		private CBBCachedTrans trans;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtBook;
		private System.Windows.Forms.ListBox lstResult;

		public frmEntyo()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.txtBook = new System.Windows.Forms.TextBox();
			this.lstResult = new System.Windows.Forms.ListBox();
			this.label1.Location = new System.Drawing.Point(12, 15);
			this.label1.Text = "図書バーコード";
			this.txtBook.Location = new System.Drawing.Point(120, 12);
			this.txtBook.Size = new System.Drawing.Size(150, 19);
			this.txtBook.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtBook_KeyDown);
			this.lstResult.Location = new System.Drawing.Point(12, 44);
			this.lstResult.Size = new System.Drawing.Size(460, 200);
			this.ClientSize = new System.Drawing.Size(484, 256);
			this.Controls.AddRange(new System.Windows.Forms.Control[] { this.label1, this.txtBook, this.lstResult });
			this.Text = "貸出延長";
			myConn.ConnectionString = CCounterWork.GetConnString();
			trans = new CBBCachedTrans(myConn, null);
		}

		/// <summary>
		/// Attaches this form as an MDI child; parent must be an MDI container or WinForms throws
		/// on the assignment.
		/// </summary>
		public void myOpenForm(Form parent)
		{
			this.MdiParent = parent;
			this.Show();
		}

		private void txtBook_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode != Keys.Enter) return;
			// The finally block closes the connection even when Extend throws.
			myConn.Open();
			try{
				string message = Extend(txtBook.Text);
				if (message != null){
					MessageBox.Show(message);
				}
			}finally{
				myConn.Close();
			}
			txtBook.Text = "";
		}

		/// <summary>
		/// 貸出中の図書の返却日を延ばす。延ばせないときはその理由を返す。
		/// </summary>
		private string Extend(string barcord)
		{
			CCounterWork work = new CCounterWork(myConn);
			long book = trans.Barcord2Book(barcord);
			// Barcord2Book returns 0 for an unknown barcode.
			if (book == 0) return "登録されていない図書です";
			if (work.IsYoyaku(book)) return "この図書は予約されているので延長できません";
			CAppSetting setting = new CAppSetting();
			// Settings are reloaded on every scan, so a changed loan period takes effect at once.
			setting.LoadAppSetting();
			// The new date counts from today, not from the old due date: with KashidashiKigen of
			// 14 it is always 14 days ahead.
			DateTime henkyaku = DateTime.Today.AddDays(setting.KashidashiKigen);
			OleDbCommand cmd = new OleDbCommand("UPDATE 貸出記録 SET 返却日 = ? WHERE 貸出図書番号 = ? AND 返却完了 = false", myConn);
			cmd.Parameters.Add(CCounterWork.MakeParameter("返却日", OleDbType.Date, henkyaku));
			// OleDb placeholders are positional, so these parameters must stay in the same order
			// as the ? marks.
			cmd.Parameters.Add(CCounterWork.MakeParameter("貸出図書番号", OleDbType.Integer, book));
			// Zero rows updated means no open loan exists for the book.
			if (cmd.ExecuteNonQuery() == 0) return "この図書は貸出されていません";
			lstResult.Items.Add(barcord + "　返却日 " + henkyaku.ToString("yyyy/MM/dd"));
			return null;
		}
	}
}
