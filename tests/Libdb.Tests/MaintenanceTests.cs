/*
 * Exercises frmAdTableHandle on the choice tables and the CThreadWork jobs, each against a fresh
 * TestDb. The jobs compact the database and rebuild the search table. The table tests edit rows
 * through the grid or straight on the form's DataTable, press 保存 through btnSave_Click, and then
 * reopen the table or query the database. Message boxes are caught with TestDb.Messages, so their
 * text can be checked or ignored without a window waiting for input.
 */
extern alias libdb;
using System;
using System.Linq;
using System.Data;
using System.IO;
using System.Windows.Forms;
using libdb::Libdb;
using libdb::TableHandle;
using Xunit;
using OleDbConnection = libdb::System.Data.OleDb.OleDbConnection;

namespace Libdb.Tests
{
	/// <summary>Table editing and maintenance (frmAdTableHandle, CThreadWork).</summary>
	public class MaintenanceTests
	{
		[Fact]
		public void EveryTableEntryOpensItsTableAndAnEditedChoiceListIsSaved()
		{
			using (TestDb db = new TestDb())
			{
				// One form per TableNames value is built and disposed, so every entry must open
				// its table without throwing.
				foreach (frmAdTableHandle.TableNames name in Enum.GetValues(typeof(frmAdTableHandle.TableNames)))
					new frmAdTableHandle(CCounterWork.GetConnString(), name, null).Dispose();
				// K_所在 edits the 選択用(所在) table and takes its name as the form's title.
				frmAdTableHandle f = new frmAdTableHandle(CCounterWork.GetConnString(), frmAdTableHandle.TableNames.K_所在, null);
				Assert.Equal("選択用(所在)", f.Text);
				DataTable dt = TestDb.Get<DataTable>(f, "table");
				dt.Rows.Add("書庫");
				dt.Rows.Add("閲覧室");
				// Two saves are made: the first inserts both rows, and the second must write the
				// change to row 0, which a fresh form then reads back.
				TestDb.Messages(() => TestDb.Click(f, "btnSave_Click"));
				dt.Rows[0]["所在"] = "第二書庫";
				TestDb.Messages(() => TestDb.Click(f, "btnSave_Click"));
				DataTable again = TestDb.Get<DataTable>(new frmAdTableHandle(CCounterWork.GetConnString(), frmAdTableHandle.TableNames.K_所在, null), "table");
				Assert.Equal(new object[] { "第二書庫", "閲覧室" }, new[] { again.Rows[0][0], again.Rows[1][0] });
				// Calling myInitComboDB fills cmbSyozai from the same table, so both saved rows
				// appear as its two items.
				frmAdMakewhere where = new frmAdMakewhere();
				TestDb.Call(where, "myInitComboDB");
				Assert.Equal(2, TestDb.Get<ComboBox>(where, "cmbSyozai").Items.Count);
			}
		}

		[Fact]
		public void ARowTypedIntoAnEmptyChoiceListIsSaved()
		{
			using (TestDb db = new TestDb())
			{
				frmAdTableHandle f = new frmAdTableHandle(CCounterWork.GetConnString(), frmAdTableHandle.TableNames.K_出版社, null);
				f.Show();
				DataGrid grid = TestDb.Get<DataGrid>(f, "dataGrid1");
				// With the empty table shown, the grid's only visible edit box belongs to the new
				// row and starts blank.
				TextBox edit = grid.Controls.OfType<DataGridTextBox>().Single(t => t.Visible);
				Assert.Equal("", edit.Text);
				edit.Text = "講談社";
				// The user leaves the grid for 保存.
				grid.Focus();
				// The save is pressed only after the focus has left the grid for the panel's first
				// control, as after a real click there.
				TestDb.Get<Panel>(f, "panel").Controls[0].Focus();
				TestDb.Messages(() => TestDb.Click(f, "btnSave_Click"));
				Assert.Equal("講談社", db.Scalar("SELECT 出版社 FROM [選択用(出版社)]"));
				f.Close();
			}
		}

		[Fact]
		public void ARowTypedBeforeARowHeaderClickIsSavedAndARowWithoutItsKeyIsRefused()
		{
			using (TestDb db = new TestDb())
			{
				db.Exec("INSERT INTO [選択用(出版社)] VALUES ('講談社')");
				frmAdTableHandle f = new frmAdTableHandle(CCounterWork.GetConnString(), frmAdTableHandle.TableNames.K_出版社, null);
				f.Show();
				DataGrid grid = TestDb.Get<DataGrid>(f, "dataGrid1");
				// Row 1 follows the single stored 講談社 row, so its column 0 is the new row where 角川
				// is typed.
				grid.CurrentCell = new DataGridCell(1, 0);
				grid.Controls.OfType<DataGridTextBox>().Single(t => t.Visible).Text = "角川";
				// A click on the first row's header, to choose it for deletion.
				System.Drawing.Rectangle cell = grid.GetCellBounds(0, 0);
				// The press lands 5 pixels left of the first cell, in the row header, halfway down
				// the row's height.
				TestDb.Call(grid, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, cell.X - 5, cell.Y + cell.Height / 2, 0));
				DataTable dt = TestDb.Get<DataTable>(f, "table");
				// The save must store both the pending 角川 and the deletion of 講談社, leaving 角川
				// alone in the table.
				dt.Rows[0].Delete();
				TestDb.Messages(() => TestDb.Click(f, "btnSave_Click"));
				Assert.Equal("角川", db.Scalar("SELECT 出版社 FROM [選択用(出版社)]"));
				// A row with a null key is refused with a message starting 保存できませんでした, and nothing
				// is written, so the count stays at 1.
				dt.Rows.Add(DBNull.Value);
				Assert.StartsWith("保存できませんでした", TestDb.Messages(() => TestDb.Click(f, "btnSave_Click")));
				Assert.Equal(1L, Convert.ToInt64(db.Scalar("SELECT COUNT(*) FROM [選択用(出版社)]")));
				f.Close();
			}
		}

		[Fact]
		public void CompactingKeepsTheDataAndGetsPastALeftoverTemporaryFile()
		{
			using (TestDb db = new TestDb())
			{
				db.AddBook(1, "坊っちゃん");
				// Any tmp.mdb in the temp folder is removed first, so the first compaction starts
				// without a leftover.
				string temp = Path.GetTempPath() + "tmp.mdb";
				File.Delete(temp);
				CThreadWork work = new CThreadWork(new OleDbConnection(CCounterWork.GetConnString()));
				// Compaction reports success, keeps the book row and leaves no tmp.mdb behind.
				Assert.Equal("データベースの最適化が終了しました", TestDb.Messages(() => work.CompactDatabase()));
				Assert.Equal("坊っちゃん", db.Scalar("SELECT 図書名 FROM 蔵書"));
				Assert.False(File.Exists(temp));
				// A copy left behind when an earlier copy back failed.
				File.WriteAllText(temp, "");
				// With an empty tmp.mdb already present, compaction must still succeed and remove
				// it; finally deletes it whatever the asserts do.
				try
				{
					Assert.Equal("データベースの最適化が終了しました", TestDb.Messages(() => work.CompactDatabase()));
					Assert.False(File.Exists(temp));
				}
				finally { File.Delete(temp); }
			}
		}

		[Fact]
		public void RebuildingTheSearchTableLetsSearchFindNewBooks()
		{
			using (TestDb db = new TestDb())
			{
				db.AddBook(1, "走れメロス", "太宰 治");
				string other = Path.Combine(db.Folder, "other.mdb");
				// other.mdb is copied before the rebuild, so it holds the book but not yet its row
				// in T_検索テーブル.
				File.Copy(db.File, other);
				CThreadWork work = new CThreadWork(new OleDbConnection(CCounterWork.GetConnString()));
				Assert.Equal("検索テーブルの再構築が終了しました", TestDb.Messages(() => work.CreateSearchTable()));
				Assert.Equal("走れメロス", db.Scalar("SELECT 図書名検索用 FROM T_検索テーブル"));
				// Once the settings name another database, the menu's rebuild fills that one's table.
				Form1 main = new Form1();
				// The settings dialog is answered by writing other.mdb into its DatabaseFile field
				// and saving.
				TestDb.Dialogs(() => TestDb.Click(main, "mnuAdAppSetting_Click"), d =>
				{
					TestDb.Get<System.Collections.Generic.Dictionary<string, Control>>(d, "fields")["DatabaseFile"].Text = other;
					TestDb.Click(d, "btnSave_Click");
				});
				// The menu's rebuild then works on other.mdb, and the frmSearch opened afterwards
				// finds メロス in exactly one row.
				TestDb.Messages(() => TestDb.Click(main, "mnuCreateSearchTable_Click"));
				main.Dispose();
				frmSearch f = new frmSearch();
				TestDb.Get<TextBox>(f, "txtKeyword").Text = "メロス";
				TestDb.Click(f, "btnSearch_Click");
				Assert.Equal(1, TestDb.Get<DataTable>(f, "dtResult").Rows.Count);
			}
		}
	}
}
