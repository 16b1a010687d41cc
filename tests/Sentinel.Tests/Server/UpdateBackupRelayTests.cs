/*
 * Tests the server's timed backup, its self-update from packages in an update folder, the client
 * package download, and relays between clients and the identifiers __exchange and
 * __serveradministration. UpdateServer points UpdNewZipDir at a new temporary folder and builds
 * Server_<version>.zip packages whose Setup.exe records its arguments, so a test can tell whether,
 * and with what, the server ran setup. Most tests share one UpdateServer and remove the packages
 * and registrations they create. The backup test starts its own server with the backup and update
 * minute set just ahead.
 */
using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using ICSharpCode.SharpZipLib.Zip;
using Microsoft.CSharp;
using Xunit;

namespace Sentinel.Tests.Server
{
    /// <summary>A server whose update folder (UpdNewZipDir) is Upd; the server's own version is 4.0.24 (Directory.Build.props).</summary>
    public class UpdateServer : LocalServer, IDisposable
    {
        /// <summary>
        /// A temporary folder created in the constructor and deleted on Dispose.
        /// </summary>
        public readonly string Upd;

        public UpdateServer() : this(new string[0]) { }

        /// <summary>
        /// The folder name is a random file name with its dot removed, under the temp folder; any
        /// extra registry triples follow the UpdNewZipDir triple.
        /// </summary>
        internal UpdateServer(params string[] registry) : this(Path.Combine(Path.GetTempPath(), "upd" + Path.GetRandomFileName().Replace(".", "")), registry) { }

        /// <summary>
        /// Directory.CreateDirectory runs in the base call, so the folder exists before the server
        /// starts.
        /// </summary>
        private UpdateServer(string upd, string[] registry) : base(new[] { "UpdNewZipDir", "string", Directory.CreateDirectory(upd).FullName }.Concat(registry).ToArray())
        {
            Upd = upd;
        }

        /// <summary>Server_&lt;version&gt;.zip in Upd; with setup its Setup.exe writes its arguments to setup-ran.txt beside itself.</summary>
        public string ServerPackage(string version, bool setup = true)
        {
            // Builds the package contents in a scratch folder, zips it as Server_<version>.zip in
            // Upd without recursing, then deletes the scratch folder.
            string src = Path.Combine(Upd, "src" + version);
            Directory.CreateDirectory(src);
            if (setup)
            {
                var options = new CompilerParameters { GenerateExecutable = true, OutputAssembly = Path.Combine(src, "Setup.exe") };
                // Setup.exe is compiled from source while the test runs; it writes its arguments,
                // joined by spaces, to setup-ran.txt in its own folder.
                var result = new CSharpCodeProvider().CompileAssemblyFromSource(options, "class Setup { static void Main(string[] a) { " +
                    "System.IO.File.WriteAllText(System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, \"setup-ran.txt\"), string.Join(\" \", a)); } }");
                Assert.False(result.Errors.HasErrors);
            }
            else
                File.WriteAllText(Path.Combine(src, "readme.txt"), "no setup");
            new FastZip().CreateZip(Path.Combine(Upd, "Server_" + version + ".zip"), src, false, "");
            Directory.Delete(src, true);
            // The tests wait for this path, which is inside a Server_<version> folder in Upd.
            return Path.Combine(Upd, "Server_" + version, "setup-ran.txt");
        }

        public static bool WaitFor(Func<bool> condition, int seconds = 20)
        {
            // Checks every 100 ms, so 20 seconds means 200 checks; returns false if the condition
            // never holds.
            for (int i = 0; i < seconds * 10; i++, Thread.Sleep(100))
                if (condition())
                    return true;
            return false;
        }

        /// <summary>
        /// new hides LocalServer's Dispose. Because the class lists IDisposable again, xUnit's
        /// interface call and using blocks reach this method, which deletes Upd after the server is
        /// disposed and ignores an IOException.
        /// </summary>
        public new void Dispose()
        {
            base.Dispose();
            try { Directory.Delete(Upd, true); } catch (IOException) { }
        }
    }

    [Collection("Server")]
    public class UpdateBackupRelayTests : IClassFixture<UpdateServer>
    {
        private readonly UpdateServer s;
        private string Url => s.Url;

        public UpdateBackupRelayTests(UpdateServer s)
        {
            this.s = s;
        }

        private Client Registered(string identifier)
        {
            var c = new Client(Url, identifier);
            Assert.Equal(0, c.Register());
            return c;
        }

        [Fact]
        public void AtTheSetMinuteTheBackupIsMadeAndRestoresAndTheUpdateIsInstalled()
        {
            // bk is the backup folder and ran the path of the package's setup-ran.txt.
            string bk = Path.Combine(Path.GetTempPath(), "bk" + Path.GetRandomFileName()), ran;
            DateTime at;
            UpdateServer u;
            Client klient;
            // the set minute must begin after the server planned it (at its start) and after the package is there: else the next minute
            for (int attempt = 1; ; attempt++)
            {
                // Picks the whole minute at least 30 s and under 90 s away: at 10:15:40, adding 90
                // s gives 10:17:10, which is cut to 10:17:00.
                at = DateTime.Now.AddSeconds(90);
                at = new DateTime(at.Year, at.Month, at.Day, at.Hour, at.Minute, 0);
                string H = at.Hour.ToString(), M = at.Minute.ToString();
                u = new UpdateServer("AutoBackup", "int", "1", "AutoBackupHH", "int", H, "AutoBackupMM", "int", M,
                    "BackupFilenamePattern", "string", Path.Combine(bk, "Sentinel_{0:HHmm}.bak"),
                    "UpdTidspunktBruges", "int", "1", "UpdTidspunktHH", "int", H, "UpdTidspunktMM", "int", M);
                klient = new Client(u.Url, "klient1");
                Assert.Equal(0, klient.Register());
                ran = u.ServerPackage("4.0.25");
                // If setting up the server and package leaves less than two seconds before that
                // minute, the server is disposed and a new minute is picked; the third attempt
                // goes ahead regardless.
                if (DateTime.Now < at.AddSeconds(-2) || attempt == 3)
                    break;
                u.Dispose();
            }
            using (u)
            {
                // Waits for the backup broadcast for the seconds left until the minute plus 100.
                Assert.NotNull(klient.Next("LastSuccessfullBackupChanged", (int)(at - DateTime.Now).TotalSeconds + 100));
                // The name comes from {0:HHmm} in BackupFilenamePattern, which matches
                // at.ToString("HHmm").
                string file = Path.Combine(bk, "Sentinel_" + at.ToString("HHmm") + ".bak");
                Assert.True(File.Exists(file));
                Assert.True(UpdateServer.WaitFor(() => File.Exists(ran) && File.ReadAllText(ran) != "", 60));
                // Setup receives the program folder as its only argument.
                Assert.Equal(u.ProgramDir, File.ReadAllText(ran));
                // the status rows are written after the broadcast
                const string status = "SELECT Tekst FROM S__Status WHERE Sub1 = 'Autobackup' AND Sub2 = 'Status'";
                // The result of WaitFor is ignored here; the next assert reports the failure.
                UpdateServer.WaitFor(() => "Success".Equals(u.Sql(status)));
                Assert.Equal("Success", u.Sql(status));

                // The server is stopped before SentinelDBMaintenance restores the file, which is
                // run with the server's data folder and registry path in its environment.
                Assert.True(u.Stop());
                var restore = Process.Start(new ProcessStartInfo("mono", "SentinelDBMaintenance.exe -r localhost Sentinel " + file)
                { WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory, UseShellExecute = false, RedirectStandardOutput = true,
                  EnvironmentVariables = { ["SENTINEL_SQLSERVER_DATA"] = Path.Combine(u.Dir, "data"), ["MONO_REGISTRY_PATH"] = Path.Combine(u.Dir, "registry") } });
                Assert.Contains("Performing database restore...", restore.StandardOutput.ReadToEnd());
                restore.WaitForExit();
                // the status rows written after the backup are gone
                Assert.Equal(0L, u.Sql("SELECT COUNT(*) FROM S__Status WHERE Sub1 = 'Autobackup'"));
            }
            // Deleted only when every assertion before it has passed.
            Directory.Delete(bk, true);
        }

        [Fact]
        public void ProjectsChangedStartsSetupOfANewerServerPackageOnlyWithoutRealClients()
        {
            // __exchange isn't counted as a real client: with klient1 registered the log reports
            // one connected client and setup doesn't run.
            var exchange = Registered("__exchange");
            var klient = Registered("klient1");
            string ran = s.ServerPackage("4.0.25");
            try
            {
                exchange.Post("<projectschanged/>");
                Assert.True(s.LogHas("Number of connected clients = 1"));
                Assert.NotNull(klient.Next("ProjectsChanged"));
                // One second without the setup file shows the update stayed off while a real
                // client was connected.
                Thread.Sleep(1000);
                Assert.False(File.Exists(ran));

                // With klient1 unregistered, the next projectschanged installs 4.0.25, which is
                // newer than the server's 4.0.24.
                klient.Send("<unregister/>");
                exchange.Post("<projectschanged/>");
                Assert.True(UpdateServer.WaitFor(() => File.Exists(ran)));
                Assert.Equal(s.ProgramDir, File.ReadAllText(ran));
            }
            finally
            {
                // Removes the package so later tests on the shared server don't see it.
                File.Delete(Path.Combine(s.Upd, "Server_4.0.25.zip"));
                exchange.Send("<unregister/>");
            }
        }

        [Fact]
        public void NoNewerPackageDoesNothingAndAPackageWithoutSetupIsReportedToTheExchange()
        {
            var exchange = Registered("__exchange");
            // A package of the server's own version isn't unpacked, so its Server_4.0.24 folder
            // never appears.
            string ran = s.ServerPackage("4.0.24");
            try
            {
                exchange.Post("<projectschanged/>");
                Assert.NotNull(exchange.Next("ProjectsChanged"));
                Thread.Sleep(1000);
                Assert.False(Directory.Exists(Path.GetDirectoryName(ran)));

                // A newer package without Setup.exe makes the server send the exchange a
                // giveStatus reporting a failed Server install and set Status 1 on the
                // AutoopdInstall row.
                s.ServerPackage("4.0.26", setup: false);
                exchange.Post("<projectschanged/>");
                XElement status = XElement.Parse(exchange.Next("giveStatus"));
                Assert.Equal(new[] { "4.0.26", "Server install", "false" }, new[] { "version", "event", "success" }.Select(n => status.Element(n).Value));
                Assert.Equal(1, Convert.ToInt32(s.Sql("SELECT Status FROM S__Status WHERE Navn = 'AutoopdInstall'")));
            }
            finally
            {
                foreach (string zip in Directory.GetFiles(s.Upd, "Server_*.zip"))
                    File.Delete(zip);
                exchange.Send("<unregister/>");
            }
        }

        [Fact]
        public void AnOlderClientIsOfferedTheClientPackageAndGetsItInChunks()
        {
            // 50000 pseudo-random bytes from a fixed seed give the same package on every run.
            byte[] zip = new byte[50000];
            new Random(8).NextBytes(zip);
            File.WriteAllBytes(Path.Combine(s.Upd, "Client_4.0.24.zip"), zip);
            var klient = Registered("klient1");
            try
            {
                XElement offer = XElement.Parse((string)klient.Send("<getnewsentinelversionnumber><clientOS>Debian</clientOS><clientVersion>4.0</clientVersion></getnewsentinelversionnumber>"));
                // A client at 4.0 is offered 4.0.24 with value 0, and its operating system is
                // stored in S__Status.
                Assert.Equal(new[] { "4.0.24", "0" }, new[] { offer.Element("version").Value, offer.Element("value").Value });
                Assert.Equal("Debian", s.Sql("SELECT Tekst FROM S__Status WHERE Navn = 'KlientOperativsystem' AND Sub1 = 'klient1'"));

                // Five requests of up to 16384 bytes from offsets 0, 16384, 32768, 49152 and
                // 65536: the fourth gets 50000 - 3 × 16384 = 848 bytes, the fifth is past the end
                // and gets none, and the pieces joined equal the file.
                var chunks = Enumerable.Range(0, 5).Select(i => XElement.Parse((string)klient.Send("<getclientpacket><clientVersion>4.0.24</clientVersion><from>" + i * 16384 +
                    "</from><maxLen>16384</maxLen></getclientpacket>"))).Select(r => Convert.FromBase64String(r.Element("packet").Value)).ToList();
                Assert.Equal(new[] { 16384, 16384, 16384, 848, 0 }, chunks.Select(c => c.Length));
                Assert.Equal(zip, chunks.SelectMany(c => c));
            }
            finally
            {
                klient.Send("<unregister/>");
            }
        }

        [Fact]
        public void ACurrentClientOrAMissingPackageGetsValueOne()
        {
            // klient2 is never registered, and Send still gets answers. A client already at
            // 4.0.24, or a version with no package, gets value 1 with an empty version or packet.
            var klient = new Client(Url, "klient2");
            Assert.Equal("<Result><version></version><value>1</value></Result>",
                klient.Send("<getnewsentinelversionnumber><clientOS>Debian</clientOS><clientVersion>4.0.24</clientVersion></getnewsentinelversionnumber>"));
            Assert.Equal("<Result><packet></packet><value>1</value></Result>",
                klient.Send("<getclientpacket><clientVersion>9.9</clientVersion><from>0</from><maxLen>100</maxLen></getclientpacket>"));
            klient.Send("<unregister/>");
        }

        [Fact]
        public void ClientCommandsAreRelayedToTheExchangeAndBroadcast()
        {
            var exchange = Registered("__exchange");
            var admin = Registered("__serveradministration");
            var klient = Registered("klient1");
            try
            {
                // A client's syncronizewithcentralserver is forwarded to the exchange with
                // onlydata false added, and the client gets status 0.
                klient.Post("<syncronizewithcentralserver/>");
                Assert.Equal("<syncronizewithcentralserver><onlydata>false</onlydata></syncronizewithcentralserver>", exchange.Next("syncronizewithcentralserver"));
                Assert.Equal("0", XElement.Parse(klient.Next("SyncronizeWithCentralServerStatus")).Element("status").Value);

                klient.Post("<requestrestoredatafromcentralserver><ydernr>1</ydernr></requestrestoredatafromcentralserver>");
                Assert.Equal("<requestrestoredatafromcentralserver><ydernr>1</ydernr></requestrestoredatafromcentralserver>", exchange.Next("requestrestoredatafromcentralserver"));
                exchange.Post("<refreshrestoredatastatus><status>2</status></refreshrestoredatastatus>");
                Assert.Equal("<refreshrestoredatastatus><status>2</status></refreshrestoredatastatus>", admin.Next("refreshrestoredatastatus"));
                // givestatus is relayed to the exchange and stored as a KlientAutoopdFejl row made
                // of the event, version and comment.
                klient.Post("<givestatus><version>1.0</version><event>Install</event><comment>fejl</comment><errornum>3</errornum></givestatus>");
                Assert.NotNull(exchange.Next("givestatus"));
                Assert.Equal("Install, 1.0: fejl", s.Sql("SELECT Tekst FROM S__Status WHERE Navn = 'KlientAutoopdFejl' AND Sub1 = 'klient1'"));

                // refreshschedule and lastsuccessfullupdatechanged from the exchange reach the
                // client, the second as LastSuccessfullUpdateChanged.
                exchange.Post("<refreshschedule/>");
                exchange.Post("<lastsuccessfullupdatechanged/>");
                Assert.NotNull(klient.Next("refreshschedule"));
                Assert.NotNull(klient.Next("LastSuccessfullUpdateChanged"));
            }
            finally
            {
                // Unregisters all three so that later tests start without these registrations.
                foreach (var c in new[] { klient, admin, exchange })
                    c.Send("<unregister/>");
            }
        }

        [Fact]
        public void SyncWithoutTheExchangeTellsTheSenderAndTriesTheUpdate()
        {
            var klient = Registered("klient1");
            const string tried = "updateVersionIfNewVersionIsAvailable(False, 1)";
            // Occurrences in the log are counted by splitting on the text, since n occurrences
            // give n + 1 pieces; a larger count after the post shows a new attempt.
            int before = s.Log().Split(new[] { tried }, StringSplitOptions.None).Length;
            klient.Post("<syncronizewithcentralserver/>");
            // With no exchange registered, the sender gets status 1 and its text.
            Assert.Equal("<SyncronizeWithCentralServerStatus><status>1</status><statustext>Kunne ikke kontakte Exchange Service</statustext></SyncronizeWithCentralServerStatus>",
                klient.Next("SyncronizeWithCentralServerStatus"));
            Assert.True(UpdateServer.WaitFor(() => s.Log().Split(new[] { tried }, StringSplitOptions.None).Length > before));
            klient.Send("<unregister/>");
        }
    }
}
