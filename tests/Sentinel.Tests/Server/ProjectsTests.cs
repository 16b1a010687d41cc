/*
 * Integration tests for the server's projects, run against a ProjectServer fixture that puts three
 * project definitions into the program folder before the server starts. Each test registers fresh
 * clients and posts XML commands built by the string helpers: login, setproject/subproject,
 * Haendelse inserts and InfluenzaSvar updates. It then reads replies by element name through
 * client.Next. All tests share one server instance, so each test works on its own ydernr, which
 * keeps sign-ups, triggered projects and answer rows from leaking between tests.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace Sentinel.Tests.Server
{
    /// <summary>A server started with the sample project and two test projects in its program folder.</summary>
    public class ProjectServer : LocalServer
    {
        /// <summary>
        /// Five ".." steps lead from the test binaries' base directory up to the examples folder.
        /// Path.GetFullPath resolves them to an absolute path, so the path depends on the build
        /// output layout.
        /// </summary>
        public static readonly string Sample = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../examples/Projects/Influenzavaccination.project"));

        /// <summary>
        /// The order matters: stop, write all three definitions, then start. The first test expects
        /// every file to be read at start, leaving three .read files and no .project file.
        /// </summary>
        public ProjectServer()
        {
            // Stop's result is asserted, so the fixture fails at once if the server cannot be
            // stopped.
            Assert.True(Stop());
            // File.Copy without the overwrite flag throws if a file of that name is already in the
            // program folder.
            File.Copy(Sample, Path.Combine(ProgramDir, "Influenzavaccination.project"));
            // ydernr-related, a condition on the record, a script that inserts a record
            File.WriteAllText(Path.Combine(ProgramDir, "Rygestop.project"), @"<SentinelProject><ProjectDefinition>
                <ProjectName>Rygestop</ProjectName><Version>2</Version><YdernrRelateret>true</YdernrRelateret>
                <Trigger><Event>Insert</Event><Table>Haendelse</Table><Code>ryger</Code><Condition Field='EgenLaegeInitialer' Value='JA'/>
                  <Script><SqlInsert Table='Haendelse'><Field Name='Ydernr' Record='Ydernr'/><Field Name='Cpr' Record='Cpr'/><Field Name='HaendelsesKode'>rygestopTilbudt</Field></SqlInsert></Script>
                </Trigger>
                <AnswerTable Name='RygestopSvar'><Column Name='Stoppet' Type='bit'/></AnswerTable></ProjectDefinition></SentinelProject>");
            // Velkomst has no YdernrRelateret flag, code or condition. Its trigger fires on a
            // ChangedLogin event of the Login table, and its answer table declares no columns.
            File.WriteAllText(Path.Combine(ProgramDir, "Velkomst.project"), @"<SentinelProject><ProjectDefinition><ProjectName>Velkomst</ProjectName>
                <Trigger><Event>ChangedLogin</Event><Table>Login</Table></Trigger><AnswerTable Name='VelkomstSvar'/></ProjectDefinition></SentinelProject>");
            // Start runs only after all three files exist, so they are all picked up in the same
            // start.
            Start();
        }
    }

    /// <summary>
    /// The Server collection keeps these tests from running in parallel with the other server test
    /// classes. IClassFixture gives every test in this class the same ProjectServer.
    /// </summary>
    [Collection("Server")]
    public class ProjectsTests : IClassFixture<ProjectServer>
    {
        private readonly ProjectServer server;
        public ProjectsTests(ProjectServer server) { this.server = server; }

        /// <summary>A registered client with the user logged in on it (the ydernr set to use Sentinel).</summary>
        private Client LoggedIn(string ydernr, string initialer)
        {
            // The "N" format gives 32 hex digits with no hyphens. The first six are appended to
            // "projekt", so each call registers under a new client name.
            var client = new Client(server.Url, "projekt" + Guid.NewGuid().ToString("N").Substring(0, 6));
            client.Register();
            // The ydernr is marked as using Sentinel before logging in. Each step waits for its
            // own reply (ydernrbenyttersentinel, then loggedinchanged) before the next is posted.
            client.Post("<aendreydernrbenyttersentinel><ydernr>" + ydernr + "</ydernr></aendreydernrbenyttersentinel>");
            Assert.NotNull(client.Next("ydernrbenyttersentinel"));
            client.Post(User("logind", ydernr, initialer));
            Assert.NotNull(client.Next("loggedinchanged"));
            return client;
        }

        /// <summary>setproject or subproject, waiting for the ProjectsChanged that says it is done (commands run concurrently).</summary>
        private static void SignUp(Client client, string command, string project, string ydernr, string initialer)
        {
            // Without the wait for ProjectsChanged, a getprojects posted right after could be
            // served before the sign-up is stored.
            client.Post(Project(command, project, ydernr, initialer));
            Assert.NotNull(client.Next("ProjectsChanged"));
        }

        /// <summary>
        /// Values are concatenated without escaping, so callers pass only digits and letters. For
        /// example, User("logud", "100004", "AB") gives
        /// &lt;logud&gt;&lt;ydernr&gt;100004&lt;/ydernr&gt;&lt;initialer&gt;AB&lt;/initialer&gt;&lt;/logud&gt;.
        /// </summary>
        private static string User(string command, string ydernr, string initialer, string more = "") =>
            "<" + command + "><ydernr>" + ydernr + "</ydernr><initialer>" + initialer + "</initialer>" + more + "</" + command + ">";

        private static string Project(string command, string project, string ydernr, string initialer) =>
            User(command, ydernr, initialer, "<projectname>" + project + "</projectname>");

        /// <summary>
        /// The type picks the value element's name: "String" gives StringValue, "Int" gives
        /// IntValue and "Bool" gives BoolValue. For example, Field("Besvaret", "1", "Int") gives
        /// &lt;IntValue&gt;1&lt;/IntValue&gt;.
        /// </summary>
        private static string Field(string name, string value, string type = "String") =>
            "<DataElement><FieldName>" + name + "</FieldName><" + type + "Value>" + value + "</" + type + "Value></DataElement>";

        /// <summary>
        /// EgenLaegeInitialer is always sent and is empty by default. Rygestop's trigger condition
        /// compares this field with JA.
        /// </summary>
        private static string Insert(string ydernr, string initialer, string cpr, string kode, string egenLaegeInitialer = "") =>
            "<insert><DataRecord><TableName>Haendelse</TableName><DataElements>" + Field("Ydernr", ydernr) + Field("Initialer", initialer)
            + Field("Cpr", cpr) + Field("HaendelsesKode", kode) + Field("EgenLaegeInitialer", egenLaegeInitialer) + "</DataElements></DataRecord></insert>";

        /// <summary>
        /// Builds an update of the InfluenzaSvar row that a TriggedProject reply describes,
        /// selected by its S_Id and DB_Id. Ydernr and Initialer use the string cast, so a missing
        /// one gives null. S_Id and DB_Id use .Value, so a missing one throws. In the tests,
        /// Besvaret 0 keeps the project waiting and 1 finishes it.
        /// </summary>
        private static string Answer(XElement project, int besvaret, string fields) =>
            "<update><DataRecord><TableName>InfluenzaSvar</TableName><DataElements>" + Field("Ydernr", (string)project.Element("Ydernr"))
            + Field("Initialer", (string)project.Element("Initialer")) + Field("Besvaret", besvaret.ToString(), "Int") + fields + "</DataElements><WhereElements>"
            + "<WhereElement><FieldName>S_Id</FieldName><IntValue>" + project.Element("S_Id").Value + "</IntValue><Operator>=</Operator></WhereElement>"
            + "<WhereElement><FieldName>DB_Id</FieldName><StringValue>" + project.Element("DB_Id").Value + "</StringValue><Operator>=</Operator></WhereElement>"
            + "</WhereElements></DataRecord></update>";

        /// <summary>
        /// Single throws unless exactly one project has the given name. The result is that
        /// project's Tilmeldt text, "true" or "false".
        /// </summary>
        private static string Tilmeldt(XElement projects, string name) => (string)projects.Element("SentinelProjects").Elements()
            .Single(p => (string)p.Element("ProjectDefinition").Element("ProjectName") == name).Element("Tilmeldt");

        private static XElement Reply(Client client, string name) => XElement.Parse(client.Next(name) ?? "<none/>");

        [Fact]
        public void ProjectFilesAreReadAtStartListedForTheUserAndProjectsChangedIsBroadcast()
        {
            // The start log must show that the sample project was saved and its answer table
            // created.
            Assert.Contains("Projektet Influenzavaccination version 1 er gemt", server.Log());
            Assert.Contains("Opretter tabellen InfluenzaSvar", server.Log());
            Assert.Equal(3, Directory.GetFiles(server.ProgramDir, "*.read").Length);
            Assert.Empty(Directory.GetFiles(server.ProgramDir, "*.project"));

            Client client = LoggedIn("100001", "AB"), other = LoggedIn("100002", "CD");
            client.Post(User("getprojects", "100001", "AB"));
            XElement projects = Reply(client, "Projects");
            // Rygestop is ydernr-related, so the plain list leaves it out. Names are sorted so the
            // check does not depend on the server's order.
            Assert.Equal(new[] { "Influenzavaccination", "Velkomst" }, projects.Element("SentinelProjects").Elements("SentinelProject").Select(p => (string)p.Element("ProjectDefinition").Element("ProjectName")).OrderBy(n => n));
            // Nobody is signed up yet, so every listed project reports Tilmeldt false.
            Assert.All(projects.Element("SentinelProjects").Elements(), p => Assert.Equal("false", (string)p.Element("Tilmeldt")));
            Assert.Equal("100001", (string)projects.Element("ydernr"));
            // Asking with tilladydernrrelateret also lists the ydernr-related Rygestop, which
            // makes three projects.
            client.Post(User("getprojects", "100001", "AB", "<tilladydernrrelateret>true</tilladydernrrelateret>"));
            Assert.Equal(3, Reply(client, "Projects").Element("SentinelProjects").Elements().Count());

            // A projectschanged posted by one client reaches every connected client, the sender
            // included.
            client.Post("<projectschanged/>");
            Assert.NotNull(other.Next("ProjectsChanged"));
            Assert.NotNull(client.Next("ProjectsChanged"));
        }

        [Fact]
        public void SetprojectSignsTheUserUpAndSubprojectSignsOff()
        {
            Client client = LoggedIn("100003", "AB");
            SignUp(client, "setproject", "Influenzavaccination", "100003", "AB");
            client.Post(User("getprojects", "100003", "AB"));
            // After setproject the project reports Tilmeldt true for this user. After subproject
            // it reports false again.
            Assert.Equal("true", Tilmeldt(Reply(client, "Projects"), "Influenzavaccination"));

            SignUp(client, "subproject", "Influenzavaccination", "100003", "AB");
            client.Post(User("getprojects", "100003", "AB"));
            Assert.Equal("false", Tilmeldt(Reply(client, "Projects"), "Influenzavaccination"));

            // Neither request changes anything: signing off a project the user is not signed up
            // to, and signing up to a project that does not exist. Neither brings a
            // ProjectsChanged, and the refusal of Ukendt is logged.
            client.Post(Project("subproject", "Influenzavaccination", "100003", "AB"));
            client.Post(Project("setproject", "Ukendt", "100003", "AB"));
            Assert.Null(client.Next("ProjectsChanged", 2));
            Assert.True(server.LogHas("Tilmelding af 100003 AB til projektet Ukendt afvist"));
        }

        [Fact]
        public void AnInsertTheTriggerNamesGivesTriggedProjectToTheSignedUpUser()
        {
            // Both users belong to practice 100004, but only AB signs up.
            Client client = LoggedIn("100004", "AB"), other = LoggedIn("100004", "CD");
            SignUp(client, "setproject", "Influenzavaccination", "100004", "AB");

            // A konsultation insert for the signed-up user first brings a RunOnClient with the
            // project's message for the patient. A TriggedProject follows, with Besvaret 0 and a
            // DataRecord for InfluenzaSvar.
            client.Post(Insert("100004", "AB", "0101011234", "konsultation"));
            Assert.Equal("<RunOnClient><Context><cpr>0101011234</cpr></Context><Script><Besked>Husk at spoerge om influenzavaccination</Besked></Script></RunOnClient>", client.Next("RunOnClient"));
            XElement project = Reply(client, "TriggedProject").Element("Project");
            Assert.Equal("Influenzavaccination", (string)project.Element("ProjektNavn"));
            Assert.Equal("0101011234", (string)project.Element("Cpr"));
            Assert.Equal("0", (string)project.Element("Besvaret"));
            Assert.Equal("InfluenzaSvar", (string)project.Element("DataRecord").Element("TableName"));

            // not signed up: nothing; from another connection: the user is told on his own
            other.Post(Insert("100004", "CD", "0101011234", "konsultation"));
            // The insert is for AB but comes through the other connection. AB's own client gets
            // the notification that new unanswered projects are waiting.
            other.Post(Insert("100004", "AB", "0202021234", "konsultation"));
            Assert.Contains("Der ligger nye ubesvarede projekter", client.Next("notification"));
            // one waiting project per patient
            client.Post(Insert("100004", "AB", "0101011234", "konsultation"));
            // A second konsultation for a patient who already has a waiting project gives no new
            // TriggedProject.
            Assert.Null(other.Next("TriggedProject", 2));
            Assert.Null(client.Next("TriggedProject", 1));

            // Opening the journal of a patient with a waiting project brings an advis counting one
            // for the ydernr and one for the initialer. Logging out brings the list of waiting
            // projects.
            client.Post(Insert("100004", "AB", "0101011234", "aabnerJournal"));
            XElement advis = Reply(client, "advis_ventende_projekter_for_cpr");
            Assert.Equal("1", (string)advis.Element("countYdernr"));
            Assert.Equal("1", (string)advis.Element("countInitialer"));
            Assert.NotNull(client.Next("journalaabenchanged"));
            client.Post(User("logud", "100004", "AB"));
            Assert.NotNull(client.Next("advis_ventende_projekter"));
        }

        [Fact]
        public void WaitingProjectsAndTheTriggedProjectForEditAndPreview()
        {
            Client client = LoggedIn("100005", "AB");
            SignUp(client, "setproject", "Influenzavaccination", "100005", "AB");
            client.Post(Insert("100005", "AB", "0101011234", "konsultation"));
            XElement triggered = Reply(client, "TriggedProject").Element("Project");

            client.Post(User("getwaitingprojects", "100005", "AB"));
            XElement waiting = Reply(client, "WaitingProjects").Element("Projects");
            // The waiting list holds the same Project element the trigger sent. Another cpr with
            // empty initialer gives an empty list.
            Assert.Equal(triggered.ToString(), waiting.Element("Project").ToString());
            client.Post(User("getwaitingprojects", "100005", "", "<cpr>0303031234</cpr>"));
            Assert.Empty(Reply(client, "WaitingProjects").Element("Projects").Elements());

            // Edit and preview address the triggered project by project name, DB_Id and S_Id.
            string ids = "<projektnavn>Influenzavaccination</projektnavn><db_id>" + triggered.Element("DB_Id").Value + "</db_id><s_id>" + triggered.Element("S_Id").Value + "</s_id>";
            client.Post("<edittriggedproject>" + ids + "</edittriggedproject>");
            XElement edit = Reply(client, "EditTriggedProject").Element("Project");
            // Edit returns the same DataRecord plus the full project definition. Preview echoes
            // previewId back as lower-case previewid around the same Project.
            Assert.Equal(triggered.Element("DataRecord").ToString(), edit.Element("DataRecord").ToString());
            Assert.Equal("InfluenzaSvar", (string)edit.Element("SentinelProject").Element("ProjectDefinition").Element("AnswerTable").Attribute("Name"));
            client.Post("<previewtriggedproject>" + ids + "<previewId>7</previewId></previewtriggedproject>");
            XElement preview = Reply(client, "PreviewTriggedProject");
            Assert.Equal("7", (string)preview.Element("previewid"));
            Assert.Equal(edit.ToString(), preview.Element("Project").ToString());

            // Nothing has been answered or disabled, so both lists are empty.
            client.Post(User("getprojectsforupdate", "100005", "AB"));
            Assert.Empty(Reply(client, "ProjectsForUpdate").Element("Projects").Elements());
            client.Post(User("getprojectsdisabled", "100005", "AB"));
            Assert.Empty(Reply(client, "ProjectsDisabled").Element("Projects").Elements());
        }

        [Fact]
        public void AnAnswerIsStoredAndOnlyAnAnsweredProjectIsFinished()
        {
            Client client = LoggedIn("100006", "AB");
            SignUp(client, "setproject", "Influenzavaccination", "100006", "AB");
            client.Post(Insert("100006", "AB", "0101011234", "konsultation"));
            XElement project = Reply(client, "TriggedProject").Element("Project");

            // An update with Besvaret 0 stores the remark but leaves the project waiting, and
            // brings WaitingProjectsChanged.
            client.Post(Answer(project, 0, Field("Bemaerkning", "spurgt")));
            Assert.NotNull(client.Next("WaitingProjectsChanged"));
            client.Post(User("getwaitingprojects", "100006", "AB"));
            XElement waiting = Reply(client, "WaitingProjects").Element("Projects").Element("Project");
            Assert.Contains("<FieldName>Bemaerkning</FieldName><StringValue>spurgt</StringValue>", waiting.ToString(SaveOptions.DisableFormatting));

            // Besvaret 1 finishes the project: FinishProjectsChanged comes, and the waiting list
            // is empty afterwards.
            client.Post(Answer(project, 1, Field("Vaccineret", "true", "Bool")));
            Assert.NotNull(client.Next("FinishProjectsChanged"));
            client.Post(User("getwaitingprojects", "100006", "AB"));
            Assert.Empty(Reply(client, "WaitingProjects").Element("Projects").Elements());
            // With reducedinfo the answered project is listed with Besvaret 1 but without its
            // DataRecord.
            client.Post(User("getprojectsforupdate", "100006", "AB", "<reducedinfo>true</reducedinfo>"));
            XElement answered = Reply(client, "ProjectsForUpdate").Element("Projects").Element("Project");
            Assert.Equal("1", (string)answered.Element("Besvaret"));
            Assert.Null(answered.Element("DataRecord"));

            // answered: the same insert triggers again; after subproject nothing
            client.Post(Insert("100006", "AB", "0101011234", "konsultation"));
            // A finished project no longer blocks the patient, so the same insert triggers again.
            // After subproject, even a new patient triggers nothing.
            Assert.NotNull(client.Next("TriggedProject"));
            SignUp(client, "subproject", "Influenzavaccination", "100006", "AB");
            client.Post(Insert("100006", "AB", "0404041234", "konsultation"));
            Assert.Null(client.Next("TriggedProject", 2));
        }

        [Fact]
        public void QueryAndGetrecordsListTheRowsOfAnAnswerTable()
        {
            Client client = LoggedIn("100008", "AB");
            SignUp(client, "setproject", "Influenzavaccination", "100008", "AB");
            client.Post(Insert("100008", "AB", "0101011234", "konsultation"));
            Assert.NotNull(client.Next("TriggedProject"));

            const string cpr = "<FieldName>Cpr</FieldName><StringValue>0101011234</StringValue>";
            // The raw where text of query and the ydernr of getrecords both find the answer row
            // the trigger created.
            client.Post("<query><tablename>InfluenzaSvar</tablename><where>Ydernr = '100008'</where></query>");
            Assert.Contains(cpr, client.Next("query_result"));
            client.Post(User("getrecords", "100008", "AB", "<tablename>InfluenzaSvar</tablename>"));
            Assert.Contains(cpr, client.Next("getrecords_result"));
        }

        [Fact]
        public void DeletionOfAPracticesDataEmptiesItsAnswerRowsAndTriggeredProjectsAndLeavesTheOtherPractices()
        {
            Client client = LoggedIn("100009", "AB"), other = LoggedIn("100010", "AB");
            SignUp(client, "setproject", "Influenzavaccination", "100009", "AB");
            SignUp(other, "setproject", "Influenzavaccination", "100010", "AB");
            client.Post(Insert("100009", "AB", "0101011234", "konsultation"));
            Assert.NotNull(client.Next("TriggedProject"));
            other.Post(Insert("100010", "AB", "0101011234", "konsultation"));
            Assert.NotNull(other.Next("TriggedProject"));

            // Deleting the practice's local data is slow, so the log line is awaited with a longer
            // limit of 180.
            client.Post(User("sletlokaldatabaseforydernummer", "100009", "AB"));
            Assert.True(server.LogHas("Ydernummer 100009 blev slettet", 180));
            // Asking for both ydernrs returns Ydernr values only for the other practice.
            client.Post("<query><tablename>InfluenzaSvar</tablename><where>Ydernr IN ('100009', '100010')</where></query>");
            Assert.Equal(new[] { "100010" }, XElement.Parse(client.Next("query_result")).Descendants("DataElement")
                .Where(e => (string)e.Element("FieldName") == "Ydernr").Select(e => (string)e.Element("StringValue")));
            client.Post(User("getwaitingprojects", "100009", "AB"));
            Assert.Empty(Reply(client, "WaitingProjects").Element("Projects").Elements());
            other.Post(User("getwaitingprojects", "100010", "AB"));
            Assert.Single(Reply(other, "WaitingProjects").Element("Projects").Elements());
            // no triggered project of the patient is left waiting, so the same insert triggers again
            client.Post(Insert("100009", "AB", "0101011234", "konsultation"));
            Assert.NotNull(client.Next("TriggedProject"));
        }

        [Fact]
        public void TheTriggerMatchesEventTableCodeAndRecordAndItsScriptRuns()
        {
            Client client = LoggedIn("100007", "AB"), colleague = LoggedIn("100007", "CD");
            SignUp(client, "setproject", "Rygestop", "100007", "AB");
            SignUp(client, "setproject", "Velkomst", "100007", "AB");
            // Neither insert triggers Rygestop. The first has the right record value but the wrong
            // code; the second has the right code but EgenLaegeInitialer is not JA. A single wait
            // covers both inserts.
            client.Post(Insert("100007", "AB", "0101011234", "konsultation", "JA"));
            client.Post(Insert("100007", "AB", "0101011234", "ryger", "NN"));
            Assert.Null(client.Next("TriggedProject", 2));

            // ydernr-related: the practice is signed up, so a colleague triggers it too
            colleague.Post(Insert("100007", "CD", "0101011234", "ryger", "JA"));
            Assert.Equal("Rygestop", (string)Reply(colleague, "TriggedProject").Element("Project").Element("ProjektNavn"));
            // Rygestop's script inserted a rygestopTilbudt Haendelse for the same patient.
            colleague.Post("<query><tablename>Haendelse</tablename><where>Ydernr = '100007' AND HaendelsesKode = 'rygestopTilbudt'</where></query>");
            Assert.Contains("<StringValue>0101011234</StringValue>", colleague.Next("query_result"));

            // Logging in again is the ChangedLogin event on Login that Velkomst's trigger names.
            client.Post(User("logind", "100007", "AB"));
            Assert.Equal("Velkomst", (string)Reply(client, "TriggedProject").Element("Project").Element("ProjektNavn"));
        }
    }
}
