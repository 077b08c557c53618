/*
 * Read-only grid form used as the base of the admin screens. A derived form fills its table
 * through SetTable and places its controls in the top panel with AddToPanel, and the panel shows
 * up only once something is added to it. Query and Work are static helpers that each open a new
 * connection from CCounterWork.GetConnString: Query returns a filled DataTable, and Work runs an
 * action with a CCounterWork on an open connection that is closed in finally. SelectedRow maps the
 * grid's current row through the table's DefaultView, so it follows the sort shown.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Drawing;
using System.Windows.Forms;

namespace Libdb
{
	/// <summary>
	/// 表を読むだけの一覧画面。上の操作欄(panel)は、これを使う画面が部品を置いたときだけ表示される。
	/// </summary>
	public class frmAdTable : System.Windows.Forms.Form
	{
		protected System.Windows.Forms.DataGrid dataGrid1;
		protected System.Windows.Forms.Panel panel;
		/// <summary>
		/// The table that is currently bound; SetTable replaces it, and SelectedRow and derived
		/// forms read it.
		/// </summary>
		protected DataTable table;

		public frmAdTable(DataTable dt, string title)
		{
			this.dataGrid1 = new System.Windows.Forms.DataGrid();
			this.panel = new System.Windows.Forms.Panel();
			this.dataGrid1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dataGrid1.ReadOnly = true;
			this.panel.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel.Height = 36;
			this.panel.Visible = false;
			// Visible turns on with the first control added and never turns off again.
			this.panel.ControlAdded += delegate { this.panel.Visible = true; };
			this.ClientSize = new System.Drawing.Size(640, 400);
			this.Controls.AddRange(new System.Windows.Forms.Control[] { this.dataGrid1, this.panel });
			this.Text = title;
			// A null dt is replaced with an empty table, so table is never null after the
			// constructor.
			SetTable(dt ?? new DataTable());
		}

		/// <summary>
		/// 表を一覧に渡す。行をそろえてから渡すこと（Monoの一覧は渡されたときに行を読む）。
		/// 前の表で選ばれていた行の強調は、ここで消す。
		/// 読むだけの一覧には追加行を持たせない（Monoの一覧は、追加できる空の表に入ると無い行を編集しようとして落ちる）。
		/// </summary>
		protected void SetTable(DataTable dt)
		{
			// Runs against the previous table, before it is replaced; on the first call table is
			// still null and the loop is skipped.
			for (int i = 0; table != null && i < table.DefaultView.Count; i++) dataGrid1.UnSelect(i);
			// Only a read-only grid loses its new row; a form that clears ReadOnly before calling
			// SetTable keeps AllowNew.
			if (this.dataGrid1.ReadOnly) dt.DefaultView.AllowNew = false;
			this.table = dt;
			this.dataGrid1.DataSource = dt;
		}

		/// <summary>選ばれている行。なければnull</summary>
		protected DataRow SelectedRow()
		{
			// Returns null if there is no table, an empty view, or no current row.
			if (table == null || table.DefaultView.Count == 0 || dataGrid1.CurrentRowIndex < 0) return null;
			return table.DefaultView[dataGrid1.CurrentRowIndex].Row;
		}

		/// <summary>操作欄に部品を左から並べる。</summary>
		protected void AddToPanel(params Control[] controls)
		{
			int x = 8;
			// Starts to the right of the rightmost control already in the panel, so it can be
			// called more than once.
			foreach (Control c in this.panel.Controls) x = Math.Max(x, c.Right + 8);
			foreach (Control c in controls){
				c.Location = new Point(x, 8);
				this.panel.Controls.Add(c);
				// Example: a 75-wide button placed at x 8 puts the next control at x 91.
				x = c.Right + 8;
			}
		}

		/// <summary>問合せの結果を表にする。値は?の順に渡す。</summary>
		protected static DataTable Query(string sql, params object[] values)
		{
			// Fill opens and closes the connection itself, so no connection stays open after the
			// call.
			OleDbDataAdapter da = new OleDbDataAdapter(sql, new OleDbConnection(CCounterWork.GetConnString()));
			for (int i = 0; i < values.Length; i++){
				// OLE DB binds ? parameters by position, so the names p0, p1 only need to be
				// unique; DateTime values are sent as Date and any other value as Integer.
				da.SelectCommand.Parameters.Add(CCounterWork.MakeParameter("p" + i, values[i] is DateTime ? OleDbType.Date : OleDbType.Integer, values[i]));
			}
			DataTable dt = new DataTable();
			da.Fill(dt);
			return dt;
		}

		/// <summary>CCounterWorkの処理を、開いた接続で行う。</summary>
		internal static void Work(Action<CCounterWork> action)
		{
			OleDbConnection conn = new OleDbConnection(CCounterWork.GetConnString());
			conn.Open();
			try{
				action(new CCounterWork(conn));
			}finally{
				conn.Close();
			}
		}

		protected static Button NewButton(string text, EventHandler click)
		{
			Button b = new Button();
			b.Text = text;
			b.Click += click;
			return b;
		}
	}
}
