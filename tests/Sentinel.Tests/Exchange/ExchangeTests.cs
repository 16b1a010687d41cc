/*
 * Runs the Exchange service inside the test process by calling ServiceBase's protected OnStart and
 * OnStop through reflection, with a TestServer object published over an HTTP remoting channel on
 * the port the Exchange reads from the registry. Each test instance gets its own temporary folder
 * for the Mono registry and the database data, and the constructor writes the registry values
 * before the service is started. On Register the TestServer keeps the caller's AsyncReply, so Send
 * can push encrypted commands back into the running Exchange. Tests check their results through
 * TestServer.Received and through the part of the shared log file written after construction. Two
 * tests skip the service and drive refreshschedule and OnceAWeekTask directly through static
 * state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Http;
using System.ServiceProcess;
using System.Threading;
using dk.dalvilix.Cryptography;
using dk.dalvilix.Util;
using dk.welvelio.Communication;
using dk.welvelio.Log;
using dk.welvelio.Property;
using Microsoft.Win32;
using Sentinel.Database.SentinelLokal;
using Xunit;

namespace Sentinel.Tests.Exchange
{
    /// <summary>The Exchange service started as mono-service starts it (ExchangeService.OnStart/OnStop), against a local server stand-in.</summary>
    [Collection("Server")]
    public class ExchangeTests : IDisposable
    {
        // Records what the Exchange sends; at <Register> it calls the Exchange back as the local server does.
        internal class TestServer : MarshalByRefObject, IServerInterface
        {
            /// <summary>
            /// Decrypted commands in arrival order. Add locks the list because remoting calls can
            /// arrive on several threads.
            /// </summary>
            public readonly List<string> Received = new List<string>();
            /// <summary>
            /// Number of Register commands to refuse with 2 before one is accepted. The check runs
            /// before the decrement, so with 1 the first Register sees 1 &gt; 0 and gets 2, and the
            /// second sees 0 and is accepted.
            /// </summary>
            public int RefuseRegisters;
            /// <summary>
            /// Sender of the latest Register, refused or accepted. It stays null until the Exchange
            /// first registers, and Send needs it.
            /// </summary>
            public AsyncReply Client;

            /// <summary>
            /// Every command is decrypted and recorded. Anything that is not a Register gets 0
            /// without touching Client.
            /// </summary>
            public object sendCommand(AsyncReply sender, string command)
            {
                string xml = Add(command);
                if (!xml.StartsWith("<Register"))
                    return 0;
                Client = sender;
                if (RefuseRegisters-- > 0)
                    return 2;
                // The accepted reply is whatever cryptReply returns after it sends the encrypted
                // text to the same sender.
                return InterfaceUtil.cryptReply(sender, "<HelloClient/>");
            }

            /// <summary>
            /// Posted commands are only recorded and always get 0. A Register sent this way neither
            /// sets Client nor counts against RefuseRegisters.
            /// </summary>
            public object postCommand(AsyncReply sender, string command)
            {
                Add(command);
                return 0;
            }

            private string Add(string command)
            {
                // Commands arrive encrypted, and the tests compare against plain XML, so only the
                // decrypted text is stored.
                string xml = CryptUtils.Decrypt(command);
                lock (Received)
                    Received.Add(xml);
                return xml;
            }

            public ILog getLog() { return null; }
            public IProperties getProperties() { return null; }
            /// <summary>
            /// A null lease means the remoting lifetime service never expires the marshalled
            /// object, so it stays reachable for a whole test however long the waits take.
            /// </summary>
            public override object InitializeLifetimeService() { return null; }
        }

        private readonly TestServer server = new TestServer();
        private readonly HttpChannel channel;
        private readonly RegistryKey key;
        /// <summary>
        /// The log sits beside the assembly of ExchangeService and is shared by every test and run,
        /// so only the part after logStart is read.
        /// </summary>
        private readonly string logFile = Path.Combine(Path.GetDirectoryName(typeof(ExchangeService).Assembly.Location), "SentinelExchange.log");
        private readonly long logStart;
        private ExchangeService service;

        public ExchangeTests()
        {
            // A fresh GUID-named folder keeps each test's registry and database apart from those
            // of other tests.
            string dir = Path.Combine(Path.GetTempPath(), "exchange-" + Guid.NewGuid().ToString("N"));
            // Mono's Registry keeps its keys under MONO_REGISTRY_PATH, so this has to be set
            // before Registry.LocalMachine is used further down.
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(dir, "registry"));
            Environment.SetEnvironmentVariable("SENTINEL_SQLSERVER_DATA", Path.Combine(dir, "data"));
            Directory.CreateDirectory(Path.Combine(dir, "data"));
            // the database as the server leaves it (FasteTabeller.xml from the test's own folder: assemblies run shadow-copied)
            string binDir = Path.GetDirectoryName(new Uri(typeof(ExchangeTests).Assembly.CodeBase).LocalPath);
            // The database is checked against FasteTabeller.xml before the service starts, so the
            // Exchange finds it ready.
            new SentinelLokalDatabase("localhost", "", "Sentinel", Path.Combine(binDir, "FasteTabeller.xml"), "sentinel", "").CheckSentinelDatabase("sentinel", "", true);

            // The channel listens on this port, and the same number goes into LocalServerPort so
            // the Exchange connects to TestServer.
            int port = FreePort();
            key = Registry.LocalMachine.CreateSubKey(@"Software\Sentinel");
            foreach (string name in new[] { "MinIpAddr", "MaxIpAddr" })
                key.SetValue(name, "127.0.0.1");
            foreach (string name in new[] { "serverURL", "restoreDataServerURL", "UpdServerURL" })
                key.SetValue(name, "http://127.0.0.1:" + FreePort() + "/none");   // no central server
            key.SetValue("LocalServerPort", port);
            key.SetValue("UpdAutoUpdate", 0);
            key.SetValue("RetryCommunicate", 1);
            // 60 minutes is what the first test expects to see logged as "hvert 3600. sekund".
            key.SetValue("UploadIntervalMin", 60);
            key.SetValue("lastSuccessFullUpdate", DateTime.Now.ToString(XmlUtil.DateTimeFormat));

            channel = ChannelUtil.createHttpSoapChannel("testserver", port, "127.0.0.1");
            ChannelServices.RegisterChannel(channel, false);
            RemotingServices.Marshal(server, "SentinelLocalServer/ServerInterface");
            // Offset of this test's first log byte, or 0 if no log exists yet.
            logStart = File.Exists(logFile) ? new FileInfo(logFile).Length : 0;
        }

        /// <summary>
        /// Stops a service the test left running, then disconnects and unregisters. This frees the
        /// channel name "testserver" for the next instance, since remoting rejects a second channel
        /// with the same name.
        /// </summary>
        public void Dispose()
        {
            if (service != null)
                Stop();
            RemotingServices.Disconnect(server);
            ChannelServices.UnregisterChannel(channel);
        }

        internal static int FreePort()
        {
            // Port 0 makes the OS pick an unused loopback port. It is read from the endpoint and
            // released again with Stop.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        private void Start()
        {
            service = new ExchangeService();
            // OnStart is invoked with an empty argument array, the way mono-service starts the
            // service.
            typeof(ServiceBase).GetMethod("OnStart", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(service, new object[] { new string[0] });
            // Start returns only once the start line is in the log, failing after 20 s.
            WaitForLog("Sentinel Exchange er startet", 20);
        }

        private void Stop()
        {
            // Setting service to null keeps Dispose from calling OnStop a second time.
            typeof(ServiceBase).GetMethod("OnStop", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(service, null);
            service = null;
        }

        private string Log()
        {
            // FileShare.ReadWrite lets the file be opened while the service's logger still has it
            // open for writing.
            using (FileStream fs = new FileStream(logFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (StreamReader reader = new StreamReader(fs))
            {
                fs.Position = logStart;
                return reader.ReadToEnd();
            }
        }

        private string WaitForLog(string text, int seconds)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            // Polls every 100 ms until the file exists and holds the text, or the deadline passes.
            // The Assert below then reports a timeout as a failure.
            while (!(File.Exists(logFile) && Log().Contains(text)) && DateTime.Now < end)
                Thread.Sleep(100);
            Assert.Contains(text, Log());
            // The log is read again after the assert, so the caller may get text written after the
            // match.
            return Log();
        }

        private void Send(string xml)
        {
            // Calls back into the Exchange through the sender captured at Register, and requires
            // the Exchange to answer 0.
            Assert.Equal(0, InterfaceUtil.cryptReply(server.Client, xml));
        }

        [Fact]
        public void StartRegistersWithTheLocalServerUntilItAnswers0AndStopUnregisters()
        {
            // One refusal forces the Exchange to retry, so two Register commands are expected
            // before Start returns.
            server.RefuseRegisters = 1;
            Start();

            List<string> registers = server.Received.Where(x => x.StartsWith("<Register")).ToList();
            Assert.Equal(2, registers.Count);
            Assert.Equal("__exchange", server.Client.getSenderIdentifier());
            Assert.Contains("__exchange", registers[1]);
            string log = WaitForLog("Planlagt opgave UploadByInterval: hvert 3600. sekund", 10);
            Assert.Contains("kan ikke registreres i Sentinel Lokal Server", log);
            Assert.Contains("Kontaktet af Lokal Server", log);
            Assert.Contains("Planlagt opgave SentinelExchangeAlive", log);

            Stop();
            Assert.Equal("<Unregister/>", server.Received.Last());
            Assert.Contains("Sentinel Exchange er lukket ned", Log());
            // After OnStop no channel named "http" is left registered.
            Assert.DoesNotContain(ChannelServices.RegisteredChannels, c => c.ChannelName == "http");
        }

        [Fact]
        public void MessagesFromTheServerAreTakenOrHandedOn()
        {
            Start();

            // The registry is changed while the service runs. refreshschedule makes the Exchange
            // read it again, and 5 minutes show up as 300 seconds.
            key.SetValue("UploadIntervalMin", 5);
            Send("<refreshschedule/>");
            WaitForLog("Planlagt opgave UploadByInterval: hvert 300. sekund", 10);

            Send("<syncronizewithcentralserver><onlydata>false</onlydata></syncronizewithcentralserver>");
            // The sync fails because serverURL points at a port with nothing listening.
            WaitForLog("Fejl i kommunikation med central server (download)", 20);

            Send("<giveStatus><version>1.2.3</version><event>Server install</event><success>true</success><comment>Ok</comment></giveStatus>");
            WaitForLog("givestatus: '1.2.3', 'Server install', 'True', 'Ok'", 10);

            Send("<requestrestoredatafromcentralserver><ydernr>12345</ydernr><kode>k</kode><startDato>2030-01-01</startDato></requestrestoredatafromcentralserver>");
            WaitForLog("(RequestRestoreDataFromCentralServer)", 10);
            DateTime end = DateTime.Now.AddSeconds(10);
            // The restore status is posted back to the server, so the test polls Received for up
            // to 10 s instead of the log.
            while (!server.Received.Any(x => x.StartsWith("<RefreshRestoreDataStatus")) && DateTime.Now < end)
                Thread.Sleep(100);
            Assert.Contains(server.Received, x => x.StartsWith("<RefreshRestoreDataStatus"));
        }

        [Fact]
        public void WithoutAnIntervalTheUploadRunsOnTheChosenWeekdays()
        {
            List<string> logged = new List<string>();
            // Without the service nothing sets up the global properties and log, so this test sets
            // both itself and captures log lines in a list.
            Props.SetProps(new RegistryProperties(Registry.LocalMachine, @"Software\Sentinel"));
            Logs.setLog(new ListLog(logged));
            // An interval of 0 switches to weekday planning. The assertion also expects Friday at
            // 15:00, though no Friday values are written here.
            key.SetValue("UploadIntervalMin", 0);
            key.SetValue("UploadMandag", "True");
            key.SetValue("UploadMandagTimer", 7);
            key.SetValue("UploadMandagMinut", 30);

            new global::Sentinel.Exchange().refreshschedule();

            List<string> planned = logged.Where(l => l.StartsWith("Planlagt opgave")).ToList();
            Assert.Equal(new[] { "Planlagt opgave Monday: hver Monday kl. 07:30:00", "Planlagt opgave Friday: hver Friday kl. 15:00:00" }, planned);
            // Schedule is static, so the planned weekday tasks are removed to keep them out of
            // later tests.
            Schedule.remove(DayOfWeek.Monday);
            Schedule.remove(DayOfWeek.Friday);
        }

        [Fact]
        public void AWeeklyTaskRunsAtOnceWhenMoreThanMaxIntervalHasPassedSinceLastCall()
        {
            // maxInterval and lastCall are static on Schedule and are set before each task is
            // created and started.
            Schedule.maxInterval = 10000;
            DayOfWeek inThreeDays = DateTime.Now.AddDays(3).DayOfWeek;
            int runs = 0;
            foreach (DateTime lastCall in new[] { DateTime.Now.AddDays(-8), DateTime.Now.AddDays(-1) })
            {
                // First pass: the last call was 8 days ago, so the run three days ahead counts as
                // missed and runs at once. Second pass: the last call was 1 day ago, so nothing
                // runs within 500 ms. In total runs ends at 1.
                Schedule.lastCall = lastCall;
                OnceAWeekTask task = new OnceAWeekTask(inThreeDays, 12, 0, 0, t => Interlocked.Increment(ref runs));
                int before = runs;
                task.Start();
                // the missed run goes at once on a pool thread (waited for); the other is planned days ahead
                SpinWait.SpinUntil(() => Volatile.Read(ref runs) > before, lastCall < DateTime.Now.AddDays(-7) ? 60000 : 500);
                task.Stop();
            }
            Assert.Equal(1, runs);
        }

        /// <summary>
        /// Collects log messages under a lock and ignores the severity.
        /// </summary>
        private class ListLog : ILog
        {
            private readonly List<string> lines;

            public ListLog(List<string> lines)
            {
                this.lines = lines;
            }

            public void log(string message, LogSeverity severity)
            {
                lock (lines)
                    lines.Add(message);
            }
        }
    }
}
