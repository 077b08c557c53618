/*
 * Runs the search, loan extension and reservation cancel forms against a fresh TestDb. Books and
 * loans are seeded through the helpers and the Work object. Keystrokes and clicks go through
 * TestDb.Enter and TestDb.Click. Each step is checked on the form's result table or by querying
 * 蔵書, 貸出記録 and 予約記録.
 */
extern alias libdb;
using System;
using System.Data;
using System.Windows.Forms;
using libdb::Libdb;
using Xunit;

namespace Libdb.Tests
{
	/// <summary>Search and reservations, loan extension and reservation cancel (frmSearch, frmEntyo, frmYoyakuCancel).</summary>
	public class SearchTests
	{
		[Fact]
		public void SearchFindsBooksByTitleWordOrAuthorAndReservesTheChosenOne()
		{
			using (TestDb db = new TestDb())
			{
				db.AddUser(100, "山田");
				db.AddBook(1, "吾輩は猫である", "夏目 漱石");
				db.AddBook(2, "銀河鉄道の夜", "宮沢 賢治");
				db.AddBook(3, "注文の多い料理店", "宮沢 賢治");
				// The search table is rebuilt after the books are added, so the search below can
				// find them.
				db.Work.CreateSearchTable();
				frmSearch f = new frmSearch();
				f.Show();
				// The full-width space splits the keyword, and only 吾輩は猫である holds 猫.
				TestDb.Get<TextBox>(f, "txtKeyword").Text = "猫　で";
				TestDb.Click(f, "btnSearch_Click");
				Assert.Equal("吾輩は猫である", ((DataRow)Assert.Single(TestDb.Get<DataTable>(f, "dtResult").Rows))["図書名"]);
				TestDb.Get<RadioButton>(f, "rdoAuthor").Checked = true;
				// 宮沢賢治 typed without a space still finds both books stored under 宮沢 賢治, with
				// 銀河鉄道の夜 second.
				TestDb.Get<TextBox>(f, "txtKeyword").Text = "宮沢賢治";
				TestDb.Click(f, "btnSearch_Click");
				Assert.Equal("銀河鉄道の夜", TestDb.Get<DataTable>(f, "dtResult").Rows[1]["図書名"]);
				// User 999 is not registered, so the reservation is refused with this message.
				TestDb.Get<TextBox>(f, "txtUser").Text = "999";
				Assert.Equal("利用者が登録されていません", TestDb.Messages(() => TestDb.Click(f, "btnYoyaku_Click")));
				// The second row, once chosen in the shown grid, is the one reserved.
				TestDb.Get<DataGrid>(f, "dataGrid1").CurrentRowIndex = 1;
				// Reserving for user 100 marks book 2, the chosen row, and leaves book 3 unmarked.
				TestDb.Get<TextBox>(f, "txtUser").Text = "100";
				TestDb.Messages(() => TestDb.Click(f, "btnYoyaku_Click"));
				Assert.Equal(100, db.Scalar("SELECT 利用者番号 FROM 予約記録 WHERE 予約図書貸出済み = false"));
				Assert.Equal(true, db.Scalar("SELECT 予約中 FROM 蔵書 WHERE 登録番号 = 2"));
				Assert.Equal(false, db.Scalar("SELECT 予約中 FROM 蔵書 WHERE 登録番号 = 3"));
				// A keyword of only a space counts as empty.
				TestDb.Get<TextBox>(f, "txtKeyword").Text = " ";
				Assert.Equal("検索する言葉を入力してください", TestDb.Messages(() => TestDb.Click(f, "btnSearch_Click")));
				f.Close();
			}
		}

		[Fact]
		public void ExtendingMovesTheDueDateUnlessTheBookIsReservedOrNotLent()
		{
			using (TestDb db = new TestDb())
			{
				// The second rule, 10, is the day count the extension below sets: the due date
				// becomes today + 10.
				db.SetLoanRules(5, 10);
				db.AddUser(100, "山田");
				int book = db.AddBook(1, "坊っちゃん");
				int reserved = db.AddBook(2, "こころ");
				db.AddBook(3, "三四郎");
				// Both loans are 3 days overdue. The second is made with the last argument true,
				// which the refusal below ties to a reservation.
				db.Work.Kashidashi(book, 100, DateTime.Today.AddDays(-3), false);
				db.Work.Kashidashi(reserved, 100, DateTime.Today.AddDays(-3), true);
				frmEntyo f = new frmEntyo();
				// An empty message text means the extension went through without any box.
				Assert.Equal("", TestDb.Messages(() => TestDb.Enter(f, "txtBook", "1-1", "txtBook_KeyDown")));
				Assert.Equal(DateTime.Today.AddDays(10), db.Scalar("SELECT 返却日 FROM 貸出記録 WHERE 貸出図書番号 = ?", book));
				Assert.Equal("この図書は予約されているので延長できません", TestDb.Messages(() => TestDb.Enter(f, "txtBook", "2-1", "txtBook_KeyDown")));
				Assert.Equal("この図書は貸出されていません", TestDb.Messages(() => TestDb.Enter(f, "txtBook", "3-1", "txtBook_KeyDown")));
				// 8-1 names no stored book.
				Assert.Equal("登録されていない図書です", TestDb.Messages(() => TestDb.Enter(f, "txtBook", "8-1", "txtBook_KeyDown")));
			}
		}

		[Fact]
		public void CancellingAReservationClearsTheBookOnlyWhenNoneRemains()
		{
			using (TestDb db = new TestDb())
			{
				int book = db.AddBook(1, "坊っちゃん");
				db.Exec("UPDATE 蔵書 SET 予約中 = true");
				// Two open reservations are made for the same book, by users 100 and 200.
				db.Exec("INSERT INTO 予約記録 (図書登録番号, 利用者番号, 予約日) VALUES (?, 100, ?)", book, DateTime.Today);
				db.Exec("INSERT INTO 予約記録 (図書登録番号, 利用者番号, 予約日) VALUES (?, 200, ?)", book, DateTime.Today);
				frmYoyakuCancel f = new frmYoyakuCancel();
				// The empty list, shown, loses the focus to the user number without ending the program.
				f.Show();
				TestDb.Get<DataGrid>(f, "dataGrid1").Focus();
				TestDb.Get<TextBox>(f, "txtUser").Focus();
				// Entering user 100 lists only that user's reservation.
				TestDb.Enter(f, "txtUser", "100", "txtUser_KeyDown");
				Assert.Equal("坊っちゃん", ((DataRow)Assert.Single(TestDb.Get<DataTable>(f, "table").Rows))["図書名"]);
				// User 200's reservation remains after 100's cancel, so 予約中 stays true.
				TestDb.Click(f, "btnCancel_Click");
				Assert.Equal(true, db.Scalar("SELECT 予約中 FROM 蔵書"));
				TestDb.Enter(f, "txtUser", "200", "txtUser_KeyDown");
				// The last open reservation goes, so 予約中 turns false and no open record is left.
				TestDb.Click(f, "btnCancel_Click");
				Assert.Equal(false, db.Scalar("SELECT 予約中 FROM 蔵書"));
				Assert.Equal(0, db.Scalar("SELECT COUNT(*) FROM 予約記録 WHERE 予約図書貸出済み = false"));
				f.Close();
			}
		}
	}
}
