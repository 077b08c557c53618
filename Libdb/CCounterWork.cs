/*
 * Carries out library circulation and upkeep against an OLE DB database: loans and returns,
 * reservation counting and cancellation, loss marking, inspection, bulk user and book import from
 * comma-separated text, rebuilding of the search keyword table, moving loans into statistics,
 * deletion, and Jet compaction through JRO. The instance methods that touch the database build
 * parameterized commands on the one connection given to the constructor, and they bind values with
 * MakeParameter in the order of the ? placeholders. Several operations call others in a fixed
 * order. BookLost calls Henkyaku before its own update. RemoveYoyaku calls CancelYoyaku, then
 * CountYoyaku, then CancelYoyakuonZosyo. AddZosyo checks with AddZosyo_IsAlreadyRegist, fills in
 * defaults, then inserts through AddZosyoOne. The static helpers read the connection string from
 * CAppSetting.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Windows.Forms;
using System.IO;
using System.Text;

using JRO;

namespace Libdb{
	/// <summary>
	/// Counterの処理とかDatabase圧縮等をするやつ
	/// </summary>
	public class CCounterWork{
		/// <summary>
		/// The caller supplies this connection, and every command here shares it. Executing an
		/// OleDbCommand needs the connection already open, while the data adapters open and close
		/// it themselves when it is closed.
		/// </summary>
		private OleDbConnection myConn;
		public CCounterWork(OleDbConnection conn){
			this.myConn = conn;
		}

		~CCounterWork(){

		}
		///<summary>
		///OleDbParameterを作る。
		///</summary>
		public static OleDbParameter MakeParameter(string Name, OleDbType type, object Value){
			OleDbParameter obj = new OleDbParameter();
			obj.SourceColumn = obj.ParameterName = Name;
			obj.OleDbType = type;
			obj.Value = Value;
			return obj;
		}
		/// <summary>
		/// Same as the overload above but also sets SourceVersion. SourceVersion only matters when
		/// a DataAdapter binds a parameter from a DataRow, so for direct ExecuteNonQuery calls the
		/// Value given here is what is sent.
		/// </summary>
		public static OleDbParameter MakeParameter(string Name, OleDbType type, DataRowVersion sourceversion, object Value){
			OleDbParameter obj = new OleDbParameter();
			obj.SourceColumn = obj.ParameterName = Name;
			obj.OleDbType = type;
			obj.SourceVersion = sourceversion;
			obj.Value = Value;
			return obj;
		}
		///<summary>
		///対象IDに対する未完了の依頼数を数えます。
		///</summary>
		public int CountYoyaku(long BookNum){
			// Counts only reservations whose 予約図書貸出済み is still False. CancelYoyaku sets that flag
			// to true, so cancelled rows drop out of the count, and RemoveYoyaku relies on a zero
			// result.
			OleDbCommand oleDbCommand = new OleDbCommand("SELECT COUNT(予約番号) AS 予約数 FROM 予約記録 WHERE (図書登録番号 = ?) AND (予約図書貸出済み = False)",myConn);
			oleDbCommand.Parameters.Add(MakeParameter("図書登録番号",OleDbType.Integer,BookNum));
			return (int)oleDbCommand.ExecuteScalar();
		}
		/// <summary>
		/// Flags every reservation row that matches both the user and the book, including rows
		/// already flagged. Parameters follow the WHERE order: user first, then book.
		/// </summary>
		public void CancelYoyaku(long BookNum, long UserNum){
			OleDbCommand oleDbCommand = new OleDbCommand("UPDATE 予約記録 SET 予約図書貸出済み = true WHERE (利用者番号 = ?) AND (図書登録番号 = ?)",myConn);
			oleDbCommand.Parameters.Add(MakeParameter("利用者番号",OleDbType.Integer,UserNum));
			oleDbCommand.Parameters.Add(MakeParameter("図書登録番号",OleDbType.Integer,BookNum));
			oleDbCommand.ExecuteNonQuery();
		}
		/// <summary>
		/// Flags the reservation by its 予約番号, then reads its 図書登録番号 so the caller learns which book
		/// it belonged to. With no matching row, ExecuteScalar returns null and Convert.ToInt64 of
		/// null gives 0; a DBNull value throws and is caught, which also yields 0.
		/// </summary>
		public long CancelYoyaku(long YoyakuID){
			OleDbCommand oleDb1 = new OleDbCommand("UPDATE 予約記録 SET 予約図書貸出済み = true WHERE 予約番号 = ?",myConn);
			OleDbCommand oleDb2 = new OleDbCommand("SELECT 図書登録番号 FROM 予約記録 WHERE 予約番号 = ?", myConn);
			long Result = 0;

			oleDb1.Parameters.Add(MakeParameter("予約番号",OleDbType.Integer,YoyakuID));
			oleDb2.Parameters.Add(MakeParameter("予約番号",OleDbType.Integer,YoyakuID));
			oleDb1.ExecuteNonQuery();
			try{
				Result = Convert.ToInt64(oleDb2.ExecuteScalar());
			}catch{
				Result = 0;
			}
			return Result;
		}
		/// <summary>
		/// 貸出記録登録と蔵書情報更新
		/// </summary>
		/// <param name="BookNum">内部図書番号</param>
		public void Kashidashi(long BookNum, long UserNum, DateTime dtHenkyaku, bool isYoyaku, string strBikou){
			OleDbCommand oleDb1;
			// After the loan row is inserted, this update sets 貸出中 true and 不明 false and copies
			// isYoyaku into 予約中.
			OleDbCommand oleDb2 = new OleDbCommand("UPDATE 蔵書 SET 貸出中 = true, 不明 = false, 予約中 = ? WHERE (内部図書番号 = ?)",myConn);

			// A null strBikou selects the INSERT without the 備考 column, while an empty string is
			// still written as a value. 貸出日 is always today and 返却完了 starts as false.
			if(strBikou == null){
				oleDb1	= new OleDbCommand("INSERT INTO 貸出記録 (貸出図書番号, 貸出日, 返却完了, 返却日, 利用者番号) VALUES (?, ?, false, ?, ?)",myConn);
			}else{
				oleDb1	= new OleDbCommand("INSERT INTO 貸出記録 (貸出図書番号, 貸出日, 返却完了, 返却日, 利用者番号, 備考) VALUES (?, ?, false, ?, ?, ?)",myConn);
			}

			// Parameters follow the VALUES column order: 貸出図書番号, 貸出日, 返却日, 利用者番号, and, only when
			// present, 備考 last.
			oleDb1.Parameters.Add(MakeParameter("貸出図書番号",OleDbType.Integer,BookNum));
			oleDb1.Parameters.Add(MakeParameter("貸出日",OleDbType.Date,DateTime.Today));
			oleDb1.Parameters.Add(MakeParameter("返却日",OleDbType.Date,dtHenkyaku));
			oleDb1.Parameters.Add(MakeParameter("利用者番号",OleDbType.Integer,UserNum));
			if(strBikou != null){
				oleDb1.Parameters.Add(MakeParameter("備考",OleDbType.WChar,strBikou));
			}
			// The loan row is inserted before the book flags change; if the insert throws, the 蔵書
			// update is never reached.
			oleDb1.ExecuteNonQuery();

			// 予約中 is added before 内部図書番号 to match the placeholder order of SET, then WHERE.
			oleDb2.Parameters.Add(MakeParameter("予約中",OleDbType.Boolean , isYoyaku));
			oleDb2.Parameters.Add(MakeParameter("内部図書番号",OleDbType.Integer,BookNum));
			oleDb2.ExecuteNonQuery();
		}
		///<summary>
		///Kashidashi オーバーロード
		///</summary>
		public void Kashidashi(long BookNum, long UserNum, DateTime dtHenkyaku, bool isYoyaku){
			// Passing null selects the INSERT that leaves out 備考.
			Kashidashi(BookNum,UserNum, dtHenkyaku, isYoyaku, null);
		}
		///<summary>
		///Henkyaku オーバーロード
		///</summary>
		public void Henkyaku(long BookNum){
			Henkyaku(BookNum,null);
		}
		/// <summary>
		/// Closes every open loan of the book (返却完了 = false) and stamps today as 実返却日, then clears
		/// 貸出中 and 不明 on the 蔵書 row. Several open rows are all closed by the one update; with none,
		/// only the 蔵書 flags change.
		/// </summary>
		public void Henkyaku(long BookNum,string Bikou){
			OleDbCommand oleDb1, oleDb2;
			OleDbParameter oleDbp = new OleDbParameter();

			oleDb2		= new OleDbCommand("UPDATE 蔵書 SET 不明 = false, 貸出中 = false WHERE 内部図書番号 = ?",myConn);
			//貸出記録から返却処理を行う
			if(Bikou == null || Bikou.Length == 0){//備考が要らない時
				oleDb1 = new OleDbCommand("UPDATE 貸出記録 SET 実返却日 = ?, 返却完了 = true WHERE (貸出図書番号 = ? AND 返却完了 = false)",myConn);
				oleDb1.Parameters.Add(MakeParameter("実返却日",OleDbType.Date,DateTime.Today));
			}else{
				oleDb1 = new OleDbCommand("UPDATE 貸出記録 SET 実返却日 = ?, 返却完了 = true, 備考 = ? WHERE (貸出図書番号 = ? AND 返却完了 = false)",myConn);
				oleDb1.Parameters.Add(MakeParameter("実返却日",OleDbType.Date,DateTime.Today));
				oleDb1.Parameters.Add(MakeParameter("備考",OleDbType.VarWChar,Bikou));
			}
			// Added last because it fills the 貸出図書番号 placeholder in the WHERE clause, after the
			// SET values; its parameter name does not need to match that column.
			oleDb1.Parameters.Add(MakeParameter("内部図書番号",OleDbType.Integer,BookNum));
			oleDb1.ExecuteNonQuery();
			//蔵書記録から返却処理を行う
			oleDb2.Parameters.Add(MakeParameter("内部図書番号",OleDbType.Integer,BookNum));
			oleDb2.ExecuteNonQuery();
		}
		/// <summary>
		/// 利用者の貸出冊数をUPDATEします。isIncrement==trueなら+1,falseなら-1
		/// </summary>
		public void RiyosyaSassu_UpDown(long UserNum, bool isIncrement){
			// Read-modify-write: the current count is read through KashidashiSassu, adjusted in
			// memory and written back by a separate UPDATE. For example, a stored 3 becomes 4 on
			// increment and 2 on decrement.
			OleDbCommand oleDb = new OleDbCommand("UPDATE 図書館利用者 SET 現在貸出冊数 = ? WHERE 利用者番号 = ?",myConn);
			object tempresult = KashidashiSassu(UserNum);
			int intResult;

			// ExecuteScalar returns null when no 図書館利用者 row has this 利用者番号, and then nothing is
			// written.
			if(tempresult != null){
				intResult = Convert.ToInt32(tempresult);
				if(isIncrement){
					//増加するとき
					intResult ++;
				}else{
					//減少するとき
					if(intResult < 1){
						// Any stored value below 1, including a negative one, becomes 0 on
						// decrement, so a stored 0 stays 0.
						intResult = 0;
					}else{
						intResult -- ;
					}
				}
				oleDb.Parameters.Add(MakeParameter("現在貸出冊数",OleDbType.Integer,intResult));
				oleDb.Parameters.Add(MakeParameter("利用者番号",OleDbType.Integer,UserNum));
				oleDb.ExecuteNonQuery();
			}
		}
		/// <summary>
		/// Returns the raw scalar, which is null when no user has this number; RiyosyaSassu_UpDown
		/// tests for that null.
		/// </summary>
		public object KashidashiSassu(long UserNum){
			OleDbCommand oleDb = new OleDbCommand("SELECT 現在貸出冊数 FROM 図書館利用者 WHERE 利用者番号 = ?",myConn);
			
			oleDb.Parameters.Add(MakeParameter("利用者番号",OleDbType.Integer,UserNum));
			return oleDb.ExecuteScalar();
		}
		/// <summary>
		/// その図書が予約対象かどうかを調べる
		/// </summary>
		public bool IsYoyaku(long BookNum){
			// Convert.ToBoolean of null is false, so a book number with no 蔵書 row reads as not
			// reserved.
			OleDbCommand oleDb = new OleDbCommand("SELECT 予約中 FROM 蔵書 WHERE 内部図書番号 = ?",myConn);
			oleDb.Parameters.Add(MakeParameter("内部図書番号",OleDbType.BigInt,BookNum));
			return Convert.ToBoolean(oleDb.ExecuteScalar());
		}
		/// <summary>
		/// 対象の蔵書を紛失とする処理 おそらく図書館内限定。
		/// </summary>
		/// <param name="BookNo">内部番号</param>
		public void BookLost(long BookNo){
			OleDbCommand oleDb;
			// The note is 紛失, a space, and today's date in the current culture's short date
			// format.
			string strBikou = "紛失 " + DateTime.Today.ToShortDateString();
			oleDb = new OleDbCommand("UPDATE 蔵書 SET 不明 = true, 貸出中 = false, 備考 = ? WHERE 内部図書番号 = ?",myConn);

			oleDb.Parameters.Add(MakeParameter("備考",OleDbType.VarWChar,strBikou));
			oleDb.Parameters.Add(MakeParameter("内部図書番号",OleDbType.Integer,BookNo));
			// Henkyaku must run before the update below because it sets 不明 = false on the book;
			// running it afterwards would undo the 不明 = true written here. It also closes any open
			// loan with 備考 set to 紛失.
			Henkyaku(BookNo,"紛失");
			oleDb.ExecuteNonQuery();
		}
		/// <summary>
		/// タイトルのない図書を消滅させる
		/// </summary>
		public void CheckNoTitleBook(){
			// Deletes every 蔵書 row whose 図書名 is null or the empty string, whatever its loan or
			// reservation state.
			OleDbCommand oleDbCommand = new OleDbCommand("DELETE * FROM 蔵書 WHERE 図書名 = NULL OR 図書名 IS NULL OR 図書名 = ''",myConn);
			oleDbCommand.ExecuteNonQuery();
		}
		/// <summary>
		/// 検索テーブル（Ｔ_検索テーブル）に内容を盛る。
		/// </summary>
		public void CreateSearchTable(){
			// Rebuilds Ｔ_検索テーブル in one batch. Both tables are loaded into a DataSet, the database
			// table is emptied with DELETE, one keyword row is added per 蔵書 row, and the command
			// builder turns those Added rows into INSERTs on Update.
			DataSet dataset = new DataSet();
			OleDbCommand comm = new OleDbCommand("DELETE * FROM [Ｔ_検索テーブル]",myConn);
			OleDbDataAdapter da1 = new OleDbDataAdapter("SELECT 内部図書番号, 図書名, 図書名フリガナ, 著者名, 著者名フリガナ FROM 蔵書", myConn);
			OleDbDataAdapter da2 = new OleDbDataAdapter("SELECT 内部図書番号, 著者名検索用, 図書名検索用 FROM [Ｔ_検索テーブル]", myConn);
			// The builder derives its INSERT from da2's SELECT; the bracket quote characters set
			// below make it quote identifiers.
			OleDbCommandBuilder oleDbBuilder = new OleDbCommandBuilder(da2);
			dataset.Tables.Add("蔵書");
			dataset.Tables.Add("T_検索テーブル");
			da1.Fill(dataset,"蔵書");
			da2.Fill(dataset,"T_検索テーブル");
			oleDbBuilder.QuotePrefix = "[";
			oleDbBuilder.QuoteSuffix = "]";
			// Clear drops the filled rows without marking them Deleted, so the later Update sends
			// only the new Added rows; comm removes the database rows instead.
			dataset.Tables["T_検索テーブル"].Clear();
			comm.ExecuteNonQuery();
			string t_bookname, t_authorname;
			foreach(DataRow dr in dataset.Tables["蔵書"].Rows){
				t_bookname = "";
				t_authorname = "";
				DataRow drNew = dataset.Tables["T_検索テーブル"].NewRow();
				// Both keywords are capped at 255 characters by MakeSearchTableKeyword.
				t_bookname = MakeSearchTableKeyword(dr["図書名"],dr["図書名フリガナ"],255);
				t_authorname = MakeSearchTableKeyword(dr["著者名"],dr["著者名フリガナ"],255);
				drNew["内部図書番号"] = dr["内部図書番号"];
				drNew["図書名検索用"] = t_bookname;
				drNew["著者名検索用"] = t_authorname;

				drNew.EndEdit();
				dataset.Tables["T_検索テーブル"].Rows.Add(drNew);
			}
			try{
				// An insert failure is shown in a message box and not rethrown, after the DELETE
				// has already emptied the table.
				da2.Update(dataset, "T_検索テーブル");
			}catch(Exception e){
				MessageBox.Show(e.Message);
			}
		}
		/// <summary>
		/// Same rebuild as CreateSearchTable but with one parameterized INSERT per 蔵書 row. A
		/// failing row is written to the console with its book number and the loop moves on to the
		/// next row.
		/// </summary>
		public void CreateSearchTable2(){
			DataSet ds = new DataSet();
			OleDbCommand Dbcommand = new OleDbCommand("DELETE * FROM [Ｔ_検索テーブル]", myConn);
			OleDbCommand Dbcommand2 = new OleDbCommand("INSERT INTO [Ｔ_検索テーブル] (図書名検索用, 著者名検索用, 内部図書番号) VALUES (?, ?, ?)", myConn);
			OleDbDataAdapter da1 = new OleDbDataAdapter("SELECT 内部図書番号, 図書名, 図書名フリガナ, 著者名, 著者名フリガナ FROM 蔵書", myConn);

			ds.Tables.Add("蔵書");
			da1.Fill(ds, "蔵書");
			int i, RowSuu = ds.Tables["蔵書"].Rows.Count;
			// The DELETE runs only after the 蔵書 rows are already in memory.
			Dbcommand.ExecuteNonQuery();
			for(i = 0 ; i < RowSuu ; i ++ ){
				string strName = "", strAuthor = "";
				long BookNum = Convert.ToInt64(ds.Tables["蔵書"].Rows[i]["内部図書番号"]);
				strName = MakeSearchTableKeyword(ds.Tables["蔵書"].Rows[i]["図書名"], ds.Tables["蔵書"].Rows[i]["図書名フリガナ"], 255);
				strAuthor = MakeSearchTableKeyword(ds.Tables["蔵書"].Rows[i]["著者名"], ds.Tables["蔵書"].Rows[i]["著者名フリガナ"], 255);
				// One command object serves every row, so its parameters are cleared first;
				// otherwise each pass would add three more parameters to the previous ones.
				Dbcommand2.Parameters.Clear();
				Dbcommand2.Parameters.Add(MakeParameter("図書名検索用", OleDbType.VarWChar, strName));
				Dbcommand2.Parameters.Add(MakeParameter("著者名検索用", OleDbType.VarWChar, strAuthor));
				Dbcommand2.Parameters.Add(MakeParameter("内部図書番号", OleDbType.Integer, BookNum));

				try{
					Dbcommand2.ExecuteNonQuery();
				}catch(Exception e){
					Console.WriteLine(e.Message + "  iBookNO=" + BookNum.ToString());
                }
			}
		}
		/// <summary>
		/// 要素の名前と、フリガナ、要素の長さの最大値を指定して、
		/// 検索に使用（とする）文字列を、システムの文字列長の範囲で作り出す
		/// </summary>
		private string MakeSearchTableKeyword(object Keyword, object Furigana, int MaxLength){
			// Joins the cleaned name and, after one space, the cleaned furigana, skipping parts
			// that are DBNull; other values must be strings because of the casts. Example: (上・下)
			// 物語 with furigana モノ ガタリ gives 上下物語 モノガタリ.
			StringBuilder sb = new StringBuilder(MaxLength);
			int iCount = 0;
			//漢字部分の作成
			if(!(Keyword is System.DBNull)){
				sb.Append(TransformKeyword((string)Keyword));
			}
			//フリガナの作成
			if(!(Furigana is System.DBNull)){
				// When only the furigana is present, the result starts with the space: a DBNull
				// name and the furigana ア イ give a leading space followed by アイ.
				sb.Append(" ").Append(TransformKeyword((string)Furigana));
			}
			iCount = sb.ToString().Length;
			if(iCount != 0 && iCount <= MaxLength){
				return sb.ToString();
			}
			// When both parts are missing or clean to nothing, the result is a single space rather
			// than an empty string.
			if(iCount == 0){
				return " ";
			}
			// Longer text is cut to its first MaxLength characters; with 255, a 300-character
			// result keeps characters 0 through 254.
			if(iCount > MaxLength){
				return sb.ToString().Substring(0,MaxLength);
			}
			return sb.ToString();
		}
		///<summary>
		///文字列から空白を抜いて転送用文字列を返す
		///</summary>
		public static string TransformKeyword(string keyword){
			// Deletes, rather than replaces with spaces, the half- and full-width spaces, commas,
			// periods, round and square brackets, 「」, 、，。 and ・. keyword must not be null, since
			// keyword.Length is read first.
			StringBuilder sb = new StringBuilder(keyword, keyword.Length);
			sb = sb.Replace(" ","")
				.Replace("　","")
				.Replace(",","")
				.Replace(".","")
				.Replace("[","")
				.Replace("]","")
				.Replace("(","")
				.Replace(")","")
				.Replace("「","")
				.Replace("」","")
				.Replace("［","")
				.Replace("］","")
				.Replace("（","")
				.Replace("）","")
				.Replace("、","")
				.Replace("，","")
				.Replace("。","")
				.Replace("・","");
			return sb.ToString();
		}
		/// <summary>
		/// 蔵書を点検完了状態にする処理
		/// </summary>
		public void ZosyoTenken(long BookNo, int HaikaPos){
			// Records an inspection of the book in T_蔵書点検 dated today, then clears 不明 and sets
			// 配架位置 to HaikaPos on its 蔵書 row. Book number 0 returns before any command runs.
			OleDbCommand oleDb1,oleDb2;

			oleDb1 = new OleDbCommand("INSERT INTO [T_蔵書点検] (図書登録番号, 点検日) VALUES (?, ?)",myConn);
			oleDb2 = new OleDbCommand("UPDATE 蔵書 SET 不明 = false, 配架位置 = ? WHERE 内部図書番号 = ?",myConn);
			if(BookNo == 0){
				return;
			}
			oleDb1.Parameters.Add(MakeParameter("図書登録番号",OleDbType.Integer,BookNo));
			oleDb1.Parameters.Add(MakeParameter("点検日",OleDbType.DBDate,DateTime.Today));
			oleDb2.Parameters.Add(MakeParameter("配架位置",OleDbType.Integer,HaikaPos));
			oleDb2.Parameters.Add(MakeParameter("内部図書番号",OleDbType.Integer,BookNo));
			// The inspection row goes in first; if that insert throws, the 蔵書 row keeps its old 不明
			// and 配架位置.
			oleDb1.ExecuteNonQuery();
			oleDb2.ExecuteNonQuery();
 		}

		/// <summary>
		/// 蔵書の予約状態を解除する（おそらくは紛失降りた時？）
		/// </summary>
		public void CancelYoyakuonZosyo(long BookNo){
			// Clears only the book's 予約中 flag and leaves 予約記録 alone, so the callers check
			// CountYoyaku first.
			OleDbCommand oleDb = new OleDbCommand("UPDATE 蔵書 SET 予約中 = false WHERE 内部図書番号 = ?",myConn);
			oleDb.Parameters.Add(MakeParameter("内部図書番号",OleDbType.Integer,BookNo));
			oleDb.ExecuteNonQuery();
		}
		///<summary>
		///予約をキャンセルする
		///</summary>
		public void RemoveYoyaku(long YoyakuID){
			long BookNo;
			// The book number is read before cancelling so the check below knows which book to
			// look at. A missing reservation gives 0 and skips the flag update.
			OleDbCommand oleDb = new OleDbCommand("SELECT 図書登録番号 FROM 予約記録 WHERE 予約番号 = ?",myConn);
			oleDb.Parameters.Add(MakeParameter("予約番号",OleDbType.Integer,YoyakuID));
			BookNo = Convert.ToInt64(oleDb.ExecuteScalar());

			// Cancelling first makes CountYoyaku leave out this reservation. With two open
			// reservations on a book, cancelling one leaves a count of 1 and 予約中 stays set.
			CancelYoyaku(YoyakuID);
			if (BookNo != 0 && CountYoyaku(BookNo) == 0){
				CancelYoyakuonZosyo(BookNo);
			}
		}
		///<summary>
		///予約をキャンセルする(利用者/図書IDで)
		///</summary>
		public void RemoveYoyaku(long BookNum, long UserNum){
			// Flags this user's reservations on the book, then clears 予約中 only when no open
			// reservation by any user remains.
			CancelYoyaku(BookNum, UserNum);
			if (CountYoyaku(BookNum) == 0){
				CancelYoyakuonZosyo(BookNum);
			}
		}
		///<summary>
		///利用者一括異動
		///</summary>
		public int ChangeUserClass(System.IO.StreamReader FileReader){
			string t_Line;
			string[] t_LineData;
			long t_BookNo;
			string t_Gakunen;
			int t_kumi = 0;
			int t_bango = 0;
			int i;

			// Each line holds the user number and grade, then optionally the class and number,
			// separated by commas. All users are loaded into a keyed DataTable, matched rows are
			// edited in memory, and one adapter Update writes the changes. It returns the count
			// Update reports, or -1. Example: 1001,g,3,12 sets 学年 G, 組 3 and 番号 12 for user 1001.
			OleDbDataAdapter da = new OleDbDataAdapter("SELECT 利用者番号, 学年, 組, 番号 FROM 図書館利用者", myConn);
			OleDbCommandBuilder oleDbBuilder = new OleDbCommandBuilder(da);
			DataTable dt = new DataTable("図書館利用者");
			frmMLMessage frmErr = new frmMLMessage("利用者情報変更エラー");
			// The columns and primary key must be set before Fill so that Rows.Find by 利用者番号 works
			// below.
			ChangeUserClassSetting(dt);
			da.Fill(dt);

			while ( (t_Line = FileReader.ReadLine()) != null ){
				t_LineData = t_Line.Split(new char[] {','});
				// Lines with fewer than two fields are reported and skipped.
				if(t_LineData.Length < 2){
					frmErr.AppendText("学年フィールドが見つかりません" + Environment.NewLine + t_Line + Environment.NewLine + Environment.NewLine);
					continue;
				}
				//2数値への変換
				try{
					// Class and number are reset for each line, so a line without them writes 0
					// instead of the previous line's values.
					t_kumi = t_bango = 0;
					t_BookNo = Convert.ToInt64(t_LineData[0]);
					// Only the first character of the grade field is kept; an empty grade makes
					// Substring throw, and the line is reported as unchangeable.
					t_Gakunen = t_LineData[1].Substring(0,1);			
					if(t_LineData.Length > 2){
						t_kumi = Convert.ToInt32(t_LineData[2]);
					}
					if(t_LineData.Length > 3){
						t_bango = Convert.ToInt32(t_LineData[3]);
					}
				}catch{
					frmErr.AppendText("変更できません" + Environment.NewLine + t_Line + Environment.NewLine + Environment.NewLine);
					continue;
				}
				//利用者があるかどうか確認
				DataRow drFound = dt.Rows.Find(t_BookNo);
				if(drFound == null){
					frmErr.AppendText("利用者が登録されていません" + Environment.NewLine + t_Line + Environment.NewLine + Environment.NewLine);
					continue;
				}
				//変更
				drFound["学年"] = t_Gakunen.ToUpper();
				drFound["組"] = t_kumi;
				drFound["番号"] = t_bango;
			}
			//更新
			try{
				// Lines already reported through frmErr do not stop the valid rows from being
				// written.
				i = da.Update(dt);
			}catch(Exception exception){
				MessageBox.Show("クラスの書き換え中にエラーが発生しました\n\n" + exception.Message);
				return -1;
			}
			return i;
		}
		///<summary>
		///利用者を追加する。
		///</summary>
		public int AddUser(System.IO.StreamReader FileReader){
			// Imports users from comma-separated lines into 図書館利用者 and 利用者住所. The fields are
			// 利用者番号, 氏名, 学年, 組, 番号, 性別, 郵便番号, 住所１, 住所２ and 電話番号, in that order. Rows are collected
			// in memory and written by two adapter updates at the end, users first.
			DataTable dt = new DataTable("図書館利用者");
			DataTable dtAddress = new DataTable("利用者住所");

			OleDbDataAdapter da = new OleDbDataAdapter("SELECT * FROM 図書館利用者", myConn);
			OleDbDataAdapter dataAdapter = new OleDbDataAdapter("SELECT * FROM 利用者住所", myConn);
			OleDbCommandBuilder oleDbBuilder = new OleDbCommandBuilder(da);
			OleDbCommandBuilder addressBuilder = new OleDbCommandBuilder(dataAdapter);

			String t_Line;
			string[] TableData = new string[10];
			string[] TempString;
			int iResult;

			frmMLMessage frmErr = new frmMLMessage("利用者追加エラー");
			// Both tables get 利用者番号 as primary key before Fill so that Rows.Find can detect
			// existing numbers.
			AddUserTableSetting(dt, dtAddress);
			da.Fill(dt);
			dataAdapter.Fill(dtAddress);

			while( (t_Line = FileReader.ReadLine()) != null){
				TempString = t_Line.Split(new char[] {','});
				DataRow dataRow = dt.NewRow();
				DataRow addressRow = dtAddress.NewRow();
				//数値に直せるものを直してしまいます。
				for (int i = 0 ; i < TableData.Length ; i ++ ){
					if(i < TempString.Length){
						TableData[i] = TempString[i].Trim();
					}else{
						TableData[i] = "";
					}
				}

				//変換。
				try{
					long t_lngUserNum = Convert.ToInt64(TableData[0]);
					// Rows accepted from earlier lines are already in dt, so a number repeated
					// within the same file is also reported as a duplicate.
					DataRow foundRow = dt.Rows.Find(t_lngUserNum);
					DataRow addressFoundRow = dtAddress.Rows.Find(t_lngUserNum);
					// A number present in either table rejects the line.
					if(foundRow != null || addressFoundRow != null){
						frmErr.AppendText("利用者番号が重複しています" + Environment.NewLine + t_Line + Environment.NewLine + Environment.NewLine);
						continue;
					}
					if(TableData[1].Length == 0){
						frmErr.AppendText("氏名がありません" + Environment.NewLine + t_Line + Environment.NewLine + Environment.NewLine);
						continue;
					}
					dataRow["利用者番号"] = addressRow["利用者番号"] = t_lngUserNum;
					dataRow["氏名"] = TableData[1];
					// Empty fields get defaults: grade T, and 0 for 組, 番号 and 性別. A non-numeric
					// value throws, and the catch below reports the line.
					dataRow["学年"] = (TableData[2].Length == 0 ? "T" : TableData[2]);
					dataRow["組"] = (TableData[3].Length == 0 ? 0 : Convert.ToInt32(TableData[3]));
					dataRow["番号"] = (TableData[4].Length == 0 ? 0 : Convert.ToInt32(TableData[4]));
					dataRow["性別"] = (TableData[5].Length == 0 ? 0 : Convert.ToInt32(TableData[5]));
					dataRow["現在貸出冊数"] = 0;
					addressRow["郵便番号"] = TableData[6];
					addressRow["住所１"] = TableData[7];
					addressRow["住所２"] = TableData[8];
					addressRow["電話番号"] = TableData[9];

				}catch{
					frmErr.AppendText("追加に失敗しました" + Environment.NewLine + t_Line + Environment.NewLine + Environment.NewLine);
					dataRow.Delete();
					addressRow.Delete();
					continue;
				}
				dt.Rows.Add(dataRow);
				dtAddress.Rows.Add(addressRow);
			}
			//利用者を追加する。
			try{
				// The return value counts only the 図書館利用者 rows written by da.Update, not the 利用者住所
				// rows.
				iResult = da.Update(dt);
				dataAdapter.Update(dtAddress);
			}catch(Exception e){
				MessageBox.Show("利用者追加中にエラーが発生しました\n\n" + e.Message);
				return -1;
			}
			return iResult;
		}
		///<summary>
		///ChangeUserClassのDataTable設定
		///</summary>
		private void ChangeUserClassSetting(DataTable dtUser){
			//ユーザー
			dtUser.Columns.Add("利用者番号",typeof(System.Int64));
			dtUser.Columns.Add("学年",typeof(System.String));
			dtUser.Columns.Add("組",typeof(System.Int32));
			dtUser.Columns.Add("番号",typeof(System.Int32));

			// The primary key lets ChangeUserClass find a row by 利用者番号 with Rows.Find.
			dtUser.PrimaryKey = new DataColumn[] { dtUser.Columns["利用者番号"]};
		}
		///<summary>
		///AddUserで使用するDataTableを設定する。
		///</summary>
		private void AddUserTableSetting(DataTable dtUser, DataTable dtAddress){
			//ユーザー
			dtUser.Columns.Add("利用者番号",typeof(System.Int64));
			dtUser.Columns.Add("氏名",typeof(System.String));
			dtUser.Columns.Add("学年",typeof(System.String));
			dtUser.Columns.Add("組",typeof(System.Int32));
			dtUser.Columns.Add("番号",typeof(System.Int32));
			dtUser.Columns.Add("現在貸出冊数",typeof(System.Int32));
			dtUser.Columns.Add("性別",typeof(System.Int32));

			dtUser.PrimaryKey = new DataColumn[] { dtUser.Columns["利用者番号"]};
			//住所
			dtAddress.Columns.Add("利用者番号",typeof(System.Int64));
			dtAddress.Columns.Add("郵便番号",typeof(System.String));
			dtAddress.Columns.Add("住所１",typeof(System.String));
			dtAddress.Columns.Add("住所２",typeof(System.String));
			dtAddress.Columns.Add("電話番号",typeof(System.String));

			// The keys on both tables let AddUser look up an existing 利用者番号 in each one.
			dtAddress.PrimaryKey = new DataColumn[] { dtAddress.Columns["利用者番号"]};
		}
		///<summary>
		///一人分の学生情報を登録する
		///</summary>
		public bool AddSingleUser(myLibUser user){
			bool result;
			// Inserts the user row, with 現在貸出冊数 fixed at 0, then the address row; parameters
			// follow each VALUES placeholder order. Any exception is written to the console and
			// reported as false, and if the second insert fails, the first row is already stored.
			OleDbCommand cmd1 = new OleDbCommand("INSERT INTO 図書館利用者 (利用者番号, 氏名, 現在貸出冊数, 学年, 組, 番号, 性別) VALUES (?, ?, 0, ?, ?, ?, ?)", myConn);
			OleDbCommand cmd2 = new OleDbCommand("INSERT INTO 利用者住所 (利用者番号, 郵便番号, 住所１, 住所２, 電話番号) VALUES (?, ?, ?, ?, ?)", myConn);
			cmd1.Parameters.Add(MakeParameter("利用者番号", OleDbType.Integer, DataRowVersion.Current,user.UserNo));
			cmd1.Parameters.Add(MakeParameter("氏名",OleDbType.VarWChar, DataRowVersion.Current, user.Name));
			cmd1.Parameters.Add(MakeParameter("学年",OleDbType.VarWChar, DataRowVersion.Current, user.Grade));
			cmd1.Parameters.Add(MakeParameter("組",OleDbType.Integer, DataRowVersion.Current, user.UserClass));
			cmd1.Parameters.Add(MakeParameter("番号",OleDbType.Integer, DataRowVersion.Current, user.UserClassNum));
			cmd1.Parameters.Add(MakeParameter("性別",OleDbType.Integer, DataRowVersion.Current, user.Sex));

			cmd2.Parameters.Add(MakeParameter("利用者番号", OleDbType.Integer, DataRowVersion.Current, user.UserNo));
			cmd2.Parameters.Add(MakeParameter("郵便番号",OleDbType.VarWChar, DataRowVersion.Current, user.Zipcode));
			cmd2.Parameters.Add(MakeParameter("住所１",OleDbType.VarWChar, DataRowVersion.Current, user.Address1));
			cmd2.Parameters.Add(MakeParameter("住所２",OleDbType.VarWChar, DataRowVersion.Current, user.Address2));
			cmd2.Parameters.Add(MakeParameter("電話番号",OleDbType.VarWChar, DataRowVersion.Current, user.TelNo));

			try{
				cmd1.ExecuteNonQuery();
				cmd2.ExecuteNonQuery();
			}catch(Exception exc){
				Console.WriteLine(exc.Message);
				return false;
			}
			return true;
		}
		///<summary>
		///指定した利用者番号の範囲の
		///住所
		///利用者を削除
		///</summary>
		public int UserDel(long start, long end){
			int iResult;
			// Deletes users whose numbers lie in the inclusive range, along with their 利用者住所 rows.
			// Returns the count of 図書館利用者 rows removed, or -1 on any exception.
			OleDbCommand cmd1 = new OleDbCommand("DELETE * FROM 図書館利用者 WHERE 利用者番号 BETWEEN ? AND ?", myConn);
			OleDbCommand cmd2 = new OleDbCommand("DELETE * FROM 利用者住所 WHERE 利用者番号 BETWEEN ? AND ?",myConn);

			// Reversed bounds are swapped, so UserDel(200, 100) deletes 100 through 200 just as
			// UserDel(100, 200) does.
			if (start > end){
				long swap = start;
				start = end;
				end = swap;
			}
			// Each command gets start and then end, matching the two BETWEEN placeholders.
			cmd1.Parameters.Add(MakeParameter("利用者番号",OleDbType.Integer, start));
			cmd2.Parameters.Add(MakeParameter("利用者番号",OleDbType.Integer, start));
			cmd1.Parameters.Add(MakeParameter("利用者番号",OleDbType.Integer, end));
			cmd2.Parameters.Add(MakeParameter("利用者番号",OleDbType.Integer, end));

			try{
				// Address rows are deleted before the user rows.
				cmd2.ExecuteNonQuery();
				iResult = cmd1.ExecuteNonQuery();
			}
			catch{
				return -1;
			}
			return iResult;
		}
		/// <summary>
		/// 利用者番号を指定して消去します。ただし、現時点では貸し出し中の本だったら消さないよう処理つけてないので注意
		/// </summary>
		public int UserDel(long UserNo){
			// A one-number range deletes exactly that user and returns 1 when the user existed, 0
			// otherwise.
			return UserDel(UserNo, UserNo);
		}
		/// <summary>
		/// 基本データベースコネクション文字列の取得
		/// </summary>
		public static string GetConnString(){
			// Loads the application settings again on every call and returns their connection
			// string.
			CAppSetting appSetting = new CAppSetting();
			appSetting.LoadAppSetting();
			return appSetting.ConnectionString;
		}
		/// <summary>
		/// DBデータベースの圧縮
		/// </summary>
		public static bool CompactJetDatabase(){
			// Compacts the database named in the connection string into tmp.mdb in the temp
			// folder, then copies that file over the original path. The original is overwritten
			// only after compaction finishes, so a failed compaction leaves it as it was and
			// returns false after the message.
			FileInfo fi = new FileInfo(Path.GetTempPath() + "tmp.mdb");
			FileInfo fi2 = null;
			JetEngineClass jec = new JetEngineClass();

			CAppSetting appSetting = new CAppSetting();
			appSetting.LoadAppSetting();

			// The target path comes from the Data Source part of the connection string.
			fi2 = new FileInfo(PickUpFileName(appSetting.ConnectionString));
			try{
				// A copy left by an earlier run whose copy back failed is removed first.
				fi.Delete();
				jec.CompactDatabase(appSetting.ConnectionString,"Data Source=" + fi.FullName);
				fi.CopyTo(fi2.FullName,true);
			}catch(Exception e){
				Console.WriteLine(e.Message);
				MessageBox.Show("データベースの最適化を行うことができませんでした" + Environment.NewLine + e.Message,"",MessageBoxButtons.OK,MessageBoxIcon.Error);
				return false;
			}
			fi.Delete();
			return true;
		}
		///<summary>
		///OLEDBの接続文字列からファイル名を取り出す関数
		///</summary>
		private static string PickUpFileName(string connString){
			// Returns the value of the first ;-separated part that begins with Data Source or data
			// source, with the key and = removed. Example: Provider=X;Data Source=C:\db\lib.mdb
			// gives C:\db\lib.mdb. With no such part the result is null.
			string result = null;
			string[] connArray = connString.Split(new char[] {';'});
			foreach (string s in connArray){
				if(s.StartsWith("Data Source") || s.StartsWith("data source")){
					result = s;
					result = result.Replace("Data Source=","");
					result = result.Replace("data source=","");
					break;
				}
			}
			return result;
		}
		/// <summary>
		/// OLEDBの接続文字列からファイル名までの部分を取り出す関数
		/// </summary>
		private static string PickUpBeforeFileName(string connString){
			// Everything before the file name; for the example above this is Provider=X;Data
			// Source=.
			int iPos = connString.IndexOf(PickUpFileName(connString));
			return connString.Substring(0,iPos);
		}
		///<summary>
		///OLEDBの接続文字列からファイル名以外の部分を取り出す関数
		///</summary>
		private static string PickUpAfterFilename(string connString){
			// Everything after the file name: …lib.mdb;Mode=Share gives ;Mode=Share, and the
			// result is empty when the file name ends the string.
			string t = PickUpFileName(connString);
			int iPos = connString.IndexOf(t);
			return connString.Substring(iPos + t.Length);
		}
		
		///<summary>
		///その時に指定してある全域Database実体が存在するかどうかを確認する
		///</summary>
		public static bool CheckExistDatabase(){
			// Any failure to open returns false, and the finally block still closes the connection
			// on both paths.
			OleDbConnection testConn = new OleDbConnection(GetConnString());
			try{
				testConn.Open();
			}catch{
				return false;
			}finally{
				testConn.Close();
			}
			return true;
		}
		/// <summary>
		/// 貸出記録をダンプして、統計基本テーブル所に持って行く
		/// </summary>
		public bool MoveKashi2Toukei(){
			// Unreturned loans stay in 貸出記録 and are copied again on every run. This first delete
			// removes the copies an earlier run made of them; otherwise each run would add another
			// duplicate. A loan returned since then is copied again with its final state.
			OleDbCommand oleDb1 = new OleDbCommand("DELETE * FROM T_統計基本 WHERE 返却完了 = false", myConn);
			OleDbCommand oleDb2 = new OleDbCommand("DELETE * FROM 貸出記録 WHERE 返却完了 = true", myConn);
			// The INSERT names no target columns, so T_統計基本 must have exactly these seven columns
			// in this order.
			OleDbCommand oleDb3 = new OleDbCommand("INSERT INTO T_統計基本 SELECT 貸出図書番号, 利用者番号, 貸出日, 返却日, 実返却日, 返却完了, 備考 FROM 貸出記録", myConn);
			try{
				//返却されていない場合もあるので、ダンプする前に不要なものを削除する。
				oleDb1.ExecuteNonQuery();
				oleDb3.ExecuteNonQuery();
				//複写した分はいらないので消す。
				oleDb2.ExecuteNonQuery();
			}catch(Exception e){
				MessageBox.Show("貸出情報の整理が出来ませんでした\n" + e.ToString());
				return false;
			}
			return true;
		}
	
		/// <summary>
		/// 利用者の学年を半角にそろえる
		/// </summary>
		public bool Gakunen_mb2sb(){
			// The ### and $$$ markers are replaced for each pair; the first pair builds UPDATE
			// 図書館利用者 SET 学年 = 'T' WHERE 学年 Like 'Ｔ'. With no wildcards, Like matches the whole
			// value, so only grades that are exactly that full-width letter change.
			string BaseCommand = "UPDATE 図書館利用者 SET 学年 = '###' WHERE 学年 Like '$$$'";
			OleDbCommand oleDb = new OleDbCommand("", myConn);
			string[] MBChar = {"Ｔ","Ｇ"};
			string[] SBChar = {"T","G"};
			// MBChar and SBChar are paired by index, so their lengths must match.
			if(MBChar.Length != SBChar.Length){
				return false;
			}
			try{
				// A failure on any pair returns false; updates already run for earlier pairs stay
				// applied.
				for(int i = 0 ; i < MBChar.Length ; i ++ ){
					string Command = BaseCommand.Replace("###",SBChar[i]);
					Command = Command.Replace("$$$",MBChar[i]);
					oleDb.CommandText = Command;
					oleDb.ExecuteNonQuery();
				}
			}catch{
				return false;
			}
			return true;
		}
		/// <summary>
		/// 蔵書連続登録
		/// </summary>
		public int AddZosyo(System.IO.StreamReader FileReader){
			// Imports books from comma-separated lines whose first 18 fields map by position onto
			// the INSERT columns in AddZosyoOne; later fields are ignored. Each line is checked
			// for an existing 登録番号 and 種別コード, filled with defaults, overlaid with its non-blank
			// fields and inserted. Failures go to frmErr, and the count of inserted books is
			// returned.
			String t_Line, t_bargin = Environment.NewLine;
			int iSuccess = 0;
			string[] t_LineData, ValueArray = new String[18];
			frmMLMessage frmErr = new frmMLMessage("追加できませんでした");

			while( (t_Line = FileReader.ReadLine()) != null){
				t_LineData = t_Line.Split(new char[] {','});
				// At least 登録番号, 種別コード and one more field are required.
				if(t_LineData.Length < 3){
					frmErr.AppendText("項目数が足りません" + t_bargin + t_Line + t_bargin + t_bargin);
					continue;
				}
				try{
					// A non-numeric 登録番号 or 種別コード makes AddZosyo_IsAlreadyRegist throw
					// FormatException, which is reported here.
					if(AddZosyo_IsAlreadyRegist(t_LineData[0], t_LineData[1])){
						frmErr.AppendText("すでに登録されています" + t_bargin + t_Line + t_bargin + t_bargin);
						continue;
					}
				}catch{
					frmErr.AppendText("登録番号を認識できません" + t_bargin + t_Line + t_bargin + t_bargin);
					continue;
				}
				//存在がなかった場合
				//ValueArrayにデフォルト値を格納
				AddZosyo_SetDefaultValue(ValueArray);
				//データファイルから、上書きする。
				for (int i = 0 ; i < t_LineData.Length ; i ++ ){
					// ValueArray is shared across lines and reset before this loop, so a blank or
					// whitespace-only field keeps its default. Example: 12,1,題名 sets indices 0 to
					// 2 and leaves ISBN as N and 所在 as 図書館.
					if(i < ValueArray.Length && t_LineData[i].Trim().Length != 0){
						ValueArray[i] = t_LineData[i].Trim();
					}
				}
				if(!AddZosyoOne(ValueArray)){
					frmErr.AppendText("失敗しました" + t_bargin + t_Line + t_bargin + t_bargin);
				}else{
					iSuccess ++;
				}
			}
			return iSuccess;
		}
		///<summary>
		///蔵書連続登録用：AddZosyo_SetDefaultValue
		///</summary>
		private void AddZosyo_SetDefaultValue(string[] Values){
			// Indices follow the column list in AddZosyoOne: 7 出版年, 11 金額, 14 購入年度 and 15 配架位置
			// default to 0, 9 to N, 13 to 図書館, and the rest to empty strings.
			for (int i = 0 ; i < Values.Length ; i ++ ){
				switch(i){
					case 7:
					case 11:
					case 14:
					case 15:
						Values[i] = "0";
						continue;
					case 9://ISBN
						Values[i] = "N";
						continue;
					case 13://所在
						Values[i] = "図書館";
						continue;
					default:
						Values[i] = "";
						continue;
				}
			}
		}
		///<summary>
		///蔵書が登録されているかを確認する。登録されていた場合はtrue
		///</summary>
		private bool AddZosyo_IsAlreadyRegist(string TourokuNo, string SyubetsuCode){
			long t_TourokuNo;
			int t_SyubetsuCode;
			string t_sql = "SELECT COUNT(内部図書番号) FROM 蔵書 WHERE (登録番号 = ? AND 種別コード = ?)";
			OleDbCommand oleDb = new OleDbCommand(t_sql,myConn);
			
			//エンコードに失敗したら例外。
			try{
				// Both values must parse as numbers; any conversion failure is rethrown as
				// FormatException for AddZosyo to report.
				t_TourokuNo = System.Convert.ToInt64(TourokuNo);
				t_SyubetsuCode = System.Convert.ToInt32(SyubetsuCode);
			}catch{
				throw new FormatException("引数を数値として認識できません");
			}
			oleDb.Parameters.Add(MakeParameter("登録番号",OleDbType.Integer,t_TourokuNo));
			oleDb.Parameters.Add(MakeParameter("種別コード",OleDbType.Integer,t_SyubetsuCode));
			int iResult = System.Convert.ToInt32(oleDb.ExecuteScalar());
			
			// Any nonzero count, not only 1, means the book is already registered.
			return (iResult != 0);
		}
		///<summary>
		///蔵書一件を実際に登録する
		///成功したらtrue
		///</summary>
		private bool AddZosyoOne(string[] ValueArray){
			System.Text.StringBuilder sb = new System.Text.StringBuilder("INSERT INTO 蔵書 (登録番号, 種別コード, 図書名, 図書名フリガナ, 著者名, 著者名フリガナ, 出版社, 出版年, 叢書注記, ISBN, 区別, 金額, 分類№, 所在, 購入年度, 配架位置, テーマ, 備考) VALUES (");
			OleDbCommand oleDb = new OleDbCommand();
			// Exactly 18 values are required, one per column in the INSERT list.
			if(ValueArray.Length != 18){
				return false;
			}
			//登録文字列作成
			for (int i = 0 ; i < ValueArray.Length ; i ++ ){
				// One ? is appended per value, and its parameter is added in the same pass, so
				// placeholders and parameters stay in the same order. Every value is sent as
				// VarWChar text.
				if(i != 0){
					sb.Append(", ");
				}
				sb.Append("?");
				switch(i){
					case 0://登録番号
					case 1://種別コード
					case 7://出版年
					case 11://金額
					case 14://購入年度
					case 15://配架位置
						// Empty values for these numeric columns are sent as 0; for example, an
						// empty 金額 at index 11 becomes 0.
						if(ValueArray[i].Length == 0){
							oleDb.Parameters.Add(MakeParameter("p" + i.ToString(),OleDbType.VarWChar,"0"));
						}else{
							oleDb.Parameters.Add(MakeParameter("p" + i.ToString(),OleDbType.VarWChar,ValueArray[i]));
						}
						continue;
					case 12://分類№
					case 13://所在
						//分類番号の部分は入力に制限がかかっているけど。
						//所在に関しては、なんにも入ってないことがありうる。
						oleDb.Parameters.Add(MakeParameter("p" + i.ToString(),OleDbType.VarWChar,ValueArray[i]));
						continue;
					default:
						oleDb.Parameters.Add(MakeParameter("p" + i.ToString(),OleDbType.VarWChar,ValueArray[i]));
						continue;
				}
			}
			sb.Append(");");

			// The connection is attached only once the text is built, since the command was
			// created without one.
			oleDb.CommandText = sb.ToString();
			oleDb.Connection = this.myConn;
			try{
				oleDb.ExecuteNonQuery();
			}catch( System.Exception e){
				System.Console.WriteLine(e.Message);
				return false;
			}
			return true;
		}
		///<summary>
		///蔵書を削除する処理
		///</summary>
		public string DeleteBook(int booknum){
			OleDbCommand oleDb1, oleDb2, oleDb3, oleDb4, oleDb5, oleDb6;
			// Removes a book along with the rows that refer to it in 予約記録, 貸出記録, T_統計基本, T_蔵書点検
			// and T_検索テーブル. Returns null on success or the message of the first exception.
			oleDb1 = new OleDbCommand("DELETE * FROM 蔵書 WHERE 内部図書番号 = ?",myConn);
			oleDb2 = new OleDbCommand("DELETE * FROM 予約記録 WHERE 図書登録番号 = ?", myConn);
			oleDb3 = new OleDbCommand("DELETE * FROM 貸出記録 WHERE 貸出図書番号 = ?", myConn);
			oleDb4 = new OleDbCommand("DELETE * FROM T_統計基本 WHERE 貸出図書番号 = ?", myConn);
			oleDb5 = new OleDbCommand("DELETE * FROM T_蔵書点検 WHERE 図書登録番号 = ?", myConn);
			oleDb6 = new OleDbCommand("DELETE * FROM T_検索テーブル WHERE 内部図書番号 = ?", myConn);

			oleDb1.Parameters.Add(MakeParameter("内部図書番号",OleDbType.Integer,booknum));
			oleDb2.Parameters.Add(MakeParameter("図書登録番号",OleDbType.Integer,booknum));
			oleDb3.Parameters.Add(MakeParameter("貸出図書番号",OleDbType.Integer,booknum));
			oleDb4.Parameters.Add(MakeParameter("貸出図書番号",OleDbType.Integer,booknum));
			oleDb5.Parameters.Add(MakeParameter("図書登録番号",OleDbType.Integer,booknum));
			oleDb6.Parameters.Add(MakeParameter("内部図書番号",OleDbType.Integer,booknum));
			try{
				// The referring rows go first and the 蔵書 row last, so if an earlier delete throws,
				// the book row remains; deletes that already ran are not undone.
				oleDb6.ExecuteNonQuery();
				oleDb4.ExecuteNonQuery();
				oleDb5.ExecuteNonQuery();
				oleDb2.ExecuteNonQuery();
				oleDb3.ExecuteNonQuery();
				oleDb1.ExecuteNonQuery();
			}catch(Exception e){
				return e.Message;
			}
			return null;
		}
	}
}
