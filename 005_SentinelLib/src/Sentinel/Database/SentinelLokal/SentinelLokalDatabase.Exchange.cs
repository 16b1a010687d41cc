using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using dk.dalvilix.Util;
using dk.welvelio.Log;

namespace Sentinel.Database.SentinelLokal
{
    /// <summary>Called by ExportData with each batch of exported records; answers true when the batch could not be handled.</summary>
    public delegate bool ExportDataHandler(XmlElement records, ref bool terminated);

    /// <summary>The members the Exchange (003) calls: the database's availability, its text properties and the sync with the central server.</summary>
    public partial class SentinelLokalDatabase
    {
        /// <summary>True when the database is set up (it has its DB_Id); throws when it can't be reached.</summary>
        public bool AvailableDatabase()
        {
            return !string.IsNullOrEmpty(GetDB_Id());
        }

        /// <summary>Reads the text property (name, sub1, sub2) into value; value is kept when there is none. True when found.</summary>
        public bool GetTextProperty(string name, string sub1, string sub2, ref string value)
        {
            object text = Scalar("SELECT Tekst FROM S__Egenskab WHERE Navn = @p0 AND Sub1 = @p1 AND Sub2 = @p2", name, sub1 ?? "", sub2 ?? "");
            if (!(text is string))
                return false;
            value = (string)text;
            return true;
        }

        public void SetTextProperty(string name, string sub1, string sub2, string value)
        {
            if (Execute("UPDATE S__Egenskab SET Tekst = @p3, Opdateret = @p4 WHERE Navn = @p0 AND Sub1 = @p1 AND Sub2 = @p2", name, sub1 ?? "", sub2 ?? "", value, DateTime.Now) == 0)
                Execute("INSERT INTO S__Egenskab (Navn, Sub1, Sub2, Tekst, Opdateret) VALUES (@p0, @p1, @p2, @p3, @p4)", name, sub1 ?? "", sub2 ?? "", value, DateTime.Now);
        }

        /// <summary>The texts of the properties named name whose sub1 and sub2 match (null matches any).</summary>
        public List<string> GetTextProperties(string name, string sub1, string sub2)
        {
            return Query("SELECT Tekst FROM S__Egenskab WHERE Navn = @p0 AND (@p1 IS NULL OR Sub1 = @p1) AND (@p2 IS NULL OR Sub2 = @p2) ORDER BY Sub1, Sub2", 0, name, sub1, sub2)
                .Select(row => row["Tekst"] as string).ToList();
        }

        /// <summary>Deletes the properties named name whose sub1 and sub2 match (null matches any).</summary>
        public void DeleteTextProperties(string name, string sub1, string sub2)
        {
            Execute("DELETE FROM S__Egenskab WHERE Navn = @p0 AND (@p1 IS NULL OR Sub1 = @p1) AND (@p2 IS NULL OR Sub2 = @p2)", name, sub1, sub2);
        }

        /// <summary>Inserts or updates each record; true when all went in.</summary>
        public bool ImportDataToLocalServer(List<XmlElement> records)
        {
            return records.Select(TryInsertOrUpdateDataRecord).ToList().All(res => res >= 0);
        }

        public bool UpdateProjectUserPrivileges(List<XmlElement> records)
        {
            return records.Select(TryInsertOrUpdateDataRecord).ToList().All(res => res >= 0);
        }

        public void UpdateProjectUserPrivileges(XmlElement record)
        {
            AddProjectUserPrivilege(record);
        }

        /// <summary>The projects of a "projects" package: DataRecords of S__Projekt whose Definition holds the
        /// SentinelProject XML (the .project format of SentinelLokalDatabase.Projects.cs). True when all were stored.</summary>
        public bool UpdateSentinelProjects(List<XmlElement> projects, bool fromFile)
        {
            bool ok = true;
            foreach (XmlElement record in projects)
            {
                try
                {
                    XmlDocument definition = new XmlDocument();
                    definition.LoadXml(ComUtil.FieldValue(record, "Definition", ""));
                    ok &= SaveProject(definition.DocumentElement);
                }
                catch (Exception e)
                {
                    Logs.doTryLog("Projektet " + ComUtil.FieldValue(record, "ProjektNavn", "") + " fra centralserveren kan ikke laeses: " + e.Message, LogSeverity.Error);
                    ok = false;
                }
            }
            return ok;
        }

        /// <summary>A project that nobody may sign up for any more (no S__ProjektBrugerRettighed row left that is not
        /// deleted: the central server withdrew it) is marked deleted; saving its definition again undeletes it.</summary>
        public void MarkOldProjectsAsDeleted()
        {
            Try("MarkOldProjectsAsDeleted", () =>
            {
                int marked = Execute("UPDATE S__Projekt SET Slettet = 1, Opdateret = @p0 WHERE Slettet = 0 AND NOT EXISTS " +
                    "(SELECT 1 FROM S__ProjektBrugerRettighed r WHERE r.ProjektNavn = S__Projekt.ProjektNavn AND r.Slettet = 0)", DateTime.Now);
                if (marked > 0)
                {
                    Logs.doTryLog(marked + " projekter uden rettigheder er markeret som slettet", LogSeverity.Info);
                    RefreshProjects();
                }
            });
        }

        private const int exportBatchSize = 100;
        private HashSet<string> synkGodkendteYdernumre;

        /// <summary>
        /// The rules that approve (godkender) records for the central server: a practice's records go up while it uses
        /// Sentinel (S__YdernrOptioner.BenytterSentinel), records without a Ydernr always. Reads the approved practices
        /// for the window's ExportData and logs the records of the window that are held back. False when they can't be read.
        /// </summary>
        public bool SynkUpdateGodkendelseOfRecordsAccordingToRules(DateTime from, DateTime to)
        {
            try
            {
                synkGodkendteYdernumre = new HashSet<string>(Query("SELECT Ydernr FROM S__YdernrOptioner WHERE BenytterSentinel = 1", 0).Select(r => (string)r["Ydernr"]));
                string dbId = GetDB_Id();
                foreach (string table in ExportTables())
                {
                    int heldBack = Query("SELECT Ydernr FROM [" + table + "] WHERE DB_Id = @p0 AND Opdateret >= @p1 AND Opdateret < @p2", 0, dbId, from, to)
                        .Count(r => !Godkendt(r["Ydernr"] as string));
                    if (heldBack > 0)
                        Logs.doTryLog(string.Format("{0} records i {1} sendes ikke til centralserveren: praksis benytter ikke Sentinel", heldBack, table), LogSeverity.Info);
                }
                return true;
            }
            catch (Exception e)
            {
                Logs.doTryLog("SynkUpdateGodkendelseOfRecordsAccordingToRules fejlede: " + e.Message, LogSeverity.Error);
                synkGodkendteYdernumre = null;
                return false;
            }
        }

        private bool Godkendt(string ydernr)
        {
            return string.IsNullOrEmpty(ydernr) || synkGodkendteYdernumre.Contains(ydernr);
        }

        /// <summary>The data tables of FasteTabeller.xml with a Ydernr (not S__) and the projects' answer tables.</summary>
        private List<string> ExportTables()
        {
            return GetYdernummerRelatedTableDefs().Where(t => !t.Name.StartsWith("S__")).Select(t => t.Name).Distinct(StringComparer.OrdinalIgnoreCase).ToList();
        }

        /// <summary>
        /// Hands the approved records (SynkUpdateGodkendelseOfRecordsAccordingToRules) that this database made (its DB_Id),
        /// updated (Opdateret) from 'from' up to 'to', deleted ones too, to handler as &lt;DataRecords&gt; of at most 100
        /// DataRecords (ComUtil's format, S_Id and DB_Id included), table by table. Stops with false when the handler
        /// answers true (error) or sets terminated, or doTerminate says so; true when all went.
        /// </summary>
        public bool ExportData(ExportDataHandler handler, DateTime from, DateTime to, Func<bool> doTerminate)
        {
            try
            {
                if (synkGodkendteYdernumre == null && !SynkUpdateGodkendelseOfRecordsAccordingToRules(from, to))
                    return false;
                string dbId = GetDB_Id();
                int sent = 0;
                foreach (string table in ExportTables())
                {
                    List<Dictionary<string, object>> rows = Query("SELECT * FROM [" + table + "] WHERE DB_Id = @p0 AND Opdateret >= @p1 AND Opdateret < @p2 ORDER BY S_Id", 0, dbId, from, to)
                        .Where(r => Godkendt(r["Ydernr"] as string)).ToList();
                    for (int i = 0; i < rows.Count; i += exportBatchSize)
                    {
                        if (doTerminate())
                            return false;
                        XmlDocument doc = new XmlDocument();
                        XmlElement records = (XmlElement)doc.AppendChild(doc.CreateElement("DataRecords"));
                        foreach (Dictionary<string, object> row in rows.Skip(i).Take(exportBatchSize))
                        {
                            XmlDocument record = new XmlDocument();
                            ComUtil.addRecord(record, table, row.Keys.ToArray(), row.Values.Select(v => v is long l && l <= int.MaxValue && l >= int.MinValue ? (int)l : v).ToArray());
                            records.AppendChild(doc.ImportNode(record.DocumentElement, true));
                        }
                        bool terminated = false;
                        if (handler(records, ref terminated) || terminated)
                            return false;
                        sent += records.ChildNodes.Count;
                    }
                }
                if (sent > 0)
                    Logs.doTryLog(string.Format("{0} records fra {1} - {2} er sendt til centralserveren", sent, XmlUtil.ToText(from), XmlUtil.ToText(to)), LogSeverity.Info);
                return true;
            }
            catch (Exception e)
            {
                Logs.doTryLog("ExportData fejlede: " + e.Message, LogSeverity.Error);
                return false;
            }
            finally
            {
                synkGodkendteYdernumre = null;
            }
        }

        /// <summary>
        /// Installs a practice's restore data from the central server: the folder's *.xml files in the restore data format
        /// written at the top of stubs/CentralServer/CentralServer.cs (DataRecords documents in ComUtil's format). Each record
        /// of the ydernr is inserted or updated by the table's keys (TryInsertOrUpdateDataRecord); fields the local table
        /// does not have (the central server's Modtaget) are left out. The records installed; -1 when some could not be
        /// saved (another ydernr, an unknown table or a failed insert, logged); -2 when the folder can't be read.
        /// </summary>
        public int InstallReceivedData(string ydernr, string folder)
        {
            List<XmlElement> records = new List<XmlElement>();
            try
            {
                foreach (string file in Directory.GetFiles(folder, "*.xml").OrderBy(f => f, StringComparer.Ordinal))
                {
                    XmlDocument doc = new XmlDocument();
                    doc.Load(file);
                    records.AddRange(doc.DocumentElement.Name == "DataRecord" ? new List<XmlElement> { doc.DocumentElement } : doc.DocumentElement.Elements("DataRecord"));
                }
            }
            catch (Exception e)
            {
                Logs.doTryLog("Gendannede data i " + folder + " kan ikke laeses: " + e.Message, LogSeverity.Error);
                return -2;
            }
            string normalized = ComUtil.NormalizeYdernr(ydernr);
            int installed = 0, failed = 0;
            foreach (XmlElement record in records)
            {
                TableDefinition table = Table(ComUtil.TableName(record));
                if (table == null || ComUtil.NormalizeYdernr(ComUtil.FieldValue(record, "Ydernr", normalized)) != normalized)
                {
                    Logs.doTryLog("Gendannet record i " + ComUtil.TableName(record) + " gemmes ikke: ukendt tabel eller andet ydernr", LogSeverity.Warning);
                    failed++;
                    continue;
                }
                XmlElement copy = XmlUtil.Copy(record);
                foreach (XmlElement field in copy.SelectNodes("DataElements/DataElement").Cast<XmlElement>().ToList())
                    if (table.GetColumn(XmlUtil.Value(field, "FieldName", "").Trim()) == null)
                        field.ParentNode.RemoveChild(field);
                if (TryInsertOrUpdateDataRecord(copy) < 0)
                    failed++;
                else
                    installed++;
            }
            Logs.doTryLog(string.Format("Gendannede data for {0}: {1} records indlaest, {2} ikke gemt", ydernr, installed, failed), failed > 0 ? LogSeverity.Warning : LogSeverity.Info);
            return failed > 0 ? -1 : installed;
        }
    }
}
