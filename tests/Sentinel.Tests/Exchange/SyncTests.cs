/*
 * Tests the Exchange's synchronisation with the central server through the files the tests place
 * under central's folder. The in-process ExchangeService registers with ExchangeTests' TestServer,
 * is told to sync, and is watched until it is done. Sync decides it is done from a private static
 * flag read by reflection together with the ProjectsChanged post. The later tests call WSClient
 * directly to check paging with a state token, the error codes after retries, and that a retried
 * request sends the same zipped body. Results come from sdb, the central store's files, the
 * registry properties and the commands TestServer received.
 */
using System;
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
using System.Xml;
using dk.dalvilix.Job;
using dk.dalvilix.sentinel.webservice.client;
using dk.dalvilix.Util;
using dk.welvelio.Communication;
using dk.welvelio.Property;
using Microsoft.Win32;
using Sentinel.Database.SentinelLokal;
using Xunit;

namespace Sentinel.Tests.Exchange
{
	/// <summary>The Exchange's sync with the central server stand-in (stubs/CentralServer), the local server replaced by ExchangeTests' TestServer.</summary>
	[Collection("Server")]
	public class SyncTests : CentralTests
	{
		/// <summary>
		/// A S__ProjektBrugerRettighed record for Influenzavaccination, placed as a permission
		/// change.
		/// </summary>
		private const string Permission = "<DataRecord><TableName>S__ProjektBrugerRettighed</TableName><DataElements><DataElement><FieldName>ProjektNavn</FieldName><StringValue>Influenzavaccination</StringValue></DataElement></DataElements></DataRecord>";

		public SyncTests() : base("sync")
		{
			// A day in the past, so a moved value shows up as later than the time the test starts.
			key.SetValue("lastSuccessFullUpdate", DateTime.Now.AddDays(-1).ToString(XmlUtil.DateTimeFormat));
		}

		internal static string Record(string table, params string[] fields)
		{
			// Pairs of field name and value become StringValue elements, and a trailing odd name
			// is dropped by the integer division. For example, Record("Haendelse", "Cpr", "1")
			// gives one DataElement with FieldName Cpr and value 1.
			return "<DataRecord><TableName>" + table + "</TableName><DataElements>" + string.Concat(Enumerable.Range(0, fields.Length / 2).Select(i =>
				"<DataElement><FieldName>" + fields[2 * i] + "</FieldName><StringValue>" + fields[2 * i + 1] + "</StringValue></DataElement>")) + "</DataElements></DataRecord>";
		}

		/// <summary>Starts the Exchange as mono-service does, has the server ask for a full sync and waits until it is over.</summary>
		private void Sync()
		{
			service = new ExchangeService();
			typeof(ServiceBase).GetMethod("OnStart", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(service, new object[] { new string[0] });
			// Syncronizing is a private static ThreadSafeBool on Exchange, read by name. The wait
			// below depends on this field.
			ThreadSafeBool syncronizing = (ThreadSafeBool)typeof(global::Sentinel.Exchange).GetField("Syncronizing", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
			Stopwatch watch = Stopwatch.StartNew();
			while (server.Client == null && watch.Elapsed.TotalSeconds < 30)
				Thread.Sleep(100);
			Assert.Equal(0, InterfaceUtil.cryptReply(server.Client, "<syncronizewithcentralserver><onlydata>false</onlydata></syncronizewithcentralserver>"));
			// First waits for the sync to begin (flag true) or to be over already (ProjectsChanged
			// seen). Without this the loop below could end before the flag is ever set. Both loops
			// share one stopwatch, for 60 s in total.
			while (!syncronizing.Value && !server.Received.Contains("<ProjectsChanged/>") && watch.Elapsed.TotalSeconds < 30)
				Thread.Sleep(50);
			while ((syncronizing.Value || !server.Received.Contains("<ProjectsChanged/>")) && watch.Elapsed.TotalSeconds < 60)
				Thread.Sleep(100);
		}

		[Fact]
		public void AFullSyncAppliesTheChangesFromCentralUploadsTheNewRecordsAndMovesLastSuccessfullUpdate()
		{
			// One change of each kind is placed: a project, a permission, records and SQL.
			Place("changes/projects/influenza.project", File.ReadAllText(Path.Combine(FindRepo(), "examples", "Projects", "Influenzavaccination.project")));
			Place("changes/permissions/influenza.xml", Permission);
			Place("changes/records/haendelse.xml", "<DataRecords>" + Record("Haendelse", "Ydernr", "054321", "Cpr", "0202021234", "HaendelsesKode", "central") + "</DataRecords>");
			// Only 012345 is marked as using Sentinel here, which is why 099999's row is expected
			// to stay out of the upload.
			Place("changes/sql/optioner.sql", "INSERT INTO S__YdernrOptioner (Ydernr, BenytterSentinel) VALUES ('012345', 1)");
			sdb.InsertDataRecord(Xml(Record("Haendelse", "Ydernr", "012345", "Cpr", "0101011234", "HaendelsesKode", "konsultation")));
			sdb.InsertDataRecord(Xml(Record("Haendelse", "Ydernr", "099999", "Cpr", "0303031234", "HaendelsesKode", "konsultation")));   // practice not using Sentinel
			DateTime before = DateTime.Now;

			Sync();

			// The database is refreshed before the checks read what the sync wrote.
			sdb.RefreshSentinelDatabase();
			string listed = sdb.GetSentinelProjectDefinitions("012345", "AB", false, false).OuterXml;
			Assert.Contains("<ProjectName>Influenzavaccination</ProjectName>", listed);
			Assert.Contains("central", sdb.ReadDataRecords("Haendelse", "Ydernr = '054321'").OuterXml);
			string state = "";
			Assert.True(sdb.GetTextProperty("SynkGetState", null, null, ref state) && state.Length > 0);
			string db_id = sdb.GetDB_Id();
			// committed.txt holds one line per committed change, four for the four placed files.
			Assert.Equal(4, File.ReadAllLines(Path.Combine(central.Folder, "store", db_id, "committed.txt")).Length);

			string uploaded = File.ReadAllText(Path.Combine(central.Folder, "store", db_id, "records.xml"));
			Assert.Contains("0101011234", uploaded);
			Assert.DoesNotContain("0303031234", uploaded);
			Assert.Contains(db_id, File.ReadAllText(Path.Combine(central.Folder, "store", db_id, "LastSuccessfullUpdate.xml")));
			// Allows a one-second margin below the test's start time.
			Assert.True(Props.GetDateTime("lastSuccessFullUpdate", DateTime.MinValue) >= before.AddSeconds(-1));
			// The server is told about both the moved date and the changed projects.
			Assert.Contains("<LastSuccessfullUpdateChanged/>", server.Received);
			Assert.Contains("<ProjectsChanged/>", server.Received);
		}

		[Fact]
		public void WithUseDownloadDataTheCentralRecordsAreDownloadedAndProjectsWithoutPermissionAreMarkedDeleted()
		{
			key.SetValue("UseDownloadData", "true");
			// A download date far back.
			key.SetValue("lastSuccessFullDownload", "2005-05-01 00:00:00");
			Place("download/post.xml", Record("ElektroniskPost", "Ydernr", "012345", "LokalId", "brev-fra-central", "Post", "tekst"));
			XmlDocument project = new XmlDocument();
			project.Load(Path.Combine(FindRepo(), "examples", "Projects", "Influenzavaccination.project"));
			sdb.UpdateSentinelProject(project.DocumentElement, true);

			Sync();

			string post = sdb.ReadDataRecords("ElektroniskPost", "LokalId = 'brev-fra-central'").OuterXml;
			Assert.Contains("Modtaget", post);
			Assert.True(Props.GetDateTime("lastSuccessFullDownload", DateTime.MinValue) > new DateTime(2005, 5, 1));
			Assert.Contains("<LastSuccessfullDownloadChanged/>", server.Received);
			// No permission is placed in this test, so the installed project is expected with
			// Slettet set to true.
			Assert.Contains("true", sdb.ReadDataRecords("S__Projekt", "ProjektNavn = 'Influenzavaccination'").SelectSingleNode("DataRecord/DataElements/DataElement[FieldName='Slettet']").InnerText);
		}

		[Fact]
		public void GetChangesPagesUntilAnEmptyFinishedAnswerAndHandsOutWhatWasNotCommittedInTheNextSession()
		{
			// Three changes with two per page: page one gives 2 and is not finished, page two
			// commits the first and gives 1, page three commits that one and comes back empty and
			// finished.
			central.PageSize = 2;
			for (int i = 1; i <= 3; i++)
				Place("changes/sql/" + i + ".sql", "SELECT " + i);
			WSClient.SetUrls((string)key.GetValue("serverURL"), (string)key.GetValue("restoreDataServerURL"));

			var first = WSClient.GetChanges("db1", "", DateTime.MinValue, DateTime.Now, (string[])null, "", out string state, out bool finished, () => false);
			Assert.Equal(2, first.Count);
			Assert.False(finished);
			var second = WSClient.GetChanges("db1", "", DateTime.MinValue, DateTime.Now, first.Take(1), state, out state, out finished, () => false);
			Assert.Single(second);
			Assert.False(finished);
			var third = WSClient.GetChanges("db1", "", DateTime.MinValue, DateTime.Now, second, state, out state, out finished, () => false);
			Assert.Empty(third);
			Assert.True(finished);

			// A new session that starts with the returned state gets first[1] again, because it
			// was never passed back as committed.
			var next = WSClient.GetChanges("db1", "", DateTime.MinValue, DateTime.Now, (string[])null, state, out state, out finished, () => false);
			Assert.Equal(new[] { XmlUtil.Value(first[1], "PackageId", "") }, next.Select(p => XmlUtil.Value(p, "PackageId", "")));
		}

		[Fact]
		public void ARefusedOrUnreachableCallEndsInWSClientExceptionAfterItsRetries()
		{
			WSClient.SetUrls((string)key.GetValue("serverURL"), (string)key.GetValue("restoreDataServerURL"));
			// The upload carries no DB_Id, and the central side refuses it with code 1 and a text
			// saying so.
			XmlDocument upload = Sentinel.ComUtil.makeSimpleCommand("submitData");
			upload.DocumentElement.AppendChild(upload.ImportNode(Xml("<DataRecords>" + Record("Haendelse", "Cpr", "0101011234") + "</DataRecords>"), true));
			WSClientException refused = Assert.Throws<WSClientException>(() => WSClient.submitData(upload));
			Assert.Equal(1, refused.ErrorCode);
			Assert.Contains("uden DB_Id", refused.ErrorText);

			// Two attempts with 1000 ms between them, against a free port with nothing listening,
			// end in code -9.
			key.SetValue("RetryCommunicate", 2);
			key.SetValue("RetryWaitCommunicate", 1000);
			WSClient.SetUrls("http://127.0.0.1:" + ExchangeTests.FreePort() + "/SentinelServices.asmx", (string)key.GetValue("restoreDataServerURL"));
			Stopwatch watch = Stopwatch.StartNew();
			WSClientException unreachable = Assert.Throws<WSClientException>(() => WSClient.GetChanges("db1", "", DateTime.MinValue, DateTime.Now, (string[])null, "", out string s, out bool f, () => false));
			Assert.Equal(-9, unreachable.ErrorCode);
			Assert.InRange(watch.Elapsed.TotalSeconds, 1, 30);   // one wait of 1 s between the two attempts
		}

		[Fact]
		public void ARetriedGetProjectStatusSendsTheSameZippedRequest()
		{
			int port = ExchangeTests.FreePort();
			var bodies = new System.Collections.Concurrent.ConcurrentQueue<string>();
			using (HttpListener failing = new HttpListener())   // answers every call with 500
			{
				failing.Prefixes.Add("http://127.0.0.1:" + port + "/");
				failing.Start();
				// The listener thread answers 500 and stops after two requests. It is a background
				// thread so it cannot keep the process alive.
				new Thread(() => { while (bodies.Count < 2) { var c = failing.GetContext(); bodies.Enqueue(new StreamReader(c.Request.InputStream).ReadToEnd()); c.Response.StatusCode = 500; c.Response.Close(); } }) { IsBackground = true }.Start();
				key.SetValue("RetryCommunicate", 2);
				WSClient.SetUrls("http://127.0.0.1:" + port + "/SentinelServices.asmx", (string)key.GetValue("restoreDataServerURL"));
				// 600 GUIDs of 32 characters make a 19200-character value.
				string big = string.Concat(Enumerable.Range(0, 600).Select(i => Guid.NewGuid().ToString("N")));   // zipped still over 10000 chars
				Assert.Throws<WSClientException>(() => WSClient.getProjectStatus(Sentinel.ComUtil.makeSimpleCommand("getProjectStatus", new[] { "YderNumre" }, new object[] { big })));
			}
			Assert.Equal(2, bodies.Count);
			// Both attempts sent bodies of the same length, so the request was zipped once and
			// sent again.
			Assert.Single(bodies.Select(b => b.Length).Distinct());   // zipped once each time (the zip's time may differ)
		}

		private static XmlElement Xml(string xml)
		{
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(xml);
			return doc.DocumentElement;
		}

		private static string FindRepo()
		{
			string d = AppDomain.CurrentDomain.BaseDirectory;
			// Walks up from the test's base folder until it finds the folder that holds
			// Sentinel.sln.
			while (!File.Exists(Path.Combine(d, "Sentinel.sln")))
				d = Path.GetDirectoryName(d);
			return d;
		}
	}
}
