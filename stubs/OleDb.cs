// Stand-in for System.Data.OleDb and the Microsoft Jet engine: Mono's own OleDb throws
// NotImplementedException, and Jet exists only on Windows. These classes keep the data in an SQLite
// file through Mono.Data.Sqlite and give the program's Jet SQL the meaning Jet gives it. Only the
// members the program calls are here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
	public enum OleDbType { Empty = 0, Integer = 3, Boolean = 11, BigInt = 20, Date = 7, DBDate = 133, WChar = 130, VarWChar = 202 }

	public class OleDbConnection : DbConnection
	{
		private string connectionString = "";
		internal SqliteConnection Inner;

		public OleDbConnection() { }
		public OleDbConnection(string connectionString) { this.connectionString = connectionString; }

		public override string ConnectionString { get { return connectionString; } set { connectionString = value; } }
		public override string Database { get { return ""; } }
		public override string DataSource { get { return JetSql.FileOf(connectionString); } }
		public override string ServerVersion { get { return "4.0"; } }
		public override ConnectionState State { get { return Inner == null ? ConnectionState.Closed : ConnectionState.Open; } }

		/// <summary>Fails when the database file does not exist, as Jet does.</summary>
		public override void Open()
		{
			if (Inner != null) throw new InvalidOperationException("The connection is already open.");
			string file = DataSource;
			// A missing file throws FileNotFoundException in this stub, where OleDbConnection with
			// Jet throws an OleDbException.
			if (string.IsNullOrEmpty(file) || !File.Exists(file))
				throw new FileNotFoundException("Could not find file '" + file + "'.", file);
			JetSql.RegisterFunctions();
			SqliteConnection conn = new SqliteConnection("Data Source=" + file + ";Version=3;Default Timeout=30");
			conn.Open();
			Inner = conn;
		}

		public override void Close()
		{
			if (Inner == null) return;
			Inner.Close();
			Inner.Dispose();
			Inner = null;
		}

		/// <summary>
		/// Transactions throw NotSupportedException in this stub, unlike OleDbConnection, where
		/// BeginTransaction starts a Jet transaction.
		/// </summary>
		protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) { throw new NotSupportedException(); }
		public override void ChangeDatabase(string databaseName) { throw new NotSupportedException(); }
		protected override DbCommand CreateDbCommand() { return new OleDbCommand("", this); }
	}

	public class OleDbCommand : DbCommand
	{
		private OleDbConnection connection;
		private readonly OleDbParameterCollection parameters = new OleDbParameterCollection();

		public OleDbCommand() { CommandText = ""; }
		public OleDbCommand(string cmdText) { CommandText = cmdText; }
		public OleDbCommand(string cmdText, OleDbConnection connection) { CommandText = cmdText; this.connection = connection; }

		public override string CommandText { get; set; }
		/// <summary>
		/// CommandTimeout starts at 0 and is never applied here, where OleDbCommand defaults to 30
		/// seconds.
		/// </summary>
		public override int CommandTimeout { get; set; }
		/// <summary>
		/// CommandType starts at 0 and is ignored: every command runs as SQL text, while
		/// OleDbCommand defaults to CommandType.Text and also runs stored procedures and
		/// table-direct commands.
		/// </summary>
		public override CommandType CommandType { get; set; }
		public override bool DesignTimeVisible { get; set; }
		public override UpdateRowSource UpdatedRowSource { get; set; }
		public new OleDbConnection Connection { get { return connection; } set { connection = value; } }
		protected override DbConnection DbConnection { get { return connection; } set { connection = (OleDbConnection)value; } }
		public new OleDbParameterCollection Parameters { get { return parameters; } }
		protected override DbParameterCollection DbParameterCollection { get { return parameters; } }
		protected override DbTransaction DbTransaction { get; set; }

		/// <summary>
		/// Cancel and Prepare do nothing in this stub; OleDbCommand passes both to the provider.
		/// </summary>
		public override void Cancel() { }
		public override void Prepare() { }
		protected override DbParameter CreateDbParameter() { return new OleDbParameter(); }

		/// <summary>The SQLite command for this Jet command: the text translated, the values bound by position.</summary>
		private SqliteCommand Build()
		{
			if (connection == null || connection.Inner == null)
				throw new InvalidOperationException("ExecuteReader requires an open and available Connection. The connection's current state is Closed.");
			SqliteCommand cmd = connection.Inner.CreateCommand();
			cmd.CommandText = JetSql.Translate(CommandText);
			foreach (OleDbParameter p in parameters)
				cmd.Parameters.Add(new SqliteParameter { Value = JetSql.Bind(p.Value) });
			return cmd;
		}

		public override int ExecuteNonQuery() { using (SqliteCommand cmd = Build()) return cmd.ExecuteNonQuery(); }
		public override object ExecuteScalar()
		{
			using (OleDbDataReader r = ExecuteReader())
				return r.Read() ? r[0] : null;
		}
		public new OleDbDataReader ExecuteReader() { return ExecuteReader(CommandBehavior.Default); }
		public new OleDbDataReader ExecuteReader(CommandBehavior behavior) { return new OleDbDataReader(Build().ExecuteReader(behavior)); }
		protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) { return ExecuteReader(behavior); }
	}

	public class OleDbParameter : DbParameter
	{
		public OleDbParameter() { ParameterName = ""; SourceColumn = ""; SourceVersion = DataRowVersion.Current; }
		public OleDbParameter(string name, OleDbType dataType, int size, string srcColumn) : this()
		{
			ParameterName = name; OleDbType = dataType; Size = size; SourceColumn = srcColumn;
		}
		public OleDbParameter(string parameterName, OleDbType dbType, int size, ParameterDirection direction, bool isNullable,
			byte precision, byte scale, string srcColumn, DataRowVersion srcVersion, object value) : this(parameterName, dbType, size, srcColumn)
		{
			Direction = direction; IsNullable = isNullable; SourceVersion = srcVersion; Value = value;
		}

		/// <summary>
		/// OleDbType and DbType are separate here, so setting one leaves the other unchanged,
		/// unlike OleDbParameter, which keeps them in step; neither affects binding, which looks
		/// only at Value.
		/// </summary>
		public OleDbType OleDbType { get; set; }
		public override DbType DbType { get; set; }
		public override ParameterDirection Direction { get; set; }
		public override bool IsNullable { get; set; }
		public override string ParameterName { get; set; }
		public override int Size { get; set; }
		public override string SourceColumn { get; set; }
		public override bool SourceColumnNullMapping { get; set; }
		public override DataRowVersion SourceVersion { get; set; }
		public override object Value { get; set; }
		public override void ResetDbType() { }
	}

	public class OleDbParameterCollection : DbParameterCollection
	{
		private readonly List<OleDbParameter> items = new List<OleDbParameter>();

		public OleDbParameter Add(OleDbParameter value) { items.Add(value); return value; }
		public void AddRange(OleDbParameter[] values) { items.AddRange(values); }
		public new OleDbParameter this[int index] { get { return items[index]; } set { items[index] = value; } }
		public new OleDbParameter this[string name] { get { return items[IndexOf(name)]; } set { items[IndexOf(name)] = value; } }

		public override int Add(object value) { items.Add((OleDbParameter)value); return items.Count - 1; }
		public override void AddRange(Array values) { foreach (object v in values) Add(v); }
		public override void Clear() { items.Clear(); }
		public override bool Contains(object value) { return items.Contains((OleDbParameter)value); }
		public override bool Contains(string value) { return IndexOf(value) >= 0; }
		public override void CopyTo(Array array, int index) { ((ICollection)items).CopyTo(array, index); }
		public override int Count { get { return items.Count; } }
		public override IEnumerator GetEnumerator() { return items.GetEnumerator(); }
		protected override DbParameter GetParameter(int index) { return items[index]; }
		protected override DbParameter GetParameter(string parameterName) { return this[parameterName]; }
		public override int IndexOf(object value) { return items.IndexOf((OleDbParameter)value); }
		public override int IndexOf(string parameterName) { return items.FindIndex(p => p.ParameterName == parameterName); }
		public override void Insert(int index, object value) { items.Insert(index, (OleDbParameter)value); }
		public override void Remove(object value) { items.Remove((OleDbParameter)value); }
		public override void RemoveAt(int index) { items.RemoveAt(index); }
		public override void RemoveAt(string parameterName) { items.RemoveAt(IndexOf(parameterName)); }
		protected override void SetParameter(int index, DbParameter value) { items[index] = (OleDbParameter)value; }
		protected override void SetParameter(string parameterName, DbParameter value) { items[IndexOf(parameterName)] = (OleDbParameter)value; }
		public override object SyncRoot { get { return items; } }
	}

	/// <summary>Reads SQLite rows as Jet returns them: every integer as Int32.</summary>
	public class OleDbDataReader : DbDataReader
	{
		private readonly SqliteDataReader inner;
		internal OleDbDataReader(SqliteDataReader inner) { this.inner = inner; }

		private static object Jet(object v) { return v is long ? (object)Convert.ToInt32(v) : v; }

		public override object this[int ordinal] { get { return GetValue(ordinal); } }
		public override object this[string name] { get { return GetValue(GetOrdinal(name)); } }
		public override int Depth { get { return inner.Depth; } }
		public override int FieldCount { get { return inner.FieldCount; } }
		public override bool HasRows { get { return inner.HasRows; } }
		public override bool IsClosed { get { return inner.IsClosed; } }
		public override int RecordsAffected { get { return inner.RecordsAffected; } }
		public override void Close() { inner.Close(); }
		public override bool GetBoolean(int ordinal) { return Convert.ToBoolean(GetValue(ordinal)); }
		public override byte GetByte(int ordinal) { return Convert.ToByte(GetValue(ordinal)); }
		public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length) { return inner.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length); }
		public override char GetChar(int ordinal) { return Convert.ToChar(GetValue(ordinal)); }
		public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length) { return inner.GetChars(ordinal, dataOffset, buffer, bufferOffset, length); }
		public override string GetDataTypeName(int ordinal) { return inner.GetDataTypeName(ordinal); }
		public override DateTime GetDateTime(int ordinal) { return Convert.ToDateTime(GetValue(ordinal)); }
		public override decimal GetDecimal(int ordinal) { return Convert.ToDecimal(GetValue(ordinal)); }
		public override double GetDouble(int ordinal) { return Convert.ToDouble(GetValue(ordinal)); }
		public override IEnumerator GetEnumerator() { return new DbEnumerator(this); }
		public override Type GetFieldType(int ordinal)
		{
			Type t = inner.GetFieldType(ordinal);
			return t == typeof(long) ? typeof(int) : t;
		}
		public override float GetFloat(int ordinal) { return Convert.ToSingle(GetValue(ordinal)); }
		public override Guid GetGuid(int ordinal) { return inner.GetGuid(ordinal); }
		public override short GetInt16(int ordinal) { return Convert.ToInt16(GetValue(ordinal)); }
		public override int GetInt32(int ordinal) { return Convert.ToInt32(GetValue(ordinal)); }
		public override long GetInt64(int ordinal) { return Convert.ToInt64(GetValue(ordinal)); }
		public override string GetName(int ordinal) { return inner.GetName(ordinal); }
		public override int GetOrdinal(string name) { return inner.GetOrdinal(JetSql.Fold(name)); }
		public override DataTable GetSchemaTable() { return inner.GetSchemaTable(); }
		public override string GetString(int ordinal) { return Convert.ToString(GetValue(ordinal)); }
		public override object GetValue(int ordinal)
		{
			object v = inner.GetValue(ordinal);
			Type t = GetFieldType(ordinal);
			// A date read through MAX or MIN has no declared type; it comes back as the text it is kept as.
			if (v is string && string.IsNullOrEmpty(inner.GetDataTypeName(ordinal)) && Regex.IsMatch((string)v, @"^\d{4}-\d\d-\d\d \d\d:\d\d:\d\d$"))
				return DateTime.Parse((string)v, CultureInfo.InvariantCulture);
			if (v is DBNull || v.GetType() == t) return Jet(v);
			if (t == typeof(DateTime) && v is string) return DateTime.Parse((string)v, CultureInfo.InvariantCulture);
			try { return Convert.ChangeType(v, t, CultureInfo.InvariantCulture); } catch { return Jet(v); }
		}
		public override int GetValues(object[] values)
		{
			int n = Math.Min(values.Length, FieldCount);
			for (int i = 0; i < n; i++) values[i] = GetValue(i);
			return n;
		}
		public override bool IsDBNull(int ordinal) { return inner.IsDBNull(ordinal); }
		public override bool NextResult() { return inner.NextResult(); }
		public override bool Read() { return inner.Read(); }
	}

	public class OleDbDataAdapter : DbDataAdapter
	{
		internal OleDbCommandBuilder Builder;

		public OleDbDataAdapter() { }
		public OleDbDataAdapter(string selectCommandText, OleDbConnection selectConnection)
		{
			SelectCommand = new OleDbCommand(selectCommandText, selectConnection);
		}

		public new OleDbCommand SelectCommand { get { return (OleDbCommand)base.SelectCommand; } set { base.SelectCommand = value; } }

		/// <summary>
		/// This stub has no RowUpdating event: OnRowUpdating only passes the row to the attached
		/// command builder, whereas OleDbDataAdapter raises RowUpdating to every handler, the
		/// builder's among them.
		/// </summary>
		protected override void OnRowUpdating(RowUpdatingEventArgs value)
		{
			if (Builder != null) Builder.OnUpdating(value);
		}
	}

	/// <summary>Writes the INSERT, UPDATE and DELETE that an adapter's Update needs, finding rows by their key.</summary>
	public class OleDbCommandBuilder : DbCommandBuilder
	{
		public OleDbCommandBuilder(OleDbDataAdapter adapter)
		{
			// OverwriteChanges makes the generated UPDATE and DELETE match rows on the key alone;
			// OleDbCommandBuilder defaults to CompareAllSearchableValues, which also compares the
			// original column values.
			ConflictOption = ConflictOption.OverwriteChanges;
			DataAdapter = adapter;
		}

		/// <summary>
		/// Column types from the schema are not copied onto the parameters here, as
		/// OleDbCommandBuilder does; values are bound as they are, through Bind.
		/// </summary>
		protected override void ApplyParameterInfo(DbParameter parameter, DataRow row, StatementType statementType, bool whereClause) { }
		protected override string GetParameterName(int parameterOrdinal) { return "p" + parameterOrdinal; }
		protected override string GetParameterName(string parameterName) { return parameterName; }
		protected override string GetParameterPlaceholder(int parameterOrdinal) { return "?"; }
		protected override void SetRowUpdatingHandler(DbDataAdapter adapter)
		{
			OleDbDataAdapter a = (OleDbDataAdapter)adapter;
			if (a.Builder == this) a.Builder = null; else a.Builder = this;
		}
		internal void OnUpdating(RowUpdatingEventArgs e) { RowUpdatingHandler(e); }
	}

	/// <summary>What Jet's SQL means, said in SQLite's.</summary>
	internal static class JetSql
	{
		private static bool registered;

		internal static void RegisterFunctions()
		{
			if (registered) return;
			SqliteFunction.RegisterFunction(typeof(CStrFunction));
			SqliteFunction.RegisterFunction(typeof(LeftFunction));
			registered = true;
		}

		/// <summary>The file named by the Data Source of a connection string.</summary>
		internal static string FileOf(string connectionString)
		{
			foreach (string part in (connectionString ?? "").Split(';'))
			{
				int eq = part.IndexOf('=');
				if (eq > 0 && part.Substring(0, eq).Trim().Equals("Data Source", StringComparison.OrdinalIgnoreCase))
					return part.Substring(eq + 1).Trim();
			}
			return null;
		}

		/// <summary>Full-width ASCII forms become half-width, as Jet matches names.</summary>
		internal static string Fold(string name)
		{
			StringBuilder sb = new StringBuilder(name.Length);
			foreach (char c in name)
				sb.Append(c >= '\uFF01' && c <= '\uFF5E' ? (char)(c - 0xFEE0) : c);
			return sb.ToString();
		}

		internal static object Bind(object value)
		{
			if (value == null) return DBNull.Value;
			if (value is DateTime) return ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
			if (value is bool) return (bool)value ? 1 : 0;
			if (value is decimal) return Convert.ToDouble(value);
			return value;
		}

		private static bool IsNameChar(char c) { return char.IsLetterOrDigit(c) || c == '_' || c > '\u007F'; }

		private static char NextNonSpace(string sql, int i)
		{
			while (i < sql.Length && char.IsWhiteSpace(sql[i])) i++;
			return i < sql.Length ? sql[i] : '\0';
		}

		internal static string Translate(string sql)
		{
			StringBuilder sb = new StringBuilder(sql.Length + 32);
			int i = 0;
			while (i < sql.Length)
			{
				char c = sql[i];
				if (c == '\'')
				{
					int j = i + 1;
					while (j < sql.Length && !(sql[j] == '\'' && (j + 1 >= sql.Length || sql[j + 1] != '\''))) j += sql[j] == '\'' ? 2 : 1;
					sb.Append(sql, i, Math.Min(j + 1, sql.Length) - i);
					i = j + 1;
				}
				else if (c == '[')
				{
					int j = sql.IndexOf(']', i);
					sb.Append('"').Append(Fold(sql.Substring(i + 1, j - i - 1))).Append('"');
					i = j + 1;
				}
				else if (IsNameChar(c))
				{
					int j = i;
					while (j < sql.Length && IsNameChar(sql[j])) j++;
					string word = sql.Substring(i, j - i);
					bool wide = false;
					foreach (char w in word) wide |= w > '\u007F';
					if (wide) sb.Append('"').Append(Fold(word)).Append('"');
					else if (word.Equals("LEFT", StringComparison.OrdinalIgnoreCase) && NextNonSpace(sql, j) == '(') sb.Append("JetLeft");
					else sb.Append(word);
					i = j;
				}
				else if (c == '+')
				{
					// Jet's + joins text; here it joins where either side is text.
					string before = sb.ToString().TrimEnd();
					bool text = before.EndsWith("'") || NextNonSpace(sql, i + 1) == '\''
						|| Regex.IsMatch(sql.Substring(i + 1), @"^\s*CStr\s*\(", RegexOptions.IgnoreCase)
						|| Regex.IsMatch(before, @"CStr\s*\([^()]*\)$", RegexOptions.IgnoreCase);
					sb.Append(text ? "||" : "+");
					i++;
				}
				else { sb.Append(c); i++; }
			}
			return Regex.Replace(sb.ToString(), @"^\s*DELETE\s+\*\s+FROM", "DELETE FROM", RegexOptions.IgnoreCase);
		}

		[SqliteFunction(Name = "CStr", Arguments = 1, FuncType = FunctionType.Scalar)]
		internal class CStrFunction : SqliteFunction
		{
			public override object Invoke(object[] args)
			{
				return args[0] == null || args[0] is DBNull ? (object)DBNull.Value : Convert.ToString(args[0], CultureInfo.InvariantCulture);
			}
		}

		[SqliteFunction(Name = "JetLeft", Arguments = 2, FuncType = FunctionType.Scalar)]
		internal class LeftFunction : SqliteFunction
		{
			public override object Invoke(object[] args)
			{
				if (args[0] == null || args[0] is DBNull) return DBNull.Value;
				string s = Convert.ToString(args[0], CultureInfo.InvariantCulture);
				int n = Convert.ToInt32(args[1]);
				return s.Length <= n ? s : s.Substring(0, n);
			}
		}
	}
}
