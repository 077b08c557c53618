/*
 * Builds the in-memory tables used to print overdue notices: book titles, one row per overdue
 * loan, user addresses, and a 印刷用 table that merges loan and address columns. The loan and print
 * tables share their common columns through AddColumns. Every table is keyed, so Rows.Find works
 * on it and a duplicate key throws ConstraintException.
 */
using System;
using System.Data;

namespace Libdb
{
	/// <summary>
	/// 督促状印刷用のデータセット。図書館利用者は延滞中の貸出１件ごとの行。
	/// </summary>
	public class dsTokusoku : DataSet
	{
		public dsTokusoku()
		{
			DataTable book = Tables.Add("蔵書");
			book.Columns.Add("図書名", typeof(string));
			// Columns.Add returns the new column, so it is added and made the key in one step;
			// 内部図書番号 is the key and 図書名 the value.
			book.PrimaryKey = new DataColumn[] { book.Columns.Add("内部図書番号", typeof(int)) };

			DataTable user = Tables.Add("図書館利用者");
			// Keyed by 貸出コード, so the same user appears once for each overdue loan.
			user.PrimaryKey = new DataColumn[] { user.Columns.Add("貸出コード", typeof(int)) };
			AddColumns(user);
			user.Columns.Add("学年", typeof(string));
			user.Columns.Add("組", typeof(int));
			user.Columns.Add("番号", typeof(int));

			DataTable address = Tables.Add("利用者住所");
			// Keyed by 利用者番号, so there is at most one address for each user.
			address.PrimaryKey = new DataColumn[] { address.Columns.Add("利用者番号", typeof(int)) };
			address.Columns.Add("郵便番号", typeof(string));
			address.Columns.Add("住所１", typeof(string));
			address.Columns.Add("住所２", typeof(string));

			DataTable print = Tables.Add("印刷用");
			print.PrimaryKey = new DataColumn[] { print.Columns.Add("貸出コード", typeof(int)) };
			AddColumns(print);
			print.Columns.Add("郵便番号", typeof(string));
			print.Columns.Add("住所１", typeof(string));
			print.Columns.Add("住所２", typeof(string));
		}

		/// <summary>
		/// Adds the six columns common to 図書館利用者 and 印刷用; it is called after each key column is
		/// added, so the key stays first in both.
		/// </summary>
		private static void AddColumns(DataTable table)
		{
			table.Columns.Add("利用者番号", typeof(int));
			table.Columns.Add("氏名", typeof(string));
			table.Columns.Add("貸出図書番号", typeof(int));
			table.Columns.Add("返却日", typeof(DateTime));
			table.Columns.Add("図書名", typeof(string));
			table.Columns.Add("学年文字列", typeof(string));
		}
	}
}
