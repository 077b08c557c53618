/*
 * Moves returned loans into the statistics base table through the worker and, only if that
 * succeeds, counts loans in the chosen date range twice: once per grade and once per first
 * character of the classification. Both result sets are stacked into one three-column table shown
 * in the grid.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace Libdb
{
	/// <summary>
	/// 貸出統計。返却済みの貸出を統計基本テーブルへ移してから、期間内の貸出を学年別と分類別に数える。
	/// </summary>
	public class frmAdToukei : frmAdTable
	{
		private DateTimePicker dtpBegin = new DateTimePicker();
		private DateTimePicker dtpEnd = new DateTimePicker();

		public frmAdToukei() : base(null, "貸出統計")
		{
			// The range starts on January 1 of the current year; the end picker keeps its own
			// initial value.
			dtpBegin.Value = new DateTime(DateTime.Today.Year, 1, 1);
			dtpBegin.Width = dtpEnd.Width = 130;
			dtpBegin.Format = dtpEnd.Format = DateTimePickerFormat.Short;
			Label lbl = new Label();
			lbl.Text = "から";
			lbl.Width = 30;
			AddToPanel(dtpBegin, lbl, dtpEnd, NewButton("集計", this.btnCount_Click));
		}

		private void btnCount_Click(object sender, EventArgs e)
		{
			bool moved = false;
			Work(w => moved = w.MoveKashi2Toukei());
			// moved stays false unless MoveKashi2Toukei returns true inside Work, so a failed move
			// shows no counts.
			if (!moved) return;
			DateTime begin = dtpBegin.Value.Date, end = dtpEnd.Value.Date;
			// OleDb placeholders are positional, so begin and end must be passed in that order for
			// the two ? marks.
			DataTable result = Query("SELECT '学年' AS 集計, 図書館利用者.学年 AS 区分, COUNT(*) AS 冊数 FROM T_統計基本 INNER JOIN 図書館利用者 ON T_統計基本.利用者番号 = 図書館利用者.利用者番号 WHERE T_統計基本.貸出日 BETWEEN ? AND ? GROUP BY 図書館利用者.学年 ORDER BY 図書館利用者.学年", begin, end);
			// Rows can be copied by ItemArray because both queries return the same columns 集計, 区分
			// and 冊数. LEFT(分類№, 1) folds, for example, 913 and 933 into class 9.
			foreach (DataRow row in Query("SELECT '分類' AS 集計, LEFT(蔵書.分類№, 1) AS 区分, COUNT(*) AS 冊数 FROM T_統計基本 INNER JOIN 蔵書 ON T_統計基本.貸出図書番号 = 蔵書.内部図書番号 WHERE T_統計基本.貸出日 BETWEEN ? AND ? GROUP BY LEFT(蔵書.分類№, 1) ORDER BY LEFT(蔵書.分類№, 1)", begin, end).Rows) result.Rows.Add(row.ItemArray);
			SetTable(result);
		}
	}
}
