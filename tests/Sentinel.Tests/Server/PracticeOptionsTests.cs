/*
 * Drives a running local server through remote clients to check practice-level commands: options
 * and consent, rule sign-up, deletion of a practice's rows, transfer modes and status rows. Each
 * test registers fresh clients, posts XML commands with one client and waits with Next for the
 * reply or broadcast on the same client or another. Posted commands are handled asynchronously, so
 * database state is read back through the query command and polled with Until. Each test uses its
 * own ydernr values, because all tests share one server and database and rows from earlier tests
 * remain.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using Xunit;

namespace Sentinel.Tests.Server
{
    /// <summary>Practice options and consent, rule sign-up, deletion of a practice's data, transfer modes, status rows.</summary>
    [Collection("Server")]
    public class PracticeOptionsTests
    {
        private readonly LocalServer server;
        public PracticeOptionsTests(LocalServer server) { this.server = server; }

        private Client Registered()
        {
            // A random six-character suffix gives each client its own sender identifier. Status
            // rows are stored under it, so they are not mixed between clients.
            var client = new Client(server.Url, "klient" + Guid.NewGuid().ToString("N").Substring(0, 6));
            client.Register();
            return client;
        }

        /// <summary>
        /// The ydernr is passed unpadded, such as 73. Later queries expect it stored as 000073.
        /// </summary>
        private static string Insert(string ydernr) =>
            "<insert><DataRecord><TableName>Haendelse</TableName><DataElements>" +
            "<DataElement><FieldName>Ydernr</FieldName><StringValue>" + ydernr + "</StringValue></DataElement>" +
            "<DataElement><FieldName>Cpr</FieldName><StringValue>0101011234</StringValue></DataElement>" +
            "<DataElement><FieldName>HaendelsesKode</FieldName><StringValue>kontakt</StringValue></DataElement></DataElements></DataRecord></insert>";

        /// <summary>
        /// The counter is shared by all tests, so every query id is unique; Interlocked keeps it
        /// unique across threads.
        /// </summary>
        private static int queries;

        /// <summary>The rows of a query command as field -> value (a field without value is left out).</summary>
        private static List<Dictionary<string, string>> Query(Client client, string table, string where)
        {
            string id = "q" + Interlocked.Increment(ref queries);
            // The where text is XML-escaped so quotes and <> survive inside the element.
            client.Post("<query id=\"" + id + "\"><tablename>" + table + "</tablename><where>" + System.Security.SecurityElement.Escape(where) + "</where></query>");
            // Matching the id attribute leaves replies to other queries in the queue.
            string reply = client.Next("query_result id=\"" + id + "\"", 60);
            Assert.NotNull(reply);
            // A DataElement with only a FieldName child is dropped. Otherwise the last child,
            // whatever its value tag (StringValue, IntValue), gives the value as text.
            return XElement.Parse(reply).Descendants("DataRecord").Select(r => r.Descendants("DataElement")
                .Where(e => e.Elements().Count() > 1).ToDictionary(e => e.Element("FieldName").Value, e => e.Elements().Last().Value)).ToList();
        }

        /// <summary>Posted commands run on several server threads: get asked again until ok holds, at most 60 seconds; the last answer.</summary>
        private static T Until<T>(Func<T> get, Func<T, bool> ok)
        {
            T value;
            // get runs at least once. The loop stops when ok holds or after 60 seconds, and
            // returns the last value either way so a failing assert shows it.
            for (DateTime end = DateTime.Now.AddSeconds(60); !ok(value = get()) && DateTime.Now < end; )
                Thread.Sleep(200);
            return value;
        }

        [Fact]
        public void ReducedDataConsentAndSetupDoneReadBackWithTheAdvisAtLogin()
        {
            // A change posted by client is expected to arrive as a message at other.
            Client client = Registered(), other = Registered();
            client.Post("<aendreydernrbenyttersentinel><ydernr>71</ydernr><initialer>AB</initialer></aendreydernrbenyttersentinel>");
            // The ydernr posted as 71 comes back padded to six digits.
            Assert.Contains("<ydernr>000071</ydernr>", other.Next("ydernrbenyttersentinel"));
            client.Post("<aendreydernrbenytterreduceretdata><ydernr>71</ydernr><initialer>AB</initialer><benytreduceretdata>true</benytreduceretdata></aendreydernrbenytterreduceretdata>");
            Assert.Contains("<benytterreduceretdata>true</benytterreduceretdata>", other.Next("ydernrbenytterreduceretdata"));
            client.Post("<logind><ydernr>71</ydernr><initialer>AB</initialer></logind>");
            // The first logind for 71 answers client with adviserompraksissamtykke, carrying the
            // padded ydernr and the initials.
            Assert.Equal("<adviserompraksissamtykke><ydernr>000071</ydernr><initialer>AB</initialer></adviserompraksissamtykke>", client.Next("adviserompraksissamtykke"));

            client.Post("<gempraksissamtykke><ydernr>71</ydernr><initialer>AB</initialer><samtykke>true</samtykke></gempraksissamtykke>");
            Assert.Contains("<samtykke>true</samtykke>", other.Next("praksissamtykke"));
            client.Post("<praksisopsaetningudfoert><ydernr>71</ydernr><initialer>AB</initialer></praksisopsaetningudfoert>");
            client.Post("<hentydernroptioner id=\"r1\"><ydernr>71</ydernr></hentydernroptioner>");
            XElement options = XElement.Parse(client.Next("ydernroptioner id=\"r1\""));
            // reduceretdatasidstaendretaf is AB, the initials sent with the reduced-data change.
            Assert.Equal(new[] { "000071", "true", "true", "AB", "true" }, new[] { "ydernr", "benyttersentinel", "reduceretdata", "reduceretdatasidstaendretaf", "praksissamtykke" }.Select(n => options.Element(n).Value));
            Assert.NotNull(options.Element("reduceretdatasidstaendret"));
            // No deletion has run for 71, so this element is absent.
            Assert.Null(options.Element("lokaldatabasesidstslettet"));
            // After praksisopsaetningudfoert, AdviserOmPraksisOptioner for 71 must become false. A
            // missing column counts as null and keeps the polling going.
            Assert.Equal("false", Until(() => Query(client, "S__YdernrOptioner", "Ydernr = '000071'").Select(r => r.ContainsKey("AdviserOmPraksisOptioner") ? r["AdviserOmPraksisOptioner"] : null).Single(), v => v == "false"));

            // A second logind now brings adviseromtjekdatabehandleraftale, and
            // adviserompraksissamtykke must not arrive within one second.
            client.Post("<logind><ydernr>71</ydernr><initialer>AB</initialer></logind>");
            Assert.NotNull(client.Next("adviseromtjekdatabehandleraftale"));
            Assert.Null(client.Next("adviserompraksissamtykke", 1));
        }

        [Fact]
        public void RuleSignUpForTheRulesOfRegelIdAndRegelIdsAndOff()
        {
            Client client = Registered(), other = Registered();
            // regel_id and regel_ids are combined, and regel_ids is split on both ';' and ','.
            // This one command therefore signs up rules 5, 6, 7 and 8.
            client.Post("<aendreregeltilmelding><ydernr>72</ydernr><initialer>AB</initialer><regel_id>5</regel_id><regel_ids>6;7,8</regel_ids><tilmeld>true</tilmeld></aendreregeltilmelding>");
            Assert.Equal("<regeltilmeldingaendret><ydernr>000072</ydernr></regeltilmeldingaendret>", other.Next("regeltilmeldingaendret"));
            // Signing off only 6 turns that row to false and leaves 5, 7 and 8 signed up.
            client.Post("<aendreregeltilmelding><ydernr>72</ydernr><initialer>AB</initialer><regel_ids>6</regel_ids><tilmeld>false</tilmeld></aendreregeltilmelding>");
            Assert.NotNull(other.Next("regeltilmeldingaendret"));
            // The query runs after the second broadcast has arrived at other and is not polled.
            var rows = Query(client, "S__RegelTilmelding", "Ydernr = '000072'");
            Assert.Equal(new[] { "5 AB true", "6 AB false", "7 AB true", "8 AB true" }, rows.Select(r => r["Regel_Id"] + " " + r["Initialer"] + " " + r["Tilmeldt"]).OrderBy(s => s));
        }

        [Fact]
        public void DeletionOfAPracticesDataRunsInStepsWithProgressAndLeavesTheOtherPracticesRows()
        {
            Client client = Registered(), other = Registered();
            // Two ydernr get two Haendelse rows each, so the test can check that deleting 73
            // leaves the rows of 74.
            foreach (string y in new[] { "73", "74" })
            {
                client.Post("<aendreydernrbenyttersentinel><ydernr>" + y + "</ydernr><initialer>AB</initialer></aendreydernrbenyttersentinel>");
                Assert.Contains("<ydernr>0000" + y + "</ydernr>", other.Next("ydernrbenyttersentinel"));
                client.Post(Insert(y));
                client.Post(Insert(y));
            }
            // Inserts are posted, so the count is polled until all four rows are stored.
            Assert.Equal(4, Until(() => Query(client, "Haendelse", "Ydernr IN ('000073', '000074')").Count, n => n == 4));

            client.Post("<sletlokaldatabaseforydernummer><ydernr>73</ydernr><initialer>CD</initialer></sletlokaldatabaseforydernummer>");
            var progress = new List<XElement>();
            // Reads progress messages until one has udfoert or fejl set to true. A timeout gives
            // null, which is parsed as <x/>, and that name ends the loop.
            for (XElement m; (m = XElement.Parse(other.Next("lokaldatabasesidstslettet", 120) ?? "<x/>")).Name == "lokaldatabasesidstslettet"; )
            {
                progress.Add(m);
                if (m.Element("udfoert").Value == "true" || m.Element("fejl").Value == "true")
                    break;
            }
            // More than 100 messages show that the deletion ran in many steps.
            Assert.True(progress.Count > 100, progress.Count + " meddelelser");
            // Every message except the last has igang true.
            Assert.All(progress.Take(progress.Count - 1), m => Assert.Equal("true", m.Element("igang").Value));
            // The last message: deleted by CD, udfoert true, igang and fejl false, progress 1.
            Assert.Equal(new[] { "000073", "CD", "true", "false", "false", "1" }, new[] { "ydernr", "initialer", "udfoert", "igang", "fejl", "progress" }.Select(n => progress.Last().Element(n).Value));

            // Only the two rows of 74 remain.
            Assert.Equal(new[] { "000074", "000074" }, Query(client, "Haendelse", "Ydernr IN ('000073', '000074')").Select(r => r["Ydernr"]));
            // This request has no id, so Next matches on the bare element name.
            client.Post("<hentydernroptioner><ydernr>73</ydernr></hentydernroptioner>");
            XElement options = XElement.Parse(client.Next("ydernroptioner"));
            Assert.Equal(new[] { "CD", "true", "false", "false", "1" }, new[] { "lokaldatabasesidstslettetaf", "lokaldatabasesidstslettetudfoert", "lokaldatabasesidstslettetigang", "lokaldatabasesidstsletteterror", "lokaldatabasesidstslettetprogress" }.Select(n => options.Element(n).Value));
            Assert.True(server.LogHas("Ydernummer 000073 blev slettet"));
        }

        [Fact]
        public void ADeletionStoppedHalfWayGoesOnWhenTheServerStartsAgain()
        {
            Client client = Registered(), other = Registered();
            foreach (string y in new[] { "78", "79" })
            {
                client.Post("<aendreydernrbenyttersentinel><ydernr>" + y + "</ydernr><initialer>AB</initialer></aendreydernrbenyttersentinel>");
                Assert.Contains("<ydernr>0000" + y + "</ydernr>", other.Next("ydernrbenyttersentinel"));
                client.Post(Insert(y));
            }
            // Both rows must be stored before the server is stopped.
            Assert.Equal(2, Until(() => Query(client, "Haendelse", "Ydernr IN ('000078', '000079')").Count, n => n == 2));

            // the state a deletion of 78 leaves when the server is stopped before it finished
            Assert.True(server.Stop());
            // Marks a deletion of 78 by CD as in progress at half way, with SidstSlettet one
            // second ahead. The restart must then finish that deletion.
            server.Sql("UPDATE S__YdernrOptioner SET SletAf = 'CD', SletUdfoert = 0, SletFejl = 0, SletIGang = 1, SletProgress = 0.5, SidstSlettet = '"
                + DateTime.Now.AddSeconds(1).ToString("yyyy-MM-dd HH:mm:ss") + "' WHERE Ydernr = '000078'");

            // Start returns only once the log shows a new start line for the port.
            server.Start();
            Assert.True(server.LogHas("Ydernummer 000078 blev slettet", 120));
            // A newly registered client queries the restarted server; only the row of 79 may
            // remain.
            Assert.Equal(new[] { "000079" }, Query(Registered(), "Haendelse", "Ydernr IN ('000078', '000079')").Select(r => r["Ydernr"]));
        }

        [Fact]
        public void TransferModeSetReadResendMovesTheLastUpdateBackAndUpdateSetsOnlyAMissingMode()
        {
            Client client = Registered();
            // gensend with gensendfra moves lastSuccessFullUpdate in the server properties back to
            // that time, as checked below.
            client.Post("<settransfermode><ydernr>75</ydernr><initialer>AB</initialer><maade>2</maade><gensend>true</gensend><gensendfra>2004-06-01 00:00:00</gensendfra></settransfermode>");
            // The reply is an empty element, so the whole text is compared.
            Assert.Equal("<ReplySetTransferMode />", client.Next("ReplySetTransferMode"));
            client.Post("<getactueltransfermode><ydernr>75</ydernr></getactueltransfermode>");
            Assert.Contains("<FieldName>Maade</FieldName><IntValue>2</IntValue>", client.Next("ActuelTransferMode"));
            // getProperties is called directly on the remote server object and polled until the
            // posted change shows.
            Assert.Equal("2004-06-01 00:00:00", Until(() => Convert.ToString(client.Server.getProperties()["lastSuccessFullUpdate"]), v => v == "2004-06-01 00:00:00"));

            // the job queue takes commands in order: once 76 has its mode, the update of 75 has run
            client.Post("<updatetransfermode><ydernr>75</ydernr><initialer>AB</initialer><maade>3</maade></updatetransfermode>");
            client.Post("<updatetransfermode><ydernr>76</ydernr><initialer>AB</initialer><maade>3</maade></updatetransfermode>");
            Func<string> modes = () => string.Join(" ", Query(client, "S__OverfoerselsMaade", "Ydernr IN ('000075', '000076')").Select(r => r["Ydernr"] + ":" + r["Maade"]).OrderBy(m => m));
            // 75 keeps mode 2 from settransfermode because it already had a mode. 76 had none and
            // gets 3.
            Assert.Equal("000075:2 000076:3", Until(modes, m => m.Contains("000076")));
            // updatetransfermode sends no ReplySetTransferMode. The one from settransfermode was
            // already taken by Next, so none may be left.
            Assert.DoesNotContain(client.All(), r => r.StartsWith("<ReplySetTransferMode"));
        }

        [Fact]
        public void SystemnameAndGivestatusWriteStatusRowsByTheirUpdateRules()
        {
            Client client = Registered();
            // Status rows are stored under this identifier in Sub1.
            string id = client.Sender.getSenderIdentifier();
            client.Post("<systemname><name>EPJ-A</name><version>4.2</version></systemname>");
            client.Post("<givestatus><version>1.2</version><event>install</event><comment>ok</comment><errornum>0</errornum></givestatus>");
            client.Post("<givestatus><version>1.2</version><event>install</event><comment>fejlede</comment><errornum>7</errornum></givestatus>");
            // KlientRegistrering rows are left out. Rows are sorted by Navn, and a missing Status
            // shows as NULL.
            Func<string> rows = () => string.Join(" | ", Query(client, "S__Status", "Sub1 = '" + id + "' AND Navn <> 'KlientRegistrering'").OrderBy(r => r["Navn"])
                .Select(r => r["Navn"] + " " + (r.ContainsKey("Status") ? r["Status"] : "NULL") + " " + r["Tekst"]));
            // UpdateOnly: a new row gets no Status; an existing one gets it
            string expected = "EPJSystem 0 EPJ-A | EPJVersion NULL 4.2 | KlientAutoopdFejl 7 install, 1.2: fejlede";
            // KlientAutoopdFejl holds only the second givestatus: errornum 7 and the text "event,
            // version: comment". The first one's ok text is replaced.
            Assert.Equal(expected, Until(rows, r => r == expected));

            client.Post("<systemname><name>EPJ-B</name><version>4.3</version></systemname>");
            // On the second systemname, EPJVersion already exists and gets Status 1. EPJSystem and
            // both texts take the new values.
            expected = "EPJSystem 0 EPJ-B | EPJVersion 1 4.3 | KlientAutoopdFejl 7 install, 1.2: fejlede";
            Assert.Equal(expected, Until(rows, r => r == expected));
        }
    }
}
