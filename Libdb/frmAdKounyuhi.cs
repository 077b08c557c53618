/*
 * Totals the books of one purchase year by kind. The year is parsed from the text box, the grouped
 * query fills the grid, and the rows are summed into a label showing the total count and the total
 * amount.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace Libdb
{
	/// <summary>
	/// 購入費計算。ある購入年度の蔵書の冊数と金額を種別ごとに、その合計も出す。
	/// </summary>
	public class frmAdKounyuhi : frmAdTable
	{
		private TextBox txtNendo = new TextBox();
		private Label lblTotal = new Label();

		public frmAdKounyuhi() : base(null, "購入費計算")
		{
			Label lbl = new Label();
			lbl.Text = "購入年度";
			lbl.Width = 60;
			lblTotal.Width = 300;
			AddToPanel(lbl, txtNendo, NewButton("計算", this.btnCalc_Click), lblTotal);
		}

		private void btnCalc_Click(object sender, EventArgs e)
		{
			int nendo;
			if (!int.TryParse(txtNendo.Text, out nendo)){
				MessageBox.Show("購入年度は数値で入力してください");
				return;
			}
			// The LEFT JOIN keeps books whose kind code has no name, so they form a group with a
			// null 種別.
			DataTable dt = Query("SELECT 蔵書.種別コード, [選択用(蔵書種別)].種別, COUNT(蔵書.内部図書番号) AS 冊数, SUM(蔵書.金額) AS 金額 FROM 蔵書 LEFT JOIN [選択用(蔵書種別)] ON 蔵書.種別コード = [選択用(蔵書種別)].種別コード WHERE 蔵書.購入年度 = ? GROUP BY 蔵書.種別コード, [選択用(蔵書種別)].種別 ORDER BY 蔵書.種別コード", nendo);
			int count = 0;
			decimal total = 0;
			foreach (DataRow row in dt.Rows){
				count += Convert.ToInt32(row["冊数"]);
				// SUM is null when a group has no prices; e.g. groups of 3 books at 1200 and 2
				// books with no price show 合計 5冊 1,200円.
				total += row.IsNull("金額") ? 0 : Convert.ToDecimal(row["金額"]);
			}
			SetTable(dt);
			// N0 formats with no decimals and uses the current culture's group separator.
			lblTotal.Text = "合計 " + count + "冊　" + total.ToString("N0") + "円";
		}
	}
}
