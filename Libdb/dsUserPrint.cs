/*
 * Builds the data for printing user barcodes: a plain copy of the user table, and a typed 印刷リスト
 * table that reuses dsPrintReady.TypedTable. Each user can appear in 印刷リスト only once because 利用者番号
 * is its key. The row class exposes typed getters for only 番号, 氏名 and バーコード.
 */
using System;
using System.Data;

namespace Libdb
{
	/// <summary>
	/// 利用者バーコード印刷用のデータセット。
	/// </summary>
	public class dsUserPrint : DataSet
	{
		public 印刷リストDataTable 印刷リスト = new 印刷リストDataTable();

		public dsUserPrint()
		{
			DataTable user = new DataTable("図書館利用者");
			user.Columns.Add("利用者番号", typeof(int));
			user.Columns.Add("氏名", typeof(string));
			user.Columns.Add("学年", typeof(string));
			user.Columns.Add("組", typeof(int));
			user.Columns.Add("番号", typeof(int));
			this.Tables.Add(user);
			this.Tables.Add(印刷リスト);
		}

		public class 印刷リストDataTable : dsPrintReady.TypedTable<印刷リストRow>
		{
			public 印刷リストDataTable() : base("印刷リスト", b => new 印刷リストRow(b))
			{
				Columns.Add("利用者番号", typeof(int));
				Columns.Add("氏名", typeof(string));
				Columns.Add("学年", typeof(string));
				Columns.Add("組", typeof(int));
				Columns.Add("番号", typeof(int));
				Columns.Add("バーコード", typeof(string));
				// Adding a second row with the same 利用者番号 throws ConstraintException.
				PrimaryKey = new DataColumn[] { Columns["利用者番号"] };
			}
		}

		public class 印刷リストRow : DataRow
		{
			internal 印刷リストRow(DataRowBuilder rb) : base(rb) { }
			/// <summary>
			/// This is a direct cast, so a null 番号 throws InvalidCastException.
			/// </summary>
			public int 番号 { get { return (int)this["番号"]; } }
			public string 氏名 { get { return (string)this["氏名"]; } }
			public string バーコード { get { return (string)this["バーコード"]; } }
		}
	}
}
