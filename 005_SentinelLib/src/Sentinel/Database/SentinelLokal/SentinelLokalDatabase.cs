/*
 * Keeps the local Sentinel SQL Server database in line with the table definitions loaded from
 * FasteTabeller.xml, and reads and writes its rows as DataRecord XML elements.
 * CheckSentinelDatabase creates the database, tables and missing columns, fills new tables with
 * the rows given in the definitions, gives a fresh database a DB_Id and then reloads the cached
 * event kinds through RefreshSentinelDatabase. The record methods turn DataElements and
 * WhereElements into typed (field, value, operator) tuples and check table and field names against
 * the definitions. They then build parameterised INSERT, UPDATE and SELECT texts numbered @p0
 * upward. Per-practice settings live in one row per Ydernr of S__YdernrOptioner, written through
 * an update-then-insert helper. Table definitions and master data being collected sit in static
 * dictionaries, so every instance in the process shares them.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Xml;
using dk.dalvilix.Script.XmlScript;
using dk.dalvilix.Util;
using dk.welvelio.Log;
using dk.welvelio.Property;
using SentinelLib.Database.SentinelLokal;

namespace Sentinel.Database.SentinelLokal
{
    /// <summary>
    /// The local Sentinel database: the tables of FasteTabeller.xml, records in ComUtil's DataRecord XML, the practice
    /// (ydernr) options, versions and DB_Id (table S__Egenskab). Values always go as parameters; the where and
    /// order-by texts that callers hand over are given SQL. Projects: SentinelLokalDatabase.Projects.cs. Rule sign-ups:
    /// SentinelLokalDatabase.Options.cs. Subscriptions: SentinelLokalDatabase.Abonnement.cs.
    /// </summary>
    public partial class SentinelLokalDatabase : SentinelDatabase
    {
        /// <summary>
        /// Result of the Icd10Problem property; a default instance (hasproblem 0, datetime
        /// DateTime.MinValue) means no problem time is stored.
        /// </summary>
        public class Icd10ProblemInfo
        {
            /// <summary>
            /// 1 when a non-empty Icd10Problem text was found, else 0; datetime is only meaningful
            /// when this is 1.
            /// </summary>
            public int hasproblem;
            public DateTime datetime;
        }

        /// <summary>
        /// Table definitions per definitions path, kept after the first load and shared by all
        /// instances; the key is compared with case, after backslashes are turned into the
        /// platform's separator.
        /// </summary>
        private static readonly ConcurrentDictionary<string, List<TableDefinition>> definitions = new ConcurrentDictionary<string, List<TableDefinition>>();
        /// <summary>
        /// Master data rows collected between StartStamdataInsert and EndStamdataInsert, keyed by
        /// table name without case; because it is static, a start on one instance and rows sent to
        /// another instance meet in the same list.
        /// </summary>
        private static readonly ConcurrentDictionary<string, List<XmlElement>> stamdata = new ConcurrentDictionary<string, List<XmlElement>>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// The only comparison operators Fields accepts, in lower case; the operator is pasted into
        /// the SQL text, so this list bounds what can appear there.
        /// </summary>
        private static readonly string[] operators = { "=", "<", ">", "<=", ">=", "<>", "!=", "like" };
        /// <summary>
        /// path is the folder for a new database's .mdf file (empty means CREATE DATABASE gets no
        /// ON clause and the server picks the place); fasteTabellerXmlPath locates the table
        /// definitions.
        /// </summary>
        private readonly string path, fasteTabellerXmlPath;

        /// <summary>
        /// User and Password fall back to the configured properties and then to the defaults from
        /// Constants; the definitions file defaults to FasteTabeller.xml in the folder of this
        /// assembly.
        /// </summary>
        public SentinelLokalDatabase(string server, string path, string dbName = "Sentinel", string fasteTabellerXmlPath = null, string User = null, string Password = null)
            : base(server, dbName, User ?? Props.GetStr(Constants.databaseUserPropName, Constants.defaultDatabaseUser), Password ?? Props.GetStr(Constants.databasePasswordPropName, Constants.defaultDatabasePassword))
        {
            this.path = path;
            this.fasteTabellerXmlPath = fasteTabellerXmlPath ?? Path.Combine(Path.GetDirectoryName(typeof(SentinelLokalDatabase).Assembly.Location), "FasteTabeller.xml");
        }

        /// <summary>
        /// Loaded on first use and then taken from the static cache; replacing backslashes lets a
        /// Windows-style path work on other platforms and gives one cache key per file.
        /// </summary>
        private List<TableDefinition> Tables
        {
            get { return definitions.GetOrAdd(fasteTabellerXmlPath.Replace('\\', Path.DirectorySeparatorChar), TableDefinition.Load); }
        }

        /// <summary>A table of FasteTabeller.xml or the answer table of a loaded project.</summary>
        private TableDefinition Table(string name)
        {
            // A FasteTabeller.xml table wins over a project's answer table with the same name;
            // names match without case, and null comes back when neither has the name.
            return Tables.FirstOrDefault(t => string.Equals(t.Name, name, StringComparison.OrdinalIgnoreCase))
                ?? Projects.Select(p => p.AnswerTable).FirstOrDefault(t => string.Equals(t.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        #region database, versions, status
        /// <summary>Creates the database if missing (with login user/password) and every table and column of FasteTabeller.xml; sets DB_Id.</summary>
        public bool CheckSentinelDatabase(string user, string password, bool logErrors)
        {
            try
            {
                // Exists only tries to open a connection to the database itself, so any
                // SqlException on opening, not just a missing database, leads to the CREATE
                // attempt.
                if (!Exists(user, password))
                {
                    Logs.doTryLog("Opretter databasen " + databaseName, LogSeverity.Log);
                    // CREATE DATABASE runs on master because the target database cannot be opened
                    // before it exists.
                    using (SqlConnection master = new SqlConnection(ConnectionString("master", user, password)))
                    {
                        master.Open();
                        // With a path, the data file goes to path plus name.mdf, single quotes
                        // doubled for the N'' literal: path C:\Data and name Sentinel give
                        // FILENAME = N'C:\Data\Sentinel.mdf'.
                        string file = string.IsNullOrEmpty(path) ? "" : " ON (NAME = N'" + databaseName + "', FILENAME = N'" + Path.Combine(path, databaseName + ".mdf").Replace("'", "''") + "')";
                        Command(master, "CREATE DATABASE [" + databaseName + "]" + file, new object[0]).ExecuteNonQuery();
                    }
                }
                // The table check uses the user and password passed in, not the ones the instance
                // was built with.
                using (SqlConnection connection = new SqlConnection(ConnectionString(databaseName, user, password)))
                {
                    connection.Open();
                    foreach (TableDefinition table in Tables)
                        CheckTable(connection, table);
                }
                // Only a database without DB_Id gets a new GUID and DB_Version 0.0.0 together, so
                // this method never resets the version of a database that already has an id.
                if (string.IsNullOrEmpty(GetTextProperty("DB_Id")))
                {
                    SetTextProperty("DB_Id", Guid.NewGuid().ToString());
                    SetTextProperty("DB_Version", "0.0.0");
                }
                // Runs after the tables are checked, since it reads S__HaendelsesType.
                RefreshSentinelDatabase();
                return true;
            }
            catch (Exception e)
            {
                // Any failure in creation, table check or properties ends in false; logErrors only
                // decides whether it is logged.
                if (logErrors)
                    Logs.doTryLog("Databasen " + databaseName + " kan ikke tjekkes: " + e.Message, LogSeverity.Error);
                return false;
            }
        }

        private bool Exists(string login, string pwd)
        {
            try
            {
                using (SqlConnection connection = new SqlConnection(ConnectionString(databaseName, login, pwd)))
                    connection.Open();
                return true;
            }
            catch (SqlException)
            {
                return false;
            }
        }

        /// <summary>
        /// Learns the existing column names from a query returning no rows; if that query fails the
        /// table is taken as missing, created with every column and filled with the definition's
        /// rows, otherwise only the absent columns are added. Existing columns are never altered or
        /// dropped here.
        /// </summary>
        private static void CheckTable(SqlConnection connection, TableDefinition table)
        {
            HashSet<string> existing = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            try
            {
                // WHERE 1 = 0 returns the column list with no rows.
                using (SqlDataReader reader = Command(connection, "SELECT * FROM [" + table.Name + "] WHERE 1 = 0", new object[0]).ExecuteReader())
                    for (int i = 0; i < reader.FieldCount; i++)
                        existing.Add(reader.GetName(i));
            }
            catch (SqlException)
            {
                Logs.doTryLog("Opretter tabellen " + table.Name, LogSeverity.Info);
                Command(connection, "CREATE TABLE [" + table.Name + "] (" + string.Join(", ", table.Columns.Select(ColumnSql)) + ")", new object[0]).ExecuteNonQuery();
                // Each row element's children name the columns; their text is converted to the CLR
                // type matching the column's SQL type, so each parameter carries that type.
                foreach (XmlElement row in table.Rows)
                {
                    List<XmlElement> values = row.ChildNodes.OfType<XmlElement>().ToList();
                    // Example: a row with children Kode "A" and Nr "3", Nr being int, gives INSERT
                    // INTO [T] ([Kode], [Nr]) VALUES (@p0, @p1) with "A" and 3.
                    Command(connection, "INSERT INTO [" + table.Name + "] (" + string.Join(", ", values.Select(v => "[" + v.Name + "]")) + ") VALUES (" + string.Join(", ", values.Select((v, i) => "@p" + i)) + ")",
                        values.Select(v => XmlUtil.FromText(v.InnerText, ClrType(table.GetColumn(v.Name).Type))).ToArray()).ExecuteNonQuery();
                }
                // A table just created already has every column, so the column check below is
                // skipped.
                return;
            }
            foreach (TableDefinition.Column column in table.Columns.Where(c => !existing.Contains(c.Name)))
            {
                Logs.doTryLog("Tilfoejer kolonnen " + table.Name + "." + column.Name, LogSeverity.Info);
                Command(connection, "ALTER TABLE [" + table.Name + "] ADD " + ColumnSql(column), new object[0]).ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Type and default are used as written in the definition: a column Slettet of type bit
        /// with default 0 gives [Slettet] bit DEFAULT 0.
        /// </summary>
        private static string ColumnSql(TableDefinition.Column column)
        {
            return "[" + column.Name + "] " + column.Type + (column.Default == null ? "" : " DEFAULT " + column.Default);
        }

        /// <summary>
        /// Only the prefix of the lower-cased type counts: int... gives int, float... double,
        /// bit... bool, datetime... DateTime (datetime2 too), and anything else, such as
        /// nvarchar(50) or decimal(9,2), string.
        /// </summary>
        private static Type ClrType(string sqlType)
        {
            string t = sqlType.ToLowerInvariant();
            return t.StartsWith("int") ? typeof(int) : t.StartsWith("float") ? typeof(double) : t.StartsWith("bit") ? typeof(bool) : t.StartsWith("datetime") ? typeof(DateTime) : typeof(string);
        }

        /// <summary>Reloads what is cached from the database: the kinds of Haendelse and the project definitions.</summary>
        public void RefreshSentinelDatabase()
        {
            // Projects are refreshed first; if reading the event kinds fails, the error is logged
            // and SetTypes is not called.
            RefreshProjects();
            try
            {
                // Only rows with Slettet = 0 are used; keys compare without case, and a repeated
                // HaendelsesKode makes ToDictionary throw into the catch.
                HaendelsesType.SetTypes(Query("SELECT * FROM S__HaendelsesType WHERE Slettet = 0", 0).ToDictionary(r => (string)r["HaendelsesKode"],
                    r => new HaendelsesType { IsVirtual = Bool(r["Virtuel"]), IsUnique = Bool(r["Unik"]), IsPatientUnique = Bool(r["PatientUnik"]), IsYdernrUnique = Bool(r["YdernrUnik"]) }, StringComparer.OrdinalIgnoreCase));
            }
            catch (Exception e)
            {
                Logs.doTryLog("Kan ikke laese S__HaendelsesType: " + e.Message, LogSeverity.Error);
            }
        }

        /// <summary>
        /// Null gives false; other values go through Convert.ToBoolean, so a bool or a non-zero
        /// number gives true.
        /// </summary>
        private static bool Bool(object value)
        {
            return value != null && Convert.ToBoolean(value);
        }

        /// <summary>
        /// Only the main entry of a property, with empty Sub1 and Sub2; null when there is no row
        /// or Tekst is not a string.
        /// </summary>
        private string GetTextProperty(string name)
        {
            return Scalar("SELECT Tekst FROM S__Egenskab WHERE Navn = @p0 AND Sub1 = '' AND Sub2 = ''", name) as string;
        }

        private void SetTextProperty(string name, string value)
        {
            // Update first and insert only when the update reports 0 rows, so through this method
            // each name keeps a single main row.
            if (Execute("UPDATE S__Egenskab SET Tekst = @p1, Opdateret = @p2 WHERE Navn = @p0 AND Sub1 = '' AND Sub2 = ''", name, value, DateTime.Now) == 0)
                Execute("INSERT INTO S__Egenskab (Navn, Sub1, Sub2, Tekst, Opdateret) VALUES (@p0, '', '', @p1, @p2)", name, value, DateTime.Now);
        }

        public string GetDB_Id()
        {
            return GetTextProperty("DB_Id");
        }

        /// <summary>
        /// A missing DB_Version reads as 0.0.0; a stored text not in Version form makes the
        /// constructor throw.
        /// </summary>
        public Version GetDB_Version()
        {
            return new Version(GetTextProperty("DB_Version") ?? "0.0.0");
        }

        public void SetDB_Version(Version version)
        {
            SetTextProperty("DB_Version", version.ToString());
        }

        public void UpdateSentinelVersion(string version)
        {
            SetTextProperty("SentinelVersion", version);
        }

        /// <summary>From S__Egenskab "Icd10Problem" (Tekst = the time from which data must be sent again); none: no problem.</summary>
        public Icd10ProblemInfo Icd10Problem
        {
            get
            {
                string text = GetTextProperty("Icd10Problem");
                // A non-empty text is parsed as a DateTime by XmlUtil.FromText; empty or missing
                // text gives the default instance.
                return string.IsNullOrEmpty(text) ? new Icd10ProblemInfo() : new Icd10ProblemInfo { hasproblem = 1, datetime = (DateTime)XmlUtil.FromText(text, typeof(DateTime)) };
            }
        }

        /// <summary>
        /// Rewrites S__TabelDefinition from scratch with one row per column: Nummer is the column's
        /// 0-based position and Noegle whether it is a key. Columns S_Id, Ydernr with key Ydernr
        /// give (S_Id, false, 0) and (Ydernr, true, 1). An error after the delete returns false
        /// with only the rows inserted up to then.
        /// </summary>
        public bool RebuildTabelDefinition()
        {
            try
            {
                Execute("DELETE FROM S__TabelDefinition");
                foreach (TableDefinition table in Tables)
                    for (int i = 0; i < table.Columns.Count; i++)
                        Execute("INSERT INTO S__TabelDefinition (TabelNavn, KolonneNavn, Type, Noegle, Nummer, Opdateret) VALUES (@p0, @p1, @p2, @p3, @p4, @p5)",
                            table.Name, table.Columns[i].Name, table.Columns[i].Type, table.Keys.Contains(table.Columns[i].Name), i, DateTime.Now);
                return true;
            }
            catch (Exception e)
            {
                Logs.doTryLog("RebuildTabelDefinition: " + e.Message, LogSeverity.Error);
                return false;
            }
        }

        public string GetSqlVersion()
        {
            return Scalar("SELECT @@VERSION") as string;
        }

        /// <summary>Rows of every table; the space from sys.dm_db_partition_stats where the server has it, else 0.</summary>
        public IEnumerable<TableSize> GetTableSizes()
        {
            List<TableSize> sizes = new List<TableSize>();
            foreach (TableDefinition table in Tables)
            {
                // Only the space query below is guarded; a failing COUNT(*) ends the whole method
                // with the exception.
                TableSize size = new TableSize { TableName = table.Name, Rows = Convert.ToInt32(Scalar("SELECT COUNT(*) FROM [" + table.Name + "]")) };
                // used_page_count counts 8 KB pages, so pages * 8 / 1024.0 is MB: 1280 pages give
                // 10.0. A SqlException, for instance without rights on the view, leaves
                // TotalSpaceMB at its default.
                try { size.TotalSpaceMB = Convert.ToDouble(Scalar("SELECT SUM(used_page_count) * 8 / 1024.0 FROM sys.dm_db_partition_stats WHERE object_id = OBJECT_ID(@p0)", table.Name) ?? 0.0); }
                catch (SqlException) { }
                sizes.Add(size);
            }
            return sizes;
        }

        public FasteTabellerContext GetLokalTabellerContext()
        {
            return new FasteTabellerContext(this);
        }

        /// <summary>
        /// Runs caller-given SQL with no parameters and the given timeout in seconds; the result is
        /// ExecuteNonQuery's count, which is also -1 for statements that report no rows, so -1
        /// alone does not mean the logged failure.
        /// </summary>
        public int DoExecuteNonQuery(string sql, int timeout)
        {
            try
            {
                using (SqlConnection connection = Open())
                {
                    SqlCommand command = Command(connection, sql, new object[0]);
                    command.CommandTimeout = timeout;
                    return command.ExecuteNonQuery();
                }
            }
            catch (Exception e)
            {
                Logs.doTryLog("DoExecuteNonQuery fejlede: " + e.Message, LogSeverity.Error);
                return -1;
            }
        }

        /// <summary>BACKUP DATABASE to fileName ({0} = now); allowNetwork false refuses a \\server path; tried up to retries times.</summary>
        public bool doBackup(string fileName, bool allowNetwork, int retries, int timeoutSec, ref string statusText, ref string message)
        {
            // fileName is a format string with the current time as {0}, e.g.
            // Sentinel_{0:yyyyMMdd}.bak; literal braces in a name must be doubled.
            string file = string.Format(fileName, DateTime.Now);
            // Both the \\server and the //server forms count as network paths; a drive letter is
            // not checked.
            if (!allowNetwork && (file.StartsWith("\\\\") || file.StartsWith("//")))
            {
                message = "Backup til netvaerksdrev er ikke tilladt: " + file;
                return false;
            }
            // retries of 0 or less still gives one attempt; each failure overwrites message with
            // its own error.
            for (int i = 0; i < Math.Max(1, retries); i++)
            {
                try
                {
                    // The folder is created on this machine, while the server writes the file, so
                    // this only prepares the folder when both are the same machine or share the
                    // path.
                    string dir = Path.GetDirectoryName(file);
                    if (!string.IsNullOrEmpty(dir))
                        Directory.CreateDirectory(dir);
                    using (SqlConnection connection = Open())
                    {
                        // WITH INIT overwrites backup sets already in the file; database name and
                        // file go as parameters, which BACKUP DATABASE accepts as variables.
                        SqlCommand command = Command(connection, "BACKUP DATABASE @p0 TO DISK = @p1 WITH INIT", new object[] { databaseName, file });
                        command.CommandTimeout = timeoutSec;
                        command.ExecuteNonQuery();
                    }
                    // statusText gets the resolved file name only on success.
                    statusText = file;
                    return true;
                }
                catch (Exception e)
                {
                    message = e.Message;
                    Logs.doTryLog("Backup af databasen til " + file + " fejlede: " + e.Message, LogSeverity.Warn);
                }
            }
            return false;
        }
        #endregion

        #region version-gated steps
        public bool UpdatePatientSidstOpdateret()
        {
            try
            {
                // One SELECT per data table (not S__) with both Ydernr and Cpr, joined by UNION
                // ALL; the insert keeps the newest Opdateret per (Ydernr, Cpr). Practice 100 and
                // patient A with rows at t1 in one table and a later t2 in another give one row
                // with SidstOpdateret t2.
                string union = string.Join(" UNION ALL ", Tables.Where(t => !t.Name.StartsWith("S__") && t.GetColumn("Ydernr") != null && t.GetColumn("Cpr") != null)
                    .Select(t => "SELECT Ydernr, Cpr, Opdateret FROM [" + t.Name + "] WHERE Cpr IS NOT NULL"));
                // Delete and insert are two statements; if the insert fails the table stays empty
                // until the next successful run.
                Execute("DELETE FROM S__PatientSidstOpdateret");
                Execute("INSERT INTO S__PatientSidstOpdateret (Ydernr, Cpr, SidstOpdateret, Opdateret) SELECT Ydernr, Cpr, MAX(Opdateret), @p0 FROM (" + union + ") x GROUP BY Ydernr, Cpr", DateTime.Now);
                return true;
            }
            catch (Exception e)
            {
                Logs.doTryLog("UpdatePatientSidstOpdateret: " + e.Message, LogSeverity.Error);
                return false;
            }
        }

        /// <summary>
        /// Empties Ydelse for all practices; true unless the DELETE throws.
        /// </summary>
        public bool SletAlleYdelser()
        {
            return Try("SletAlleYdelser", () => Execute("DELETE FROM Ydelse"));
        }

        /// <summary>
        /// Sets the mode on every row of S__OverfoerselsMaade, whatever the practice.
        /// </summary>
        public void ChangeActuelTransferModes(int maade)
        {
            Try("ChangeActuelTransferModes", () => Execute("UPDATE S__OverfoerselsMaade SET Maade = @p0, Opdateret = @p1", maade, DateTime.Now));
        }

        /// <summary>Every practice using Sentinel without a transfer mode gets maade.</summary>
        public void CreateActuelTransferModes(int maade)
        {
            // Fra and Opdateret both take now through the reused @p1, and Initialer is empty;
            // practices that already have a row are skipped, so a second call adds nothing.
            Try("CreateActuelTransferModes", () => Execute("INSERT INTO S__OverfoerselsMaade (Ydernr, Initialer, Maade, Fra, Opdateret) SELECT Ydernr, '', @p0, @p1, @p1 FROM S__YdernrOptioner o " +
                "WHERE BenytterSentinel = 1 AND NOT EXISTS (SELECT 1 FROM S__OverfoerselsMaade m WHERE m.Ydernr = o.Ydernr)", maade, DateTime.Now));
        }

        /// <summary>
        /// With no row the returned element has no children; a read error is only logged and also
        /// gives an empty element.
        /// </summary>
        public XmlNode GetActuelTransferMode(string ydernr)
        {
            return ReadRecords("S__OverfoerselsMaade", null, 1, "Ydernr = @p0", null, ydernr);
        }

        public bool EnterTransferMode(string ydernr, string initialer, int maade, DateTime fra, bool overwrite)
        {
            // Without overwrite an existing row blocks the write and gives false, and a read
            // error, being empty, allows it; with overwrite the row is not read at all.
            return (overwrite || !GetActuelTransferMode(ydernr).HasChildNodes) && Try("EnterTransferMode", () => SetYdernrRow("S__OverfoerselsMaade", ydernr, "Initialer", initialer, "Maade", maade, "Fra", fra));
        }

        /// <summary>
        /// Turns any exception from action into a logged error and false, so callers only see
        /// success or failure.
        /// </summary>
        private static bool Try(string what, Action action)
        {
            try
            {
                action();
                return true;
            }
            catch (Exception e)
            {
                Logs.doTryLog(what + " fejlede: " + e.Message, LogSeverity.Error);
                return false;
            }
        }
        #endregion

        #region practice (ydernr) options
        /// <summary>Sets columns (name, value pairs) of the ydernr's row in table, inserting the row if missing.</summary>
        private void SetYdernrRow(string table, string ydernr, params object[] columns)
        {
            // columns alternates names and values; an odd last item is ignored because Length / 2
            // rounds down.
            string[] names = Enumerable.Range(0, columns.Length / 2).Select(i => (string)columns[2 * i]).ToArray();
            // ydernr is @p0, now is @p1 and the values follow from @p2: the pair ("Samtykke",
            // true) gives args [ydernr, now, true].
            object[] args = new object[] { ydernr, DateTime.Now }.Concat(Enumerable.Range(0, names.Length).Select(i => columns[2 * i + 1])).ToArray();
            // The same args serve both texts: UPDATE ... SET Opdateret = @p1, [Samtykke] = @p2
            // WHERE Ydernr = @p0, and when that reports 0 rows, INSERT ... (Ydernr, Opdateret,
            // [Samtykke]) VALUES (@p0, @p1, @p2).
            if (Execute("UPDATE [" + table + "] SET Opdateret = @p1" + string.Concat(names.Select((n, i) => ", [" + n + "] = @p" + (i + 2))) + " WHERE Ydernr = @p0", args) == 0)
                Execute("INSERT INTO [" + table + "] (Ydernr, Opdateret" + string.Concat(names.Select(n => ", [" + n + "]")) + ") VALUES (@p0, @p1" + string.Concat(names.Select((n, i) => ", @p" + (i + 2))) + ")", args);
        }

        /// <summary>
        /// The practice's option row as column name to value, or null when the practice has none.
        /// </summary>
        private Dictionary<string, object> Optioner(string ydernr)
        {
            return Query("SELECT * FROM S__YdernrOptioner WHERE Ydernr = @p0", 1, ydernr).FirstOrDefault();
        }

        public void SetYdernummerIsUsingSentinel(string ydernr, string initialer, bool benytter)
        {
            Try("SetYdernummerIsUsingSentinel", () => SetYdernrRow("S__YdernrOptioner", ydernr, "Initialer", initialer, "BenytterSentinel", benytter));
        }

        /// <summary>A record without ydernr belongs to no practice and is kept; a practice uses Sentinel once it is set so.</summary>
        public bool YdernrIsUsingSentinel(string ydernr)
        {
            // With no option row, Optioner gives null, the null-conditional index gives null and
            // Bool gives false.
            return string.IsNullOrEmpty(ydernr) || Bool(Optioner(ydernr)?["BenytterSentinel"]);
        }

        public void SetYdernrIsUsingReduceretLokalDatabase(string ydernr, string initialer, bool reduceret)
        {
            // Who changed the reduced flag and when are written in the same row update.
            Try("SetYdernrIsUsingReduceretLokalDatabase", () => SetYdernrRow("S__YdernrOptioner", ydernr, "ReduceretData", reduceret, "ReduceretSidstAendret", DateTime.Now, "ReduceretSidstAendretAf", initialer));
        }

        public bool YdernrIsUsingReduceretLokalDatabase(string ydernr)
        {
            // Unlike YdernrIsUsingSentinel, an empty ydernr gives false here.
            return !string.IsNullOrEmpty(ydernr) && Bool(Optioner(ydernr)?["ReduceretData"]);
        }

        public bool GetYdernrIsUsingReduceretLokalDatabase(string ydernr, out bool? reduceret, out DateTime? sidstAendret, out string af)
        {
            Dictionary<string, object> o = Optioner(ydernr);
            // Each out value is null when the row or its column value is null; the return only
            // tells whether the practice has a row.
            reduceret = (bool?)Nullable(o, "ReduceretData", typeof(bool));
            sidstAendret = (DateTime?)Nullable(o, "ReduceretSidstAendret", typeof(DateTime));
            af = o?["ReduceretSidstAendretAf"] as string;
            return o != null;
        }

        /// <summary>
        /// A null row or value gives null, otherwise Convert.ChangeType to the wanted type, which
        /// the caller casts to its nullable form: a stored true with typeof(bool) gives
        /// (bool?)true.
        /// </summary>
        private static object Nullable(Dictionary<string, object> row, string column, Type type)
        {
            object value = row?[column];
            return value == null ? null : Convert.ChangeType(value, type);
        }

        /// <summary>
        /// initialer is not stored by this call.
        /// </summary>
        public void SetAdviserOmPraksisOptioner(string ydernr, string initialer, bool adviser)
        {
            Try("SetAdviserOmPraksisOptioner", () => SetYdernrRow("S__YdernrOptioner", ydernr, "AdviserOmPraksisOptioner", adviser));
        }

        public bool GemSamtykkeInfoILokalDatabase(string ydernr, string initialer, bool samtykke)
        {
            return Try("GemSamtykkeInfoILokalDatabase", () => SetYdernrRow("S__YdernrOptioner", ydernr, "Samtykke", samtykke, "SamtykkeSidstAendret", DateTime.Now, "SamtykkeSidstAendretAf", initialer));
        }

        public bool PraksisSamtykke(string ydernr)
        {
            // No row or a null Samtykke counts as no consent.
            return Bool(Optioner(ydernr)?["Samtykke"]);
        }

        public bool GetYdernrLokalDatabaseSidstSlettet(string ydernr, out DateTime? sidstSlettet, out string af, out bool? udfoert, out bool? iGang, out bool? fejl, out double? progress)
        {
            Dictionary<string, object> o = Optioner(ydernr);
            sidstSlettet = (DateTime?)Nullable(o, "SidstSlettet", typeof(DateTime));
            af = o?["SletAf"] as string;
            udfoert = (bool?)Nullable(o, "SletUdfoert", typeof(bool));
            iGang = (bool?)Nullable(o, "SletIGang", typeof(bool));
            fejl = (bool?)Nullable(o, "SletFejl", typeof(bool));
            progress = (double?)Nullable(o, "SletProgress", typeof(double));
            // True only when a row exists and SidstSlettet is set; the other out values are filled
            // either way.
            return o != null && sidstSlettet.HasValue;
        }

        public void SetYdernrLokalDatabaseSidstSlettet(string ydernr, string af, bool udfoert, bool fejl, bool iGang, double progress, DateTime? sidstSlettet)
        {
            // All six deletion-state columns are written together; a null sidstSlettet is passed
            // on unchanged.
            Try("SetYdernrLokalDatabaseSidstSlettet", () => SetYdernrRow("S__YdernrOptioner", ydernr, "SletAf", af, "SletUdfoert", udfoert, "SletFejl", fejl, "SletIGang", iGang, "SletProgress", progress, "SidstSlettet", sidstSlettet));
        }

        /// <summary>The practice's tables, which a deletion empties: the data tables (not S__) that have a Ydernr column,
        /// the projects' answer tables and S__ProjektPatientTrigget.</summary>
        public IEnumerable<TableDefinition> GetYdernummerRelatedTableDefs()
        {
            // Project answer tables are added without the Ydernr check used for FasteTabeller.xml
            // tables; the list is built at call time from the projects loaded then.
            return Tables.Where(t => (!t.Name.StartsWith("S__") || t.Name == "S__ProjektPatientTrigget") && t.GetColumn("Ydernr") != null).Concat(Projects.Select(p => p.AnswerTable)).ToList();
        }

        /// <summary>Deletes the practice's rows of the table updated from 'from' up to 'to'.</summary>
        public bool DeleteTableForYdernrAndInterval(string ydernr, TableDefinition table, DateTime from, DateTime to)
        {
            // The interval is half-open: a row with Opdateret equal to from is deleted, one equal
            // to to is kept, so intervals placed end to end touch each row once.
            return Try("DeleteTableForYdernrAndInterval", () => Execute("DELETE FROM [" + table.Name + "] WHERE Ydernr = @p0 AND Opdateret >= @p1 AND Opdateret < @p2", ydernr, from, to));
        }
        #endregion

        #region records
        public List<string> GetPrimaryKeyColumnNames(string table)
        {
            // Key names as written in the definition; an unknown table gives an empty list.
            return Table(table)?.Keys ?? new List<string>();
        }

        /// <summary>The table name and the field names of the record written as FasteTabeller.xml writes them.</summary>
        public void FixCaseOfFieldnames(XmlElement record)
        {
            // Unknown tables are left untouched; for known ones, every Data or Where FieldName
            // matching a column is rewritten to the definition's spelling, e.g. "ydernr " becomes
            // "Ydernr", and unmatched names stay as they are.
            TableDefinition table = Table(ComUtil.TableName(record));
            if (table == null)
                return;
            record.SetValue("TableName", table.Name);
            foreach (XmlElement name in record.SelectNodes("DataElements/DataElement/FieldName|WhereElements/WhereElement/FieldName"))
            {
                TableDefinition.Column column = table.GetColumn(name.InnerText.Trim());
                if (column != null)
                    name.InnerText = column.Name;
            }
        }

        /// <summary>(field, value, operator) of the DataElements or WhereElements; the value typed by its element (no element: null).</summary>
        private static List<Tuple<string, object, string>> Fields(XmlElement record, string path)
        {
            return record.SelectNodes(path).Cast<XmlElement>().Select(e =>
            {
                // The first child whose name ends in Value gives the type: IntValue long,
                // DoubleValue double, BoolValue bool, DateTimeValue DateTime, any other (such as
                // StringValue) string.
                XmlNode value = e.ChildNodes.Cast<XmlNode>().FirstOrDefault(n => n.Name.EndsWith("Value"));
                object typed = value == null ? null : XmlUtil.FromText(value.InnerText, value.Name == "IntValue" ? typeof(long) : value.Name == "DoubleValue" ? typeof(double)
                    : value.Name == "BoolValue" ? typeof(bool) : value.Name == "DateTimeValue" ? typeof(DateTime) : typeof(string));
                // A missing Operator means "="; spaces and case are dropped, so " LIKE " is
                // accepted as like, and other operators throw ArgumentException, which the public
                // callers catch and log.
                string op = XmlUtil.Value(e, "Operator", "=").Trim().ToLowerInvariant();
                if (!operators.Contains(op))
                    throw new ArgumentException("Ukendt operator " + op);
                return Tuple.Create(XmlUtil.Value(e, "FieldName", "").Trim(), typed, op);
            }).ToList();
        }

        /// <summary>
        /// Throws for an unknown table or for the first field without a column, before any SQL is
        /// built, so only known names reach the bracketed SQL text.
        /// </summary>
        private TableDefinition CheckedTable(XmlElement record, IEnumerable<string> fields)
        {
            string name = ComUtil.TableName(record);
            TableDefinition table = Table(name) ?? throw new ArgumentException("Ukendt tabel " + name);
            string unknown = fields.FirstOrDefault(f => table.GetColumn(f) == null);
            if (unknown != null)
                throw new ArgumentException("Ukendt felt " + name + "." + unknown);
            return table;
        }

        /// <summary>" WHERE ..." of the record's WhereElements, their values appended to args; "" when there are none.</summary>
        private static string WhereSql(List<Tuple<string, object, string>> where, List<object> args)
        {
            // No conditions gives an empty string, so an UPDATE or soft delete built with it
            // changes every row of the table.
            if (where.Count == 0)
                return "";
            return " WHERE " + string.Join(" AND ", where.Select(w =>
            {
                // A null value needs no parameter: "=" becomes IS NULL and every other operator IS
                // NOT NULL.
                if (w.Item2 == null)
                    return "[" + w.Item1 + "] IS " + (w.Item3 == "=" ? "" : "NOT ") + "NULL";
                // Numbering continues after what args already holds: with two SET values, a
                // condition Ydernr = "100" becomes [Ydernr] = @p2.
                args.Add(w.Item2);
                return "[" + w.Item1 + "] " + w.Item3 + " @p" + (args.Count - 1);
            }));
        }

        /// <summary>Inserts the record (S_Id is given by the database; DB_Id and Opdateret set when missing); the new S_Id, &lt; 0 on error.</summary>
        public int InsertDataRecord(XmlElement record)
        {
            try
            {
                // A given S_Id is dropped because the database assigns it.
                List<Tuple<string, object, string>> fields = Fields(record, "DataElements/DataElement").Where(f => !f.Item1.Equals("S_Id", StringComparison.OrdinalIgnoreCase)).ToList();
                TableDefinition table = CheckedTable(record, fields.Select(f => f.Item1));
                // DB_Id defaults to this database's id and Opdateret to now, each only when the
                // record lacks the field.
                if (!fields.Any(f => f.Item1.Equals("DB_Id", StringComparison.OrdinalIgnoreCase)))
                    fields.Add(Tuple.Create("DB_Id", (object)GetDB_Id(), "="));
                if (!fields.Any(f => f.Item1.Equals("Opdateret", StringComparison.OrdinalIgnoreCase)))
                    fields.Add(Tuple.Create("Opdateret", (object)DateTime.Now, "="));
                // SCOPE_IDENTITY gives the identity value made by this insert, which
                // Convert.ToInt32 turns into the new S_Id.
                string sql = "INSERT INTO [" + table.Name + "] (" + string.Join(", ", fields.Select(f => "[" + f.Item1 + "]")) + ") VALUES (" + string.Join(", ", fields.Select((f, i) => "@p" + i)) + "); SELECT SCOPE_IDENTITY()";
                return Convert.ToInt32(Scalar(sql, fields.Select(f => f.Item2).ToArray()));
            }
            catch (Exception e)
            {
                Logs.doTryLog("Kan ikke indsaette record i " + ComUtil.TableName(record) + ": " + e.Message, LogSeverity.Error);
                return -1;
            }
        }

        public int UpdateDataRecord(XmlElement record)
        {
            return UpdateDataRecord(record, false);
        }

        /// <summary>Sets the DataElements on the rows matching the WhereElements (none: the table's keys taken from the
        /// DataElements); undelete also sets Slettet = 0. The rows changed, -1 on error.</summary>
        public int UpdateDataRecord(XmlElement record, bool undelete)
        {
            try
            {
                // Without WhereElements the key values are moved from DataElements into
                // WhereElements on a copy, leaving the caller's record unchanged; a missing key
                // throws and gives -1.
                if (!ComUtil.HasWhereElements(record))
                {
                    record = XmlUtil.Copy(record);
                    foreach (string key in GetPrimaryKeyColumnNames(ComUtil.TableName(record)))
                        if (ComUtil.MoveDataElementToWhereElements(record, key) == null)
                            throw new ArgumentException("noeglen " + key + " mangler");
                }
                // S_Id is never set; it can still be matched when it is in WhereElements.
                // Opdateret is only set when the record carries it.
                List<Tuple<string, object, string>> fields = Fields(record, "DataElements/DataElement").Where(f => !f.Item1.Equals("S_Id", StringComparison.OrdinalIgnoreCase)).ToList();
                List<Tuple<string, object, string>> where = Fields(record, "WhereElements/WhereElement");
                TableDefinition table = CheckedTable(record, fields.Concat(where).Select(f => f.Item1));
                // Undelete adds Slettet = false as one more SET.
                if (undelete)
                    fields.Add(Tuple.Create("Slettet", (object)false, "="));
                // Nothing to set: 0 without touching the database.
                if (fields.Count == 0)
                    return 0;
                // SET values take @p0 upward and WhereSql appends the where values after them: SET
                // [Navn] = @p0 WHERE [Ydernr] = @p1.
                List<object> args = fields.Select(f => f.Item2).ToList();
                string sql = "UPDATE [" + table.Name + "] SET " + string.Join(", ", fields.Select((f, i) => "[" + f.Item1 + "] = @p" + i)) + WhereSql(where, args);
                return Execute(sql, args.ToArray());
            }
            catch (Exception e)
            {
                Logs.doTryLog("Kan ikke opdatere record i " + ComUtil.TableName(record) + ": " + e.Message, LogSeverity.Error);
                return -1;
            }
        }

        /// <summary>Upsert by the table's keys: an existing row is updated (its S_Id returned), else the record is inserted.
        /// S_Id is unique only within one database: a record with a DB_Id matches by S_Id only a row of that DB_Id.</summary>
        public int TryInsertOrUpdateDataRecord(XmlElement record)
        {
            try
            {
                // The lookup works on a copy whose keys become WhereElements, while an insert uses
                // the untouched record.
                XmlElement copy = XmlUtil.Copy(record);
                List<string> keys = GetPrimaryKeyColumnNames(ComUtil.TableName(copy));
                // All stops at the first key missing from DataElements; keyed is then false and no
                // lookup is made.
                bool keyed = keys.All(key => ComUtil.MoveDataElementToWhereElements(copy, key) != null);
                // The result of moving DB_Id is not checked, so a record without DB_Id is looked
                // up by S_Id alone.
                if (keys.Contains("S_Id"))
                    ComUtil.MoveDataElementToWhereElements(copy, "DB_Id");
                // The S_Id of the first matching row, 0 when none or not keyed: a match with S_Id
                // 42 leads to an update and 42 as result.
                int s_id = keyed ? XmlUtil.Value(ReadDataRecords(copy), "DataRecord[1]/DataElements/DataElement/IntValue[../FieldName='S_Id']", 0) : 0;
                // The update runs on the copy, whose WhereElements hold the keys; an update error
                // gives -1 instead of the S_Id.
                if (s_id > 0)
                    return UpdateDataRecord(copy) < 0 ? -1 : s_id;
                return InsertDataRecord(record);
            }
            catch (Exception e)
            {
                Logs.doTryLog("TryInsertOrUpdateDataRecord: " + e.Message, LogSeverity.Error);
                return -1;
            }
        }

        /// <summary>Soft delete (or undelete) of the rows matching the WhereElements; the rows changed, -1 on error.</summary>
        public int ChangeSoftDeleteOnDataRecords(XmlElement record, bool delete)
        {
            try
            {
                List<Tuple<string, object, string>> where = Fields(record, "WhereElements/WhereElement");
                TableDefinition table = CheckedTable(record, where.Select(w => w.Item1));
                // Slettet and Opdateret take @p0 and @p1, so where values start at @p2; with no
                // WhereElements every row of the table changes.
                List<object> args = new List<object> { delete, DateTime.Now };
                return Execute("UPDATE [" + table.Name + "] SET Slettet = @p0, Opdateret = @p1" + WhereSql(where, args), args.ToArray());
            }
            catch (Exception e)
            {
                Logs.doTryLog("Kan ikke aendre slettet i " + ComUtil.TableName(record) + ": " + e.Message, LogSeverity.Error);
                return -1;
            }
        }

        /// <summary>&lt;DataRecords&gt; holding one DataRecord (ComUtil's format) per row; empty on error.</summary>
        private XmlElement ReadRecords(string table, string alias, int maxCount, string where, string orderBy, params object[] args)
        {
            XmlDocument doc = new XmlDocument();
            XmlElement result = (XmlElement)doc.AppendChild(doc.CreateElement("DataRecords"));
            try
            {
                TableDefinition definition = Table(table) ?? throw new ArgumentException("Ukendt tabel " + table);
                // The alias follows the table name so where and orderBy can use it, e.g. alias y
                // with where y.Ydernr = @p0; where and orderBy go into the text as given and args
                // fill their @p names.
                string sql = "SELECT * FROM [" + definition.Name + "]" + (string.IsNullOrEmpty(alias) ? "" : " " + alias)
                    + (string.IsNullOrEmpty(where) ? "" : " WHERE " + where) + (string.IsNullOrEmpty(orderBy) ? "" : " ORDER BY " + orderBy);
                foreach (Dictionary<string, object> row in Query(sql, maxCount, args))
                {
                    XmlDocument record = new XmlDocument();
                    // Long values that fit in int are narrowed before the record is built, e.g.
                    // 42L becomes 42; larger ones stay long.
                    ComUtil.addRecord(record, definition.Name, row.Keys.ToArray(), row.Values.Select(v => v is long l && l <= int.MaxValue && l >= int.MinValue ? (int)l : v).ToArray());
                    result.AppendChild(doc.ImportNode(record.DocumentElement, true));
                }
            }
            catch (Exception e)
            {
                // The error is logged and the DataRecords element is returned with whatever rows
                // were appended before it.
                Logs.doTryLog("Kan ikke laese fra " + table + ": " + e.Message, LogSeverity.Error);
            }
            return result;
        }

        public XmlElement ReadDataRecords(string table, string alias, int maxCount, string where, string orderBy)
        {
            return ReadRecords(table, alias, maxCount, where, orderBy);
        }

        public XmlElement ReadDataRecords(string table, int maxCount, string where, string orderBy)
        {
            return ReadRecords(table, null, maxCount, where, orderBy);
        }

        /// <summary>query is the where part.</summary>
        public XmlElement ReadDataRecords(string table, string query)
        {
            return ReadRecords(table, null, -1, query, null);
        }

        /// <summary>The rows of the record's table matching its WhereElements.</summary>
        public XmlElement ReadDataRecords(XmlElement recordWithWhere)
        {
            List<object> args = new List<object>();
            string where = WhereSql(Fields(recordWithWhere, "WhereElements/WhereElement"), args);
            // WhereSql's " WHERE " prefix is cut off because ReadRecords adds its own; no
            // conditions means all rows.
            return ReadRecords(ComUtil.TableName(recordWithWhere), null, -1, where.Length == 0 ? null : where.Substring(" WHERE ".Length), null, args.ToArray());
        }

        public List<XmlNode> readData2DataRecordList(XmlElement readData)
        {
            // Only the direct DataRecord children of readData.
            return readData.SelectNodes("DataRecord").Cast<XmlNode>().ToList();
        }

        /// <summary>An empty DataRecord of the table: one DataElement without value (NULL) per column the record's
        /// user fills (S_Id only with withS_Id); DB_Id, Opdateret and Slettet are left to the insert.</summary>
        public XmlElement CreateDataRecord(string table, bool withS_Id)
        {
            TableDefinition definition = Table(table) ?? throw new ArgumentException("Ukendt tabel " + table);
            // Names are compared with case: columns S_Id, DB_Id, Ydernr, Navn, Opdateret, Slettet
            // give Ydernr and Navn, and S_Id as well with withS_Id.
            string[] names = definition.Columns.Select(c => c.Name).Where(n => (withS_Id || n != "S_Id") && n != "DB_Id" && n != "Opdateret" && n != "Slettet").ToArray();
            XmlDocument doc = new XmlDocument();
            ComUtil.addRecord(doc, definition.Name, names, new object[names.Length]);
            return doc.DocumentElement;
        }

        public void InsertOrUpdatePatientSidstOpdateret(string ydernr, string cpr, DateTime opdateret)
        {
            // Without cpr nothing is written.
            if (string.IsNullOrEmpty(cpr))
                return;
            Try("InsertOrUpdatePatientSidstOpdateret", () =>
            {
                // @p2 fills both SidstOpdateret and Opdateret, so both get the given time rather
                // than now; the insert runs only when the update reports 0 rows.
                if (Execute("UPDATE S__PatientSidstOpdateret SET SidstOpdateret = @p2, Opdateret = @p2 WHERE Ydernr = @p0 AND Cpr = @p1", ydernr, cpr, opdateret) == 0)
                    Execute("INSERT INTO S__PatientSidstOpdateret (Ydernr, Cpr, SidstOpdateret, Opdateret) VALUES (@p0, @p1, @p2, @p2)", ydernr, cpr, opdateret);
            });
        }

        /// <summary>A practice on reduced local data stores only in the tables marked Reduced="true" in FasteTabeller.xml.</summary>
        public bool IsAllowedToSaveRecordLocal(bool reduceret, string ydernr, IDictionary context)
        {
            DataRecord record = context["Record"] as DataRecord;
            // Not reduced always allows; otherwise the context's "Record" entry must be a
            // DataRecord whose node is an element of a known table marked Reduced, anything else
            // gives false.
            return !reduceret || (record?.Node is XmlElement node && (Table(ComUtil.TableName(node))?.Reduced ?? false));
        }

        // Master data: the rows sent between start and end replace the table's rows (kept across the pooled instances).
        public void StartStamdataInsert(string table)
        {
            // Replaces any list started earlier for the table, dropping the rows collected in it.
            stamdata[table] = new List<XmlElement>();
        }

        public void InsertStamdata(XmlElement record)
        {
            // The lock guards List.Add when rows for one table arrive on several threads; rows for
            // a table with no started list are only logged.
            if (stamdata.TryGetValue(ComUtil.TableName(record), out List<XmlElement> rows))
                lock (rows)
                    rows.Add(XmlUtil.Copy(record));
            else
                Logs.doTryLog("Stamdata til " + ComUtil.TableName(record) + " uden startstamdata ignoreret", LogSeverity.Warn);
        }

        public void EndStamdataInsert(string table)
        {
            // Removing the list first makes rows that arrive after this point count as having no
            // start.
            if (!stamdata.TryRemove(table, out List<XmlElement> rows))
            {
                Logs.doTryLog("slutstamdata for " + table + " uden startstamdata", LogSeverity.Warn);
                return;
            }
            string name = Table(table)?.Name;
            // The table is emptied only when it is known and the DELETE succeeds; otherwise the
            // collected rows are dropped.
            if (name == null || !Try("Stamdata " + table, () => Execute("DELETE FROM [" + name + "]")))
                return;
            // Each row's names are fixed to the definition's case and inserted one at a time; a
            // failing row is counted while the rest go on, and nothing is rolled back.
            int errors = rows.Count(r => { FixCaseOfFieldnames(r); return InsertDataRecord(r) < 0; });
            Logs.doTryLog(string.Format("Stamdata {0}: {1} raekker indsat, {2} fejl", name, rows.Count - errors, errors), errors == 0 ? LogSeverity.Info : LogSeverity.Error);
            // Reloading right away puts new event kinds into use without a restart.
            if (name == "S__HaendelsesType")
                RefreshSentinelDatabase();
        }
        #endregion
    }
}
