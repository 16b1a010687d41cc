/*
 * Exercises a running local server end to end through remote clients. Most tests share one
 * LocalServer from the "Server" collection fixture, while tests that must stop the process start
 * their own LocalServer and dispose it. Each test reaches the server through Client objects that
 * register, post commands and then read replies, keepalive answers or the server's log, so the
 * assertions rest on reply codes, relayed messages and log text. One test drives the Connections
 * class directly from several threads, and another runs the example client executable under mono
 * and checks what it prints.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using dk.welvelio.Log;
using Xunit;

// One test at a time: Mono's runtime can crash when test collections load assemblies on several threads at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Sentinel.Tests.Server
{
    /// <summary>
    /// Binds the name "Server" to one shared LocalServer: xUnit creates it once for all classes
    /// marked [Collection("Server")] and disposes it after the last of them, so those classes see
    /// each other's clients and log lines.
    /// </summary>
    [CollectionDefinition("Server")]
    public class ServerCollection : ICollectionFixture<LocalServer> { }

    [Collection("Server")]
    public class ServerTests
    {
        private readonly LocalServer server;
        public ServerTests(LocalServer server) { this.server = server; }

        /// <summary>
        /// Unless an identifier is passed, each call builds one from six hex characters of a new
        /// GUID, so tests sharing the server don't collide on sender identifiers.
        /// </summary>
        private Client NewClient(string id = null) => new Client(server.Url, id ?? "klient" + Guid.NewGuid().ToString("N").Substring(0, 6));

        [Fact]
        public void StartsOnFreshDatabaseStopsBySigtermAndRestartsOnTheSameDatabase()
        {
            // Uses a private server instead of the shared fixture because this test stops and
            // restarts the process; the using block disposes it even when an assertion fails.
            using (var own = new LocalServer())
            {
                // The first start on an empty database must log the creation of the database and
                // its tables before the version steps run.
                string log = own.Log();
                Assert.Contains("Opretter databasen Sentinel", log);
                Assert.Contains("Opretter tabellen S__Status", log);
                Assert.Contains("Genbyggede S__TabelDefinition", log);
                Assert.True(own.LogHas("ConverterService: 0 breve venter paa oversaettelse"));
                Assert.Contains("Sletter alle ydelser", log);   // the new database (DB_Version 0.0.0) goes through the version steps

                // Stop returns true when the process ends after the signal; the log must then end
                // with the shutdown line and its newline, so nothing was written after it.
                Assert.True(own.Stop());
                log = own.Log();
                Assert.Contains("Afregistrerer channelchannel127.0.0.1", log);
                Assert.Contains("Venter på at abonnement servicen stopper", log);
                Assert.EndsWith("Lokal Server er lukket ned" + Environment.NewLine, log);

                // Before the restart, a project file is put in the program folder and the registry
                // value lastSuccessFullUpdate is replaced in the file-backed registry under the
                // server's directory, so the second start can be checked for what it does with
                // each.
                string project = Path.Combine(own.ProgramDir, "Test.project");
                File.WriteAllText(project, "<Project><ProjectDefinition><ProjectName>TestProjekt</ProjectName></ProjectDefinition></Project>");
                string values = Path.Combine(own.Dir, "registry", "LocalMachine", "software", "sentinel", "values.xml");
                var registry = XElement.Load(values);
                // Removes any existing value of that name first, so the file holds exactly one
                // after the Add.
                registry.Elements().Where(v => (string)v.Attribute("name") == "lastSuccessFullUpdate").Remove();
                registry.Add(new XElement("value", new XAttribute("name", "lastSuccessFullUpdate"), new XAttribute("type", "string"), "2026-01-01 00:00:00"));
                registry.Save(values);
                own.Start();
                // The log keeps growing across the restart, so Substring(log.Length) leaves only
                // what the second run wrote.
                string second = own.Log().Substring(log.Length);
                // On the second start nothing is created, the registry value is kept, the project
                // that can't be saved is removed and one file matching Test.*.read appears in the
                // program folder.
                Assert.DoesNotContain("Opretter", second);
                Assert.DoesNotContain("Sletter alle ydelser", second);   // the database is of the server's version now
                Assert.Contains(">2026-01-01 00:00:00<", File.ReadAllText(values));
                Assert.Contains("Projektet TestProjekt kan ikke gemmes", second);
                Assert.False(File.Exists(project));
                Assert.Single(Directory.GetFiles(own.ProgramDir, "Test.*.read"));
                // A new, unregistered client gets the same keepalive answer as in
                // RegisterKeepaliveAndUnregister, which shows the restarted server answers
                // requests.
                Assert.Equal("3", new Client(own.Url, "genstart").KeepAlive());
            }
        }

        /// <summary>A client that takes its time over each reply once Slow is set.</summary>
        private class SlowClient : MarshalByRefObject, dk.welvelio.Communication.IAsyncReply
        {
            /// <summary>
            /// Volatile because the test thread sets it while server reply threads read it; once it
            /// is true, each reply blocks for 20 seconds.
            /// </summary>
            public volatile bool Slow;
            /// <summary>
            /// Returning null gives the remoting object an unlimited lease, so the server can keep
            /// calling back for as long as the test runs.
            /// </summary>
            public override object InitializeLifetimeService() => null;
            public int reply(string command) { if (Slow) System.Threading.Thread.Sleep(20000); return 0; }
        }

        [Fact]
        public void StopsWhileRepliesToASlowClientAreQueued()
        {
            using (var own = new LocalServer())
            {
                var slow = new SlowClient();
                var sender = new dk.welvelio.Communication.AsyncReply(slow);
                sender.setSenderIdentifier("langsom");
                var server = new Client(own.Url, "langsom").Server;
                // Commands are encrypted with CryptUtils before sendCommand or postCommand.
                // Registration happens while replies are still fast, so it returns 0.
                Assert.Equal(0, server.sendCommand(sender, dk.dalvilix.Cryptography.CryptUtils.Encrypt("<Register><version>1.0.0.0</version></Register>")));
                // From here on every reply stalls, so the three keepalives leave replies queued
                // behind a blocked thread when Stop is called.
                slow.Slow = true;
                for (int i = 0; i < 3; i++)
                    server.postCommand(sender, dk.dalvilix.Cryptography.CryptUtils.Encrypt("<keepalive/>"));
                Assert.True(own.Stop());   // the reply threads that are stopped start no new ones that keep the process alive
            }
        }

        [Fact]
        public void RegisterKeepaliveAndUnregister()
        {
            // Keepalive answers follow the client's state: one value before Register, another
            // while registered, and the first again after Unregister. The zipped send path and an
            // unzipped post of a lowercase unregister are both covered.
            Client client = NewClient();
            Assert.Equal("3", client.KeepAlive());
            Assert.Equal(0, client.Register(zipped: true));
            // The first message a newly registered client receives is <HelloClient/>.
            Assert.Equal("<HelloClient/>", client.All().First());
            Assert.Equal("31", client.KeepAlive());
            Assert.Equal(0, client.Send("<Unregister/>", zipped: true));
            Assert.Equal("3", client.KeepAlive());

            Assert.Equal(0, client.Register());
            client.Post("<unregister/>");
            Assert.Equal("3", client.KeepAlive());
            // The log is shared with other tests, so the check names this client's own identifier.
            Assert.Contains("Registrerer Sentinel klient " + client.Sender.getSenderIdentifier(), server.Log());
        }

        [Fact]
        public void ConnectionsKeepEveryClientWhileOthersRegisterAndUnregister()
        {
            // A stress test on Connections without a server. Six threads each keep registering
            // their own connection, counting real clients and looking it up, while this thread
            // registers and unregisters new connections for three seconds. An exception on any
            // thread fails the test.
            var connections = new Connections();
            Exception error = null;
            bool done = false;
            var own = Enumerable.Range(0, 6).Select(i => new dk.welvelio.Communication.AsyncReply(null)).ToArray();
            var threads = own.Select(a => new System.Threading.Thread(() =>
            {
                try
                {
                    // Volatile.Read makes each loop see the main thread's write to done.
                    while (!System.Threading.Volatile.Read(ref done))
                    {
                        connections.registerConnection(a, false, new Version(1, 0));
                        connections.numOfRealClients();
                        // A registered connection must stay findable while other entries are
                        // removed at the same time.
                        Assert.NotNull(connections.getConnection(a));
                    }
                }
                catch (Exception e) { error = e; }
            })).ToArray();
            Array.ForEach(threads, t => t.Start());
            Stopwatch watch = Stopwatch.StartNew();
            try
            {
                // Ends early once a worker has recorded an error.
                while (error == null && watch.ElapsedMilliseconds < 3000)
                {
                    var other = new dk.welvelio.Communication.AsyncReply(null);
                    connections.registerConnection(other, false, new Version(1, 0));
                    connections.unregisterConnection(other);
                }
            }
            catch (Exception e) { error = e; }
            // Workers are stopped and joined before error is checked, so none of them can still be
            // writing it.
            done = true;
            Array.ForEach(threads, t => t.Join());
            Assert.Null(error);
        }

        [Fact]
        public void RegisterFailsWhenTheClientCannotBeCalledBack()
        {
            Client client = NewClient();
            // An AsyncReply that wraps null can't take callbacks, so Register returns 2 and the
            // server logs that it can't reach the client with this identifier.
            var unreachable = new dk.welvelio.Communication.AsyncReply(null);
            unreachable.setSenderIdentifier("uden_svar");
            Assert.Equal(2, client.Server.sendCommand(unreachable, dk.dalvilix.Cryptography.CryptUtils.Encrypt("<Register/>")));
            Assert.True(server.LogHas("Lokal Server kan ikke kontakte klient uden_svar"));
        }

        [Fact]
        public void LoginAndLogoutOfAYdernrThatUsesSentinel()
        {
            // The second client, other, shows that the benyttersentinel change is broadcast to
            // other registered clients as well as to the sender.
            Client client = NewClient(), other = NewClient();
            client.Register();
            other.Register();
            client.Post("<logind><ydernr>77</ydernr><initialer>XY</initialer></logind>");
            Assert.Equal("100", client.KeepAlive());

            client.Post("<aendreydernrbenyttersentinel><ydernr>77</ydernr><initialer>XY</initialer></aendreydernrbenyttersentinel>");
            // The broadcast carries the ydernr padded to six digits: 77 becomes 000077.
            string broadcast = "<ydernrbenyttersentinel><ydernr>000077</ydernr><initialer>XY</initialer><benyttersentinel>true</benyttersentinel></ydernrbenyttersentinel>";
            Assert.Equal(broadcast, other.Next("ydernrbenyttersentinel"));
            Assert.Equal(broadcast, client.Next("ydernrbenyttersentinel"));
            client.Post("<hentydernrbenyttersentinel><ydernr>77</ydernr></hentydernrbenyttersentinel>");
            Assert.Contains("<benyttersentinel>true</benyttersentinel>", client.Next("ydernrbenyttersentinel"));

            // Once the ydernr is marked, logind yields adviserompraksissamtykke and
            // loggedinchanged with loggedin true, and the keepalive answer differs from the one
            // after the first logind; logud sets loggedin back to false.
            client.Post("<logind><ydernr>77</ydernr><initialer>XY</initialer></logind>");
            Assert.NotNull(client.Next("adviserompraksissamtykke"));
            Assert.Contains("<loggedin>true</loggedin>", client.Next("loggedinchanged"));
            Assert.Equal("10", client.KeepAlive());

            client.Post("<logud><ydernr>77</ydernr><initialer>XY</initialer></logud>");
            Assert.Contains("<loggedin>false</loggedin>", client.Next("loggedinchanged"));
            Assert.Equal("31", client.KeepAlive());
        }

        [Fact]
        public void EchoRelaysAndOtherCommands()
        {
            Client client = NewClient(), other = NewClient();
            client.Register();
            other.Register();
            client.Post("<echo><tekst>hej</tekst></echo>");
            Assert.Equal("<echo><tekst>hej</tekst></echo>", client.Next("echo"));

            client.Post("<adminstrer><ydernr>5</ydernr><initialer>AB</initialer><cpr>0101011234</cpr><kontekst>k</kontekst></adminstrer>");
            // adminstrer comes back with the ydernr padded to six digits (5 becomes 000005) and
            // the other fields unchanged.
            Assert.Equal("<adminstrer><ydernr>000005</ydernr><initialer>AB</initialer><cpr>0101011234</cpr><kontekst>k</kontekst></adminstrer>", client.Next("adminstrer"));
            // An onbehafeof attribute that names other's identifier routes udfoerkommando to that
            // client, and the sender gets nothing within a one-second wait.
            client.Post("<udfoerkommando onbehafeof=\"" + other.Sender.getSenderIdentifier() + "\"><kommandokode>vis</kommandokode></udfoerkommando>");
            Assert.Contains("<kommandokode>vis</kommandokode>", other.Next("udfoerkommando"));
            Assert.Null(client.Next("udfoerkommando", 1));

            // export and import must reach the log as commands, not as unknown commands like
            // ukendt.
            client.Post("<export/>");
            client.Post("<import/>");
            client.Post("<ukendt/>");
            Assert.True(server.LogHas("unknown command 'ukendt'"));
            Assert.Contains("cmd=export", server.Log());
            Assert.Contains("cmd=import", server.Log());
            Assert.DoesNotContain("unknown command 'export'", server.Log());
        }

        [Fact]
        public void LogAndPropertiesForARemoteClient()
        {
            Client client = NewClient();
            // getLog returns a remote logger whose lines land in the server's own log, and
            // getProperties exposes LocalServerPort, which must equal the fixture's port.
            client.Server.getLog().log("fjernlog fra klient", LogSeverity.Info);
            Assert.Contains("fjernlog fra klient", server.Log());
            Assert.Equal(server.Port.ToString(), client.Server.getProperties()["LocalServerPort"].ToString());
        }

        [Fact]
        public void ExampleClientSendsACommandAndPrintsTheReplies()
        {
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SentinelClient.exe");
            // Runs SentinelClient.exe from the test output folder under mono, passing the server
            // URL, a client name, -w 1 and one echo command, and captures standard output.
            var info = new ProcessStartInfo("mono", "\"" + exe + "\" " + server.Url + " eksempel -w 1 \"<echo><tekst>hej</tekst></echo>\"")
            { UseShellExecute = false, RedirectStandardOutput = true };
            using (Process p = Process.Start(info))
            {
                // Reading all output before WaitForExit keeps the child from blocking on a full
                // pipe.
                string output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                // the echo reply may come before postCommand returns
                Assert.Equal(new[] { "postCommand: 0", "register: 0", "svar: <HelloClient/>", "svar: <echo><tekst>hej</tekst></echo>", "unregister: 0" },
                    output.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries).OrderBy(l => l, StringComparer.Ordinal));
                // Sorting makes the list comparison independent of order, but this check still
                // requires the HelloClient reply to be printed first.
                Assert.StartsWith("svar: <HelloClient/>", output);
            }
        }
    }
}
