/*
 * Edits the user table through the frmAdTableHandle base and adds buttons that delete the selected
 * user, delete a number range, apply class changes from a Shift_JIS CSV, and run Gakunen_mb2sb on
 * grades. Each action goes through Work and then calls Reload, so the grid shows the table as the
 * worker left it.
 */
using System;
using System.Data;
using System.IO;
using System.Text;
using System.Windows.Forms;
using TableHandle;

namespace Libdb
{
	/// <summary>
	/// 利用者情報管理。利用者の編集（保存）、削除、範囲削除、一括異動、学年の半角化。
	/// </summary>
	public class frmAdUserInfo : frmAdTableHandle
	{
		private TextBox txtFrom = new TextBox();
		private TextBox txtTo = new TextBox();

		public frmAdUserInfo() : base(CCounterWork.GetConnString(), TableNames.T_図書館利用者, null)
		{
			this.Text = "利用者情報管理";
			txtFrom.Width = txtTo.Width = 70;
			Button btnHankaku = NewButton("学年を半角に", this.btnHankaku_Click);
			btnHankaku.Width = 90;
			AddToPanel(NewButton("削除", this.btnDelete_Click), txtFrom, txtTo, NewButton("範囲削除", this.btnRangeDelete_Click),
				NewButton("一括異動", this.btnClassChange_Click), btnHankaku);
		}

		private void btnDelete_Click(object sender, System.EventArgs e)
		{
			DataRow row = SelectedRow();
			if (row == null) return;
			// The confirmation shows the user's name, and Cancel leaves the data untouched.
			if (MessageBox.Show(row["氏名"] + " を削除しますか", "削除", MessageBoxButtons.OKCancel) != DialogResult.OK) return;
			Work(w => w.UserDel(Convert.ToInt64(row["利用者番号"])));
			Reload();
		}

		private void btnRangeDelete_Click(object sender, System.EventArgs e)
		{
			long from, to;
			// Both bounds must parse as long; the range is passed to UserDel exactly as typed.
			if (!long.TryParse(txtFrom.Text, out from) || !long.TryParse(txtTo.Text, out to)){
				MessageBox.Show("利用者番号の範囲を数値で入力してください");
				return;
			}
			if (MessageBox.Show(from + " から " + to + " までの利用者を削除しますか", "削除", MessageBoxButtons.OKCancel) != DialogResult.OK) return;
			int count = 0;
			Work(w => count = w.UserDel(from, to));
			Reload();
			// The count shown is whatever UserDel(from, to) returns, or 0 if it is never assigned.
			MessageBox.Show(count.ToString() + "人削除しました");
		}

		private void btnClassChange_Click(object sender, System.EventArgs e)
		{
			OpenFileDialog dlg = new OpenFileDialog();
			dlg.Filter = "CSV files (*.csv)|*.csv|All files (*.*)|*.*";
			if (dlg.ShowDialog(this) != DialogResult.OK) return;
			int count = 0;
			Work(w => {
				using (StreamReader sr = new StreamReader(dlg.FileName, Encoding.GetEncoding("shift_jis"))){
					count = w.ChangeUserClass(sr);
				}
			});
			// Reload runs even when count is negative, while the message appears only for a count
			// of 0 or more.
			Reload();
			if (count >= 0){
				MessageBox.Show(count.ToString() + "人変更しました");
			}
		}

		private void btnHankaku_Click(object sender, System.EventArgs e)
		{
			Work(w => w.Gakunen_mb2sb());
			Reload();
		}
	}
}
