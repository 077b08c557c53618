using System;

namespace Libdb
{
	/// <summary>
	/// 年度別冊数。購入年度ごとの蔵書の冊数。
	/// </summary>
	public class frmAdNendoSassu : frmAdTable
	{
		/// <summary>
		/// The query runs while the base constructor arguments are built, so the data is loaded
		/// before the form exists.
		/// </summary>
		public frmAdNendoSassu()
			: base(Query("SELECT 購入年度, COUNT(内部図書番号) AS 冊数 FROM 蔵書 GROUP BY 購入年度 ORDER BY 購入年度"), "年度別冊数")
		{
		}
	}
}
