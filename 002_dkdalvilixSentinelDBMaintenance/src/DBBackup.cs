using System;
using System.IO;
using System.Data.SqlClient;
using dk.welvelio.Property;
using dk.welvelio.Log;
using Microsoft.Win32;

namespace dk.dalvilix.SentinelDBMaintenance
{
	/// <summary>
	/// The DBBackup does a backup of a specified Microsoft SQL database
	/// </summary>
	public class DBBackup
	{
		/// <summary>
		/// Registry-backed properties; credentials are read from here on every doBackup call.
		/// </summary>
		IProperties reg;

		/// <summary>
		/// Constructor
		/// </summary>
		public DBBackup()
		{
			reg = new RegistryProperties( Registry.LocalMachine, @"Software\Sentinel");
			// Registers the registry source globally so Props.GetInt below reads the backup
			// timeout from the same key.
			Props.SetProps( reg );
		} 

		/// <summary>
		/// Backup the speficied Database on the specified server to the specified file
		/// The file name is extended with _yyyymmdd (date)
		/// </summary>
		/// <param name="serverName">Server on what host?</param>
		/// <param name="databaseName">What Database should be backuped up</param>
		/// <param name="filePath">What file to backup to</param>
		/// <returns>-1 on falure, 0 on success</returns>
		public int doBackup(string serverName, string databaseName, string filePath)
		{
			// Stays -1 unless ExecuteNonQuery completes; any SqlException leaves it there.
			int retval = -1;
			//Ok push the filepath parameter into the right variables
			string fileExtension = Path.GetExtension(filePath),
					fileName = Path.GetFileNameWithoutExtension(filePath),
					//Note remove trailing directoy marker from filePath; a bare file name lies in the current folder
					directory = Path.GetDirectoryName(Path.GetFullPath(filePath)),
					//Create the day appendix as yyyymmdd
					dateSuffix = DateTime.Now.ToString("_yyyyMMdd"),
					file;

			//Recreate the filepath
			file = directory + Path.DirectorySeparatorChar + fileName + dateSuffix + fileExtension;

			// Create the dir, if it doesn't exist
			if(!Directory.Exists(directory)){
				// A failure here is only logged; the backup still runs and the server reports the
				// bad path.
				try {
					Directory.CreateDirectory(directory);
				}
				catch (Exception e) {
					Logs.doTryLog("CreateDatabase: cannot create " + directory +
						"(" + e.GetType() + " " + e.Message + ")", LogSeverity.Error);
				}
			}

			// Pooling is off, so Close in the finally block really ends the session.
			SqlConnection myConnection = new SqlConnection("Server=" + serverName + ";" +
				"User ID=" + reg.Get("DatabaseUser")?.ToString() +";" +
				"Password=" + reg.Get("DatabasePassword")?.ToString() +";" +
				"database=" + databaseName + "; Pooling=false");

			try {
				myConnection.Open();
				// WITH INIT overwrites an existing file of the same name, so a second run on the
				// same day replaces that day's backup.
				SqlCommand myCommand = new SqlCommand(
					"BACKUP DATABASE @database TO DISK = @file " +
					"WITH INIT, NOUNLOAD, NAME = @name, NOSKIP, STATS = 10, NOFORMAT;"
					,myConnection);
				myCommand.Parameters.AddWithValue("@database", databaseName);
				myCommand.Parameters.AddWithValue("@file", file);
				myCommand.Parameters.AddWithValue("@name", databaseName + " backup");

				// Timeout in seconds, 600 when the registry has no DBBackUpTimeout; a large
				// database can need more than the 30 second default.
				myCommand.CommandTimeout =  Props.GetInt("DBBackUpTimeout", 600);
				myCommand.ExecuteNonQuery();  
				retval = 0;
			}
			catch(SqlException myException) {
				string message = "SQL server exception (doBackup): " + myException.Message;
				Console.WriteLine(message);
				Logs.doTryLog(message, LogSeverity.Critical);
			}
			finally {
				// Runs even when Open itself threw.
				myConnection.Close();
			}
			return retval;
		}
	}
}
