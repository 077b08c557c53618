/*
 * Lists unreturned loans with the title and borrower, optionally only the overdue ones, and
 * handles a return for the selected loan. The check box reloads the list when it changes, and the
 * return button runs both database updates on one connection before reloading.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace Libdb
{
	/// <summary>
	/// 貸出情報管理。返却されていない貸出の一覧（延滞のみも可）と返却処理。
	/// </summary>
	public class frmAdKashidashiKanri : frmAdTable
	{
		/// <summary>
		/// The one parameter is a cutoff date; LEFT JOIN keeps loans whose user row is missing,
		/// with 氏名 null, while the INNER JOIN drops loans whose book no longer exists.
		/// </summary>
		private const string SQL = "SELECT 貸出記録.貸出コード, 貸出記録.貸出図書番号, 蔵書.図書名, 貸出記録.利用者番号, 図書館利用者.氏名, 貸出記録.貸出日, 貸出記録.返却日 FROM (貸出記録 INNER JOIN 蔵書 ON 貸出記録.貸出図書番号 = 蔵書.内部図書番号) LEFT JOIN 図書館利用者 ON 貸出記録.利用者番号 = 図書館利用者.利用者番号 WHERE 貸出記録.返却完了 = false AND 貸出記録.返却日 < ? ORDER BY 貸出記録.返却日";
		private CheckBox chkEntai = new CheckBox();

		public frmAdKashidashiKanri() : base(null, "貸出情報管理")
		{
			chkEntai.Text = "延滞のみ";
			chkEntai.CheckedChanged += delegate { LoadLoans(); };
			AddToPanel(chkEntai, NewButton("返却処理", this.btnHenkyaku_Click));
			LoadLoans();
		}

		private void LoadLoans()
		{
			// With the box checked only loans due before today are shown; otherwise the cutoff is
			// the last possible date, so every unreturned loan appears.
			SetTable(Query(SQL, chkEntai.Checked ? DateTime.Today : DateTime.MaxValue.Date));
		}

		private void btnHenkyaku_Click(object sender, EventArgs e)
		{
			DataRow row = SelectedRow();
			if (row == null) return;
			// Both calls share one open connection from Work, and the second gets false for the
			// loan's user.
			Work(w => {
				w.Henkyaku(Convert.ToInt64(row["貸出図書番号"]));
				w.RiyosyaSassu_UpDown(Convert.ToInt64(row["利用者番号"]), false);
			});
			// Reloading drops the returned loan, since 返却完了 no longer matches.
			LoadLoans();
		}
	}
}
