/*
 * Sets up an empty DataSet whose only table lists the book kind codes and their names.
 */
using System;
using System.Data;

namespace Libdb
{
	/// <summary>
	/// 高度な追加の条件画面で使う蔵書種別の一覧。
	/// </summary>
	public class dsMakewhere : DataSet
	{
		public DataTable _選択用_蔵書種別_ = new DataTable("選択用(蔵書種別)");

		public dsMakewhere()
		{
			_選択用_蔵書種別_.Columns.Add("種別コード", typeof(int));
			_選択用_蔵書種別_.Columns.Add("種別", typeof(string));
			this.Tables.Add(_選択用_蔵書種別_);
		}
	}
}
