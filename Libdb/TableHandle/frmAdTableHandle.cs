/*
 * Shows one whole database table in an editable grid and writes the edits back with a command
 * builder. The enum lists the tables that can be edited, and TableName turns each entry into the
 * real table name used in the SELECT. Reload fills a table named 表 so that it matches the grid
 * table style. The Load and MouseDown handlers commit or place the current cell to work around how
 * the Mono grid behaves. Save pushes every added, changed and deleted row through the adapter and
 * reports any error in a message box.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Windows.Forms;
using Libdb;

namespace TableHandle
{
	/// <summary>
	/// テーブル編集。表全体を表示し、編集した内容を保存する。
	/// </summary>
	public class frmAdTableHandle : frmAdTable
	{
		/// <summary>編集できる表。T_はそのままの名前か頭のT_を除いた名前、K_は選択用(…)。</summary>
		public enum TableNames { T_蔵書, T_図書館利用者, T_貸出記録, T_予約状況, T_利用者住所, K_蔵書種別, K_出版社, K_年号, K_叢書注記, K_区別, K_所在, K_テーマ, K_組, K_性別, K_学年, T_分類番号, T_配架位置, T_統計基本, T_蔵書点検, T_検索テーブル }

		private OleDbDataAdapter da;

		public frmAdTableHandle(string connString, TableNames table, Form owner) : base(null, TableName(table))
		{
			this.Owner = owner;
			this.dataGrid1.ReadOnly = false;
			// The connection is opened and closed by Fill and Update themselves; SELECT * lets the
			// builder derive the INSERT, UPDATE and DELETE statements.
			da = new OleDbDataAdapter("SELECT * FROM [" + TableName(table) + "]", new OleDbConnection(connString));
			OleDbCommandBuilder builder = new OleDbCommandBuilder(da);
			// Brackets quote the Japanese and parenthesised names, such as 選択用(学年), in the
			// generated statements.
			builder.QuotePrefix = "[";
			builder.QuoteSuffix = "]";
			DataGridTableStyle style = new DataGridTableStyle();
			// MappingName must equal the DataTable name 表 set in Reload, or the style, and the
			// NullText set below, would not apply.
			style.MappingName = "表";
			this.dataGrid1.TableStyles.Add(style);
			// Reload binds the table before the NullText loop, which walks the style's columns
			// once they exist.
			Reload();
			// 空欄は空のまま編集できるようにする（"(null)"を消さずに入力すると、そのまま保存される）。
			foreach (DataGridColumnStyle column in style.GridColumnStyles) column.NullText = "";
			AddToPanel(NewButton("保存", this.btnSave_Click));
			// 空の表では、Monoの一覧は最初の行を追加行として扱わないので、表示の前に追加行へ移る。
			this.Load += delegate { if (this.table.Rows.Count == 0) this.dataGrid1.CurrentCell = new DataGridCell(0, 0); };
			// Monoの一覧は、行の見出しを押すと入力中の値を捨てるので、その前に入力を確定する。
			this.dataGrid1.MouseDown += delegate(object sender, MouseEventArgs e){
				if (this.dataGrid1.HitTest(e.X, e.Y).Type != DataGrid.HitTestType.RowHeader) return;
				this.dataGrid1.EndEdit(style.GridColumnStyles[this.dataGrid1.CurrentCell.ColumnNumber], this.dataGrid1.CurrentRowIndex, false);
				this.dataGrid1.BindingContext[this.table].EndCurrentEdit();
			};
		}

		/// <summary>表を読み直す。</summary>
		protected void Reload()
		{
			DataTable dt = new DataTable("表");
			da.Fill(dt);
			SetTable(dt);
		}

		public static string TableName(TableNames table)
		{
			// Trace: K_学年 gives 選択用(学年); T_予約状況 gives 予約記録; T_蔵書 comes before T_利用者住所 and gives
			// 蔵書; T_分類番号 comes after it and keeps its full name.
			string name = table.ToString();
			if (name.StartsWith("K_")) return "選択用(" + name.Substring(2) + ")";
			if (table == TableNames.T_予約状況) return "予約記録";
			// This comparison depends on the enum order: only members declared up to T_利用者住所 lose
			// their T_ prefix.
			if (table <= TableNames.T_利用者住所) return name.Substring(2);
			return name;
		}

		private void btnSave_Click(object sender, EventArgs e)
		{
			try{
				// Update uses the builder's statements; a failure is shown with the provider's
				// message, and rows already written stay written.
				da.Update(this.table);
				MessageBox.Show("保存しました");
			}catch(Exception ex){
				MessageBox.Show("保存できませんでした\n\n" + ex.Message);
			}
		}
	}
}
