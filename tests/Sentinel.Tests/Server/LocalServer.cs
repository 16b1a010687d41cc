using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Remoting.Channels;
using System.Threading;
using dk.dalvilix.Cryptography;
using dk.dalvilix.Util;
using dk.welvelio.Communication;
using Mono.Data.Sqlite;
using Xunit;

namespace Sentinel.Tests.Server
{
    /// <summary>
    /// The local server as a mono-service child process on its own temp program folder (a copy of LocalSentinelServer.exe
    /// and what it loads, so the clients' types are unknown to it as in a real installation), database folder, registry
    /// and port, bound to 127.0.0.1. Shared by every test of [Collection("Server")].
    /// </summary>
    public class LocalServer : IDisposable
    {
        public readonly string Dir, Url, ProgramDir;
        public readonly int Port;
        private Process process;
        private readonly System.Text.StringBuilder output = new System.Text.StringBuilder();
        private static readonly string[] programFiles = { "LocalSentinelServer.exe*", "FasteTabeller.xml", "SentinelLib.dll", "Converter.dll",
            "ICSharpCode.SharpZipLib.dll", "Mono.Data.Sqlite.dll", "System.*.dll" };

        public LocalServer() : this(new string[0]) { }

        /// <summary>Starts a server on a fresh folder; extra registry values as name, type, value triples.</summary>
        protected LocalServer(params string[] registry)
        {
            Dir = Path.Combine(Path.GetTempPath(), "sentinelserver" + Path.GetRandomFileName().Replace(".", ""));
            string key = Path.Combine(Dir, "registry", "LocalMachine", "software", "sentinel");
            Directory.CreateDirectory(key);
            Directory.CreateDirectory(Path.Combine(Dir, "data"));
            ProgramDir = Directory.CreateDirectory(Path.Combine(Dir, "program")).FullName;
            foreach (string file in programFiles.SelectMany(f => Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, f)))
                File.Copy(file, Path.Combine(ProgramDir, Path.GetFileName(file)));
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Url = "http://127.0.0.1:" + Port + "/SentinelLocalServer/ServerInterface";
            var values = new List<string> { "MinIpAddr", "string", "127.0.0.1", "MaxIpAddr", "string", "127.0.0.1",
                "LocalServerPort", "int", Port.ToString(), "LocalServerLogFile", "string", LogFile };
            values.AddRange(registry);
            File.WriteAllText(Path.Combine(key, "values.xml"), "<values>" + string.Concat(Enumerable.Range(0, values.Count / 3).Select(i =>
                string.Format("<value name=\"{0}\" type=\"{1}\">{2}</value>", values[3 * i], values[3 * i + 1], values[3 * i + 2]))) + "</values>");
            Start();
        }

        public string LogFile => Path.Combine(Dir, "server.log");

        public string Log()
        {
            using (var s = new FileStream(LogFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                return new StreamReader(s).ReadToEnd();
        }

        /// <summary>Waits until the log holds text; false at the timeout.</summary>
        public bool LogHas(string text, int seconds = 30)
        {
            for (int i = 0; i < seconds * 10; i++, Thread.Sleep(100))
                if (File.Exists(LogFile) && Log().Contains(text))
                    return true;
            return false;
        }

        /// <summary>mono-service --no-daemon, as the README starts it; returns when the log says the server listens.</summary>
        public void Start()
        {
            var info = new ProcessStartInfo("mono-service", "--no-daemon -l:" + Path.Combine(Dir, "lock") + " LocalSentinelServer.exe")
            { WorkingDirectory = ProgramDir, UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            info.EnvironmentVariables["MONO_REGISTRY_PATH"] = Path.Combine(Dir, "registry");
            info.EnvironmentVariables["SENTINEL_SQLSERVER_DATA"] = Path.Combine(Dir, "data");
            int starts = File.Exists(LogFile) ? Count(Log(), "Lokal Server er startet") : 0;
            process = Process.Start(info);
            process.OutputDataReceived += (o, e) => { lock (output) output.AppendLine(e.Data); };
            process.ErrorDataReceived += (o, e) => { lock (output) output.AppendLine(e.Data); };
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
            for (int i = 0; i < 600 && !process.HasExited && (!File.Exists(LogFile) || Count(Log(), "Lokal Server er startet") == starts); i++)
                Thread.Sleep(100);
            if (File.Exists(LogFile) && Count(Log(), "Lokal Server er startet og lytter paa port " + Port) > starts)
                return;
            Dispose();
            Assert.Fail((process.HasExited ? "exit " + process.ExitCode + " " : "") + output);
        }

        private static int Count(string text, string part) => (text.Length - text.Replace(part, "").Length) / part.Length;

        /// <summary>SIGTERM, as the service manager stops it; true when the process ended within the timeout.</summary>
        public bool Stop(int seconds = 60)
        {
            Process.Start("kill", "-TERM " + process.Id).WaitForExit();
            return process.WaitForExit(seconds * 1000);
        }

        /// <summary>Carries out sql on the server's database file (SQLite, the SQL Server stand-in's).</summary>
        public object Sql(string sql)
        {
            using (var c = new SqliteConnection("Data Source=" + Path.Combine(Dir, "data", "Sentinel.db")))
            using (var cmd = new SqliteCommand(sql, c))
            {
                c.Open();
                return cmd.ExecuteScalar();
            }
        }

        public void Dispose()
        {
            if (!process.HasExited && !Stop())
                process.Kill();
            try { Directory.Delete(Dir, true); } catch (IOException) { }
        }
    }

    /// <summary>A remote client as real clients are: its own HTTP channel for callbacks, an AsyncReply, encrypted commands.</summary>
    public class Client : MarshalByRefObject, IAsyncReply
    {
        private static readonly object channelLock = new object();
        private static bool channel;
        private readonly List<string> replies = new List<string>();
        public readonly IServerInterface Server;
        public readonly AsyncReply Sender;

        public Client(string url, string identifier)
        {
            lock (channelLock)
                if (!channel)
                {
                    ChannelServices.RegisterChannel(ChannelUtil.createHttpSoapChannel(null, 0, "127.0.0.1"), false);
                    channel = true;
                }
            Server = (IServerInterface)Activator.GetObject(typeof(IServerInterface), url);
            Sender = new AsyncReply(this);
            Sender.setSenderIdentifier(identifier);
        }

        /// <summary>A client over socket remoting (UseSocketConnection): calls and replies go over connection.</summary>
        public Client(dk.welvelio.Sockets.Remoting.RemotingClient connection, string identifier)
        {
            Server = (IServerInterface)connection.GetObject(typeof(IServerInterface), "ServerInterface");
            Sender = new AsyncReply(this);
            Sender.setSenderIdentifier(identifier);
        }

        public override object InitializeLifetimeService() => null;

        public int reply(string command)
        {
            lock (replies)
            {
                replies.Add(Zip.FromZippedBase64Command(CryptUtils.Decrypt(command)));
                Monitor.PulseAll(replies);
            }
            return 0;
        }

        public object Send(string xml, bool zipped = false) => Server.sendCommand(Sender, CryptUtils.Encrypt(zipped ? Zip.ToZippedBase64Command(xml, 0) : xml));

        public object Post(string xml) => Server.postCommand(Sender, CryptUtils.Encrypt(xml));

        public object Register(bool zipped = false) => Send("<Register><version>1.0.0.0</version><AcceptsZippedBase64>" + (zipped ? "true" : "false") + "</AcceptsZippedBase64></Register>");

        /// <summary>Takes the first reply (in order of arrival) whose root element is name (with any attributes, or empty);
        /// name may go on with the start of its attributes as the server writes them (query_result id="q1"). Null after the timeout.</summary>
        public string Next(string name, int seconds = 15)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            lock (replies)
                while (true)
                {
                    string found = replies.FirstOrDefault(r => r.StartsWith("<" + name) && r.Length > name.Length + 1 && " />".IndexOf(r[name.Length + 1]) >= 0);
                    if (found != null)
                    {
                        replies.Remove(found);
                        return found;
                    }
                    TimeSpan left = end - DateTime.Now;
                    if (left <= TimeSpan.Zero)
                        return null;
                    Monitor.Wait(replies, left);
                }
        }

        public List<string> All() { lock (replies) return replies.ToList(); }

        /// <summary>Posts keepalive and returns the Status of the KeepAlive reply.</summary>
        public string KeepAlive()
        {
            Post("<keepalive/>");
            string reply = Next("KeepAlive");
            return reply == null ? null : System.Xml.Linq.XElement.Parse(reply).Element("Status").Value;
        }
    }
}
