using System;

namespace dk.dalvilix.SentinelDBMaintenance
{
	/// <summary>
	/// Command line entry point for database backup and restore.
	/// </summary>
	class DBMaintenance
	{
		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static int Main(string[] args)
		{
			Console.WriteLine("Sentinel Database maintenance. Copyright © 2005, 2009");
			// Every task needs exactly the flag plus server, database and file; anything else
			// prints usage.
			if(args.Length != 4) {
				ShowUsage();
				return 0;
			}

			//If the first arguement isn't -b or -r, then the arguements doesn't fit.
			string task = args[0].ToLower();
			// The flag is matched case-insensitively, so -B and -R are also accepted.
			if(task.CompareTo("-b") != 0 &&
				task.CompareTo("-r") != 0 ) {
				ShowUsage();
				return 0;
			}

			if(args[0].ToLower() == "-b") {
				Console.WriteLine("Performing database backup...");
				DBBackup b = new DBBackup();
				// The -1/0 result is the process exit code, so a failure shows.
				return b.doBackup(args[1],args[2],args[3]);
			}
			else {
				Console.WriteLine("Performing database restore...");
				DBRestore r = new DBRestore();
				return r.doRestore(args[1],args[2],args[3]);
			}
		}

		private static void ShowUsage() {
			Console.WriteLine("Program usage:");
			Console.WriteLine("SentinelDBMaintenance -b|-r <Server> <Database> <Filepath>");
			Console.WriteLine("-b        : Maintenance task Backup");
			Console.WriteLine("-r        : Maintenance task Restore");
			Console.WriteLine("<Server>  : Server to perform the task");
			Console.WriteLine("<Database>: Database at server");
			Console.WriteLine("<Filepath>: File to backup to or restore from");
			Console.WriteLine("");
		}
	}
}
