/*
 * Holds the whole 蔵書 table in memory, with its columns added in the same order as the database
 * table so that a fill or a positional copy lines up. The public DataColumn fields keep handles to
 * the columns that the inspection code reads by reference. The table is built in the constructor
 * and added to the DataSet under the name dsZosyo.
 */
using System;
using System.Data;

namespace Libdb
{
	/// <summary>
	/// 蔵書テーブル全体を保持するデータセット（点検結果の処理で使用）。列の並びは蔵書テーブルと同じ。
	/// </summary>
	public class dsZosyo : DataSet
	{
		public 蔵書DataTable 蔵書;

		public dsZosyo()
		{
			this.DataSetName = "dsZosyo";
			this.蔵書 = new 蔵書DataTable();
			this.Tables.Add(this.蔵書);
		}

		public class 蔵書DataTable : DataTable
		{
			/// <summary>
			/// Each field is set from the return value of Columns.Add below; the other columns,
			/// such as 内部図書番号, are reached by name only.
			/// </summary>
			public DataColumn 種別コードColumn, 登録番号Column, 図書名Column, 著者名Column, 叢書注記Column, _分類_Column,
				所在Column, 購入年度Column, 配架位置Column, 貸出中Column, 不明Column;

			public 蔵書DataTable() : base("蔵書")
			{
				// 内部図書番号 is the first column but is not set as PrimaryKey, so Rows.Find does not
				// work on this table.
				Columns.Add("内部図書番号", typeof(int));
				種別コードColumn = Columns.Add("種別コード", typeof(int));
				登録番号Column = Columns.Add("登録番号", typeof(int));
				図書名Column = Columns.Add("図書名", typeof(string));
				Columns.Add("図書名フリガナ", typeof(string));
				著者名Column = Columns.Add("著者名", typeof(string));
				Columns.Add("著者名フリガナ", typeof(string));
				Columns.Add("出版社", typeof(string));
				Columns.Add("出版年", typeof(int));
				叢書注記Column = Columns.Add("叢書注記", typeof(string));
				Columns.Add("ISBN", typeof(string));
				Columns.Add("区別", typeof(string));
				Columns.Add("金額", typeof(decimal));
				_分類_Column = Columns.Add("分類№", typeof(string));
				所在Column = Columns.Add("所在", typeof(string));
				購入年度Column = Columns.Add("購入年度", typeof(int));
				配架位置Column = Columns.Add("配架位置", typeof(int));
				貸出中Column = Columns.Add("貸出中", typeof(bool));
				Columns.Add("予約中", typeof(bool));
				不明Column = Columns.Add("不明", typeof(bool));
				Columns.Add("テーマ", typeof(string));
				Columns.Add("備考", typeof(string));
			}
		}
	}
}
