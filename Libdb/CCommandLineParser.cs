/*
 * Checks the process's command-line arguments for /search in any letter case; the first element is
 * the program path, which never matches.
 */
using System;

namespace Libdb
{
	/// <summary>
	/// コマンドライン引数の解釈
	/// </summary>
	public class CCommandLineParser
	{
		/// <summary>
		/// /search が指定されていれば、検索画面だけで起動する。
		/// </summary>
		public static bool SearchOnly()
		{
			foreach (string arg in Environment.GetCommandLineArgs()){
				if (arg.Equals("/search", StringComparison.OrdinalIgnoreCase)){
					return true;
				}
			}
			return false;
		}
	}
}
