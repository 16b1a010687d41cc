// Stand-in for Microsoft SQL Server: the T-SQL constructs of Sentinel's database layer (SentinelLib
// Sentinel.Database) that SQLite has no statement for, rewritten before SqlCommand hands the text to
// SQLite (SqlClient.cs calls Translate on every CommandText):
//   CREATE DATABASE [<db>] [ON (...)]      the folder made, then ATTACH of <db>'s file (SQLite creates it)
//   <col> int IDENTITY(1,1) PRIMARY KEY    <col> INTEGER PRIMARY KEY AUTOINCREMENT
//   SCOPE_IDENTITY()                       last_insert_rowid()
//   @@VERSION                              'SQLite ' || sqlite_version()
using System.IO;
using System.Text.RegularExpressions;

namespace System.Data.SqlClient
{
	internal static class SentinelSqlTranslations
	{
		private static readonly Regex createDatabase = new Regex(@"^\s*CREATE\s+DATABASE\s+\[?(\w+)\]?.*$", RegexOptions.IgnoreCase | RegexOptions.Singleline);

		public static string Translate(string sql)
		{
			Match m = createDatabase.Match(sql);
			if (m.Success)
			{
				string file = SqlConnection.DatabaseFile(m.Groups[1].Value);
				Directory.CreateDirectory(Path.GetDirectoryName(file));
				return "ATTACH DATABASE '" + file.Replace("'", "''") + "' AS [" + m.Groups[1].Value + "]";
			}
			sql = Regex.Replace(sql, @"\bint\s+IDENTITY\s*\(\s*1\s*,\s*1\s*\)\s+PRIMARY\s+KEY", "INTEGER PRIMARY KEY AUTOINCREMENT", RegexOptions.IgnoreCase);
			sql = Regex.Replace(sql, @"\bSCOPE_IDENTITY\s*\(\s*\)", "last_insert_rowid()", RegexOptions.IgnoreCase);
			return Regex.Replace(sql, @"@@VERSION\b", "('SQLite ' || sqlite_version())", RegexOptions.IgnoreCase);
		}
	}
}
