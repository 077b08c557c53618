/*
 * Runs stocktaking: the user picks a shelf location loaded from T_配架位置, then scans barcodes. Each
 * Enter resolves the barcode through CBBCachedTrans, records the book against the selected
 * location via the worker's ZosyoTenken, and appends it to a running list whose length is the
 * displayed count. Check reports problems as a message string rather than an exception.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Drawing;
using System.Windows.Forms;

namespace Libdb
{
	/// <summary>
	/// 蔵書点検。配架位置を選び、棚の図書のバーコードを読む。
	/// </summary>
	public class frmAdZosyoTenken : System.Windows.Forms.Form
	{
		private OleDbConnection myConn = new OleDbConnection();
		private DataTable dtHaika = new DataTable("T_配架位置");
		private CBBCachedTrans trans;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ComboBox cmbHaika;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox txtBook;
		private System.Windows.Forms.ListBox lstBooks;
		private System.Windows.Forms.Label lblCount;

		public frmAdZosyoTenken()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.cmbHaika = new System.Windows.Forms.ComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this.txtBook = new System.Windows.Forms.TextBox();
			this.lstBooks = new System.Windows.Forms.ListBox();
			this.lblCount = new System.Windows.Forms.Label();
			this.label1.Location = new System.Drawing.Point(12, 15);
			this.label1.Text = "配架位置";
			this.cmbHaika.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbHaika.Location = new System.Drawing.Point(120, 12);
			this.cmbHaika.Size = new System.Drawing.Size(200, 20);
			this.label2.Location = new System.Drawing.Point(12, 43);
			this.label2.Text = "図書バーコード";
			this.txtBook.Location = new System.Drawing.Point(120, 40);
			this.txtBook.Size = new System.Drawing.Size(150, 19);
			this.txtBook.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtBook_KeyDown);
			this.lstBooks.Location = new System.Drawing.Point(12, 68);
			this.lstBooks.Size = new System.Drawing.Size(460, 220);
			this.lblCount.Location = new System.Drawing.Point(12, 296);
			this.lblCount.Size = new System.Drawing.Size(200, 20);
			this.ClientSize = new System.Drawing.Size(484, 324);
			this.Controls.AddRange(new System.Windows.Forms.Control[] { this.label1, this.cmbHaika, this.label2, this.txtBook, this.lstBooks, this.lblCount });
			this.Text = "蔵書点検";
			myConn.ConnectionString = CCounterWork.GetConnString();
			// Fill opens and closes myConn itself, so the connection need not be open here.
			new OleDbDataAdapter("SELECT 配架位置, 名称 FROM T_配架位置 ORDER BY 配架位置", myConn).Fill(dtHaika);
			this.cmbHaika.DataSource = dtHaika;
			this.cmbHaika.DisplayMember = "名称";
			// The combo shows 名称, but SelectedValue yields 配架位置, which Check converts to int.
			this.cmbHaika.ValueMember = "配架位置";
			trans = new CBBCachedTrans(myConn, new string[] { "図書名" });
		}

		private void txtBook_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode != Keys.Enter) return;
			string message = Check(txtBook.Text);
			if (message != null){
				MessageBox.Show(message);
			}
			// The box is cleared after every Enter, on success or failure, so the next scan starts
			// empty.
			txtBook.Text = "";
		}

		/// <summary>
		/// 読んだ図書を点検済みにする。できないときはその理由を返す。
		/// </summary>
		private string Check(string barcord)
		{
			// SelectedValue is null when the location table has no rows.
			if (cmbHaika.SelectedValue == null) return "配架位置を選んでください";
			DataRow book = trans.fromBarcord(barcord);
			if (book == null) return "登録されていない図書です";
			// The book row must carry 内部図書番号; it is converted to long for the worker together with
			// the chosen location.
			frmAdTable.Work(w => w.ZosyoTenken(Convert.ToInt64(book["内部図書番号"]), Convert.ToInt32(cmbHaika.SelectedValue)));
			lstBooks.Items.Add(barcord + "　" + book["図書名"]);
			// The count is the list length, so scanning the same book twice counts it twice.
			lblCount.Text = lstBooks.Items.Count.ToString() + "冊点検しました";
			return null;
		}
	}
}
