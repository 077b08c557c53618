extern alias libdb;
using System;
using System.IO;
using System.Windows.Forms;
using libdb::Libdb;
using OleDbConnection = libdb::System.Data.OleDb.OleDbConnection;
using OleDbCommand = libdb::System.Data.OleDb.OleDbCommand;
using OleDbParameter = libdb::System.Data.OleDb.OleDbParameter;
using Mono.Data.Sqlite;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Libdb.Tests
{
	/// <summary>An empty database made from the schema, set as the program's database in a settings file of its own.</summary>
	public class TestDb : IDisposable
	{
		public readonly string Folder = Path.Combine(Path.GetTempPath(), "libdb-test-" + Guid.NewGuid().ToString("N"));
		public readonly string File;
		public readonly OleDbConnection Conn;
		public readonly CCounterWork Work;

		public TestDb()
		{
			Directory.CreateDirectory(Folder);
			File = Path.Combine(Folder, "libdb.mdb");
			using (SqliteConnection c = new SqliteConnection("Data Source=" + File + ";Version=3"))
			{
				c.Open();
				using (SqliteCommand cmd = c.CreateCommand())
				{
					string root = AppDomain.CurrentDomain.BaseDirectory;
					cmd.CommandText = System.IO.File.ReadAllText(Path.Combine(root, "libdb.sql"));
					cmd.ExecuteNonQuery();
				}
			}
			CAppSetting.SettingFile = Path.Combine(Folder, "AppSetting.xml");
			CAppSetting s = new CAppSetting();
			s.DatabaseFile = File;
			s.SaveAppSetting();
			Conn = new OleDbConnection(CCounterWork.GetConnString());
			Conn.Open();
			Work = new CCounterWork(Conn);
		}

		public int Exec(string sql, params object[] values)
		{
			OleDbCommand cmd = new OleDbCommand(sql, Conn);
			foreach (object v in values) cmd.Parameters.Add(new OleDbParameter { Value = v });
			return cmd.ExecuteNonQuery();
		}

		public object Scalar(string sql, params object[] values)
		{
			OleDbCommand cmd = new OleDbCommand(sql, Conn);
			foreach (object v in values) cmd.Parameters.Add(new OleDbParameter { Value = v });
			return cmd.ExecuteScalar();
		}

		/// <summary>A book with 登録番号-種別コード as its barcode; returns its 内部図書番号.</summary>
		public int AddBook(int regNo, string title, string author = "著者", int kind = 1, int year = 2024, string bunrui = "913")
		{
			Exec("INSERT INTO 蔵書 (種別コード, 登録番号, 図書名, 著者名, 購入年度, 分類№, 金額, 所在) VALUES (?, ?, ?, ?, ?, ?, 1000, '図書館')", kind, regNo, title, author, year, bunrui);
			return (int)Scalar("SELECT MAX(内部図書番号) FROM 蔵書");
		}

		public void AddUser(int no, string name, string grade = "1", int kumi = 1)
		{
			Exec("INSERT INTO 図書館利用者 (利用者番号, 氏名, 学年, 組, 番号, 性別, 現在貸出冊数) VALUES (?, ?, ?, ?, 1, 0, 0)", no, name, grade, kumi);
		}

		/// <summary>Closes the message box that the code under test opens, and returns its text.</summary>
		public static string CloseNextMessage(Action action)
		{
			string text = null;
			Timer t = new Timer { Interval = 300 };
			t.Tick += (s, e) =>
			{
				Form f = Application.OpenForms.Count > 0 ? Application.OpenForms[Application.OpenForms.Count - 1] : null;
				if (f == null || !f.Modal) return;
				t.Stop();
				foreach (Control c in f.Controls) text += c.Text;
				f.Close();
			};
			t.Start();
			action();
			t.Stop();
			return text;
		}

		public void Dispose()
		{
			Conn.Close();
			try { Directory.Delete(Folder, true); } catch { }
		}
	}
}
