/*
 * Tests for adding, importing, editing, deleting and moving library users. They drive the forms
 * through their private handlers and read the results back from the database. Message boxes are
 * closed and their texts returned by TestDb. Each test builds its own database, and the tests
 * depend on the order of their own steps.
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
	/// <summary>User administration (frmAdUserAdd, frmAdUserInfo).</summary>
	public class UserAdminTests
	{
		/// <summary>
		/// Fills the form's input boxes in order and clears any box past the given values, so
		/// Fill(f, "101") leaves the name empty.
		/// </summary>
		private static void Fill(frmAdUserAdd f, params string[] values)
		{
			TextBox[] fields = TestDb.Get<TextBox[]>(f, "txtFields");
			for (int i = 0; i < fields.Length; i++) fields[i].Text = i < values.Length ? values[i] : "";
		}

		[Fact]
		public void AddingOneUserWritesTheUserAndTheAddress()
		{
			using (TestDb db = new TestDb())
			{
				frmAdUserAdd f = new frmAdUserAdd();
				// The first five values are user number, name, grade, class and number. The eighth
				// value becomes the first address line.
				Fill(f, "100", "山田 太郎", "2", "3", "15", "1", "100-0001", "東京都", "千代田区", "03-0000-0000");
				Assert.Equal("追加しました", TestDb.Messages(() => TestDb.Click(f, "btnAdd_Click")));
				Assert.Equal("山田 太郎", db.Scalar("SELECT 氏名 FROM 図書館利用者 WHERE 利用者番号 = 100 AND 学年 = '2' AND 組 = 3 AND 番号 = 15"));
				Assert.Equal("東京都", db.Scalar("SELECT 住所1 FROM 利用者住所 WHERE 利用者番号 = 100"));
				// Adding the same user number again is expected to fail.
				Assert.StartsWith("追加できませんでした", TestDb.Messages(() => TestDb.Click(f, "btnAdd_Click")));
				Fill(f, "101");
				Assert.Equal("利用者番号と氏名を入力してください", TestDb.Messages(() => TestDb.Click(f, "btnAdd_Click")));
			}
		}

		[Fact]
		public void UsersFromACsvFileAreAddedAndRejectedLinesListed()
		{
			using (TestDb db = new TestDb())
			{
				db.AddUser(100, "山田");
				// The duplicate 100 and the nameless 201 are rejected. 200 and 202 are added, each
				// with an address row.
				MemoryStream csv = new MemoryStream(Encoding.UTF8.GetBytes("200,佐藤,1,2,3,0,,,,\n100,重複\n201,,1\n202,鈴木\n"));
				Assert.Equal(2, db.Work.AddUser(new StreamReader(csv)));
				// A line with no grade is expected to store "T".
				Assert.Equal("T", db.Scalar("SELECT 学年 FROM 図書館利用者 WHERE 利用者番号 = 202"));
				Assert.Equal(2, db.Scalar("SELECT COUNT(*) FROM 利用者住所"));
				// The rejected lines are listed in a window that stays open. Returning after
				// closing it skips the failure assertion.
				foreach (Form open in Application.OpenForms)
					if (open is frmMLMessage)
					{
						Assert.Contains("利用者番号が重複しています", open.Controls[0].Text);
						Assert.Contains("氏名がありません", open.Controls[0].Text);
						open.Close();
						return;
					}
				Assert.True(false, "no rejection window");
			}
		}

		[Fact]
		public void UsersAreEditedDeletedAndMovedToTheirNewClasses()
		{
			using (TestDb db = new TestDb())
			{
				for (int i = 1; i <= 5; i++) db.AddUser(i, "利用者" + i, i == 5 ? "Ｇ" : "1");
				db.Exec("INSERT INTO 利用者住所 (利用者番号, 住所1) VALUES (2, 'a'), (3, 'b')");
				frmAdUserInfo f = new frmAdUserInfo();
				// The edit goes straight into the form's table, and saving writes it back.
				TestDb.Get<DataTable>(f, "table").Rows[0]["氏名"] = "改名";
				TestDb.Messages(() => TestDb.Click(f, "btnSave_Click"));
				Assert.Equal("改名", db.Scalar("SELECT 氏名 FROM 図書館利用者 WHERE 利用者番号 = 1"));
				TestDb.Dialogs(() => TestDb.Click(f, "btnDelete_Click"), d => d.DialogResult = DialogResult.OK);
				TestDb.Get<TextBox>(f, "txtFrom").Text = "3";
				TestDb.Get<TextBox>(f, "txtTo").Text = "2";
				// The reversed range 3 to 2 is expected to remove users 2 and 3 and their
				// addresses, leaving users 4 and 5.
				TestDb.Dialogs(() => TestDb.Click(f, "btnRangeDelete_Click"), d => d.DialogResult = DialogResult.OK);
				Assert.Equal(2, TestDb.Get<DataTable>(f, "table").Rows.Count);
				Assert.Equal(0, db.Scalar("SELECT COUNT(*) FROM 利用者住所"));
				// A line without class and number gives 0 for both, not the previous line's.
				MemoryStream csv = new MemoryStream(Encoding.UTF8.GetBytes("4,2,5,7\n5,Ｇ\n9,3,1,1\n"));
				// User 9 doesn't exist, so only users 4 and 5 count.
				Assert.Equal(2, db.Work.ChangeUserClass(new StreamReader(csv)));
				Assert.Equal("2", db.Scalar("SELECT 学年 FROM 図書館利用者 WHERE 利用者番号 = 4 AND 組 = 5 AND 番号 = 7"));
				Assert.Equal(1, db.Scalar("SELECT COUNT(*) FROM 図書館利用者 WHERE 利用者番号 = 5 AND 組 = 0 AND 番号 = 0"));
				// The full-width grade "Ｇ" is expected to become half-width "G".
				TestDb.Click(f, "btnHankaku_Click");
				Assert.Equal("G", db.Scalar("SELECT 学年 FROM 図書館利用者 WHERE 利用者番号 = 5"));
				// The unknown user 9 is reported in an open window.
				foreach (Form open in Application.OpenForms)
					if (open is frmMLMessage) { Assert.Contains("利用者が登録されていません", open.Controls[0].Text); open.Close(); break; }
			}
		}
	}
}
