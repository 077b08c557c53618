/*
 * Loads the chosen columns of every row of 蔵書 into the in-memory table dtZosyo once, then answers
 * lookups from that table instead of the database. The constructor must run first, because it both
 * fills the table and sets the primary key that fromNaibu's Find relies on. fromBarcord scans the
 * rows by the numbers in a hyphenated string, and Barcord2Book turns its match into an internal
 * book number.
 */
using System;
using System.Text;
using System.Data;
using System.Data.OleDb;

namespace Libdb
{
	public class CBBCachedTrans
	{
		DataTable dtZosyo = new DataTable("蔵書");

		public CBBCachedTrans(OleDbConnection myConn, string[] FieldList)
		{
			StringBuilder sbSQL = new StringBuilder("SELECT 内部図書番号, 登録番号, 種別コード");

			if (FieldList != null){
				sbSQL.Append(" ,");
				// Extra column names follow the three fixed columns, so FieldList {"A","B"} gives
				// "SELECT 内部図書番号, 登録番号, 種別コード ,A, B FROM 蔵書".
				for (int i = 0; i < FieldList.Length; i++){
					sbSQL.Append(FieldList[i]);
					if (i < FieldList.Length - 1 ){
						sbSQL.Append(", ");
					}
				}
			}
			sbSQL.Append(" FROM 蔵書");
			OleDbDataAdapter adpt = new OleDbDataAdapter(sbSQL.ToString(), myConn);
			adpt.Fill(dtZosyo);
			dtZosyo.PrimaryKey = new DataColumn[]{ dtZosyo.Columns["内部図書番号"]};

		}

		public DataRow fromBarcord(string strBarcord)
		{
			// "1234-2" gives registration number 1234 and type code 2, while "1234" alone gives
			// type code 0.
			string[] strBars = strBarcord.Split(new char[] { '-'});
			if (strBars.Length > 2){ return null; }  // 2つ以上の'-'区切りありのエラー
			long lRegNo, lShubetuCode;
			try{
				lRegNo = Convert.ToInt64(strBars[0]);
				if (strBars.Length > 1){
					lShubetuCode = Convert.ToInt64(strBars[1]);
				}else{
					lShubetuCode = 0;
				}
			}catch{
				return null;
			}
			// This is a linear scan, and the first row matching both numbers is returned.
			foreach(DataRow cRow in dtZosyo.Rows){
				if (( Convert.ToInt64(cRow["登録番号"]) == lRegNo)
					&& (Convert.ToInt64(cRow["種別コード"]) == lShubetuCode)){
					return cRow;
				}
			}
			return null;
		}

		public DataRow fromNaibu(long NaibuCode)
		{
			return dtZosyo.Rows.Find(NaibuCode);
		}

		public long Barcord2Book(string strBarcord)
		{
			DataRow zRow = fromBarcord(strBarcord);
			if (zRow == null){
				// 0 is the not-found result.
				return 0;
			}else{
				return Convert.ToInt64(zRow["内部図書番号"]);
			}
		}
	}
}
