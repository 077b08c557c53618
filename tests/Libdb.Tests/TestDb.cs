extern alias libdb;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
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

		public void SetLoanRules(int sassu, int kigen)
		{
			CAppSetting s = new CAppSetting();
			s.LoadAppSetting();
			s.KashidashiSassu = sassu;
			s.KashidashiKigen = kigen;
			s.SaveAppSetting();
		}

		/// <summary>A private field of a form.</summary>
		public static T Get<T>(object o, string name)
		{
			return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(o);
		}

		/// <summary>Calls a private method of a form, its handlers included.</summary>
		public static object Call(object o, string name, params object[] args)
		{
			for (Type t = o.GetType(); t != null; t = t.BaseType)
			{
				MethodInfo m = t.GetMethod(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
				if (m != null) return m.Invoke(o, args);
			}
			throw new MissingMethodException(name);
		}

		public static void Click(object form, string handler) { Call(form, handler, form, EventArgs.Empty); }

		public static void Enter(object form, string textBox, string text, string handler)
		{
			Get<TextBox>(form, textBox).Text = text;
			Call(form, handler, form, new KeyEventArgs(Keys.Enter));
		}

		/// <summary>
		/// Runs the action; each modal window it opens is handed in turn to the next answer, which must
		/// close it. Returns the texts of the windows (a message box's message), in order.
		/// </summary>
		public static List<string> Dialogs(Action action, params Action<Form>[] answers)
		{
			List<string> texts = new List<string>();
			List<Form> seen = new List<Form>();
			Timer t = new Timer { Interval = 200 };
			t.Tick += (s, e) =>
			{
				Form f = Application.OpenForms.Count > 0 ? Application.OpenForms[Application.OpenForms.Count - 1] : null;
				if (f == null || !f.Modal || seen.Contains(f)) return;
				seen.Add(f);
				FieldInfo message = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
				texts.Add(message != null ? (string)message.GetValue(f) : f.Text);
				if (texts.Count <= answers.Length) answers[texts.Count - 1](f); else f.Close();
			};
			t.Start();
			try { action(); } finally { t.Stop(); }
			return texts;
		}

		/// <summary>Runs the action and returns the text of each message box it showed, closing them.</summary>
		public static string Messages(Action action)
		{
			return string.Join("|", Dialogs(action));
		}

		public void Dispose()
		{
			Conn.Close();
			try { Directory.Delete(Folder, true); } catch { }
		}
	}
}
