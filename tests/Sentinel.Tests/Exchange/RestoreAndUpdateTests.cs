/*
 * Tests the Exchange's restore of a practice's data and its download of a new version. Files are
 * placed under the central server's folder, and results are checked through the
 * RefreshRestoreDataStatus posts the TestServer records, the central store's status.log, rows in
 * sdb and the restore properties. Most tests start the Exchange in this process and send it
 * requestrestoredatafromcentralserver or givestatus through server.Client. The download test
 * instead runs SentinelExchange.exe under mono-service as a child process with its own registry
 * files, then inspects the update folder and counts the packet calls the central side recorded.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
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
using dk.dalvilix.Util;
using dk.welvelio.Communication;
using dk.welvelio.Property;
using ICSharpCode.SharpZipLib.Zip;
using Microsoft.Win32;
using Sentinel.Database.SentinelLokal;
using Xunit;

namespace Sentinel.Tests.Exchange
{
	/// <summary>The Exchange's restore of a practice's data and its download of new versions, against the central server stand-in.</summary>
	[Collection("Server")]
	public class RestoreAndUpdateTests : CentralTests
	{
		public RestoreAndUpdateTests() : base("restore")
		{
			// The ydernr is kept with its leading zero. Request uses it as written, and the first
			// test also sends it without the zero.
			key.SetValue("Ydernumre", "012345");
			// Restore files go under the test folder. The first test expects this folder to be
			// empty once a restore is finished.
			key.SetValue("RestoreDataDir", Path.Combine(dir, "restoredata"));
			key.SetValue("lastSuccessFullUpdate", DateTime.Now.ToString(XmlUtil.DateTimeFormat));
		}

		/// <summary>
		/// Unlike ExchangeTests.Start, this waits for the Register (Client set, up to 300 × 100 ms)
		/// instead of a log line.
		/// </summary>
		private void StartExchange()
		{
			service = new ExchangeService();
			typeof(ServiceBase).GetMethod("OnStart", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(service, new object[] { new string[0] });
			for (int i = 0; i < 300 && server.Client == null; i++)
				Thread.Sleep(100);
			Assert.NotNull(server.Client);
		}

		/// <summary>The status texts the Exchange posted to the server (RefreshRestoreDataStatus), waiting until one holds last.</summary>
		private List<string> Statuses(string last, int seconds = 60)
		{
			// Received is locked while it is read because the Exchange posts statuses
			// concurrently. Only the status element of each RefreshRestoreDataStatus is kept, in
			// arrival order.
			Func<List<string>> statuses = () => { lock (server.Received) return server.Received.Where(x => x.StartsWith("<RefreshRestoreDataStatus>")).Select(x => XmlUtil.Value(Xml(x), "status", "")).ToList(); };
			// Polls every 100 ms for up to seconds × 10 tries until some status contains last.
			for (int i = 0; i < seconds * 10 && !statuses().Any(s => s.Contains(last)); i++)
				Thread.Sleep(100);
			Assert.Contains(statuses(), s => s.Contains(last));
			return statuses();
		}

		private string CentralStatusLog()
		{
			string file = Path.Combine(central.Folder, "store", "status.log");
			// Returns an empty string until the central side has written the file, so polling
			// loops can call it from the start.
			return File.Exists(file) ? File.ReadAllText(file) : "";
		}

		private static string Request(string kode)
		{
			// The start date is two seconds after now, written as yyyy-MM-dd HH:mm:ss.
			return "<requestrestoredatafromcentralserver><ydernr>012345</ydernr><kode>" + kode + "</kode><startDato>"
				+ DateTime.Now.AddSeconds(2).ToString("yyyy-MM-dd HH:mm:ss") + "</startDato></requestrestoredatafromcentralserver>";
		}

		[Fact]
		public void ARestoreRequestWithTheRightKodeBringsThePracticesDataBackFromCentralReportingEachState()
		{
			// The kode file holds the expected kode for practice 012345. The records file carries
			// two Haendelse rows for it.
			Place("restore/012345/kode", "1234");
			Place("restore/012345/haendelser.xml", "<DataRecords>" + SyncTests.Record("Haendelse", "Ydernr", "012345", "Cpr", "0101011234", "HaendelsesKode", "konsultation", "Modtaget", "2024-01-01 10:00:00")
				+ SyncTests.Record("Haendelse", "Ydernr", "012345", "Cpr", "0202021234", "HaendelsesKode", "konsultation") + "</DataRecords>");
			StartExchange();

			// without its leading 0 the ydernr names the same practice and its kode
			Assert.Equal(0, InterfaceUtil.cryptReply(server.Client, Request("forkert").Replace("<ydernr>012345", "<ydernr>12345")));
			// Only one status exists at this point, and it echoes the ydernr as sent, without its
			// zero.
			Assert.Equal("12345 -Forkert kode", Statuses("Forkert kode", 10).Single());
			Assert.Equal(0, InterfaceUtil.cryptReply(server.Client, Request("forkert")));
			Assert.Equal("012345 -Forkert kode", Statuses("012345 -Forkert kode", 10).Last());
			// A wrong kode leaves no Restore property behind.
			Assert.False(RestoreDataUtil.ExistRestoreDataProperty(sdb, "012345", "Restore"));

			Assert.Equal(0, InterfaceUtil.cryptReply(server.Client, Request("1234")));
			List<string> statuses = Statuses("Restore af data gennemført");

			// Statuses 0 and 1 are the two wrong-kode answers, 2 is the start line, and the eight
			// steps after it must come in exactly this order.
			Assert.StartsWith("012345 - Starter Restore job kl ", statuses[2]);
			Assert.Equal(new[] { "Ajourfør ProjektDefinitioner...", "Starter byg af data fra CS...", "Henter data fra CS...", "Unzipper data fra CS...",
				"Installerer data fra CS...", "Genbyg ProjektPatientTrigget...", "Genbyg UbesvaretProjekt...", "Restore af data gennemført" }.Select(s => "012345 - " + s), statuses.Skip(3));
			// Both rows from the placed file are installed.
			Assert.Equal(2, sdb.ReadDataRecords("Haendelse", "Ydernr = '012345'").SelectNodes("DataRecord").Count);
			for (int i = 0; i < 100 && !CentralStatusLog().Contains("restore 012345 9 "); i++)
				Thread.Sleep(100);   // central is told each status after the server
			string log = CentralStatusLog();
			// Range(2, 8) yields states 2 through 9, each logged with a trailing space so that,
			// for example, 2 does not match 20.
			foreach (int status in Enumerable.Range(2, 8))
				Assert.Contains("restore 012345 " + status + " ", log);
			// The Restore property is removed only after the last status, so the test waits up to
			// 5 s for it.
			for (int i = 0; i < 50 && RestoreDataUtil.ExistRestoreDataProperty(sdb, "012345", "Restore"); i++)
				Thread.Sleep(100);
			Assert.False(RestoreDataUtil.ExistRestoreDataProperty(sdb, "012345", "Restore"));
			Assert.Empty(Directory.GetFileSystemEntries(Path.Combine(dir, "restoredata")));
		}

		[Fact]
		public void ARestoreBringsBackTheAnswerRowsAndChangesNoRowMadeByAnotherDatabase()
		{
			System.Xml.XmlDocument project = new System.Xml.XmlDocument();
			// The sample project is installed before the restore, which brings back an
			// InfluenzaSvar answer row.
			project.Load(Server.ProjectServer.Sample);
			sdb.UpdateSentinelProject(project.DocumentElement, true);
			// This local row's S_Id is reused by the restored Haendelse row, which carries DB_Id
			// gammel-pc.
			int local = sdb.InsertDataRecord(Xml(SyncTests.Record("Haendelse", "Ydernr", "054321", "Cpr", "0303031234")));
			// S_Id is unique only within the database that made the row
			Place("restore/012345/gammel-pc.xml", "<DataRecords>" + SyncTests.Record("InfluenzaSvar", "Ydernr", "012345", "Cpr", "0101011234", "DB_Id", "gammel-pc", "Bemaerkning", "svar")
				+ "<DataRecord><TableName>Haendelse</TableName><DataElements><DataElement><FieldName>S_Id</FieldName><IntValue>" + local + "</IntValue></DataElement>"
				+ "<DataElement><FieldName>DB_Id</FieldName><StringValue>gammel-pc</StringValue></DataElement><DataElement><FieldName>Ydernr</FieldName><StringValue>012345</StringValue></DataElement>"
				+ "<DataElement><FieldName>Cpr</FieldName><StringValue>0101011234</StringValue></DataElement></DataElements></DataRecord></DataRecords>");
			StartExchange();

			// No kode file is placed in this test, and the request with an empty kode still runs
			// to completion.
			Assert.Equal(0, InterfaceUtil.cryptReply(server.Client, Request("")));
			Assert.Equal("012345 - Restore af data gennemført", Statuses("Restore af data gennemført").Last());
			Assert.Contains("<StringValue>svar</StringValue>", sdb.ReadDataRecords("InfluenzaSvar", "Ydernr = '012345'").OuterXml);
			// The local row with that S_Id still belongs to 054321, so the restore did not
			// overwrite it.
			Assert.Contains("<StringValue>054321</StringValue>", sdb.ReadDataRecords("Haendelse", "S_Id = " + local).OuterXml);
			// The restored row is stored as its own row under DB_Id gammel-pc.
			Assert.Single(sdb.ReadDataRecords("Haendelse", "DB_Id = 'gammel-pc' AND Ydernr = '012345'").SelectNodes("DataRecord"));
		}

		[Fact]
		public void AfterARestartEachRestoreGoesOnFromItsStateAndAFailingStateEndsItWithAnError()
		{
			// 012345 was stopped before unzipping, its zip is gone; 054321 was about to install its unzipped data
			RestoreDataUtil.SetRestoreDataProperty(sdb, "012345", "Restore", "012345", 5, "");
			// RestoreDataId names the folder under restoredata. Only 054321_1 is created here,
			// with records.xml already unzipped.
			RestoreDataUtil.SetRestoreDataProperty(sdb, "012345", "RestoreDataId", "012345_1", 0, "");
			RestoreDataUtil.SetRestoreDataProperty(sdb, "054321", "Restore", "054321", 6, "");
			RestoreDataUtil.SetRestoreDataProperty(sdb, "054321", "RestoreDataId", "054321_1", 0, "");
			// The start date is three seconds ahead.
			RestoreDataUtil.SetRestoreDataPropertyStartDate(sdb, "StartDate", DateTime.Now.AddSeconds(3));
			Directory.CreateDirectory(Path.Combine(dir, "restoredata", "054321_1"));
			// The second record belongs to 099999, not 054321. It is expected to stay unsaved,
			// which gives the "IKKE ALLE data gemt" ending.
			File.WriteAllText(Path.Combine(dir, "restoredata", "054321_1", "records.xml"), "<DataRecords>" + SyncTests.Record("Haendelse", "Ydernr", "054321", "Cpr", "0303031234")
				+ SyncTests.Record("Haendelse", "Ydernr", "099999", "Cpr", "0404041234") + "</DataRecords>");

			StartExchange();

			List<string> statuses = Statuses("054321 - Restore af data gennemført, men IKKE ALLE data gemt");
			// 012345 resumes at unzipping with no earlier steps, then ends with the missing-zip
			// error.
			Assert.Equal(new[] { "012345 - Unzipper data fra CS...", "012345 - Zip fil findes ikke!" }, statuses.Where(s => s.StartsWith("012345")));
			Assert.Equal("054321 - Installerer data fra CS...", statuses.First(s => s.StartsWith("054321")));
			// The error reaches the central status log as state 10 with its text.
			Assert.Contains("restore 012345 10 Zip fil findes ikke!", CentralStatusLog());
			Assert.Single(sdb.ReadDataRecords("Haendelse", "Cpr = '0303031234'").SelectNodes("DataRecord"));
			Assert.Empty(sdb.ReadDataRecords("Haendelse", "Ydernr = '099999'").SelectNodes("DataRecord"));
			// The Restore properties disappear only after the last status is sent, so the test
			// polls for up to 5 s.
			for (int i = 0; i < 50 && RestoreDataUtil.GetRestoreDataProperties(sdb, "Restore").Count > 0; i++)
				Thread.Sleep(100);   // deleted after the last status is sent
			Assert.Empty(RestoreDataUtil.GetRestoreDataProperties(sdb, "Restore"));
		}

		[Fact]
		public void GiveStatusFromTheServerGoesOnToTheCentralUpdateService()
		{
			StartExchange();

			// The forwarded status line carries the practice's ydernr 012345 from Ydernumre with
			// the version, event, success flag and comment.
			Assert.Equal(0, InterfaceUtil.cryptReply(server.Client, "<givestatus><version>1.2.3</version><event>Klient install</event><success>true</success><comment>ok</comment></givestatus>"));

			for (int i = 0; i < 100 && !CentralStatusLog().Contains("Klient install"); i++)
				Thread.Sleep(100);
			Assert.Contains("status 012345 1.2.3 Klient install true ok", CentralStatusLog());
		}

		/// <summary>The Exchange as a mono-service child process (its paths are built with \, so MONO_IOMAP=all), with no local server.</summary>
		[Fact]
		public void ANewerSentinelPackageIsDownloadedInChunksIntoUpdNewZipDirAndTheOldestVersionBeyondUpdMaxBackupsIsRemoved()
		{
			// upd starts with packages for 4.0.25 and 4.0.26, and the child Exchange runs from
			// program.
			string upd = Directory.CreateDirectory(Path.Combine(dir, "upd")).FullName, program = Directory.CreateDirectory(Path.Combine(dir, "program")).FullName;
			foreach (string old in new[] { "Server_4.0.25", "Client_4.0.25", "Server_4.0.26", "Client_4.0.26" })
				File.WriteAllText(Path.Combine(upd, old + ".zip"), "gammel");
			Directory.CreateDirectory(Path.Combine(central.Folder, "updates"));
			// Sentinel_4.0.27.zip holds three entries. Server and Client are 300 bytes each (the
			// byte cast wraps, so 0 to 255 and then 0 to 43). UpdateVersion is itself a zip
			// holding SentinelUpdateVersionService.exe.
			using (ZipOutputStream zip = new ZipOutputStream(File.Create(Path.Combine(central.Folder, "updates", "Sentinel_4.0.27.zip"))))
				foreach (string package in new[] { "Server_4.0.27.zip", "Client_4.0.27.zip", "UpdateVersion_4.0.27.zip" })
				{
					zip.PutNextEntry(new ZipEntry(package));
					byte[] data = Enumerable.Range(0, 300).Select(i => (byte)i).ToArray();
					if (package.StartsWith("UpdateVersion"))
						using (MemoryStream inner = new MemoryStream())
						{
							using (ZipOutputStream innerZip = new ZipOutputStream(inner))
							{
								innerZip.PutNextEntry(new ZipEntry("SentinelUpdateVersionService.exe"));
								innerZip.Write(data, 0, data.Length);
							}
							data = inner.ToArray();
						}
					zip.Write(data, 0, data.Length);
				}
			// The Exchange and its libraries are copied so the child process runs out of program.
			foreach (string file in new[] { "SentinelExchange.exe", "SentinelWSClient.dll", "SentinelLib.dll", "FasteTabeller.xml", "ICSharpCode.SharpZipLib.dll", "Mono.Data.Sqlite.dll" })
				File.Copy(Path.Combine(binDir, file), Path.Combine(program, file));
			// Mono keeps each registry key as values.xml under a folder path built from the hive
			// and key names, so this file becomes LocalMachine\Software\Sentinel for the child.
			string registry = Path.Combine(dir, "exchangeregistry"), values = Path.Combine(registry, "LocalMachine", "software", "sentinel");
			Directory.CreateDirectory(values);
			// Values from the base class are extended with auto-update on, the download folder, a
			// 256-byte chunk size and at most 2 kept backups.
			File.WriteAllText(Path.Combine(values, "values.xml"), "<values>" + string.Concat(Values(ExchangeTests.FreePort()).Concat(new[] { new[] { "Ydernumre", "012345" }, new[] { "UpdAutoUpdate", "1" }, new[] { "UpdNewZipDir", upd },
				new[] { "UpdBufSize", "256" }, new[] { "UpdMaxBackups", "2" } }).Select(v => "<value name=\"" + v[0] + "\" type=\"string\">" + v[1] + "</value>")) + "</values>");

			// --no-daemon keeps mono-service in the foreground so the process can be killed, and
			// -l puts its lock file in the test folder.
			ProcessStartInfo info = new ProcessStartInfo("mono-service", "--no-daemon -l:" + Path.Combine(dir, "exchange.lock") + " SentinelExchange.exe") { WorkingDirectory = program, UseShellExecute = false };
			info.EnvironmentVariables["MONO_IOMAP"] = "all";
			info.EnvironmentVariables["MONO_REGISTRY_PATH"] = registry;
			info.EnvironmentVariables["SENTINEL_SQLSERVER_DATA"] = Path.Combine(dir, "data");
			using (Process exchange = Process.Start(info))
				try
				{
					// Waits up to 60 s for the download status. The finally block kills the child
					// even if the wait throws.
					for (int i = 0; i < 600 && !CentralStatusLog().Contains("4.0.27 download"); i++)
						Thread.Sleep(100);
				}
				finally
				{
					exchange.Kill();
				}

			Assert.Contains("status 012345 4.0.27 download true Ok", CentralStatusLog());
			// The 4.0.25 packages are gone, 4.0.26 is kept next to 4.0.27, and no UpdateVersion
			// zip is left in upd.
			Assert.Equal(new[] { "Client_4.0.26.zip", "Client_4.0.27.zip", "Server_4.0.26.zip", "Server_4.0.27.zip" }, Directory.GetFiles(upd).Select(Path.GetFileName).OrderBy(f => f));
			// Client_4.0.27.zip is 300 bytes, the full size of the entry written for it.
			Assert.Equal(300, new FileInfo(Path.Combine(upd, "Client_4.0.27.zip")).Length);
			long size = new FileInfo(Path.Combine(central.Folder, "updates", "Sentinel_4.0.27.zip")).Length;
			lock (calls)
				Assert.Equal(size / 256 + 2, calls.Count(c => c == "getSentinelPacket: OK"));   // full chunks, the rest, the empty end
			// the update-version service package is unpacked beside the Exchange
			Assert.True(File.Exists(Path.Combine(program, "SentinelUpdateVersionService.exe")));
			// The download is also recorded in S__Status under Navn 'AutoopdDownload'.
			Assert.Contains("Ny version 4.0.27 downloaded", sdb.ReadDataRecords("S__Status", "Navn = 'AutoopdDownload'").OuterXml);
		}

		private static System.Xml.XmlElement Xml(string xml)
		{
			System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
			doc.LoadXml(xml);
			return doc.DocumentElement;
		}
	}
}
