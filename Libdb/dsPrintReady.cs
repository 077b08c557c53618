/*
 * Provides typed tables for book printing, built by hand on DataSet. TypedTable overrides the row
 * factory so that NewRow and Fill create the given row class, and each table supplies a lambda
 * that builds its own row type. The row classes wrap the indexer in typed getters plus IsNull
 * checks. The column-reference fields on 蔵書DataTable keep direct handles for the columns that
 * other code reads by column.
 */
using System;
using System.Collections;
using System.Data;

namespace Libdb
{
	/// <summary>
	/// 蔵書情報印刷用のデータセット。蔵書は印刷リスト、T_分類番号は図書リストの分類名、LibInfoは図書館名と学校名。
	/// </summary>
	public class dsPrintReady : DataSet
	{
		public 蔵書DataTable 蔵書 = new 蔵書DataTable();
		public T_分類番号DataTable T_分類番号 = new T_分類番号DataTable();
		public LibInfoDataTable LibInfo = new LibInfoDataTable();

		public dsPrintReady()
		{
			// Adding the tables makes them members of this DataSet; each table instance can belong
			// to only one DataSet.
			Tables.Add(蔵書);
			Tables.Add(T_分類番号);
			Tables.Add(LibInfo);
		}

		/// <summary>行の型を決める表の共通部分（dsUserPrintでも使う）</summary>
		public class TypedTable<TRow> : DataTable, IEnumerable where TRow : DataRow
		{
			/// <summary>
			/// Factory called by NewRowFromBuilder; DataTable calls it for every row it creates,
			/// including rows added by Fill.
			/// </summary>
			private readonly Func<DataRowBuilder, TRow> make;
			public TypedTable(string name, Func<DataRowBuilder, TRow> make) : base(name) { this.make = make; }
			public int Count { get { return Rows.Count; } }
			public TRow this[int index] { get { return (TRow)Rows[index]; } }
			/// <summary>
			/// Enumerating yields the same DataRow objects as Rows, and these are TRow instances
			/// because of the overrides below, so a foreach over the table can cast each item to
			/// TRow.
			/// </summary>
			public IEnumerator GetEnumerator() { return Rows.GetEnumerator(); }
			/// <summary>
			/// GetRowType and NewRowFromBuilder must agree, or DataTable rejects the rows made by
			/// make.
			/// </summary>
			protected override Type GetRowType() { return typeof(TRow); }
			protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return make(builder); }
		}

		public class 蔵書DataTable : TypedTable<蔵書Row>
		{
			/// <summary>
			/// These fields hold the DataColumn returned by Columns.Add for the columns that are
			/// read by reference; the other columns are only reachable by name.
			/// </summary>
			public DataColumn 図書名Column, 著者名Column, 著者名フリガナColumn, 所在Column, _分類_Column, BARCORDColumn;

			public 蔵書DataTable() : base("蔵書", b => new 蔵書Row(b))
			{
				Columns.Add("ISBN", typeof(string));
				Columns.Add("テーマ", typeof(string));
				Columns.Add("金額", typeof(decimal));
				Columns.Add("区別", typeof(string));
				Columns.Add("購入年度", typeof(int));
				Columns.Add("種別コード", typeof(int));
				Columns.Add("出版社", typeof(string));
				Columns.Add("出版年", typeof(int));
				所在Column = Columns.Add("所在", typeof(string));
				図書名Column = Columns.Add("図書名", typeof(string));
				Columns.Add("図書名フリガナ", typeof(string));
				Columns.Add("叢書注記", typeof(string));
				Columns.Add("貸出中", typeof(bool));
				著者名Column = Columns.Add("著者名", typeof(string));
				著者名フリガナColumn = Columns.Add("著者名フリガナ", typeof(string));
				Columns.Add("登録番号", typeof(int));
				Columns.Add("内部図書番号", typeof(int));
				Columns.Add("配架位置", typeof(int));
				Columns.Add("備考", typeof(string));
				Columns.Add("不明", typeof(bool));
				// The column is named 分類№, which is not a valid identifier, so the field and the
				// property use _分類_.
				_分類_Column = Columns.Add("分類№", typeof(string));
				Columns.Add("予約中", typeof(bool));
				BARCORDColumn = Columns.Add("BARCORD", typeof(string));
				Columns.Add("分類3文字", typeof(string));
			}
		}

		/// <summary>
		/// The getters cast the stored value directly, so reading a DBNull field throws
		/// InvalidCastException; call the matching IsXxxNull first for nullable columns.
		/// </summary>
		public class 蔵書Row : DataRow
		{
			internal 蔵書Row(DataRowBuilder rb) : base(rb) { }
			public int 登録番号 { get { return (int)this["登録番号"]; } }
			public string 図書名 { get { return (string)this["図書名"]; } }
			public string 著者名 { get { return (string)this["著者名"]; } }
			public string 著者名フリガナ { get { return (string)this["著者名フリガナ"]; } }
			public string 出版社 { get { return (string)this["出版社"]; } }
			public int 出版年 { get { return (int)this["出版年"]; } }
			public string 叢書注記 { get { return (string)this["叢書注記"]; } }
			public string 区別 { get { return (string)this["区別"]; } }
			public decimal 金額 { get { return (decimal)this["金額"]; } }
			/// <summary>
			/// Reads the 分類№ column; Is_分類_Null checks the same column.
			/// </summary>
			public string _分類_ { get { return (string)this["分類№"]; } }
			public string 所在 { get { return (string)this["所在"]; } }
			public int 購入年度 { get { return (int)this["購入年度"]; } }
			public string BARCORD { get { return (string)this["BARCORD"]; } }
			public bool Is登録番号Null() { return IsNull("登録番号"); }
			public bool Is図書名Null() { return IsNull("図書名"); }
			public bool Is著者名Null() { return IsNull("著者名"); }
			public bool Is出版社Null() { return IsNull("出版社"); }
			public bool Is出版年Null() { return IsNull("出版年"); }
			public bool Is叢書注記Null() { return IsNull("叢書注記"); }
			public bool Is区別Null() { return IsNull("区別"); }
			public bool Is金額Null() { return IsNull("金額"); }
			public bool Is_分類_Null() { return IsNull("分類№"); }
			public bool Is所在Null() { return IsNull("所在"); }
			public bool Is購入年度Null() { return IsNull("購入年度"); }
		}

		/// <summary>
		/// Supplies the 分類 and 項目 pairs used to look up the classification names.
		/// </summary>
		public class T_分類番号DataTable : TypedTable<T_分類番号Row>
		{
			public T_分類番号DataTable() : base("T_分類番号", b => new T_分類番号Row(b))
			{
				Columns.Add("ID", typeof(int));
				Columns.Add("分類", typeof(string));
				Columns.Add("項目", typeof(string));
			}
		}

		public class T_分類番号Row : DataRow
		{
			internal T_分類番号Row(DataRowBuilder rb) : base(rb) { }
			public string 分類 { get { return (string)this["分類"]; } }
			public string 項目 { get { return (string)this["項目"]; } }
			/// <summary>
			/// 項目 can be null, and 分類 has no null check, so only 項目 is guarded.
			/// </summary>
			public bool Is項目Null() { return IsNull("項目"); }
		}

		public class LibInfoDataTable : TypedTable<LibInfoRow>
		{
			public LibInfoDataTable() : base("LibInfo", b => new LibInfoRow(b))
			{
				Columns.Add("LibName", typeof(string));
				Columns.Add("SchoolName", typeof(string));
			}
		}

		/// <summary>
		/// Only LibName has a typed getter; SchoolName has to be read through the indexer.
		/// </summary>
		public class LibInfoRow : DataRow
		{
			internal LibInfoRow(DataRowBuilder rb) : base(rb) { }
			public string LibName { get { return (string)this["LibName"]; } }
		}
	}
}
