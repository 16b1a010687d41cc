/*
 * Runs the SentinelDBMaintenance program's backup and restore commands against SQLite database
 * files under a random temporary folder. It calls the program's non-public Main through reflection
 * and captures what it prints. The static constructor points the registry and SQL data environment
 * variables at that folder before any test runs, so each database name maps to a .db file there.
 * The Sql helper opens the same files directly to set up and check data. The last test starts the
 * program as a separate mono process to see its working folder and exit code.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using dk.dalvilix.SentinelDBMaintenance;
using dk.welvelio.Log;
using Mono.Data.Sqlite;
using Xunit;

namespace Sentinel.Tests.DBMaintenance
{
    // Console, environment and registry are per process, so these tests stay in this one class, in the collection
    // of the other tests that change them (the Exchange's), never beside them.
    [Collection("Server")]
    public class DBMaintenanceTests
    {
        /// <summary>
        /// One random folder serves the whole class. Each test makes its own database with a random
        /// name, so the tests do not clash.
        /// </summary>
        private static readonly string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        /// <summary>
        /// Backups are named with today's yyyyMMdd inserted before the extension, so db.bak becomes
        /// db_yyyyMMdd.bak.
        /// </summary>
        private static readonly string today = DateTime.Now.ToString("yyyyMMdd");

        static DBMaintenanceTests()
        {
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(dir, "registry"));
            Environment.SetEnvironmentVariable("SENTINEL_SQLSERVER_DATA", Path.Combine(dir, "data"));
            Directory.CreateDirectory(Path.Combine(dir, "data"));
        }

        private static string Main(params string[] args)
        {
            // Console.Out is restored in the finally block even when Main throws, so later tests
            // print to the real console again.
            TextWriter old = Console.Out;
            var sw = new StringWriter();
            Console.SetOut(sw);
            try
            {
                typeof(DBBackup).Assembly.GetType("dk.dalvilix.SentinelDBMaintenance.DBMaintenance")
                    .GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { args });
            }
            finally { Console.SetOut(old); }
            return sw.ToString();
        }

        private static object Sql(string db, string sql)
        {
            using (var c = new SqliteConnection("Data Source=" + Path.Combine(dir, "data", db + ".db")))
            using (var cmd = new SqliteCommand(sql, c))
            {
                c.Open();
                // ExecuteScalar returns the first column of the first row. SQLite gives integers
                // back as long, hence the 2L in the checks.
                return cmd.ExecuteScalar();
            }
        }

        private static string NewDatabase()
        {
            // The dot of the random file name is removed, so the name forms a single database
            // name.
            string db = "db" + Path.GetRandomFileName().Replace(".", "");
            Sql(db, "CREATE TABLE patient(id INTEGER PRIMARY KEY, navn TEXT); INSERT INTO patient VALUES (1, 'Anna'), (2, 'Bo');");
            return db;
        }

        [Fact]
        public void BackupWritesDatedFile()
        {
            string db = NewDatabase(), bak = Path.Combine(dir, "bk", db + ".bak");
            Assert.Contains("Performing database backup...", Main("-b", "localhost", db, bak));
            string dated = Path.Combine(dir, "bk", db + "_" + today + ".bak");
            // Copying the dated backup into the data folder as a new database shows that the
            // backup is readable and holds both rows.
            File.Copy(dated, Path.Combine(dir, "data", "copy" + db + ".db"));
            Assert.Equal(2L, Sql("copy" + db, "SELECT COUNT(*) FROM patient"));
        }

        [Fact]
        public void RestoreBringsOldRowBack()
        {
            string db = NewDatabase(), bak = Path.Combine(dir, db + ".bak");
            // The upper-case -B and -R switches are accepted as backup and restore.
            Main("-B", "localhost", db, bak);
            // Changes a row after the backup, so the restore must bring back the old value.
            Sql(db, "UPDATE patient SET navn = 'Carl' WHERE id = 1");
            Assert.Contains("Performing database restore...", Main("-R", "localhost", db, Path.Combine(dir, db + "_" + today + ".bak")));
            Assert.Equal("Anna", Sql(db, "SELECT navn FROM patient WHERE id = 1"));
        }

        /// <summary>
        /// An unknown switch and a missing file path both print the usage text.
        /// </summary>
        [Theory]
        [InlineData("-x", "s", "d", "f")]
        [InlineData("-b", "s", "d")]
        public void OtherArgumentsPrintUsage(params string[] args)
        {
            Assert.Contains("SentinelDBMaintenance -b|-r <Server> <Database> <Filepath>", Main(args));
        }

        [Fact]
        public void FailuresArePrintedAndLogged()
        {
            string log = Path.Combine(dir, "test.log");
            // Logs.setLog(null) in the finally block keeps later tests from writing to this file.
            Logs.setLog(new FileLog(log));
            try
            {
                Assert.Contains("SQL server exception (doBackup): ", Main("-b", "localhost", "ukendt", Path.Combine(dir, "u.bak")));
                Assert.Contains("SQL server exception (doRestore): ", Main("-r", "localhost", "ukendt", Path.Combine(dir, "mangler.bak")));
            }
            finally { Logs.setLog(null); }
            Assert.Contains("[Critical] SQL server exception (doBackup)", File.ReadAllText(log));
            // A failed backup of an unknown database must not create its file in the data folder.
            Assert.False(File.Exists(Path.Combine(dir, "data", "ukendt.db")));
        }

        [Fact]
        public void BareFileNameIsBackedUpInTheWorkingFolderAndAFailureExitsNonZero()
        {
            string db = NewDatabase(), cwd = Directory.CreateDirectory(Path.Combine(dir, "cwd" + db)).FullName;
            Func<string, int> run = a =>
            {
                // Standard output is redirected and read to the end before WaitForExit, so a full
                // pipe cannot stall the child process.
                using (Process p = Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SentinelDBMaintenance.exe") + "\" " + a) { WorkingDirectory = cwd, UseShellExecute = false, RedirectStandardOutput = true }))
                {
                    p.StandardOutput.ReadToEnd();
                    p.WaitForExit();
                    return p.ExitCode;
                }
            };
            // A bare file name is resolved against the working folder, and the dated name lands
            // there.
            Assert.Equal(0, run("-b localhost " + db + " x.bak"));
            Assert.True(File.Exists(Path.Combine(cwd, "x_" + today + ".bak")));
            // A restore from a missing file must end with a non-zero exit code.
            Assert.NotEqual(0, run("-r localhost " + db + " mangler.bak"));
        }
    }
}
