using System;
using System.Data;
using System.Data.OleDb;
using System.Windows.Forms;

namespace Libdb
{
	// placeholder: issue 7
	public class frmAdUserInfo : Form { }
	// placeholder: issue 7
	public class frmAdUserAdd : Form { }
	// placeholder: issue 8
	public class frmAdKashidashiKanri : Form { }
	// placeholder: issue 8
	public class frmAdToukei : Form { }
	// placeholder: issue 8
	public class frmAdYoyakuKanri : Form { }
	// placeholder: issue 8
	public class frmAdKounyuhi : Form { }
	// placeholder: issue 8
	public class frmAdNendoSassu : Form { }
	// placeholder: issue 9
	public class CThreadWork { public CThreadWork(OleDbConnection c) { } public void CompactDatabase() { } public void CreateSearchTable() { } }
	// placeholder: issue 10
	public class CTrans { public CTrans(OleDbConnection c) { } public string GradeCodetostrGrade(string s) { return s; } }
	// placeholder: issue 10
	public class frmWait : Form { public Label Label = new Label(); public frmWait(string s, bool b) { } }
	// placeholder: issue 10
	public class frmAdTable : Form { public frmAdTable(DataTable t, string s) { } }
}
namespace TableHandle
{
	// placeholder: issue 9
	public class frmAdTableHandle : System.Windows.Forms.Form
	{
		public enum TableNames { T_蔵書, T_図書館利用者, T_貸出記録, T_予約状況, T_利用者住所, K_蔵書種別, K_出版社, K_年号, K_叢書注記, K_区別, K_所在, K_テーマ, K_組, K_性別, K_学年, T_分類番号, T_配架位置, T_統計基本, T_蔵書点検, T_検索テーブル }
		public frmAdTableHandle(string c, TableNames t, System.Windows.Forms.Form o) { }
	}
}
