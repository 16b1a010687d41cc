/*
 * Drives the converter service and the subscription service through a registered client on the
 * shared server. Each test first marks its own ydernr as using Sentinel, then adds rows by posting
 * commands and polls query results until the service has acted. Letters are stored with
 * indsaetpost and their Oversaettelse rows are checked, while subscription matches are checked
 * through the files exported to the program folder. The last test runs a BaseService subclass
 * directly to check that a stop during start doesn't lose the next start.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using Xunit;

namespace Sentinel.Tests.Server
{
    /// <summary>The converter service and the abonnement service as a remote client drives them; each test on a ydernr of its own.</summary>
    [Collection("Server")]
    public class ServicesTests
    {
        /// <summary>
        /// A letter the converter must accept; GoodLetterIsConverted expects it to be read as
        /// EDIFACT with the subformat, type and free text it contains.
        /// </summary>
        private const string Letter = "UNA:+.? 'UNB+UNOC:3+5790000123456:14+5790000654321:14+100126:1200+17++DIS91'UNH+1+MEDDIS:D:96A:UN:D0633L'BGM+DIS+1234+9'"
            + "DTM+137:201001261200:203'S01+01+XX'NAD+SLA+123456:87++Laegehuset'FTX+AAI+++Ambulant besoeg'UNT+7+1'UNZ+1+17'";
        private readonly LocalServer server;
        /// <summary>
        /// A static counter shared by every instance keeps query ids unique across tests, and
        /// Interlocked keeps each increment atomic.
        /// </summary>
        private static int queries;
        public ServicesTests(LocalServer server) { this.server = server; }

        private Client Practice(string ydernr)
        {
            // Each ydernr gets its own client identifier, svc followed by the ydernr, and the
            // method returns only after the broadcast confirms the mark.
            Client client = new Client(server.Url, "svc" + ydernr);
            client.Register();
            client.Post("<aendreydernrbenyttersentinel><ydernr>" + ydernr + "</ydernr><initialer>AB</initialer></aendreydernrbenyttersentinel>");
            Assert.NotNull(client.Next("ydernrbenyttersentinel"));
            return client;
        }

        /// <summary>The first row of table matching where, asked again until done holds for it (up to a minute).</summary>
        private static XElement Row(Client client, string table, string where, Func<XElement, bool> done)
        {
            XElement row = null;
            // The outer loop sends at most 300 queries 200 ms apart (one minute) and stops once a
            // row exists that done accepts; the inner loop checks up to 1200 times, 50 ms apart,
            // for the query_result that carries this query's id.
            for (int i = 0; i < 300 && (row == null || !done(row)); i++, Thread.Sleep(200))
            {
                string id = "s" + Interlocked.Increment(ref queries);
                // Only < is escaped in the where text, so a clause that uses < stays valid XML;
                // other characters pass through unchanged.
                client.Post("<query id=\"" + id + "\"><tablename>" + table + "</tablename><where>" + where.Replace("<", "&lt;") + "</where></query>");
                string reply = null;
                for (int j = 0; j < 1200 && reply == null; j++, Thread.Sleep(50))
                    reply = client.All().FirstOrDefault(r => r.StartsWith("<query_result id=\"" + id + "\""));
                // If no reply came, reply is still null and XElement.Parse throws, which fails the
                // test.
                row = XElement.Parse(reply).Descendants("DataRecord").FirstOrDefault();
            }
            return row;
        }

        private static string F(XElement record, string field)
        {
            // Returns the value of the element that follows FieldName in the matching DataElement,
            // or null when there is none; First throws if the record lacks the field.
            return record.Descendants("DataElement").First(e => e.Element("FieldName").Value == field).Elements().Skip(1).FirstOrDefault()?.Value;
        }

        private static string Post(string ydernr, string lokalid, string text)
        {
            // SecurityElement.Escape encodes the XML-special characters in the letter, such as its
            // apostrophe separators.
            return "<indsaetpost><ydernr>" + ydernr + "</ydernr><initialer>AB</initialer><lokalid>" + lokalid + "</lokalid><postellerfilnavn>"
                + System.Security.SecurityElement.Escape(text) + "</postellerfilnavn></indsaetpost>";
        }

        private static string Insert(string table, params string[] fields)
        {
            // fields alternate name and value, and the integer division drops a trailing name when
            // the count is odd. For example, 4 fields give 2 DataElements, from pairs 0-1 and 2-3.
            return "<insert><DataRecord><TableName>" + table + "</TableName><DataElements>" + string.Concat(Enumerable.Range(0, fields.Length / 2).Select(i =>
                "<DataElement><FieldName>" + fields[2 * i] + "</FieldName><StringValue>" + fields[2 * i + 1] + "</StringValue></DataElement>")) + "</DataElements></DataRecord></insert>";
        }

        [Fact]
        public void GoodLetterIsConverted()
        {
            Client client = Practice("5101");
            client.Post(Post("5101", "god", Letter));
            string post = F(Row(client, "ElektroniskPost", "LokalId = 'god'", r => true), "S_Id");
            // Waits until Status is no longer 0 before checking the outcome.
            XElement row = Row(client, "Oversaettelse", "Post_Id = " + post, r => F(r, "Status") != "0");
            Assert.Equal("1", F(row, "Status"));
            Assert.Equal(new[] { "EDIFACT", "D0633L", "MEDDIS", "1", "1", null }, new[] { "Format", "SubFormat", "Type", "ForsoegtMedVersion", "OversatMedVersion", "Fejl" }.Select(f => F(row, f)));
            Assert.Contains("Ambulant besoeg", XElement.Parse(F(row, "Oversat")).ToString());
        }

        [Fact]
        public void BrokenLetterIsRecordedWithItsErrors()
        {
            Client client = Practice("5102");
            client.Post(Post("5102", "brudt", "UNB+UNOC:3+5790000123456:14'UNH+1'noget andet"));
            string post = F(Row(client, "ElektroniskPost", "LokalId = 'brudt'", r => true), "S_Id");
            XElement row = Row(client, "Oversaettelse", "Post_Id = " + post, r => F(r, "Status") != "0");
            // A broken letter ends with Status 2, one attempt, no successful version and no
            // output, while Fejl names the line where the error is.
            Assert.Equal(new[] { "2", "1", "0", null }, new[] { "Status", "ForsoegtMedVersion", "OversatMedVersion", "Oversat" }.Select(f => F(row, f)));
            Assert.Contains("linie:", F(row, "Fejl"));
        }

        [Fact]
        public void CoveredPatientIsExportedWithBirthDateAndSexFromTheCprAndOthersAreNot()
        {
            Client client = Practice("5103");
            string folder = Path.Combine(server.ProgramDir, "PRINOMEX");
            // Subscribes ydernr 5103 to diabetes. Each Row call waits for the previous insert to
            // appear before the next one is posted, so the events reach the service in order.
            client.Post(Insert("S__Abonnement", "Ydernr", "5103", "HaendelsesKode", "diabetes"));
            Row(client, "S__Abonnement", "Ydernr = '005103'", r => true);
            client.Post(Insert("Haendelse", "Ydernr", "5103", "Initialer", "AB", "Cpr", "0510300002", "HaendelsesKode", "konsultation"));
            Row(client, "S__PatientSidstOpdateret", "Cpr = '0510300002'", r => true);
            client.Post(Insert("Haendelse", "Ydernr", "5103", "Initialer", "AB", "Cpr", "0101011234", "HaendelsesKode", "konsultation"));
            Row(client, "Haendelse", "Cpr = '0101011234' AND Ydernr = '005103'", r => true);
            client.Post(Insert("Haendelse", "Ydernr", "5103", "Initialer", "AB", "Cpr", "0101011234", "HaendelsesKode", "diabetes"));
            string[] files = new string[0];
            // Polls up to 600 times, 100 ms apart, for an export named after the padded ydernr and
            // the cpr.
            for (int i = 0; i < 600 && files.Length == 0; i++, Thread.Sleep(100))
                files = Directory.Exists(folder) ? Directory.GetFiles(folder, "005103_0101011234_*.xml") : files;
            // When there are several exports, the one whose name sorts last is taken.
            XElement export = XElement.Load(files.OrderBy(f => f).Last());
            XNamespace plo = "urn:oio:lorbetec:plo:2009.12.31";
            Assert.Equal(plo + "PRINOMEX", export.Name);
            // a woman born 1 January 1901 (7th digit 1: the 1900s, last digit even)
            Assert.Equal(new[] { "0101011234", "1901-01-01T00:00:00", "kvinde" }, new[] { "Item", "FoedselsDato", "PersonKoenKode" }
                .Select(n => export.Element(plo + "StamdataStruktur").Element(plo + n).Value));
            Assert.Equal("005103", export.Descendants(plo + "YderIdentifikator").Single().Value);
            // Both events of the covered patient appear, including the earlier konsultation, while
            // the other patient, who has only a konsultation, gets no file.
            Assert.Equal(new[] { "konsultation", "diabetes" }, export.Descendants(plo + "OverskriftTekst").Select(e => e.Value));
            Assert.Empty(Directory.GetFiles(folder, "005103_0510300002_*"));
        }

        private class Starting : SentinelServer.Services.BaseService
        {
            public int Starts;
            public readonly ManualResetEvent Go = new ManualResetEvent(false);
            public Starting() : base("Test", null, null) { }
            /// <summary>
            /// Counts each start, then blocks until Go is set, holding the service in its starting
            /// phase.
            /// </summary>
            protected override void StartAllJobs(Func<bool> ForceTerminate) { Interlocked.Increment(ref Starts); Go.WaitOne(); }
            protected override void StopAllJobs(Func<bool> ForceTerminate) { }
        }

        [Fact]
        public void ServiceStoppedWhileStartingRunsAgainOnStart()
        {
            Starting service = new Starting();
            service.start();
            // Waits for the first start to begin, stops while it is blocked and starts again;
            // after Go releases it, StartAllJobs must have run a second time.
            for (int i = 0; i < 100 && service.Starts == 0; i++) Thread.Sleep(50);
            service.stop(false);
            service.start();
            service.Go.Set();
            for (int i = 0; i < 100 && service.Starts < 2; i++) Thread.Sleep(50);
            Assert.Equal(2, service.Starts);
        }
    }
}
