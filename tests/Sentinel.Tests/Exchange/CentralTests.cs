/*
 * Builds a private test environment for each test instance: a temp folder that holds the Mono
 * registry and database data, a Sentinel database checked against FasteTabeller.xml, a running
 * CentralServer whose log lines go into calls, registry values that point the Exchange at it, and
 * a SOAP HTTP channel that publishes TestServer. The order matters: the environment variables are
 * set before the database and registry are touched, and central exists before Values reads its
 * Port. Dispose undoes the setup in reverse and first waits for the restore thread to go idle.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Http;
using System.ServiceProcess;
using System.Threading;
using dk.dalvilix.Util;
using dk.welvelio.Communication;
using dk.welvelio.Property;
using Microsoft.Win32;
using Sentinel.Database.SentinelLokal;

namespace Sentinel.Tests.Exchange
{
	/// <summary>What the Exchange's sync and restore tests start from: a fresh database and registry, the central server
	/// stand-in (its calls in calls) and ExchangeTests' TestServer in place of the local server.</summary>
	public abstract class CentralTests : IDisposable
	{
		private protected readonly ExchangeTests.TestServer server = new ExchangeTests.TestServer();
		protected readonly HttpChannel channel;
		protected readonly RegistryKey key;
		protected readonly string dir, binDir;
		protected readonly SentinelLokalDatabase sdb;
		protected readonly CentralServer.CentralServer central;
		protected readonly List<string> calls = new List<string>();
		protected ExchangeService service;

		protected CentralTests(string name)
		{
			// The "N" format gives 32 hex digits without hyphens, so each instance gets its own
			// folder.
			dir = Path.Combine(Path.GetTempPath(), name + "-" + Guid.NewGuid().ToString("N"));
			// Mono keeps its registry in files under MONO_REGISTRY_PATH, so the keys created below
			// stay inside dir.
			Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(dir, "registry"));
			Environment.SetEnvironmentVariable("SENTINEL_SQLSERVER_DATA", Path.Combine(dir, "data"));
			Directory.CreateDirectory(Path.Combine(dir, "data"));
			// CodeBase is a file URI, and LocalPath turns it into the folder the test assembly
			// came from.
			binDir = Path.GetDirectoryName(new Uri(typeof(CentralTests).Assembly.CodeBase).LocalPath);
			sdb = new SentinelLokalDatabase("localhost", "", "Sentinel", Path.Combine(binDir, "FasteTabeller.xml"), "sentinel", "");
			sdb.CheckSentinelDatabase("sentinel", "", true);
			// the Exchange reads FasteTabeller.xml beside its (shadow-copied) assembly
			string exchangeDir = Path.GetDirectoryName(typeof(ExchangeService).Assembly.Location);
			if (!File.Exists(Path.Combine(exchangeDir, "FasteTabeller.xml")))
				File.Copy(Path.Combine(binDir, "FasteTabeller.xml"), Path.Combine(exchangeDir, "FasteTabeller.xml"));

			// Log appends under a lock on calls, so readers of calls should take the same lock.
			central = new CentralServer.CentralServer(Path.Combine(dir, "central"), ExchangeTests.FreePort()) { Log = s => { lock (calls) calls.Add(s); } };
			central.Start();
			// This is a second free port, used for the local test server rather than the central
			// one.
			int port = ExchangeTests.FreePort();
			key = Registry.LocalMachine.CreateSubKey(@"Software\Sentinel");
			foreach (string[] value in Values(port))
				key.SetValue(value[0], value[1]);
			key.SetValue("UpdAutoUpdate", 0);
			Props.SetProps(new RegistryProperties(Registry.LocalMachine, @"Software\Sentinel"));

			channel = ChannelUtil.createHttpSoapChannel(name + "testserver", port, "127.0.0.1");
			ChannelServices.RegisterChannel(channel, false);
			// The server has to be published after the channel is registered so that it is
			// reachable on the port.
			RemotingServices.Marshal(server, "SentinelLocalServer/ServerInterface");
		}

		/// <summary>The registry values that point the Exchange at the test server on port and at the stand-in.</summary>
		protected string[][] Values(int port)
		{
			// This reads central.Port, so it only works once central has been constructed.
			string url = "http://127.0.0.1:" + central.Port + "/";
			return new[] { new[] { "MinIpAddr", "127.0.0.1" }, new[] { "MaxIpAddr", "127.0.0.1" }, new[] { "LocalServerPort", port.ToString() },
				new[] { "serverURL", url + "SentinelServices.asmx" }, new[] { "restoreDataServerURL", url + "SentinelRestoreServices.asmx" },
				new[] { "UpdServerURL", url + "SentinelUpdateService.asmx" }, new[] { "RetryCommunicate", "1" }, new[] { "UploadIntervalMin", "60" } };
		}

		public void Dispose()
		{
			// OnStop is protected on ServiceBase, so the service is stopped through reflection.
			if (service != null)
				typeof(ServiceBase).GetMethod("OnStop", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(service, null);
			// the restore thread looks for more work 15 s after its last; the next test's restore waits for it to end
			FieldInfo running = typeof(global::Sentinel.Exchange).GetField("RestoreDataJobThreadStatus", BindingFlags.NonPublic | BindingFlags.Static);
			// The wait is capped at 300 × 100 ms = 30 s, and it carries on without failing if the
			// status never reaches 0.
			for (int i = 0; i < 300 && (int)running.GetValue(null) != 0; i++)
				Thread.Sleep(100);
			RemotingServices.Disconnect(server);
			ChannelServices.UnregisterChannel(channel);
			central.Dispose();
		}

		protected void Place(string path, string content)
		{
			// path may include subfolders, which are created under central.Folder before the file
			// is written.
			Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(central.Folder, path)));
			File.WriteAllText(Path.Combine(central.Folder, path), content);
		}
	}
}
