/*
 * Lists one user's reservations whose book has not yet been lent, when Enter is pressed in the
 * user number box. The 取消 button passes the selected row's 予約番号 to RemoveYoyaku through the base
 * class's Work and then reloads the list. Table, query and panel helpers come from frmAdTable.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace Libdb
{
	/// <summary>
	/// 予約取消。利用者番号からその人の予約を一覧し、選んだ予約を取り消す。
	/// </summary>
	public class frmYoyakuCancel : frmAdTable
	{
		private TextBox txtUser = new TextBox();

		public frmYoyakuCancel() : base(null, "予約取消")
		{
			Label label1 = new Label();
			label1.Text = "利用者番号";
			label1.Width = 70;
			txtUser.KeyDown += new KeyEventHandler(this.txtUser_KeyDown);
			AddToPanel(label1, txtUser, NewButton("取消", this.btnCancel_Click));
		}

		public void myOpenForm(Form parent)
		{
			this.MdiParent = parent;
			this.Show();
		}

		private void txtUser_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode != Keys.Enter) return;
			LoadYoyaku();
			if (table.Rows.Count == 0){
				MessageBox.Show("予約はありません");
			}
		}

		private void LoadYoyaku()
		{
			long user;
			// Text that is not a number leaves user at 0, and the query runs for user number 0.
			long.TryParse(txtUser.Text, out user);
			SetTable(Query("SELECT 予約記録.予約番号, 蔵書.図書名, 予約記録.予約日 FROM 予約記録 INNER JOIN 蔵書 ON 予約記録.図書登録番号 = 蔵書.内部図書番号 WHERE 予約記録.利用者番号 = ? AND 予約記録.予約図書貸出済み = false", user));
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			DataRow row = SelectedRow();
			if (row == null) return;
			Work(w => w.RemoveYoyaku(Convert.ToInt64(row["予約番号"])));
			LoadYoyaku();
		}
	}
}
