/*
 * xUnit tests that drive the book administration forms against a database set up by TestDb and
 * disposed after each test. Each test sets controls, calls private handlers by name and then reads
 * the tables back. Messages and dialogs raised on the way are caught by TestDb. The tests cover
 * CSV registration from text and from a Shift JIS file, search by title and by barcode with
 * editing, marking lost and deleting, and stock checking at a chosen shelf.
 */
extern alias libdb;
using System;
using System.Data;
using System.IO;
using System.Text;
using System.Windows.Forms;
using libdb::Libdb;
using Xunit;

namespace Libdb.Tests
{
	/// <summary>Book administration (frmAdZosyoadd, frmAdTosyoJohoKanri, frmAdZosyoTenken).</summary>
	public class BookAdminTests
	{
		[Fact]
		public void RegisteringCsvLinesAddsBooksAndListsTheRejectedLines()
		{
			using (TestDb db = new TestDb())
			{
				db.AddBook(5, "既存の本");
				frmAdZosyoadd f = new frmAdZosyoadd();
				// Of the four lines, the second repeats registration number 10 and the third has
				// only two fields, so both are rejected. The fourth, with three fields, is
				// accepted. That gives 2 new books, and 3 in all with book 5.
				TestDb.Get<TextBox>(f, "txtCSV").Text = "10,1,走れメロス,ハシレメロス,太宰治,ダザイオサム,新潮社,1940,,4-10,,500,913.6,図書館,2024,1,,\r\n10,1,重複\r\n11,1\r\n12,1,人間失格";
				Assert.Equal("2冊登録しました", TestDb.Messages(() => TestDb.Click(f, "btnAdd_Click")));
				Assert.Equal(3, db.Scalar("SELECT COUNT(*) FROM 蔵書"));
				Assert.Equal("913.6", db.Scalar("SELECT 分類№ FROM 蔵書 WHERE 登録番号 = 10"));
				Assert.Equal(2024, db.Scalar("SELECT 購入年度 FROM 蔵書 WHERE 登録番号 = 10"));
				Form rejected = null;
				// The rejected lines are shown in a frmMLMessage found among the open forms; its
				// first control holds their text.
				foreach (Form open in Application.OpenForms) if (open is frmMLMessage) rejected = open;
				string text = rejected.Controls[0].Text;
				Assert.Contains("すでに登録されています", text);
				Assert.Contains("項目数が足りません", text);
				rejected.Close();
			}
		}

		[Fact]
		public void RegisteringReadsAShiftJisFile()
		{
			using (TestDb db = new TestDb())
			{
				string file = Path.Combine(db.Folder, "books.csv");
				File.WriteAllText(file, "20,1,羅生門\r\n", Encoding.GetEncoding("shift_jis"));
				frmAdZosyoadd f = new frmAdZosyoadd();
				TestDb.Messages(() => TestDb.Call(f, "AddZosyo", new StreamReader(file, Encoding.GetEncoding("shift_jis"))));
				Assert.Equal("羅生門", db.Scalar("SELECT 図書名 FROM 蔵書"));
			}
		}

		[Fact]
		public void BooksFoundByTitleAreEditedDeletedAndMarkedLost()
		{
			using (TestDb db = new TestDb())
			{
				db.AddUser(100, "山田");
				int lent = db.AddBook(1, "猫の本");
				int other = db.AddBook(2, "犬の本");
				db.AddBook(3, "猫の図鑑");
				// A book with an empty title, which 無題図書の削除 removes at the end.
				db.Exec("INSERT INTO 蔵書 (種別コード, 登録番号, 図書名) VALUES (1, 4, '')");
				// Lending book 1 and raising the user's count to 1 sets up the lost-book check
				// below: marking it lost must clear 貸出中 and bring the count back to 0.
				db.Work.Kashidashi(lent, 100, DateTime.Today, false);
				db.Work.RiyosyaSassu_UpDown(100, true);
				frmAdTosyoJohoKanri f = new frmAdTosyoJohoKanri();
				// The row of buttons, 無題図書の削除 last, fits in the form.
				Panel panel = TestDb.Get<Panel>(f, "panel");
				Assert.True(panel.Controls[panel.Controls.Count - 1].Right <= f.ClientSize.Width);
				TestDb.Get<TextBox>(f, "txtFind").Text = "猫";
				TestDb.Click(f, "btnFind_Click");
				DataTable dt = TestDb.Get<DataTable>(f, "table");
				// 猫 matches 猫の本 and 猫の図鑑; row 1 is the one stored as registration number 3, as the
				// check after saving shows.
				Assert.Equal(2, dt.Rows.Count);
				dt.Rows[1]["図書名"] = "猫の大図鑑";
				TestDb.Messages(() => TestDb.Click(f, "btnSave_Click"));
				Assert.Equal("猫の大図鑑", db.Scalar("SELECT 図書名 FROM 蔵書 WHERE 登録番号 = 3"));
				TestDb.Click(f, "btnLost_Click");
				Assert.Equal(true, db.Scalar("SELECT 不明 FROM 蔵書 WHERE 内部図書番号 = ?", lent));
				Assert.Equal(false, db.Scalar("SELECT 貸出中 FROM 蔵書 WHERE 内部図書番号 = ?", lent));
				Assert.Equal(0, db.Scalar("SELECT 現在貸出冊数 FROM 図書館利用者"));
				TestDb.Get<RadioButton>(f, "rdoBarcord").Checked = true;
				// With barcode search chosen, 2-1 finds just the book added as number 2, which is
				// then deleted after the confirmation dialog is answered OK.
				TestDb.Get<TextBox>(f, "txtFind").Text = "2-1";
				TestDb.Click(f, "btnFind_Click");
				Assert.Equal(other, Convert.ToInt32(((DataRow)Assert.Single(TestDb.Get<DataTable>(f, "table").Rows))["内部図書番号"]));
				TestDb.Dialogs(() => TestDb.Click(f, "btnDelete_Click"), d => d.DialogResult = DialogResult.OK);
				Assert.Equal(0, db.Scalar("SELECT COUNT(*) FROM 蔵書 WHERE 内部図書番号 = ?", other));
				TestDb.Get<RadioButton>(f, "rdoTitle").Checked = true;
				TestDb.Get<TextBox>(f, "txtFind").Text = "";
				TestDb.Click(f, "btnFind_Click");
				// An empty title search lists the three remaining books, the untitled one among
				// them. After 無題図書の削除, two books remain and the list is reloaded to two rows.
				Assert.Equal(3, TestDb.Get<DataTable>(f, "table").Rows.Count);
				TestDb.Messages(() => TestDb.Click(f, "btnNoTitle_Click"));
				Assert.Equal(2, db.Scalar("SELECT COUNT(*) FROM 蔵書"));
				Assert.Equal(2, TestDb.Get<DataTable>(f, "table").Rows.Count);
			}
		}

		[Fact]
		public void StockCheckRecordsScannedBooksAtTheChosenShelf()
		{
			using (TestDb db = new TestDb())
			{
				db.Exec("INSERT INTO T_配架位置 VALUES (1, '閲覧室'), (2, '書庫')");
				int book = db.AddBook(1, "坊っちゃん");
				frmAdZosyoTenken f = new frmAdZosyoTenken();
				f.Show();
				// Shelf 2 is chosen before scanning, so the scanned book gets 配架位置 2 and today's
				// date as its check date.
				TestDb.Get<ComboBox>(f, "cmbHaika").SelectedValue = 2;
				TestDb.Enter(f, "txtBook", "1-1", "txtBook_KeyDown");
				Assert.Equal(DateTime.Today, db.Scalar("SELECT 点検日 FROM T_蔵書点検 WHERE 図書登録番号 = ?", book));
				Assert.Equal(2, db.Scalar("SELECT 配架位置 FROM 蔵書"));
				// The unknown barcode only shows a message and is not counted, so the label still
				// says one book.
				Assert.Equal("登録されていない図書です", TestDb.Messages(() => TestDb.Enter(f, "txtBook", "7-1", "txtBook_KeyDown")));
				Assert.Equal("1冊点検しました", TestDb.Get<Label>(f, "lblCount").Text);
				f.Close();
			}
		}
	}
}
