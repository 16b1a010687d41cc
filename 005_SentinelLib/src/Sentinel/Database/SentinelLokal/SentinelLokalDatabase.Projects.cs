using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Xml;
using dk.dalvilix.Script.XmlScript;
using dk.dalvilix.Util;
using dk.welvelio.Log;

namespace Sentinel.Database.SentinelLokal
{
    /// <summary>
    /// Projects: questions a signed-up user is asked about a patient when a record triggers them.
    ///
    /// A project definition (a *.project file in the server's folder, or a SentinelProject element from the central
    /// server through the Exchange):
    ///   &lt;SentinelProject&gt;
    ///     &lt;ProjectDefinition&gt;
    ///       &lt;ProjectName&gt;Influenzavaccination&lt;/ProjectName&gt;   required; the project's key
    ///       &lt;Version&gt;1&lt;/Version&gt;
    ///       &lt;Description&gt;...&lt;/Description&gt;                    for the client (not read here)
    ///       &lt;YdernrRelateret&gt;false&lt;/YdernrRelateret&gt;          true: the practice signs up as a whole (sign-up stored
    ///                                                        with Initialer ""); listed only when getprojects allows
    ///                                                        ydernr-related projects (tilladydernrrelateret)
    ///       &lt;Reduceret&gt;false&lt;/Reduceret&gt;                      true: also for practices on reduced local data
    ///       &lt;Trigger&gt;
    ///         &lt;Event&gt;Insert&lt;/Event&gt;       Insert, RecordUpdated, SoftDelete, RecordNotInserted, ChangedLogin,
    ///                                    ChangedSignUp or ProjectCompleted (the server's trigger names; Insert = none)
    ///         &lt;Table&gt;Haendelse&lt;/Table&gt;    the record's table (ChangedLogin: Login, ChangedSignUp: ProjektBrugerTilmeldt,
    ///                                    ProjectCompleted: the answer table); missing: any
    ///         &lt;Code&gt;konsultation&lt;/Code&gt;  the HaendelsesKode (ChangedLogin: the logindid); missing: any
    ///         &lt;Condition Field="Initialer" Value="AB"/&gt;   any number: the record's field has this value (text as
    ///                                                     XmlUtil writes it, case ignored)
    ///         &lt;Script&gt;...&lt;/Script&gt;        run when the project is triggered (format: XmlScriptRunner)
    ///       &lt;/Trigger&gt;
    ///       &lt;AnswerTable Name="InfluenzaSvar"&gt;         the answers, one row per triggered project; columns as in
    ///         &lt;Column Name="Vaccineret" Type="bit"/&gt;   FasteTabeller.xml, and always the standard ones and Ydernr,
    ///         &lt;Script&gt;...&lt;/Script&gt;                  Initialer, Cpr, Besvaret (int; &gt; 0 answered), TriggerTabel,
    ///       &lt;/AnswerTable&gt;                              TriggerS_Id. The script runs when an answer is stored.
    ///     &lt;/ProjectDefinition&gt;
    ///   &lt;/SentinelProject&gt;
    /// Who may sign up: the project's row in S__ProjektBrugerRettighed (no Ydernr: every practice; a Ydernr: that
    /// practice; also Initialer: that user). The server adds a row without Ydernr for a project read from a file.
    ///
    /// Tables: S__Projekt (the definitions), S__ProjektTilmelding (sign-ups; sign-off sets Slettet),
    /// the answer tables, and S__ProjektPatientTrigget (one row per answer row: the triggered projects of each patient,
    /// what the waiting lists and counts read; rebuilt from the answer tables by RebuildProjektPatientTrigget).
    /// A triggered project, as the lists and TriggedProject give it:
    ///   &lt;Project&gt;&lt;ProjektNavn/&gt;&lt;DB_Id/&gt;&lt;S_Id/&gt;&lt;Ydernr/&gt;&lt;Initialer/&gt;&lt;Cpr/&gt;&lt;Besvaret/&gt;&lt;DataRecord&gt;the answer row&lt;/DataRecord&gt;&lt;/Project&gt;
    /// (DB_Id and S_Id name the answer row; no DataRecord with reducedInfo). An answer is an update of the answer row
    /// (TableName the answer table, WhereElements S_Id and DB_Id, Besvaret 1 when answered).
    /// The definitions are cached per instance; RefreshSentinelDatabase reloads them.
    /// </summary>
    public partial class SentinelLokalDatabase
    {
        private class Project
        {
            public string Name, Version, Event, Table, Code;
            public bool Deleted, YdernrRelateret, Reduceret;
            public List<Tuple<string, string>> Conditions;
            public XmlElement Definition, TriggerScript, AnswerScript;
            public TableDefinition AnswerTable;
        }

        private List<Project> projects;

        private List<Project> Projects
        {
            get { return projects ?? (projects = LoadProjects()); }
        }

        private void RefreshProjects()
        {
            projects = LoadProjects();
        }

        private List<Project> LoadProjects()
        {
            List<Project> loaded = new List<Project>();
            List<Dictionary<string, object>> rows;
            try
            {
                rows = Query("SELECT ProjektNavn, Definition, Slettet FROM S__Projekt", 0);
            }
            catch (Exception e)
            {
                Logs.doTryLog("Kan ikke laese S__Projekt: " + e.Message, LogSeverity.Error);
                return loaded;
            }
            foreach (Dictionary<string, object> row in rows)
            {
                try
                {
                    XmlDocument doc = new XmlDocument();
                    doc.LoadXml((string)row["Definition"]);
                    Project project = ReadProject(doc.DocumentElement);
                    project.Deleted = Bool(row["Slettet"]);
                    loaded.Add(project);
                }
                catch (Exception e)
                {
                    Logs.doTryLog("Projektet " + row["ProjektNavn"] + " kan ikke laeses: " + e.Message, LogSeverity.Error);
                }
            }
            return loaded;
        }

        private static Project ReadProject(XmlElement definition)
        {
            XmlElement d = definition["ProjectDefinition"] ?? throw new ArgumentException("ProjectDefinition mangler");
            Project project = new Project
            {
                Definition = definition,
                Name = XmlUtil.Value(d, "ProjectName", "").Trim(),
                Version = XmlUtil.Value(d, "Version", "").Trim(),
                YdernrRelateret = XmlUtil.Value(d, "YdernrRelateret", false),
                Reduceret = XmlUtil.Value(d, "Reduceret", false),
                Event = XmlUtil.Value(d, "Trigger/Event", "").Trim(),
                Table = XmlUtil.Value(d, "Trigger/Table", "").Trim(),
                Code = XmlUtil.Value(d, "Trigger/Code", "").Trim(),
                Conditions = d.SelectNodes("Trigger/Condition").Cast<XmlElement>().Select(c => Tuple.Create(c.GetAttribute("Field"), c.GetAttribute("Value"))).ToList(),
                TriggerScript = d.SelectSingleNode("Trigger/Script") as XmlElement,
                AnswerScript = d.SelectSingleNode("AnswerTable/Script") as XmlElement
            };
            if (project.Name.Length == 0)
                throw new ArgumentException("ProjectName mangler");
            XmlElement answer = d["AnswerTable"] ?? throw new ArgumentException("AnswerTable mangler");
            project.AnswerTable = TableDefinition.Read(answer);
            if (project.AnswerTable.Name.Length == 0)
                throw new ArgumentException("AnswerTable uden Name");
            foreach (string column in new[] { "Ydernr", "Initialer", "Cpr" })
                project.AnswerTable.Columns.Add(new TableDefinition.Column { Name = column, Type = "nvarchar(20)" });
            project.AnswerTable.Columns.Add(new TableDefinition.Column { Name = "Besvaret", Type = "int", Default = "0" });
            project.AnswerTable.Columns.Add(new TableDefinition.Column { Name = "TriggerTabel", Type = "nvarchar(100)" });
            project.AnswerTable.Columns.Add(new TableDefinition.Column { Name = "TriggerS_Id", Type = "int" });
            return project;
        }

        private Project FindProject(string name)
        {
            return Projects.FirstOrDefault(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        #region definitions
        /// <summary>Stores the definition (replacing a stored one of the same name) and creates its answer table. Both
        /// callers read the definition from a file or the central server (fromFile true); it is stored as given.</summary>
        public void UpdateSentinelProject(XmlElement project, bool fromFile)
        {
            SaveProject(project);
        }

        private bool SaveProject(XmlElement definition)
        {
            string name = XmlUtil.Value(definition, "ProjectDefinition/ProjectName", "");
            try
            {
                Project project = ReadProject(definition);
                if (Tables.Any(t => string.Equals(t.Name, project.AnswerTable.Name, StringComparison.OrdinalIgnoreCase)))
                    throw new ArgumentException("svartabellen " + project.AnswerTable.Name + " er en fast tabel");
                CreateAnswerTable(project);
                if (Execute("UPDATE S__Projekt SET Version = @p1, Definition = @p2, Slettet = 0, Opdateret = @p3 WHERE ProjektNavn = @p0", project.Name, project.Version, definition.OuterXml, DateTime.Now) == 0)
                    Execute("INSERT INTO S__Projekt (ProjektNavn, Version, Definition, DB_Id, Opdateret) VALUES (@p0, @p1, @p2, @p3, @p4)", project.Name, project.Version, definition.OuterXml, GetDB_Id(), DateTime.Now);
                Logs.doTryLog("Projektet " + project.Name + " version " + project.Version + " er gemt", LogSeverity.Info);
                RefreshProjects();
                return true;
            }
            catch (Exception e)
            {
                Logs.doTryLog("Projektet " + name + " kan ikke gemmes: " + e.Message, LogSeverity.Error);
                return false;
            }
        }

        private void CreateAnswerTable(Project project)
        {
            using (SqlConnection connection = Open())
                CheckTable(connection, project.AnswerTable);
        }

        public void AddProjectUserPrivilege(XmlElement record)
        {
            TryInsertOrUpdateDataRecord(record);
        }

        /// <summary>&lt;SentinelProjects&gt; holding the definitions the user may sign up for, each with &lt;Tilmeldt&gt;.</summary>
        public XmlNode GetSentinelProjectDefinitions(string ydernr, string initialer, bool tilladYdernrRelateret, bool reduceret)
        {
            XmlDocument doc = new XmlDocument();
            XmlElement result = (XmlElement)doc.AppendChild(doc.CreateElement("SentinelProjects"));
            try
            {
                foreach (Project project in Projects.Where(p => !p.Deleted && (tilladYdernrRelateret || !p.YdernrRelateret) && (!reduceret || p.Reduceret) && MaySignUp(p, ydernr, initialer)))
                {
                    XmlElement definition = (XmlElement)result.AppendChild(doc.ImportNode(project.Definition, true));
                    definition.SetValue("Tilmeldt", IsSignedUpForProject(ydernr, initialer, project.Name));
                }
            }
            catch (Exception e)
            {
                Logs.doTryLog("Kan ikke laese projekterne: " + e.Message, LogSeverity.Error);
            }
            return result;
        }

        private bool MaySignUp(Project project, string ydernr, string initialer)
        {
            return Convert.ToInt32(Scalar("SELECT COUNT(*) FROM S__ProjektBrugerRettighed WHERE ProjektNavn = @p0 AND Slettet = 0 " +
                "AND (Ydernr IS NULL OR Ydernr = '' OR Ydernr = @p1) AND (Initialer IS NULL OR Initialer = '' OR Initialer = @p2)", project.Name, ydernr, initialer)) > 0;
        }

        /// <summary>Stores every project's definition again (its answer table gets the columns it lacks).</summary>
        public bool ReSaveAllProjects()
        {
            try
            {
                return Projects.Where(p => !p.Deleted).ToList().Aggregate(true, (ok, p) => SaveProject(p.Definition) && ok);
            }
            catch (Exception e)
            {
                Logs.doTryLog("ReSaveAllProjects: " + e.Message, LogSeverity.Error);
                return false;
            }
        }
        #endregion

        #region sign-up
        public bool SignUpUserForProject(string ydernr, string initialer, string project, string version, Context context)
        {
            Project p = FindProject(project);
            if (p == null || p.Deleted || !MaySignUp(p, ydernr, initialer))
            {
                Logs.doTryLog("Tilmelding af " + ydernr + " " + initialer + " til projektet " + project + " afvist: ukendt projekt eller ingen rettighed", LogSeverity.Warn);
                return false;
            }
            string initialerKey = p.YdernrRelateret ? "" : initialer;
            return Try("SignUpUserForProject", () =>
            {
                if (Execute("UPDATE S__ProjektTilmelding SET Slettet = 0, Version = @p3, Opdateret = @p4 WHERE ProjektNavn = @p0 AND Ydernr = @p1 AND Initialer = @p2", p.Name, ydernr, initialerKey, version, DateTime.Now) == 0)
                    Execute("INSERT INTO S__ProjektTilmelding (ProjektNavn, Ydernr, Initialer, Version, DB_Id, Opdateret) VALUES (@p0, @p1, @p2, @p3, @p4, @p5)", p.Name, ydernr, initialerKey, version, GetDB_Id(), DateTime.Now);
            });
        }

        /// <summary>False when the user was not signed up.</summary>
        public bool SignOffUserForProject(string ydernr, string initialer, string project, Context context)
        {
            Project p = FindProject(project);
            string initialerKey = p != null && p.YdernrRelateret ? "" : initialer;
            try
            {
                return Execute("UPDATE S__ProjektTilmelding SET Slettet = 1, Opdateret = @p3 WHERE ProjektNavn = @p0 AND Ydernr = @p1 AND Initialer = @p2 AND Slettet = 0", project, ydernr, initialerKey, DateTime.Now) > 0;
            }
            catch (Exception e)
            {
                Logs.doTryLog("SignOffUserForProject: " + e.Message, LogSeverity.Error);
                return false;
            }
        }

        /// <summary>The user, or the practice as a whole (Initialer ""), is signed up.</summary>
        public bool IsSignedUpForProject(string ydernr, string initialer, string project)
        {
            return Convert.ToInt32(Scalar("SELECT COUNT(*) FROM S__ProjektTilmelding WHERE ProjektNavn = @p0 AND Ydernr = @p1 AND (Initialer = @p2 OR Initialer = '') AND Slettet = 0", project, ydernr, initialer ?? "")) > 0;
        }
        #endregion

        #region triggers and answers
        /// <summary>
        /// Each project the user is signed up for whose trigger matches (event, table, code, conditions on the
        /// context's Record) gets an answer row for the patient, unless one is already waiting; its trigger script runs.
        /// &lt;Projects&gt; holding a &lt;Project&gt; per project triggered.
        /// </summary>
        public XmlNode TrigSentinelProject(string trigger, bool reduceret, string ydernr, string initialer, string egenLaegeYdernr, string egenLaegeInitialer, string cpr, string table, int s_id, bool virt, string kode, IDictionary context)
        {
            XmlDocument doc = new XmlDocument();
            XmlElement result = (XmlElement)doc.AppendChild(doc.CreateElement("Projects"));
            DataRecord record = context?["Record"] as DataRecord;
            foreach (Project p in Projects.Where(p => !p.Deleted && (!reduceret || p.Reduceret) && Matches(p, trigger ?? "Insert", table, kode, record)).ToList())
            {
                try
                {
                    if (string.IsNullOrEmpty(ydernr) || !IsSignedUpForProject(ydernr, initialer, p.Name))
                        continue;
                    if (Convert.ToInt32(Scalar("SELECT COUNT(*) FROM S__ProjektPatientTrigget WHERE ProjektNavn = @p0 AND Ydernr = @p1 AND Initialer = @p2 AND Cpr = @p3 AND Besvaret = 0 AND Slettet = 0", p.Name, ydernr, initialer ?? "", cpr ?? "")) > 0)
                        continue;
                    string dbId = GetDB_Id();
                    DateTime now = DateTime.Now;
                    int answerId = Convert.ToInt32(Scalar("INSERT INTO [" + p.AnswerTable.Name + "] (Ydernr, Initialer, Cpr, Besvaret, TriggerTabel, TriggerS_Id, DB_Id, Opdateret) VALUES (@p0, @p1, @p2, 0, @p3, @p4, @p5, @p6); SELECT SCOPE_IDENTITY()",
                        ydernr, initialer ?? "", cpr ?? "", table, s_id, dbId, now));
                    Execute("INSERT INTO S__ProjektPatientTrigget (ProjektNavn, Svar_DB_Id, Svar_S_Id, Ydernr, Initialer, Cpr, Besvaret, DB_Id, Opdateret) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, 0, @p1, @p6)",
                        p.Name, dbId, answerId, ydernr, initialer ?? "", cpr ?? "", now);
                    Logs.doTryLog("Projektet " + p.Name + " er trigget for " + ydernr + " " + initialer, LogSeverity.Info);
                    XmlScriptRunner.Run(p.TriggerScript, context);
                    result.AppendChild(ProjectItem(doc, p, dbId, answerId, false));
                }
                catch (Exception e)
                {
                    Logs.doTryLog("Projektet " + p.Name + " kan ikke trigges: " + e.Message, LogSeverity.Error);
                }
            }
            return result;
        }

        private static bool Matches(Project p, string trigger, string table, string kode, DataRecord record)
        {
            return string.Equals(p.Event, trigger, StringComparison.OrdinalIgnoreCase)
                && (p.Table.Length == 0 || string.Equals(p.Table, table, StringComparison.OrdinalIgnoreCase))
                && (p.Code.Length == 0 || string.Equals(p.Code, (kode ?? "").Trim(), StringComparison.OrdinalIgnoreCase))
                && p.Conditions.All(c => record != null && string.Equals(XmlUtil.ToText(record[c.Item1]).Trim(), c.Item2, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>&lt;Project&gt; of the answer row; null when there is no such row.</summary>
        private XmlElement ProjectItem(XmlDocument doc, Project p, string dbId, int answerId, bool reducedInfo)
        {
            Dictionary<string, object> row = Query("SELECT * FROM [" + p.AnswerTable.Name + "] WHERE DB_Id = @p0 AND S_Id = @p1", 1, dbId, answerId).FirstOrDefault();
            if (row == null)
                return null;
            XmlElement item = doc.CreateElement("Project");
            item.SetValue("ProjektNavn", p.Name);
            item.SetValue("DB_Id", dbId);
            item.SetValue("S_Id", answerId);
            foreach (string field in new[] { "Ydernr", "Initialer", "Cpr", "Besvaret" })
                item.SetValue(field, row[field] is long l ? (int)l : row[field]);
            if (!reducedInfo)
            {
                XmlDocument record = new XmlDocument();
                ComUtil.addRecord(record, p.AnswerTable.Name, row.Keys.ToArray(), row.Values.Select(v => v is long l && l <= int.MaxValue && l >= int.MinValue ? (int)l : v).ToArray());
                item.AppendChild(doc.ImportNode(record.DocumentElement, true));
            }
            return item;
        }

        /// <summary>The &lt;Project&gt; of the answer row with the definition (&lt;SentinelProject&gt;) added; an empty &lt;Project&gt; when unknown.</summary>
        public XmlNode GetTriggetSentinelProject(string projektNavn, string db_id, int s_id)
        {
            XmlDocument doc = new XmlDocument();
            try
            {
                Project p = FindProject(projektNavn);
                XmlElement item = p == null ? null : ProjectItem(doc, p, db_id, s_id, false);
                if (item != null)
                {
                    item.AppendChild(doc.ImportNode(p.Definition, true));
                    return doc.AppendChild(item);
                }
            }
            catch (Exception e)
            {
                Logs.doTryLog("Kan ikke laese det triggede projekt " + projektNavn + ": " + e.Message, LogSeverity.Error);
            }
            return doc.AppendChild(doc.CreateElement("Project"));
        }

        /// <summary>
        /// The triggered projects of the practice (initialer "": every user) and patient (cpr "" or null: every patient),
        /// of projects the user is signed up for (inklIkkeTilmeldte: also others), the project deleted or not as asked,
        /// restricted further by besvaretSql.
        /// </summary>
        private XmlNode TriggedProjects(string ydernr, string initialer, string cpr, bool inklIkkeTilmeldte, string besvaretSql, bool deletedProjects, out int count, bool reducedInfo)
        {
            XmlDocument doc = new XmlDocument();
            XmlElement result = (XmlElement)doc.AppendChild(doc.CreateElement("Projects"));
            count = 0;
            try
            {
                string sql = "SELECT ProjektNavn, Svar_DB_Id, Svar_S_Id FROM S__ProjektPatientTrigget t WHERE Slettet = 0 AND Ydernr = @p0 AND (@p1 = '' OR Initialer = @p1) AND (@p2 = '' OR Cpr = @p2)"
                    + (besvaretSql.Length == 0 ? "" : " AND " + besvaretSql)
                    + (inklIkkeTilmeldte ? "" : " AND EXISTS (SELECT 1 FROM S__ProjektTilmelding s WHERE s.ProjektNavn = t.ProjektNavn AND s.Ydernr = t.Ydernr AND (s.Initialer = t.Initialer OR s.Initialer = '') AND s.Slettet = 0)")
                    + " ORDER BY Opdateret";
                foreach (Dictionary<string, object> row in Query(sql, 0, ydernr ?? "", initialer ?? "", cpr ?? ""))
                {
                    Project p = FindProject((string)row["ProjektNavn"]);
                    if (p == null || p.Deleted != deletedProjects)
                        continue;
                    XmlElement item = ProjectItem(doc, p, (string)row["Svar_DB_Id"], Convert.ToInt32(row["Svar_S_Id"]), reducedInfo);
                    if (item != null)
                    {
                        result.AppendChild(item);
                        count++;
                    }
                }
            }
            catch (Exception e)
            {
                Logs.doTryLog("Kan ikke laese de triggede projekter: " + e.Message, LogSeverity.Error);
            }
            return result;
        }

        /// <summary>The projects waiting for an answer (inklLukkede: the answered ones too).</summary>
        public XmlNode GetWaitingTriggetProjects(string ydernr, string initialer, string cpr, bool inklIkkeTilmeldte, bool inklLukkede, out int count, bool reducedInfo)
        {
            return TriggedProjects(ydernr, initialer, cpr, inklIkkeTilmeldte, inklLukkede ? "" : "Besvaret = 0", false, out count, reducedInfo);
        }

        /// <summary>The answered projects, whose answers may be changed.</summary>
        public XmlNode GetSentinelProjectsForUpdate(string ydernr, string initialer, string cpr, bool inklIkkeTilmeldte, bool inklLukkede, out int count, bool reducedInfo)
        {
            return TriggedProjects(ydernr, initialer, cpr, inklIkkeTilmeldte, "Besvaret > 0", false, out count, reducedInfo);
        }

        /// <summary>The triggered projects of deleted projects, which can no longer be answered (inklLukkede: the answered ones too).</summary>
        public XmlNode GetSentinelProjectsDisabled(string ydernr, string initialer, string cpr, bool inklIkkeTilmeldte, bool inklLukkede, out int count, bool reducedInfo)
        {
            return TriggedProjects(ydernr, initialer, cpr, inklIkkeTilmeldte, inklLukkede ? "" : "Besvaret = 0", true, out count, reducedInfo);
        }

        public int CountWaitingProjects(string ydernr, string initialer, string cpr, bool inklIkkeTilmeldte, bool inklLukkede)
        {
            int count;
            GetWaitingTriggetProjects(ydernr, initialer, cpr, inklIkkeTilmeldte, inklLukkede, out count, true);
            return count;
        }

        public bool IsProjectTable(string table)
        {
            return Projects.Any(p => string.Equals(p.AnswerTable.Name, table, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>Sets the record's DataElements on the answer rows its WhereElements name (none: nothing is stored),
        /// brings their Besvaret into S__ProjektPatientTrigget and runs the project's answer script.</summary>
        public void UpdateProjectAnswer(XmlElement record, IDictionary context)
        {
            string tableName = ComUtil.TableName(record);
            try
            {
                Project p = Projects.First(x => string.Equals(x.AnswerTable.Name, tableName, StringComparison.OrdinalIgnoreCase));
                List<Tuple<string, object, string>> fields = Fields(record, "DataElements/DataElement").Where(f => !f.Item1.Equals("S_Id", StringComparison.OrdinalIgnoreCase) && !f.Item1.Equals("DB_Id", StringComparison.OrdinalIgnoreCase)).ToList();
                List<Tuple<string, object, string>> where = Fields(record, "WhereElements/WhereElement");
                string unknown = fields.Concat(where).Select(f => f.Item1).FirstOrDefault(f => p.AnswerTable.GetColumn(f) == null);
                if (unknown != null)
                    throw new ArgumentException("ukendt felt " + unknown);
                if (where.Count == 0)
                    throw new ArgumentException("svaret angiver ikke hvilken raekke (WhereElements)");
                List<object> args = fields.Select(f => f.Item2).ToList();
                Execute("UPDATE [" + p.AnswerTable.Name + "] SET " + string.Join(", ", fields.Select((f, i) => "[" + f.Item1 + "] = @p" + i)) + WhereSql(where, args), args.ToArray());
                List<object> readArgs = new List<object>();
                foreach (Dictionary<string, object> row in Query("SELECT DB_Id, S_Id, Besvaret FROM [" + p.AnswerTable.Name + "]" + WhereSql(where, readArgs), 0, readArgs.ToArray()))
                    Execute("UPDATE S__ProjektPatientTrigget SET Besvaret = @p3, Opdateret = @p4 WHERE ProjektNavn = @p0 AND Svar_DB_Id = @p1 AND Svar_S_Id = @p2", p.Name, row["DB_Id"], row["S_Id"], row["Besvaret"] ?? 0, DateTime.Now);
                XmlScriptRunner.Run(p.AnswerScript, context);
            }
            catch (Exception e)
            {
                Logs.doTryLog("Svaret i " + tableName + " kan ikke gemmes: " + e.Message, LogSeverity.Error);
            }
        }

        /// <summary>S__ProjektPatientTrigget made again from the answer tables.</summary>
        public bool RebuildProjektPatientTrigget()
        {
            return Try("RebuildProjektPatientTrigget", () =>
            {
                Execute("DELETE FROM S__ProjektPatientTrigget");
                foreach (Project p in Projects)
                {
                    CreateAnswerTable(p);
                    Execute("INSERT INTO S__ProjektPatientTrigget (ProjektNavn, Svar_DB_Id, Svar_S_Id, Ydernr, Initialer, Cpr, Besvaret, DB_Id, Opdateret) " +
                        "SELECT @p0, DB_Id, S_Id, Ydernr, Initialer, Cpr, Besvaret, @p1, @p2 FROM [" + p.AnswerTable.Name + "] WHERE Slettet = 0", p.Name, GetDB_Id(), DateTime.Now);
                }
            });
        }

        /// <summary>The answered state (Besvaret) in S__ProjektPatientTrigget brought in line with every project's answer table.</summary>
        public bool UpdateAllSynkProjects()
        {
            return Try("UpdateAllSynkProjects", () =>
            {
                foreach (Project p in Projects)
                    Execute("UPDATE S__ProjektPatientTrigget SET Besvaret = (SELECT a.Besvaret FROM [" + p.AnswerTable.Name + "] a WHERE a.DB_Id = S__ProjektPatientTrigget.Svar_DB_Id AND a.S_Id = S__ProjektPatientTrigget.Svar_S_Id) " +
                        "WHERE ProjektNavn = @p0 AND EXISTS (SELECT 1 FROM [" + p.AnswerTable.Name + "] a WHERE a.DB_Id = S__ProjektPatientTrigget.Svar_DB_Id AND a.S_Id = S__ProjektPatientTrigget.Svar_S_Id)", p.Name);
            });
        }
        #endregion
    }
}
