/*
 * Loads the grade table once when constructed, then converts grade codes to display text by a
 * linear search that compares the string form of each code.
 */
using System;
using System.Data;
using System.Data.OleDb;

namespace Libdb
{
	/// <summary>
	/// コードを表示用の文字列に変換する。
	/// </summary>
	public class CTrans
	{
		private DataTable dtGrade = new DataTable("選択用(学年)");

		public CTrans(OleDbConnection conn)
		{
			// Fill opens and closes the connection by itself when it is passed closed, so the
			// caller's connection is left in the state it was in.
			new OleDbDataAdapter("SELECT 学年コード, 学年 FROM [選択用(学年)]", conn).Fill(dtGrade);
		}

		/// <summary>
		/// 学年コードを学年の文字列にする。選択用(学年)にないコードはそのまま返す。
		/// </summary>
		public string GradeCodetostrGrade(string code)
		{
			foreach (DataRow row in dtGrade.Rows){
				if (row["学年コード"].ToString() == code){
					return row["学年"].ToString();
				}
			}
			// Any code with no matching row, including null or an empty string, is returned
			// unchanged.
			return code;
		}
	}
}
