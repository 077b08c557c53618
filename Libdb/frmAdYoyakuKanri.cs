/*
 * Lists reservations whose book has not been lent yet and lets one be removed by reservation
 * number, then re-runs the same query to refresh the grid.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace Libdb
{
	/// <summary>
	/// 予約管理。取り消されていない予約すべて。
	/// </summary>
	public class frmAdYoyakuKanri : frmAdTable
	{
		/// <summary>
		/// The INNER JOIN drops reservations whose book row is gone, while the LEFT JOIN keeps
		/// those whose user row is gone, with a blank name.
		/// </summary>
		private const string SQL = "SELECT 予約記録.予約番号, 蔵書.図書名, 予約記録.利用者番号, 図書館利用者.氏名, 予約記録.予約日 FROM (予約記録 INNER JOIN 蔵書 ON 予約記録.図書登録番号 = 蔵書.内部図書番号) LEFT JOIN 図書館利用者 ON 予約記録.利用者番号 = 図書館利用者.利用者番号 WHERE 予約記録.予約図書貸出済み = false ORDER BY 予約記録.予約番号";

		/// <summary>
		/// Query must be static here, since a base-constructor argument cannot use the instance.
		/// </summary>
		public frmAdYoyakuKanri() : base(Query(SQL), "予約管理")
		{
			AddToPanel(NewButton("取消", this.btnCancel_Click));
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			DataRow row = SelectedRow();
			if (row == null) return;
			Work(w => w.RemoveYoyaku(Convert.ToInt64(row["予約番号"])));
			SetTable(Query(SQL));
		}
	}
}
