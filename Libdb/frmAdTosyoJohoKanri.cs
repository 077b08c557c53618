/*
 * Finds books by title or barcode, lets them be edited in the grid, and saves, deletes or marks
 * the selected book as lost. Each search builds a new adapter with a command builder, and Save
 * writes the grid edits back through it. Delete and Lost run their work through Work on a new
 * connection. Lost, and the removal of untitled books, then search again so that the grid shows
 * the new data.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Windows.Forms;

namespace Libdb
{
	/// <summary>
	/// 蔵書情報管理。図書名かバーコードで探した蔵書を編集・削除・紛失処理する。
	/// </summary>
	public class frmAdTosyoJohoKanri : frmAdTable
	{
		/// <summary>
		/// Null until the first search; Save does nothing before then.
		/// </summary>
		private OleDbDataAdapter daZosyo;
		private TextBox txtFind = new TextBox();
		private RadioButton rdoTitle = new RadioButton();
		private RadioButton rdoBarcord = new RadioButton();

		public frmAdTosyoJohoKanri() : base(new DataTable("蔵書"), "蔵書情報管理")
		{
			// The base constructor bound the initial empty table while the grid was still
			// read-only, so that table has no new row; tables from later searches keep AllowNew.
			this.dataGrid1.ReadOnly = false;
			this.ClientSize = new System.Drawing.Size(850, 444);
			txtFind.Width = 200;
			rdoTitle.Checked = true;
			rdoTitle.Text = "図書名";
			rdoBarcord.Text = "バーコード";
			rdoTitle.Width = rdoBarcord.Width = 80;
			Button btnFind = NewButton("検索", this.btnFind_Click);
			Button btnNoTitle = NewButton("無題図書の削除", this.btnNoTitle_Click);
			btnNoTitle.Width = 110;
			AddToPanel(txtFind, rdoTitle, rdoBarcord, btnFind, NewButton("保存", this.btnSave_Click), NewButton("削除", this.btnDelete_Click),
				NewButton("紛失", this.btnLost_Click), btnNoTitle);
			// Pressing Enter runs the search.
			this.AcceptButton = btnFind;
		}

		private void btnFind_Click(object sender, System.EventArgs e)
		{
			OleDbConnection conn = new OleDbConnection(CCounterWork.GetConnString());
			if (rdoTitle.Checked){
				daZosyo = new OleDbDataAdapter("SELECT * FROM 蔵書 WHERE 図書名 LIKE ?", conn);
				// The text is wrapped in wildcards, so searching for 山 matches any title that
				// contains 山, and an empty box matches every title that is not null.
				daZosyo.SelectCommand.Parameters.Add(CCounterWork.MakeParameter("図書名", OleDbType.VarWChar, "%" + txtFind.Text + "%"));
			}else{
				daZosyo = new OleDbDataAdapter("SELECT * FROM 蔵書 WHERE 内部図書番号 = ?", conn);
				// The barcode text is converted to an internal book number through CBBCachedTrans
				// and then matched exactly.
				daZosyo.SelectCommand.Parameters.Add(CCounterWork.MakeParameter("内部図書番号", OleDbType.Integer, new CBBCachedTrans(conn, null).Barcord2Book(txtFind.Text)));
			}
			// The builder derives UPDATE, INSERT and DELETE from SELECT *, so Save can write the
			// grid edits; brackets quote the table and column names.
			OleDbCommandBuilder builder = new OleDbCommandBuilder(daZosyo);
			builder.QuotePrefix = "[";
			builder.QuoteSuffix = "]";
			DataTable dt = new DataTable("蔵書");
			daZosyo.Fill(dt);
			SetTable(dt);
		}

		private void btnSave_Click(object sender, System.EventArgs e)
		{
			if (daZosyo == null) return;
			try{
				daZosyo.Update(table);
				MessageBox.Show("保存しました");
			}catch(Exception ex){
				MessageBox.Show("保存できませんでした\n\n" + ex.Message);
			}
		}

		private void btnDelete_Click(object sender, System.EventArgs e)
		{
			DataRow row = SelectedRow();
			if (row == null) return;
			if (MessageBox.Show(row["図書名"] + " を削除しますか", "削除", MessageBoxButtons.OKCancel) != DialogResult.OK) return;
			string error = null;
			// A non-null return is an error message, and the row then stays in the grid.
			Work(w => error = w.DeleteBook(Convert.ToInt32(row["内部図書番号"])));
			if (error != null){
				MessageBox.Show(error);
				return;
			}
			// Rows.Remove drops the row without marking it Deleted, so a later Save sends no
			// second DELETE for it.
			table.Rows.Remove(row);
		}

		private void btnLost_Click(object sender, System.EventArgs e)
		{
			DataRow row = SelectedRow();
			if (row == null) return;
			long book = Convert.ToInt64(row["内部図書番号"]);
			// The open loan is read before BookLost runs; if one exists, only its user's count is
			// changed, using the first row.
			DataTable loan = Query("SELECT 利用者番号 FROM 貸出記録 WHERE 貸出図書番号 = ? AND 返却完了 = false", book);
			Work(w => {
				w.BookLost(book);
				if (loan.Rows.Count > 0){
					w.RiyosyaSassu_UpDown(Convert.ToInt64(loan.Rows[0]["利用者番号"]), false);
				}
			});
			// Running the search again reloads the edited book, and it discards unsaved grid
			// edits.
			btnFind_Click(sender, e);
		}

		private void btnNoTitle_Click(object sender, System.EventArgs e)
		{
			Work(w => w.CheckNoTitleBook());
			MessageBox.Show("無題図書を削除しました");
			// Refreshes only if a search has been run, since btnFind_Click otherwise searches with
			// whatever is in the box.
			if (daZosyo != null) btnFind_Click(sender, e);
		}
	}
}
