// Stand-in for Microsoft SQL Server and its client, System.Data.SqlClient: the members the project
// calls, carried out on one SQLite file per database through Mono.Data.Sqlite. Compiled into each
// assembly that talks to SQL Server, where these types win over System.Data's own.
//
// Database "<name>" is the file <SENTINEL_SQLSERVER_DATA>/<name>.db (default folder
// ~/.local/share/Sentinel/SqlServer). Connection string keys: Server/Data Source, User ID, Password
// (accepted, not checked), Database/Initial Catalog (default master; master has no file). Opening
// a database whose file is missing raises SqlException.
//
// Constructs translated (everything else goes to SQLite as written, @parameters included):
//   BACKUP DATABASE <db> TO DISK = <file> [WITH ...]   a consistent copy of <db>'s file to <file>
//                                                      (VACUUM INTO; an existing <file> is replaced)
//   RESTORE DATABASE <db> FROM DISK = <file> [WITH ...] <file> copied back as <db>'s file
//   CREATE DATABASE, IDENTITY, SCOPE_IDENTITY(), @@VERSION   see SentinelSqlTranslations.cs
// <db> and <file> may be @parameters, 'literals' or plain names; WITH options are ignored.
// An unknown database, a missing file and any SQLite or file error raise SqlException.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.SqlClient
{
	public sealed class SqlException : Exception
	{
		internal SqlException(string message, Exception inner = null) : base(message, inner)
		{
		}
	}

	public class SqlConnection : IDisposable
	{
		internal SqliteConnection sqlite;

		public SqlConnection(string connectionString)
		{
			ConnectionString = connectionString;
			Database = "master";
			foreach (string part in connectionString.Split(';'))
			{
				string[] kv = part.Split(new[] { '=' }, 2);
				string key = kv[0].Trim().ToLowerInvariant();
				if (kv.Length == 2 && (key == "database" || key == "initial catalog"))
				{
					Database = kv[1].Trim();
				}
			}
		}

		public string ConnectionString { get; private set; }
		public string Database { get; private set; }

		internal static string DatabaseFile(string database)
		{
			string dir = Environment.GetEnvironmentVariable("SENTINEL_SQLSERVER_DATA");
			if (string.IsNullOrEmpty(dir))
			{
				dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Sentinel", "SqlServer");
			}
			return Path.Combine(dir, database + ".db");
		}

		public void Open()
		{
			bool master = Database.Equals("master", StringComparison.OrdinalIgnoreCase);
			string file = master ? ":memory:" : DatabaseFile(Database);
			if (!master && !File.Exists(file))
			{
				throw new SqlException("Cannot open database \"" + Database + "\" requested by the login. The login failed.");
			}
			try
			{
				sqlite = new SqliteConnection("Data Source=" + file);
				sqlite.Open();
			}
			catch (SqliteException e)
			{
				throw new SqlException(e.Message, e);
			}
		}

		public SqlTransaction BeginTransaction()
		{
			return new SqlTransaction(sqlite.BeginTransaction());
		}

		public void Close()
		{
			sqlite?.Dispose();
			sqlite = null;
		}

		public void Dispose()
		{
			Close();
		}
	}

	public class SqlTransaction : IDisposable
	{
		internal SqliteTransaction sqlite;

		internal SqlTransaction(SqliteTransaction sqlite)
		{
			this.sqlite = sqlite;
		}

		public void Commit() { sqlite.Commit(); }
		public void Rollback() { sqlite.Rollback(); }
		public void Dispose() { sqlite.Dispose(); }
	}

	public class SqlParameter
	{
		public SqlParameter() { }
		public SqlParameter(string parameterName, object value) { ParameterName = parameterName; Value = value; }
		public string ParameterName { get; set; }
		public object Value { get; set; }
	}

	public class SqlParameterCollection : List<SqlParameter>
	{
		public SqlParameter this[string parameterName]
		{
			get { return Find(p => string.Equals(p.ParameterName, parameterName, StringComparison.OrdinalIgnoreCase)); }
		}

		public SqlParameter AddWithValue(string parameterName, object value)
		{
			SqlParameter p = new SqlParameter(parameterName, value);
			Add(p);
			return p;
		}
	}

	public class SqlCommand : IDisposable
	{
		private static readonly string arg = @"(N?'(?:[^']|'')*'|[^\s,;]+)";
		private static readonly Regex backup = new Regex(@"^\s*BACKUP\s+DATABASE\s+" + arg + @"\s+TO\s+DISK\s*=\s*" + arg, RegexOptions.IgnoreCase);
		private static readonly Regex restore = new Regex(@"^\s*RESTORE\s+DATABASE\s+" + arg + @"\s+FROM\s+DISK\s*=\s*" + arg, RegexOptions.IgnoreCase);

		public SqlCommand() { }
		public SqlCommand(string commandText) { CommandText = commandText; }
		public SqlCommand(string commandText, SqlConnection connection) { CommandText = commandText; Connection = connection; }
		public SqlCommand(string commandText, SqlConnection connection, SqlTransaction transaction)
			: this(commandText, connection) { Transaction = transaction; }

		public string CommandText { get; set; }
		public SqlConnection Connection { get; set; }
		public SqlTransaction Transaction { get; set; }
		public int CommandTimeout { get; set; } = 30;
		public SqlParameterCollection Parameters { get; } = new SqlParameterCollection();

		public int ExecuteNonQuery()
		{
			return Run(() =>
			{
				Match m = backup.Match(CommandText);
				if (m.Success)
				{
					string source = SqlConnection.DatabaseFile(Value(m.Groups[1].Value)), file = Value(m.Groups[2].Value);
					if (!File.Exists(source))
					{
						throw new SqlException("Database '" + Value(m.Groups[1].Value) + "' does not exist. BACKUP DATABASE is terminating abnormally.");
					}
					File.Delete(file);
					using (SqliteConnection c = new SqliteConnection("Data Source=" + source))
					using (SqliteCommand cmd = new SqliteCommand("VACUUM INTO @file", c))
					{
						c.Open();
						cmd.Parameters.Add(new SqliteParameter("@file", file));
						cmd.ExecuteNonQuery();
					}
					return -1;
				}
				m = restore.Match(CommandText);
				if (m.Success)
				{
					string target = SqlConnection.DatabaseFile(Value(m.Groups[1].Value)), file = Value(m.Groups[2].Value);
					if (!File.Exists(file))
					{
						throw new SqlException("Cannot open backup device '" + file + "'. RESTORE DATABASE is terminating abnormally.");
					}
					Directory.CreateDirectory(Path.GetDirectoryName(target));
					File.Copy(file, target, true);
					return -1;
				}
				using (SqliteCommand c = Sqlite())
				{
					return c.ExecuteNonQuery();
				}
			});
		}

		public object ExecuteScalar()
		{
			return Run(() =>
			{
				using (SqliteCommand c = Sqlite())
				{
					return c.ExecuteScalar();
				}
			});
		}

		public SqlDataReader ExecuteReader()
		{
			return Run(() => new SqlDataReader(Sqlite().ExecuteReader()));
		}

		public void Dispose()
		{
		}

		/// <summary>A parameter's value, a literal's text or a plain name.</summary>
		private string Value(string token)
		{
			if (token.StartsWith("@"))
			{
				return Parameters[token]?.Value?.ToString();
			}
			Match q = Regex.Match(token, "^N?'(.*)'$", RegexOptions.Singleline);
			return q.Success ? q.Groups[1].Value.Replace("''", "'") : token.Trim('[', ']');
		}

		private SqliteCommand Sqlite()
		{
			SqliteCommand c = new SqliteCommand(SentinelSqlTranslations.Translate(CommandText), Connection.sqlite, Transaction?.sqlite);
			c.CommandTimeout = CommandTimeout;
			foreach (SqlParameter p in Parameters)
			{
				c.Parameters.Add(new SqliteParameter(p.ParameterName, p.Value ?? DBNull.Value));
			}
			return c;
		}

		private static T Run<T>(Func<T> f)
		{
			try
			{
				return f();
			}
			catch (Exception e) when (e is SqliteException || e is IOException || e is UnauthorizedAccessException)
			{
				throw new SqlException(e.Message, e);
			}
		}
	}

	public class SqlDataReader : IDisposable
	{
		private SqliteDataReader r;

		internal SqlDataReader(SqliteDataReader r)
		{
			this.r = r;
		}

		public bool Read() { return r.Read(); }
		public bool HasRows { get { return r.HasRows; } }
		public int FieldCount { get { return r.FieldCount; } }
		public object this[int i] { get { return r[i]; } }
		public object this[string name] { get { return r[name]; } }
		public object GetValue(int i) { return r.GetValue(i); }
		public string GetName(int i) { return r.GetName(i); }
		public bool IsDBNull(int i) { return r.IsDBNull(i); }
		public string GetString(int i) { return r.GetString(i); }
		public int GetInt32(int i) { return Convert.ToInt32(r.GetValue(i)); }
		public void Close() { r.Close(); }
		public void Dispose() { r.Dispose(); }
	}
}
