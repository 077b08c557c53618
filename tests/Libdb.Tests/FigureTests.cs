/*
 * Drives the admin figure forms against a fresh TestDb in each test. Each test seeds users, books,
 * loans or reservations through the TestDb helpers and its Work object, then builds the form. It
 * reads the rows the form shows, or presses its buttons through TestDb.Click. The checks cover
 * both the listed rows and the database columns those buttons change. The reservation tests call
 * Show before they touch the grid's selection or focus.
 */
extern alias libdb;
using System;
using System.Data;
using System.Windows.Forms;
using libdb::Libdb;
using Xunit;

namespace Libdb.Tests
{
	/// <summary>Loan, reservation and collection figures (frmAdKashidashiKanri, frmAdToukei, frmAdYoyakuKanri, frmAdKounyuhi, frmAdNendoSassu).</summary>
	public class FigureTests
	{
		/// <summary>
		/// Each form here keeps its listed rows in a field named table, so every assertion re-reads
		/// the form's current list through this.
		/// </summary>
		private static DataTable Table(Form f) { return TestDb.Get<DataTable>(f, "table"); }

		[Fact]
		public void LoanListShowsOpenLoansOverdueOnlyWhenAskedAndReturnsTheSelectedOne()
		{
			using (TestDb db = new TestDb())
			{
				db.AddUser(100, "山田");
				int late = db.AddBook(1, "延滞本");
				int book = db.AddBook(2, "期限内");
				// One loan was due yesterday and one is due in five days, so only the first counts
				// once the overdue filter is on.
				db.Work.Kashidashi(late, 100, DateTime.Today.AddDays(-1), false);
				db.Work.Kashidashi(book, 100, DateTime.Today.AddDays(5), false);
				// The user's count is raised by hand once per loan, which puts it at 2 so the
				// return below can be seen to bring it to 1.
				db.Work.RiyosyaSassu_UpDown(100, true);
				db.Work.RiyosyaSassu_UpDown(100, true);
				frmAdKashidashiKanri f = new frmAdKashidashiKanri();
				Assert.Equal(2, Table(f).Rows.Count);
				Assert.Equal("山田", Table(f).Rows[0]["氏名"]);
				// Checking chkEntai narrows the list to the book due yesterday.
				TestDb.Get<CheckBox>(f, "chkEntai").Checked = true;
				Assert.Equal("延滞本", ((DataRow)Assert.Single(Table(f).Rows))["図書名"]);
				// With the filter on, the single overdue row is the one returned, and the list
				// then empties because that loan is no longer open.
				TestDb.Click(f, "btnHenkyaku_Click");
				Assert.Empty(Table(f).Rows);
				Assert.Equal(true, db.Scalar("SELECT 返却完了 FROM 貸出記録 WHERE 貸出図書番号 = ?", late));
				Assert.Equal(1, db.Scalar("SELECT 現在貸出冊数 FROM 図書館利用者"));
			}
		}

		[Fact]
		public void StatisticsCountThePeriodsLoansByGradeAndClass()
		{
			using (TestDb db = new TestDb())
			{
				db.AddUser(100, "山田", "1");
				db.AddUser(200, "佐藤", "2");
				int a = db.AddBook(1, "a", bunrui: "913");
				int b = db.AddBook(2, "b", bunrui: "480");
				// User 100 borrows a and b, returns a, then user 200 borrows a, giving three loans
				// dated today.
				db.Work.Kashidashi(a, 100, DateTime.Today, false);
				db.Work.Kashidashi(b, 100, DateTime.Today, false);
				db.Work.Henkyaku(a);
				db.Work.Kashidashi(a, 200, DateTime.Today, false);
				// A loan of b by user 200 is written two years back straight into T_統計基本. A period
				// starting yesterday must leave it out, or 学年 2 and 分類 4 would each read one more.
				db.Exec("INSERT INTO T_統計基本 (貸出図書番号, 利用者番号, 貸出日, 返却完了) VALUES (?, 200, ?, true)", b, DateTime.Today.AddYears(-2));
				frmAdToukei f = new frmAdToukei();
				TestDb.Get<DateTimePicker>(f, "dtpBegin").Value = DateTime.Today.AddDays(-1);
				TestDb.Click(f, "btnCount_Click");
				// Counting leaves 貸出記録 at two rows, matching the two loans still open after a's
				// return.
				Assert.Equal(2, db.Scalar("SELECT COUNT(*) FROM 貸出記録"));
				string counts = "";
				foreach (DataRow r in Table(f).Rows) counts += r["集計"] + ":" + r["区分"] + "=" + r["冊数"] + " ";
				// The three loans in the period give 学年 1 two (a and b by user 100) and 学年 2 one
				// (a by user 200). By the first digit of 分類, 9 counts a twice (913) and 4 counts b
				// once (480). The expected string also fixes the order: 学年 before 分類, then by 区分.
				Assert.Equal("学年:1=2 学年:2=1 分類:4=1 分類:9=2 ", counts);
				// A period without loans leaves an empty list.
				TestDb.Get<DateTimePicker>(f, "dtpBegin").Value = TestDb.Get<DateTimePicker>(f, "dtpEnd").Value = new DateTime(2020, 1, 1);
				TestDb.Click(f, "btnCount_Click");
				Assert.Empty(Table(f).Rows);
			}
		}

		[Fact]
		public void ReservationListShowsOpenReservationsAndCancelsTheChosenOne()
		{
			using (TestDb db = new TestDb())
			{
				db.AddUser(100, "山田");
				int book = db.AddBook(1, "坊っちゃん");
				int second = db.AddBook(2, "こころ");
				int third = db.AddBook(3, "三四郎");
				db.Exec("UPDATE 蔵書 SET 予約中 = true");
				// The book gets one open record and one with 予約図書貸出済み true. The records for second
				// and third leave that column unset.
				db.Exec("INSERT INTO 予約記録 (図書登録番号, 利用者番号, 予約日, 予約図書貸出済み) VALUES (?, 100, ?, false), (?, 100, ?, true)", book, DateTime.Today, book, DateTime.Today);
				db.Exec("INSERT INTO 予約記録 (図書登録番号, 利用者番号, 予約日) VALUES (?, 100, ?), (?, 100, ?)", second, DateTime.Today, third, DateTime.Today);
				frmAdYoyakuKanri f = new frmAdYoyakuKanri();
				f.Show();
				// Three rows are listed: the already-lent record is left out, while the two
				// inserted without the flag count as open.
				Assert.Equal(3, Table(f).Rows.Count);
				Assert.Equal(new object[] { "坊っちゃん", "山田" }, new[] { Table(f).Rows[0]["図書名"], Table(f).Rows[0]["氏名"] });
				// The second row is highlighted, as a click on its header does, and cancelled.
				DataGrid grid = TestDb.Get<DataGrid>(f, "dataGrid1");
				// Setting both the current row and the selection points the cancel at row 1, the
				// reservation of second.
				grid.CurrentRowIndex = 1;
				grid.Select(1);
				TestDb.Click(f, "btnCancel_Click");
				// Cancelling the only open reservation of second clears its 予約中.
				Assert.Equal(false, db.Scalar("SELECT 予約中 FROM 蔵書 WHERE 内部図書番号 = ?", second));
				Assert.Equal(2, Table(f).Rows.Count);
				// The reloaded list keeps no highlight apart from the row the next cancel takes.
				Assert.False(grid.IsSelected(1));
				TestDb.Click(f, "btnCancel_Click");
				Assert.Equal("三四郎", ((DataRow)Assert.Single(Table(f).Rows))["図書名"]);
				// The book's remaining record was already lent, so once its open reservation is
				// cancelled nothing open is left and 予約中 goes false.
				Assert.Equal(false, db.Scalar("SELECT 予約中 FROM 蔵書 WHERE 内部図書番号 = ?", book));
				f.Close();
			}
		}

		[Fact]
		public void PurchaseCostsAndYearlyCountsAreSummedByKindAndYear()
		{
			using (TestDb db = new TestDb())
			{
				// Kind 2 gets the name 参考図書 so the cost list can show it in 種別.
				db.Exec("INSERT INTO [選択用(蔵書種別)] VALUES (2, '参考図書')");
				// Three 2024 books (two of kind 1, one of kind 2) and one 2023 book; only the 2024
				// ones enter the cost totals.
				db.AddBook(1, "a", kind: 1, year: 2024);
				db.AddBook(2, "b", kind: 1, year: 2024);
				db.AddBook(3, "c", kind: 2, year: 2024);
				db.AddBook(4, "d", kind: 1, year: 2023);
				frmAdKounyuhi f = new frmAdKounyuhi();
				TestDb.Get<TextBox>(f, "txtNendo").Text = "令和6年";
				// A year that is not a plain number is refused with this message before any totals
				// are made.
				Assert.Equal("購入年度は数値で入力してください", TestDb.Messages(() => TestDb.Click(f, "btnCalc_Click")));
				TestDb.Get<TextBox>(f, "txtNendo").Text = "2024";
				TestDb.Click(f, "btnCalc_Click");
				Assert.Equal("参考図書", Table(f).Rows[1]["種別"]);
				// Row 0 is kind 1, whose two 2024 books give 2000, that is 1000 per book as
				// AddBook leaves it.
				Assert.Equal(2000m, Convert.ToDecimal(Table(f).Rows[0]["金額"]));
				// The total covers the three 2024 books only: 3 冊 and 3 × 1000 = 3,000 円.
				Assert.Equal("合計 3冊　3,000円", TestDb.Get<Label>(f, "lblTotal").Text);
				frmAdNendoSassu n = new frmAdNendoSassu();
				// frmAdNendoSassu counts books per year as soon as it is built: 2023 has 1 and
				// 2024 has 3, oldest year first.
				Assert.Equal(new object[] { 2023, 1, 2024, 3 }, new[] { Table(n).Rows[0][0], Table(n).Rows[0][1], Table(n).Rows[1][0], Table(n).Rows[1][1] });
			}
		}

		[Fact]
		public void EmptyReadOnlyListsTakeTheFocus()
		{
			using (TestDb db = new TestDb())
			{
				// Entering an empty read-only list ended the program while its view allowed new rows, which the grid does not draw.
				frmAdYoyakuKanri reservations = new frmAdYoyakuKanri();
				reservations.Show();
				// Focusing each empty grid must not throw, so the test passes just by getting
				// through these steps.
				TestDb.Get<DataGrid>(reservations, "dataGrid1").Focus();
				reservations.Close();
				frmSearch search = new frmSearch();
				search.Show();
				// A keyword with no match leaves the search result empty before its grid takes the
				// focus.
				TestDb.Get<TextBox>(search, "txtKeyword").Text = "qzx";
				TestDb.Click(search, "btnSearch_Click");
				TestDb.Get<DataGrid>(search, "dataGrid1").Focus();
				search.Close();
				frmAdTokusoku letters = new frmAdTokusoku();
				letters.Show();
				TestDb.Get<DataGrid>(letters, "dataGrid1").Focus();
				// With no loans at all, choosing rdoPrintAll leaves dataGrid2's list empty before
				// it takes the focus.
				TestDb.Get<RadioButton>(letters, "rdoPrintAll").Checked = true;
				TestDb.Get<DataGrid>(letters, "dataGrid2").Focus();
				letters.Close();
			}
		}
	}
}
