// Stand-in for JRO (Jet and Replication Objects), the COM library that compacts a Jet database.
// The data lives in an SQLite file here (see OleDb.cs), which SQLite compacts with VACUUM INTO.
using System;
using System.Data.OleDb;
using System.IO;

namespace JRO
{
	public class JetEngineClass
	{
		/// <summary>
		/// Writes a compacted copy of the source database to the destination's Data Source file. Fails
		/// when that file already exists, as Jet does.
		/// </summary>
		public void CompactDatabase(string SourceConnection, string Destconnection)
		{
			string dest = JetSql.FileOf(Destconnection);
			if (File.Exists(dest))
				throw new IOException("Database '" + dest + "' already exists.");
			OleDbConnection conn = new OleDbConnection(SourceConnection);
			conn.Open();
			try{
				OleDbCommand cmd = new OleDbCommand("VACUUM INTO ?", conn);
				cmd.Parameters.Add(new OleDbParameter { Value = dest });
				cmd.ExecuteNonQuery();
			}finally{
				conn.Close();
			}
		}
	}
}
