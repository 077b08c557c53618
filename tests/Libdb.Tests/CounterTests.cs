/*
 * xUnit tests for the counter: lending through frmKashi, returning through frmHenkyaku, and the F9
 * and F10 keys of the main Form1. Lend and Return are private methods called by name; each gives
 * null on success or the message for the user, which the tests compare. Afterwards the tests read
 * loan records, book flags and user counts back from the database.
 */
extern alias libdb;
using System;
using System.Windows.Forms;
using libdb::Libdb;
using Xunit;

namespace Libdb.Tests
{
	/// <summary>Loans and returns at the counter (frmKashi, frmHenkyaku).</summary>
	public class CounterTests
	{
		private static string Lend(frmKashi f, string barcord) { return (string)TestDb.Call(f, "Lend", barcord); }

		[Fact]
		public void LendingTwoBooksListsTheirDueDatesAndCountsThem()
		{
			using (TestDb db = new TestDb())
			{
				// The first argument acts as the loan limit and the second as the loan days: here
				// the due date checked below is today plus 7, and in the next test a limit of 1
				// refuses a second book.
				db.SetLoanRules(5, 7);
				db.AddUser(100, "山田");
				db.AddBook(1, "坊っちゃん");
				db.AddBook(2, "こころ");
				frmKashi f = new frmKashi();
				TestDb.Enter(f, "txtUser", "100", "txtUser_KeyDown");
				Assert.Contains("山田", TestDb.Get<Label>(f, "lblUser").Text);
				Assert.Null(Lend(f, "1-1"));
				Assert.Null(Lend(f, "2-1"));
				Assert.EndsWith("貸出中 2冊", TestDb.Get<Label>(f, "lblUser").Text);
				ListView lv = TestDb.Get<ListView>(f, "lvBooks");
				Assert.Equal(2, lv.Items.Count);
				Assert.Equal("こころ", lv.Items[1].Text);
				Assert.Equal(DateTime.Today.AddDays(7).ToString("yyyy/MM/dd"), lv.Items[1].SubItems[1].Text);
				Assert.Equal(2, db.Scalar("SELECT 現在貸出冊数 FROM 図書館利用者 WHERE 利用者番号 = 100"));
				Assert.Equal(2, db.Scalar("SELECT COUNT(*) FROM 蔵書 WHERE 貸出中 = true"));
				Assert.Equal(DateTime.Today.AddDays(7), db.Scalar("SELECT MAX(返却日) FROM 貸出記録 WHERE 利用者番号 = 100 AND 返却完了 = false"));
				f.Dispose();
			}
		}

		[Fact]
		public void LendingRefusesUnknownLentLimitedAndReservedBooks()
		{
			using (TestDb db = new TestDb())
			{
				db.SetLoanRules(1, 14);
				db.AddUser(100, "山田");
				db.AddUser(200, "佐藤");
				db.AddBook(1, "坊っちゃん");
				int reserved = db.AddBook(2, "こころ");
				db.AddBook(3, "三四郎");
				db.Exec("INSERT INTO 予約記録 (図書登録番号, 利用者番号, 予約日) VALUES (?, 200, ?)", reserved, DateTime.Today);
				db.Exec("UPDATE 蔵書 SET 予約中 = true WHERE 内部図書番号 = ?", reserved);
				frmKashi f = new frmKashi();
				// With no user entered yet, lending is refused with a message about the user.
				Assert.Contains("利用者", Lend(f, "1-1"));
				Assert.Equal("利用者が登録されていません", TestDb.Messages(() => TestDb.Enter(f, "txtUser", "999", "txtUser_KeyDown")).Trim());
				TestDb.Enter(f, "txtUser", "100", "txtUser_KeyDown");
				Assert.Equal("登録されていない図書です", Lend(f, "9-1"));
				// Book 2 is reserved by user 200, so user 100 is refused; when 200 borrows it
				// later, the reservation is marked as lent and the book's 予約中 is cleared.
				Assert.Equal("この図書は他の利用者が予約しています", Lend(f, "2-1"));
				Assert.Null(Lend(f, "1-1"));
				Assert.Equal("この図書は貸出中です", Lend(f, "1-1"));
				// The limit is 1 and book 1 is already lent to this user, so book 3 is refused.
				Assert.Equal("貸出冊数の上限に達しています", Lend(f, "3-1"));
				TestDb.Enter(f, "txtUser", "200", "txtUser_KeyDown");
				Assert.Null(Lend(f, "2-1"));
				Assert.Equal(true, db.Scalar("SELECT 予約図書貸出済み FROM 予約記録"));
				Assert.Equal(false, db.Scalar("SELECT 予約中 FROM 蔵書 WHERE 内部図書番号 = ?", reserved));
				f.Dispose();
			}
		}

		[Fact]
		public void ReturningClosesTheLoanAndMarksAReservedBook()
		{
			using (TestDb db = new TestDb())
			{
				db.AddUser(100, "山田");
				int book = db.AddBook(1, "坊っちゃん");
				db.AddBook(2, "こころ");
				// The loan is made directly through Work, without the loan form, with a due date
				// 14 days ahead.
				db.Work.Kashidashi(book, 100, DateTime.Today.AddDays(14), true);
				db.Work.RiyosyaSassu_UpDown(100, true);
				frmHenkyaku f = new frmHenkyaku();
				Assert.Null(TestDb.Call(f, "Return", "1-1"));
				ListViewItem item = TestDb.Get<ListView>(f, "lvBooks").Items[0];
				Assert.Equal(new[] { "坊っちゃん", "山田", "予約あり" }, new[] { item.Text, item.SubItems[1].Text, item.SubItems[2].Text });
				Assert.Equal(true, db.Scalar("SELECT 返却完了 FROM 貸出記録"));
				Assert.Equal(DateTime.Today, db.Scalar("SELECT 実返却日 FROM 貸出記録"));
				Assert.Equal(0, db.Scalar("SELECT 現在貸出冊数 FROM 図書館利用者"));
				Assert.Equal(false, db.Scalar("SELECT 貸出中 FROM 蔵書 WHERE 内部図書番号 = ?", book));
				// Book 2 is registered but not lent, so it gets a different message from the
				// unregistered 5-1.
				Assert.Equal("この図書は貸出されていません", TestDb.Call(f, "Return", "2-1"));
				Assert.Equal("登録されていない図書です", TestDb.Call(f, "Return", "5-1"));
				f.Dispose();
			}
		}

		[Fact]
		public void F9AndF10OpenOneLoanAndOneReturnFormAtATime()
		{
			using (TestDb db = new TestDb())
			{
				Form1 main = new Form1();
				main.Show();
				// Each key is sent twice. Counting only children that are not disposed checks that
				// a second press leaves one loan form and one return form open.
				foreach (Keys key in new[] { Keys.F9, Keys.F9, Keys.F10, Keys.F10 })
					TestDb.Call(main, "Form1_KeyDown", main, new KeyEventArgs(key));
				int kashi = 0, henkyaku = 0;
				foreach (Form child in main.MdiChildren)
				{
					if (child is frmKashi && !child.IsDisposed) kashi++;
					if (child is frmHenkyaku && !child.IsDisposed) henkyaku++;
				}
				Assert.Equal(new[] { 1, 1 }, new[] { kashi, henkyaku });
				main.Close();
			}
		}
	}
}
