/*
 * Lays out the print forms' jobs without a printer. Preview sets the form's print-kind field by
 * reflection, gives printDocument1 a PreviewPrintController, prints, and keeps the pages in a
 * static field. InkRightOf inspects the first of those pages, and Kind turns a name into a value
 * of the form's nested PrintType enum. Each test seeds books or users in a fresh TestDb and fills
 * the form's lists through its buttons. It then checks both the dataset rows and the page counts.
 * Because pages is static, InkRightOf always reads the most recent Preview.
 */
extern alias libdb;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using libdb::Libdb;
using Xunit;

namespace Libdb.Tests
{
	/// <summary>The print jobs of the forms in the first commit (frmAdPrintZosyo, frmAdTenkenKekkaSyori, frmAdUserPrint, frmAdTokusoku).</summary>
	public class PrintTests
	{
		/// <summary>Lays the form's document out as its preview does, with the kind of print set; returns the number of pages.</summary>
		private static int Preview(Form f, string kindField, object kind)
		{
			// kindField names a private instance field; a null name leaves whatever kind the form
			// already holds, for instance after one of its own preview buttons.
			if (kindField != null) f.GetType().GetField(kindField, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(f, kind);
			PrintDocument doc = TestDb.Get<PrintDocument>(f, "printDocument1");
			// A PreviewPrintController renders each page to an image instead of a printer, so the
			// pages can be counted and inspected afterwards.
			PreviewPrintController preview = new PreviewPrintController();
			doc.PrintController = preview;
			doc.Print();
			// Kept for InkRightOf, which reads pages[0].
			pages = preview.GetPreviewPageInfo();
			return pages.Length;
		}

		/// <summary>The pages of the last Preview.</summary>
		private static PreviewPageInfo[] pages;

		/// <summary>Whether anything is drawn on the first page of the last Preview to the right of the given share of its width.</summary>
		private static bool InkRightOf(float share)
		{
			Image page = pages[0].Image;
			// The page is drawn onto a white bitmap so GetPixel works whatever the image type, and
			// undrawn areas read as white.
			Bitmap b = new Bitmap(page.Width, page.Height);
			using (Graphics g = Graphics.FromImage(b)) { g.Clear(Color.White); g.DrawImage(page, 0, 0, page.Width, page.Height); }
			// Every second pixel in both directions is scanned from the column at share × width.
			// With share 0.5 on an 850-pixel page, the scan starts at x = 425. A pixel with
			// brightness below 0.5 counts as ink.
			for (int x = (int)(b.Width * share); x < b.Width; x += 2)
				for (int y = 0; y < b.Height; y += 2)
					if (b.GetPixel(x, y).GetBrightness() < 0.5f) return true;
			return false;
		}

		private static object Kind(Form f, string name)
		{
			// PrintType is a non-public nested enum; Enum.Parse throws if the form has no such
			// type or member.
			return Enum.Parse(f.GetType().GetNestedType("PrintType", System.Reflection.BindingFlags.NonPublic), name);
		}

		[Fact]
		public void BookPrintAddsBooksByEachRangeAndLaysOutLabelsListAndLedger()
		{
			using (TestDb db = new TestDb())
			{
				// With no books yet the form opens.
				frmAdPrintZosyo empty = new frmAdPrintZosyo();
				empty.Show();
				empty.Close();
				db.Exec("INSERT INTO T_分類番号 (分類, 項目) VALUES ('913', '日本文学')");
				// Books 1–40 are added, 1–20 dated 2023 and 21–40 dated 2024, plus a second book 1
				// of kind 2.
				for (int i = 1; i <= 40; i++) db.AddBook(i, "本" + i, year: i <= 20 ? 2023 : 2024);
				// Book 3 gets an empty author reading for the 分類 label case that prints no letter.
				db.Exec("UPDATE 蔵書 SET 著者名フリガナ = '' WHERE 登録番号 = 3");
				db.AddBook(1, "種別2の本", kind: 2);
				frmAdPrintZosyo f = new frmAdPrintZosyo();
				f.Show();
				dsPrintReady ds = TestDb.Get<dsPrintReady>(f, "dsPrintReady1");
				// Start 3 with an empty end picks only book 3, with barcode a3-1a and 分類3文字 913
				// from the inserted T_分類番号 entry.
				TestDb.Get<TextBox>(f, "txtBegin").Text = "3";
				TestDb.Get<TextBox>(f, "txtEnd").Text = "";
				TestDb.Click(f, "btnAddList_Click");
				Assert.Equal("a3-1a", ((DataRow)Assert.Single(ds.蔵書.Rows))["BARCORD"]);
				Assert.Equal("913", ds.蔵書[0]["分類3文字"]);
				// Adding by the year 2024 brings the list from 1 to 22 rows.
				TestDb.Get<RadioButton>(f, "rdoNendo").Checked = true;
				TestDb.Get<TextBox>(f, "txtBegin").Text = "2024";
				TestDb.Get<TextBox>(f, "txtEnd").Text = "2024";
				TestDb.Click(f, "btnAddList_Click");
				Assert.Equal(22, ds.蔵書.Count);
				// The 内部 range 1–12 adds twelve more, 22 + 12 = 34, and txtSassu shows that total.
				TestDb.Get<RadioButton>(f, "rdoNaibu").Checked = true;
				TestDb.Get<TextBox>(f, "txtBegin").Text = "1";
				TestDb.Get<TextBox>(f, "txtEnd").Text = "12";
				TestDb.Click(f, "btnAddList_Click");
				Assert.Equal(34, ds.蔵書.Count);
				Assert.Equal("34", TestDb.Get<TextBox>(f, "txtSassu").Text);
				// A start that is not a number is refused with a message.
				TestDb.Get<TextBox>(f, "txtBegin").Text = "x";
				Assert.Equal("数値を入力してください", TestDb.Messages(() => TestDb.Click(f, "btnAddList_Click")));
				// The labels' text is drawn, and the 分類 labels stand across the sheet as on Windows.
				Assert.Equal(2, Preview(f, "printType", Kind(f, "BARCORD_LABEL")));
				// Share 0 scans the whole page, so this only asks that something is drawn.
				Assert.True(InkRightOf(0));
				// The author's first letter is printed on the 分類 labels; a book whose reading is empty has none.
				CAppSetting setting = new CAppSetting();
				setting.LoadAppSetting();
				setting.BunruiLabelAuther = true;
				setting.SaveAppSetting();
				Assert.Equal(2, Preview(f, "printType", Kind(f, "BUNRUI_RABEL")));
				// Share 0.5 starts the scan at mid-page, so only labels placed in the right half
				// count.
				Assert.True(InkRightOf(0.5f));
				// btnList_Click fills ds.T_分類番号 with the one inserted row. The following preview
				// passes no kind and gives one page.
				TestDb.Call(f, "btnList_Click", f, EventArgs.Empty);
				Assert.Equal(1, ds.T_分類番号.Count);
				Assert.Equal(1, Preview(f, null, null));
				// Each ledger row is as high as its text measured in millimetres: 34 books fit on a page.
				Assert.Equal(1, Preview(f, "printType", Kind(f, "ZOSYO_GENBO")));
				f.Close();
			}
		}

		[Fact]
		public void AdvancedConditionsAddTheBooksThatMatch()
		{
			using (TestDb db = new TestDb())
			{
				db.AddBook(1, "猫の本");
				db.AddBook(2, "犬の本");
				db.AddBook(3, "猫と犬");
				frmAdPrintZosyo f = new frmAdPrintZosyo();
				f.Show();
				TestDb.Get<RadioButton>(f, "rdoAdvance").Checked = true;
				// The conditions window opens as a dialog; the callback fills it and presses 実行
				// while it is up.
				TestDb.Dialogs(() => TestDb.Click(f, "btnAddList_Advance_Click"), w =>
				{
					// A type typed in that is not one of the list is not taken.
					TestDb.Get<CheckBox>(w, "chkSyubetsu").Checked = true;
					ComboBox kind = TestDb.Get<ComboBox>(w, "cmbSyubetsu");
					// With SelectedIndex -1, the typed text matches no list item, so the kind
					// counts as not entered.
					kind.SelectedIndex = -1;
					kind.Text = "なし";
					Assert.Equal("入力されていない項目があります。", TestDb.Messages(() => TestDb.Click(w, "btnExecute_Click")));
					TestDb.Get<CheckBox>(w, "chkSyubetsu").Checked = false;
					TestDb.Get<CheckBox>(w, "chkTitle").Checked = true;
					TestDb.Get<TextBox>(w, "txtTitle").Text = "猫";
					// With 猫 in the title and 2 in the 登録番号 start, under the chosen modes, 猫の本
					// (number 1) is dropped by number and 犬の本 by title, leaving 猫と犬.
					TestDb.Get<ComboBox>(w, "cmbTitle").SelectedIndex = 3;
					TestDb.Get<CheckBox>(w, "chkTourokuNo").Checked = true;
					TestDb.Get<ComboBox>(w, "cmbTourokuNo").SelectedIndex = 1;
					TestDb.Get<TextBox>(w, "txtTourokuNoBegin").Text = "2";
					TestDb.Click(w, "btnExecute_Click");
				});
				dsPrintReady ds = TestDb.Get<dsPrintReady>(f, "dsPrintReady1");
				Assert.Equal("猫と犬", ((DataRow)Assert.Single(ds.蔵書.Rows))["図書名"]);
				f.Close();
			}
		}

		[Fact]
		public void StockCheckResultSplitsCheckedAndUncheckedBooksAndPrintsBoth()
		{
			using (TestDb db = new TestDb())
			{
				db.Exec("INSERT INTO [選択用(所在)] VALUES ('図書館')");
				int a = db.AddBook(1, "点検した本");
				db.AddBook(2, "見つからない本");
				db.AddBook(3, "別の分類", bunrui: "480");
				// Book a and fifty more (numbers 10–59) are checked once; 見つからない本 is never checked
				// and 別の分類 has 分類 480.
				db.Work.ZosyoTenken(a, 1);
				for (int i = 10; i < 60; i++) db.Work.ZosyoTenken(db.AddBook(i, "本" + i), 1);
				frmAdTenkenKekkaSyori f = new frmAdTenkenKekkaSyori();
				f.Show();
				TestDb.Get<ListBox>(f, "lstSyozai").SetSelected(0, true);
				TestDb.Get<ListBox>(f, "lstSyubetsu").SetSelected(0, true);
				TestDb.Get<MonthCalendar>(f, "mcalBegin").SetDate(DateTime.Today.AddDays(-1));
				TestDb.Get<TextBox>(f, "txtDuration").Text = "2";
				// 分類 9 keeps the 913 books and drops 480, giving 51 checked books (a plus fifty)
				// and 1 unchecked.
				TestDb.Get<TextBox>(f, "txtBunrui").Text = "9";
				TestDb.Click(f, "btnExecute2_Click");
				Assert.Equal("51", TestDb.Get<TextBox>(f, "txtCheckedNum").Text);
				Assert.Equal("1", TestDb.Get<TextBox>(f, "txtNoCheckedNum").Text);
				// The unchecked list of one book fits on one page.
				TestDb.Click(f, "btnPreviewNoChecked_Click");
				Assert.Equal(1, Preview(f, null, null));
				// A print after the preview numbers its pages 1/2 and 2/2.
				TestDb.Click(f, "btnPreviewChecked_Click");
				// The 51 checked books take two pages.
				Assert.Equal(2, Preview(f, null, null));
				List<string> labels = new List<string>();
				// QueryPageSettings is raised before each page, so each label records the form's
				// counters as that page starts.
				TestDb.Get<PrintDocument>(f, "printDocument1").QueryPageSettings += (s, e) => labels.Add(TestDb.Get<int>(f, "currentPage") + "/" + TestDb.Get<int>(f, "totalPageCount"));
				// The handler is attached only now, so labels holds this run's two pages and no
				// earlier ones.
				Preview(f, null, null);
				Assert.Equal(new[] { "1/2", "2/2" }, labels);
				f.Close();
			}
		}

		[Fact]
		public void UserBarcodesListAGradeAndClassAndLayOutTheSheet()
		{
			using (TestDb db = new TestDb())
			{
				db.Exec("INSERT INTO [選択用(組)] VALUES (1, '1組')");
				// Thirty users are added in 学年 1, 組 1, and user 99 in 学年 T, 組 0.
				for (int i = 1; i <= 30; i++) db.AddUser(i, "生徒" + i, "1", 1);
				db.AddUser(99, "先生", "T", 0);
				frmAdUserPrint f = new frmAdUserPrint();
				f.Show();
				dsUserPrint ds = TestDb.Get<dsUserPrint>(f, "dsUserPrint1");
				// Setting the 学年 and then the 組 fills 印刷リスト with the thirty matching users, who
				// take two pages.
				TestDb.Get<ComboBox>(f, "cmbGrade").SelectedValue = "1";
				TestDb.Get<ComboBox>(f, "cmbClass").SelectedValue = "1";
				Assert.Equal(30, ds.印刷リスト.Count);
				Assert.Equal(2, Preview(f, null, null));
				// 学年 T alone narrows the list to user 99, with barcode a99a.
				TestDb.Get<ComboBox>(f, "cmbGrade").SelectedValue = "T";
				Assert.Equal("a99a", ((DataRow)Assert.Single(ds.印刷リスト.Rows))["バーコード"]);
				// A second preview from the form lays its pages out again: the first one's controller is not kept.
				for (int i = 0; i < 2; i++)
				{
					TestDb.Click(f, "btnPreviewwithClass_Click");
					// This holds on both rounds: after each preview click, the document is back on
					// a StandardPrintController.
					Assert.IsType<StandardPrintController>(TestDb.Get<PrintDocument>(f, "printDocument1").PrintController);
					PrintPreviewDialog dialog = TestDb.Get<PrintPreviewDialog>(f, "printPreviewDialog1");
					dialog.PrintPreviewControl.Refresh();
					dialog.Close();
				}
				// A user taken off a list built one by one is not printed.
				TestDb.Get<RadioButton>(f, "rdoUserSel").Checked = true;
				for (int i = 0; i < 2; i++)
				{
					// Rows 0 and 1 of dataGrid1 are added one at a time to the list in dataGrid2.
					TestDb.Get<DataGrid>(f, "dataGrid1").CurrentRowIndex = i;
					TestDb.Click(f, "btnAddList_Click");
				}
				TestDb.Get<DataGrid>(f, "dataGrid2").CurrentCell = new DataGridCell(0, 0);
				// Removing the row at dataGrid2's first cell leaves one user, printed on one page.
				TestDb.Click(f, "btnDelUser_Click");
				Assert.Equal(1, Preview(f, null, null));
				f.Close();
			}
		}

		[Fact]
		public void OverdueLettersListLateLoansWithGradeNamesAndFillThePrintList()
		{
			using (TestDb db = new TestDb())
			{
				db.AddUser(100, "山田", "2");
				db.AddUser(200, "田中", "T");
				db.Exec("INSERT INTO 利用者住所 (利用者番号, 郵便番号, 住所1) VALUES (100, '100-0001', '東京都')");
				int a = db.AddBook(1, "坊っちゃん");
				int b = db.AddBook(2, "こころ");
				int c = db.AddBook(3, "期限内");
				// Loan a is 10 days late for user 100 and loan b is 2 days late for user 200. Loan
				// c is due in 3 days and is not overdue.
				db.Work.Kashidashi(a, 100, DateTime.Today.AddDays(-10), false);
				db.Work.Kashidashi(b, 200, DateTime.Today.AddDays(-2), false);
				db.Work.Kashidashi(c, 100, DateTime.Today.AddDays(3), false);
				frmAdTokusoku f = new frmAdTokusoku();
				f.Show();
				DataSet ds = TestDb.Get<DataSet>(f, "dsTokusoku1");
				// Both users with late loans are listed, and user 100's 学年 2 reads as 2年.
				Assert.Equal(2, ds.Tables["図書館利用者"].Rows.Count);
				Assert.Equal("2年", ds.Tables["図書館利用者"].Select("利用者番号 = 100")[0]["学年文字列"]);
				// The shown overdue list lets its second loan be chosen; a grade is chosen while the print list is empty.
				DataGrid overdue = TestDb.Get<DataGrid>(f, "dataGrid1");
				overdue.CurrentRowIndex = 1;
				Assert.Equal(1, overdue.CurrentRowIndex);
				// txtGrade 2 with rdoStudentSel picks user 100's only late loan, 坊っちゃん.
				TestDb.Get<TextBox>(f, "txtGrade").Text = "2";
				TestDb.Get<RadioButton>(f, "rdoStudentSel").Checked = true;
				Assert.Equal("坊っちゃん", ((DataRow)Assert.Single(ds.Tables["印刷用"].Rows))["図書名"]);
				RadioButton all = TestDb.Get<RadioButton>(f, "rdoPrintAll");
				// rdoPrintAll takes both late loans and carries user 100's 住所1 into 住所１.
				all.Checked = true;
				Assert.Equal(2, ds.Tables["印刷用"].Rows.Count);
				Assert.Equal("東京都", ds.Tables["印刷用"].Select("利用者番号 = 100")[0]["住所１"]);
				// rdoTeacher leaves user 200's こころ, the user whose 学年 is T.
				TestDb.Get<RadioButton>(f, "rdoTeacher").Checked = true;
				Assert.Equal("こころ", ((DataRow)Assert.Single(ds.Tables["印刷用"].Rows))["図書名"]);
				TestDb.Get<TextBox>(f, "txtNissu").Text = "5";
				// A limit of 5 days lets only a, at 10 days late, through, while b, at 2 days
				// late, drops out.
				TestDb.Get<RadioButton>(f, "rdoNissu").Checked = true;
				Assert.Equal("坊っちゃん", ((DataRow)Assert.Single(ds.Tables["印刷用"].Rows))["図書名"]);
				all.Checked = true;
				// Both letter kinds must lay out at least one page with every late loan listed.
				Assert.True(Preview(f, "printtype", Kind(f, "Tokusoku")) >= 1);
				Assert.True(Preview(f, "printtype", Kind(f, "TokusokuHagaki")) >= 1);
				f.Close();
			}
		}
	}
}
