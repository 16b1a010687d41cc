using System;
using System.IO;
using System.Data.SqlClient;
using dk.welvelio.Property;
using dk.welvelio.Log;
using Microsoft.Win32;

namespace dk.dalvilix.SentinelDBMaintenance
{
	/// <summary>
	/// The DBRestore restores a specified Microsoft SQL database from a backup file
	/// </summary>
	public class DBRestore
	{

		IProperties reg;
		FileLog log;

		/// <summary>
		/// Constructor
		/// </summary>
		public DBRestore()
		{
			reg = new RegistryProperties(Registry.LocalMachine, @"Software\Sentinel");
			// Unlike DBBackup, this does not call Props.SetProps, and failures go to this FileLog.
			log = new FileLog();
		} 

		/// <summary>
		/// Restore the speficied Database on the specified server from the specified file
		/// </summary>
		/// <param name="serverName">Server on what host?</param>
		/// <param name="databaseName">What Database should be restored</param>
		/// <param name="filePath">What file to restore from</param>
		/// <returns>-1 on falure, 0 on success</returns>
		public int doRestore(string serverName, string databaseName, string filePath)
		{
			int retval = -1;

			// Connects to master because the target database is being replaced and cannot be the
			// connection's own database.
			SqlConnection myConnection = new SqlConnection("Server=" + serverName + ";" +
									"User ID=" + reg.Get("DatabaseUser")?.ToString() +";" +
									"Password=" + reg.Get("DatabasePassword")?.ToString() +";" +
									"database=master; Pooling=false");

			try {
				myConnection.Open();
				// Without REPLACE, the server refuses to overwrite an existing database that
				// differs from the backup's.
				SqlCommand myCommand = new SqlCommand(
					"RESTORE DATABASE @database FROM DISK = @file " +
					"WITH NOUNLOAD, STATS = 10;"
					,myConnection);
				myCommand.Parameters.AddWithValue("@database", databaseName);
				myCommand.Parameters.AddWithValue("@file", Path.GetFullPath(filePath));

				// No time limit (0): a large restore takes longer than the 30 second default.
				myCommand.CommandTimeout = 0;
				myCommand.ExecuteNonQuery();
				retval = 0;
			}
			catch(SqlException myException) {
				string message = "SQL server exception (doRestore): " + myException.Message;
				Console.WriteLine(message);
				log.log(message, LogSeverity.Critical);
			}
			finally {
				myConnection.Close();
			}
			return retval;
		}
	}
}
