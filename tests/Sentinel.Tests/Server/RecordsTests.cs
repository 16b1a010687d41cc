/*
 * Tests of the record commands (insert, update, delete/undelete, insertorupdate, master data and
 * indsaetpost) and of practices whose data is ignored or reduced. Posted commands run on several
 * server threads, and many get no reply of their own, so the helpers poll. Reply scans the
 * client's messages for a reply tagged with an id. Query posts again under a new id until the
 * expected row count comes back. Ran waits for the patient's last-updated row, and Posted watches
 * the server log until a job has taken the command. The static counter keeps ids unique across all
 * tests of the class.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using dk.dalvilix.Util;
using Xunit;

namespace Sentinel.Tests.Server
{
    /// <summary>The record commands as a remote client posts them; every test on a ydernr and cprs of its own.</summary>
    [Collection("Server")]
    public class RecordsTests
    {
        /// <summary>
        /// xUnit passes the LocalServer in through the constructor. This class declares no
        /// IClassFixture of its own.
        /// </summary>
        private readonly LocalServer server;
        /// <summary>
        /// Shared by every instance and incremented with Interlocked.Increment, so every query and
        /// getrecords id differs.
        /// </summary>
        private static int queries;
        public RecordsTests(LocalServer server) { this.server = server; }

        /// <summary>A registered client of a practice that uses Sentinel.</summary>
        private Client Practice(string ydernr)
        {
            // As in the project tests, "rec" plus six hex digits of a new GUID gives a new client
            // name on each call.
            Client client = new Client(server.Url, "rec" + Guid.NewGuid().ToString("N").Substring(0, 6));
            client.Register();
            client.Post("<aendreydernrbenyttersentinel><ydernr>" + ydernr + "</ydernr><initialer>AB</initialer></aendreydernrbenyttersentinel>");
            Assert.NotNull(client.Next("ydernrbenyttersentinel"));
            return client;
        }

        private static string Record(string table, params string[] fields)
        {
            // The fields come as name/value pairs; an odd last name is dropped by the integer
            // division. A value starting with "<" is used as a ready typed element, and any other
            // value is wrapped in StringValue. For example, "S_Id", "<IntValue>5</IntValue>" stays
            // as given, while "Cpr", "0501010002" becomes <StringValue>0501010002</StringValue>.
            return "<DataRecord><TableName>" + table + "</TableName><DataElements>" + string.Concat(Enumerable.Range(0, fields.Length / 2).Select(i =>
                "<DataElement><FieldName>" + fields[2 * i] + "</FieldName>" + (fields[2 * i + 1].StartsWith("<") ? fields[2 * i + 1] : "<StringValue>" + fields[2 * i + 1] + "</StringValue>") + "</DataElement>")) + "</DataElements></DataRecord>";
        }

        private static string Haendelse(string ydernr, string cpr, string kode)
        {
            return Record("Haendelse", "ydernr", ydernr, "initialer", "AB", "cpr", cpr, "haendelseskode", kode);
        }

        /// <summary>The reply to a command posted with an id attribute.</summary>
        private static XElement Reply(Client client, string name, string id)
        {
            // There are up to 150 checks, 100 ms apart, which is about 15 seconds before the
            // TimeoutException. The match needs the reply to start with the element name followed
            // directly by id="…".
            for (int i = 0; i < 150; i++, Thread.Sleep(100))
            {
                string reply = client.All().FirstOrDefault(r => r.StartsWith("<" + name + " id=\"" + id + "\""));
                if (reply != null)
                    return XElement.Parse(reply);
            }
            throw new TimeoutException(name + " " + id);
        }

        /// <summary>query's rows of table; with count &gt;= 0 asked again (posted commands run on several threads) until that many come back.</summary>
        private static XElement[] Query(Client client, string table, string where, int count = -1, string extra = "")
        {
            // Each try uses a new id, so a late reply to an earlier try cannot be mistaken for the
            // current one.
            for (int i = 0; ; i++, Thread.Sleep(200))
            {
                string id = "q" + Interlocked.Increment(ref queries);
                // Only '<' is escaped in the where text. That is enough for comparisons such as
                // "<" inside the XML element.
                client.Post("<query id=\"" + id + "\"><tablename>" + table + "</tablename><where>" + where.Replace("<", "&lt;") + "</where>" + extra + "</query>");
                XElement[] rows = Reply(client, "query_result", id).Element("DataRecords").Elements("DataRecord").ToArray();
                // The loop returns at once when no count is asked. Otherwise it returns when the
                // count matches or after the 51st try, returning whatever came back and leaving
                // the caller's assertion to fail.
                if (count < 0 || rows.Length == count || i == 50)
                    return rows;
            }
        }

        private static string F(XElement record, string field)
        {
            // First throws if the field is absent. The value is the element after FieldName
            // (StringValue, IntValue and so on), or null if there is none.
            return record.Element("DataElements").Elements("DataElement").First(e => e.Element("FieldName").Value == field).Elements().Skip(1).FirstOrDefault()?.Value;
        }

        /// <summary>Waits for the patient's last-updated row: the sign that an insert for the patient has been run.</summary>
        private static void Ran(Client client, string cpr)
        {
            // Assert.Single fails if, after Query's retries, the patient has no row or more than
            // one.
            Assert.Single(Query(client, "S__PatientSidstOpdateret", "Cpr = '" + cpr + "'", 1));
        }

        /// <summary>Posts a command that gets no reply and waits until a job of the server has taken it up: the job logs the
        /// command ([PDL-log] cmd=..., cid=...) just before it runs it.</summary>
        private void Posted(Client client, string command)
        {
            // The trailing comma keeps a wait for "insert" from matching "insertorupdate". The cid
            // ties the log line to this client's sender.
            string cmd = "[PDL-log] cmd=" + XElement.Parse(command).Name.LocalName + ",", cid = "cid=" + client.Sender.getSenderIdentifier();
            Func<int> taken = () => server.Log().Split('\n').Count(l => l.Contains(cmd) && l.Contains(cid));
            // Matching lines are counted before posting, so an earlier identical command already
            // in the log does not end the wait.
            int before = taken();
            client.Post(command);
            Assert.True(UpdateServer.WaitFor(() => taken() > before, 60), cmd);
        }

        [Fact]
        public void InsertStoresHaendelseAndQueryReadsItBack()
        {
            Client client = Practice("5001");
            client.Post("<insert>" + Haendelse("5001", "0501010001", "konsultation") + "</insert>");
            client.Post("<insert>" + Haendelse("5001", "0501010001", "telefon") + "</insert>");
            client.Post("<insert>" + Record("Ydelse", "Ydernr", "5001", "Cpr", "0501010002") + "</insert>");
            // The alias, the DESC order and the count of 2 are checked together: telefon comes
            // before konsultation.
            XElement[] rows = Query(client, "Haendelse", "h.Cpr = '0501010001'", 2, "<tablealias>h</tablealias><orderby>h.HaendelsesKode DESC</orderby>");
            Assert.Equal(new[] { "telefon", "konsultation" }, rows.Select(r => F(r, "HaendelsesKode")));
            // The ydernr is stored padded to six digits, 5001 as 005001. Opdateret is filled in
            // and Slettet is false.
            Assert.All(rows, r => { Assert.Equal("005001", F(r, "Ydernr")); Assert.NotNull(F(r, "Opdateret")); Assert.Equal("false", F(r, "Slettet")); });
            Assert.Single(Query(client, "Haendelse", "Cpr = '0501010001'", -1, "<maxcount>1</maxcount>"));
            // Ran shows the Ydelse insert was run, yet no Ydelse row is stored for the patient.
            Ran(client, "0501010002");
            Assert.Empty(Query(client, "Ydelse", "Cpr = '0501010002'"));
        }

        [Fact]
        public void UpdateChangesTheRowByItsKey()
        {
            Client client = Practice("5002");
            client.Post("<insert>" + Haendelse("5002", "0502010001", "konsultation") + "</insert>");
            string s_id = F(Query(client, "Haendelse", "Cpr = '0502010001'", 1).Single(), "S_Id");
            // The update names the row only by its S_Id, sent as an IntValue, and changes
            // HaendelsesKode.
            client.Post("<update>" + Record("Haendelse", "S_Id", "<IntValue>" + s_id + "</IntValue>", "HaendelsesKode", "telefon") + "</update>");
            Assert.Single(Query(client, "Haendelse", "Cpr = '0502010001' AND HaendelsesKode = 'telefon'", 1));
        }

        [Fact]
        public void DeleteGetrecordsAndUndelete()
        {
            Client client = Practice("5003");
            client.Post("<insert>" + Haendelse("5003", "0503010001", "konsultation") + "</insert>");
            // The key record carries nothing but the row's S_Id. Delete and undelete both use it.
            string key = Record("Haendelse", "S_Id", "<IntValue>" + F(Query(client, "Haendelse", "Cpr = '0503010001'", 1).Single(), "S_Id") + "</IntValue>");
            // Polls getrecords the way Query does, under 'g' ids, until the count of rows with the
            // given Slettet state matches. It gives up after the 51st try.
            Func<bool, int, int> getrecords = (slettet, count) =>
            {
                for (int i = 0; ; i++, Thread.Sleep(200))
                {
                    string id = "g" + Interlocked.Increment(ref queries);
                    client.Post("<getrecords id=\"" + id + "\"><tablename>Haendelse</tablename><ydernr>005003</ydernr><cpr>0503010001</cpr><slettet>" + (slettet ? "true" : "false") + "</slettet></getrecords>");
                    int n = Reply(client, "getrecords_result", id).Element("DataRecords").Elements("DataRecord").Count();
                    if (n == count || i == 50)
                        return n;
                }
            };
            client.Post("<delete>" + key + "</delete>");
            // Delete only marks the row as deleted: it moves from the live list to the deleted
            // list, and undelete moves it back.
            Assert.Equal(1, getrecords(true, 1));
            Assert.Equal(0, getrecords(false, 0));
            client.Post("<undelete>" + key + "</undelete>");
            Assert.Equal(1, getrecords(false, 1));
            Assert.Equal(0, getrecords(true, 0));
        }

        [Fact]
        public void InsertOrUpdateUpsertsByTheTableKeys()
        {
            Client client = Practice("5004");
            // Both posts have the same Ydernr, Navn, Sub1 and Sub2 and differ only in Status.
            Func<int, string> status = n => "<insertorupdate>" + Record("S__Status", "Ydernr", "005004", "Navn", "Test", "Sub1", "a", "Sub2", "b", "Status", "<IntValue>" + n + "</IntValue>") + "</insertorupdate>";
            client.Post(status(1));
            Query(client, "S__Status", "Ydernr = '005004'", 1);
            client.Post(status(2));
            // The second post leaves a single row, now with Status 2 and a DB_Id.
            XElement row = Query(client, "S__Status", "Ydernr = '005004' AND Status = 2", 1).Single();
            Assert.NotEmpty(F(row, "DB_Id"));
            Assert.Single(Query(client, "S__Status", "Ydernr = '005004'"));
        }

        [Fact]
        public void MasterDataReplacesTheKindsOfHaendelse()
        {
            Client client = Practice("5005");
            Func<string, string[], string> kind = (kode, flags) => "<indsaetstamdata>" + Record("S__HaendelsesType",
                new[] { "HaendelsesKode", kode }.Concat(flags.SelectMany(f => new[] { f, "<BoolValue>true</BoolValue>" })).ToArray()) + "</indsaetstamdata>";
            // posted commands run on several threads: one step at a time
            Posted(client, "<startstamdata><tablename><StringValue>S__HaendelsesType</StringValue></tablename></startstamdata>");
            Posted(client, kind("aabnerJournal", new[] { "Unik", "PatientUnik" }));
            Posted(client, kind("lukkerJournal", new[] { "Unik", "PatientUnik" }));
            Posted(client, kind("virtuel5005", new[] { "Virtuel" }));
            Posted(client, "<slutstamdata><tablename><StringValue>S__HaendelsesType</StringValue></tablename></slutstamdata>");
            // The log reports three rows inserted with no errors. The query then finds exactly
            // those three kinds, so none loaded earlier is left.
            Assert.True(server.LogHas("Stamdata S__HaendelsesType: 3 raekker indsat, 0 fejl", 60));
            Assert.Equal(new[] { "aabnerJournal", "lukkerJournal", "virtuel5005" }, Query(client, "S__HaendelsesType", "1 = 1", 3, "<orderby>HaendelsesKode</orderby>").Select(r => F(r, "HaendelsesKode")));

            // the kinds are loaded again just after that log line: from then on a Haendelse of the virtual kind is not stored
            bool left = false;
            // Patients have cprs "050501" plus n padded to four digits, so n = 1 gives 0505010001.
            // Each insert is awaited with Ran. The loop stops at the first Haendelse of the
            // virtual kind that is not stored, and the test fails if that does not happen within
            // 60 patients.
            for (int n = 1; !left && n <= 60; n++)
            {
                string cpr = "050501" + n.ToString("0000");
                client.Post("<insert>" + Haendelse("5005", cpr, "virtuel5005") + "</insert>");
                Ran(client, cpr);
                left = Query(client, "Haendelse", "Cpr = '" + cpr + "'").Length == 0;
            }
            Assert.True(left);
        }

        [Fact]
        public void IndsaetpostStoresTheMailZippedAndItsOversaettelse()
        {
            Client client = Practice("5006");
            client.Post("<indsaetpost><ydernr>5006</ydernr><initialer>AB</initialer><lokalid>L1</lokalid><postellerfilnavn>brevtekst</postellerfilnavn></indsaetpost>");
            // The mail text is stored zipped and base64-encoded in ElektroniskPost. An
            // Oversaettelse row points to it through Post_Id equal to its S_Id.
            XElement post = Query(client, "ElektroniskPost", "LokalId = 'L1' AND Ydernr = '005006'", 1).Single();
            Assert.Equal("brevtekst", Zip.FromZippedBase64Str(F(post, "Post")));
            Assert.Single(Query(client, "Oversaettelse", "Post_Id = " + F(post, "S_Id"), 1));

            string file = Path.Combine(server.Dir, "post5006.txt");
            File.WriteAllText(file, "fra fil");
            // Read from a file on the server with sletefterimport, the file's text is stored and
            // the file is removed.
            client.Post("<indsaetpost><ydernr>5006</ydernr><lokalid>L2</lokalid><frafil>true</frafil><paaserver>true</paaserver><sletefterimport>true</sletefterimport><postellerfilnavn>" + file + "</postellerfilnavn></indsaetpost>");
            Assert.Equal("fra fil", Zip.FromZippedBase64Str(F(Query(client, "ElektroniskPost", "LokalId = 'L2'", 1).Single(), "Post")));
            Assert.False(File.Exists(file));
        }

        [Fact]
        public void UniqueKindsUpdateTheExistingRow()
        {
            Client client = Practice("5007");
            client.Post("<insert>" + Haendelse("5007", "0507010001", "aabnerJournal") + "</insert>");
            // The first open of a journal reports aaben true.
            Assert.Contains("<aaben>true</aaben>", client.Next("journalaabenchanged"));
            client.Post("<insert>" + Haendelse("5007", "0507010001", "aabnerJournal") + "</insert>");
            Assert.NotNull(client.Next("journalaabenchanged"));
            client.Post("<insert>" + Haendelse("5007", "0507010002", "aabnerJournal") + "</insert>");
            Assert.NotNull(client.Next("journalaabenchanged"));
            // Opening the same patient's journal twice keeps one row, and a second patient adds
            // another. The query is repeated without a count to check no third row shows up.
            Assert.Equal(2, Query(client, "Haendelse", "Ydernr = '005007'", 2).Length);
            Assert.Equal(2, Query(client, "Haendelse", "Ydernr = '005007'").Length);
        }

        [Fact]
        public void IgnoredYdernrAndReducedDataStoreNothing()
        {
            Client client = Practice("5008");
            // The insert is for ydernr 5999, not the practice's own, and the test waits until
            // KeepAlive returns "100" before checking that nothing was stored.
            client.Post("<insert>" + Haendelse("5999", "0508010001", "konsultation") + "</insert>");
            for (int i = 0; i < 100 && client.KeepAlive() != "100"; i++) Thread.Sleep(100);
            Assert.Equal("100", client.KeepAlive());
            Assert.Empty(Query(client, "Haendelse", "Cpr = '0508010001'"));
            string file = Path.Combine(server.Dir, "post5999.txt");
            File.WriteAllText(file, "fra fil");
            // The ignored mail is not stored, and the file is left in place.
            Posted(client, "<indsaetpost><ydernr>5999</ydernr><lokalid>I1</lokalid><frafil>true</frafil><paaserver>true</paaserver><sletefterimport>true</sletefterimport><postellerfilnavn>" + file + "</postellerfilnavn></indsaetpost>");
            Assert.Empty(Query(client, "ElektroniskPost", "LokalId = 'I1'"));
            Assert.True(File.Exists(file));   // not stored, so not deleted

            // With reduced data switched on, a Haendelse insert is not stored, but indsaetpost
            // still stores the mail.
            client.Post("<aendreydernrbenytterreduceretdata><ydernr>5008</ydernr><initialer>AB</initialer><benytreduceretdata>true</benytreduceretdata></aendreydernrbenytterreduceretdata>");
            Assert.NotNull(client.Next("ydernrbenytterreduceretdata"));
            client.Post("<insert>" + Haendelse("5008", "0508010002", "konsultation") + "</insert>");
            // Here the wait is for KeepAlive to stop returning "100", up to 100 tries.
            for (int i = 0; i < 100 && client.KeepAlive() == "100"; i++) Thread.Sleep(100);
            Assert.Empty(Query(client, "Haendelse", "Cpr = '0508010002'"));
            client.Post("<indsaetpost><ydernr>5008</ydernr><lokalid>R1</lokalid><postellerfilnavn>x</postellerfilnavn></indsaetpost>");
            Assert.Single(Query(client, "ElektroniskPost", "LokalId = 'R1'", 1));
        }

        [Fact]
        public void DeleteAcrossPatientsIsRefused()
        {
            Client client = Practice("5009");
            client.Post("<insert>" + Haendelse("5009", "0509010001", "x5009") + "</insert>");
            client.Post("<insert>" + Haendelse("5009", "0509010002", "x5009") + "</insert>");
            Query(client, "Haendelse", "HaendelsesKode = 'x5009'", 2);
            Func<string, string> delete = extra => "<delete><DataRecord><TableName>Haendelse</TableName><WhereElements>"
                + "<WhereElement><FieldName>HaendelsesKode</FieldName><StringValue>x5009</StringValue><Operator>=</Operator></WhereElement>" + extra + "</WhereElements></DataRecord></delete>";
            // The Operator is written as &lt; so that the XML stays valid.
            string before = "<WhereElement><FieldName>Opdateret</FieldName><DateTimeValue>2100-01-01 00:00:00</DateTimeValue><Operator>&lt;</Operator></WhereElement>";
            // Deleting by code and date alone would hit two patients, so it is refused with a
            // notification.
            client.Post(delete(before));
            Assert.Contains("patienten ikke er entydig", client.Next("notification"));
            // Adding the Cpr narrows the delete to one patient, and only that row is marked
            // Slettet.
            client.Post(delete(before + "<WhereElement><FieldName>Cpr</FieldName><StringValue>0509010001</StringValue><Operator>=</Operator></WhereElement>"));
            Assert.Single(Query(client, "Haendelse", "HaendelsesKode = 'x5009' AND Slettet = 1", 1));
            // This delete gets no reply, so Posted waits until a job has taken it up. The
            // remaining row is younger than ten seconds and stays undeleted.
            Posted(client, delete(""));    // no Opdateret given: only rows older than 10 seconds
            Assert.Single(Query(client, "Haendelse", "HaendelsesKode = 'x5009' AND Slettet = 0"));
        }
    }
}
