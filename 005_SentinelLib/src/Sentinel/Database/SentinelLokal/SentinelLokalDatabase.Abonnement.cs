using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using dk.welvelio.Log;

namespace Sentinel.Database.SentinelLokal
{
    /// <summary>
    /// Subscriptions and course criteria for export to the journal system (the server's AbonnementService).
    /// A subscription is a row of S__Abonnement (Ydernr, HaendelsesKode): the practice subscribes to the patients whose
    /// course a Haendelse of that code marks. The export folder is S__Egenskab "PRINOMEXFolder".
    /// </summary>
    public partial class SentinelLokalDatabase
    {
        private const string PRINOMEXFolderName = "PRINOMEXFolder";

        /// <summary>Sets the export folder, when none is set, to the folder PRINOMEX beside FasteTabeller.xml (the program's folder).
        /// Subscriptions are the practices' own rows of S__Abonnement: none is inserted here.</summary>
        public bool InitForloebsKriteriePRINOMEXFolder()
        {
            return Try("InitForloebsKriteriePRINOMEXFolder", () =>
            {
                if (string.IsNullOrEmpty(GetPRINOMEXFolder()))
                    SetTextProperty(PRINOMEXFolderName, Path.Combine(Path.GetDirectoryName(fasteTabellerXmlPath.Replace('\\', Path.DirectorySeparatorChar)), "PRINOMEX"));
            });
        }

        public string GetPRINOMEXFolder()
        {
            return GetTextProperty(PRINOMEXFolderName);
        }

        /// <summary>The patient's Haendelse rows at ydernr (not deleted, oldest first) when a subscription of ydernr covers the
        /// patient: one of them has a subscribed HaendelsesKode. Otherwise (or on error) none.</summary>
        public List<XmlNode> GetAbonnementHaendelser(string ydernr, string cpr)
        {
            try
            {
                object covering = Scalar("SELECT COUNT(*) FROM S__Abonnement a INNER JOIN Haendelse h ON h.Ydernr = a.Ydernr AND h.HaendelsesKode = a.HaendelsesKode"
                    + " WHERE a.Ydernr = @p0 AND h.Cpr = @p1 AND a.Slettet = 0 AND h.Slettet = 0", ydernr, cpr);
                if (Convert.ToInt32(covering) == 0)
                    return new List<XmlNode>();
                return readData2DataRecordList(ReadRecords("Haendelse", null, -1, "Ydernr = @p0 AND Cpr = @p1 AND Slettet = 0", "Opdateret, S_Id", ydernr, cpr));
            }
            catch (Exception e)
            {
                Logs.doTryLog("Kan ikke laese abonnement for " + ydernr + ": " + e.Message, LogSeverity.Error);
                return new List<XmlNode>();
            }
        }
    }
}
