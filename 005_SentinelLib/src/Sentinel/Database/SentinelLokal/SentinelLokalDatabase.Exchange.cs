using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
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

        public bool UpdateSentinelProjects(List<XmlElement> projects, bool fromFile)
        {
            projects.ForEach(project => UpdateSentinelProject(project, fromFile));
            return false; // projects are not defined yet (UpdateSentinelProject keeps none)
        }

        public void MarkOldProjectsAsDeleted()
        {
            // projects are not defined yet, so there is none to mark
        }

        public bool SynkUpdateGodkendelseOfRecordsAccordingToRules(DateTime from, DateTime to)
        {
            Logs.doTryLog("Synkroniseringsregler er endnu ikke understoettet", LogSeverity.Warn);
            return false; // not yet: the sync rules come with the central sync (issue 12)
        }

        public bool ExportData(ExportDataHandler handler, DateTime from, DateTime to, Func<bool> doTerminate)
        {
            Logs.doTryLog("Eksport af data er endnu ikke understoettet", LogSeverity.Warn);
            return false; // not yet: the export comes with the central sync (issue 12)
        }

        public int InstallReceivedData(string ydernr, string folder)
        {
            Logs.doTryLog("Indlaesning af gendannede data er endnu ikke understoettet", LogSeverity.Warn);
            return -2; // not yet: restore of data is issue 13
        }
    }
}
