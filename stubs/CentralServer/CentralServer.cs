// Stand-in for the central Sentinel server: its three SOAP web services (data SentinelServices.asmx, restore
// SentinelRestoreServices.asmx, update SentinelUpdateService.asmx), as the Exchange's WSClient and Update reach them
// through the proxies under 003_Sentinel/src/SentinelLib (SOAP 1.1 document/literal, namespace http://tempuri.org/).
// An HttpListener on 127.0.0.1 that answers from its folder and keeps what is sent to it there:
//
//   <folder>/changes/projects/*.project     project definitions (the .project format of SentinelLokalDatabase.Projects.cs)
//   <folder>/changes/permissions/*.xml      DataRecord(s) of S__ProjektBrugerRettighed (who may sign up)
//   <folder>/changes/records/*.xml          DataRecord(s) of any table, inserted or updated locally
//   <folder>/changes/sql/*.sql              one SQL statement per file, carried out on the local database
//   <folder>/download/*.xml                 DataRecord(s) for retrieveData (a table with a Modtaget column)
//   <folder>/restore/<ydernr>/              *.xml: DataRecords added to the ydernr's restore data; file "kode": the code
//                                           a restore of the ydernr must give (<ydernr> six digits: 012345)
//   <folder>/updates/Sentinel_<v>.zip, Service_<v>.zip   packages of the update service
//   <folder>/store/<DB_Id>/records.xml      written: the records submitted (submitData2), each with Modtaget
//   <folder>/store/<DB_Id>/LastSuccessfullUpdate.xml, committed.txt (the PackageIds the DB_Id has committed)
//   <folder>/store/restore/<id>.zip, <folder>/store/status.log   written: built restore data; statuses given
//
// GetChanges: every file under changes/ is a package (PackageId "<kind>/<file>@<time written>", so a changed file is
// a new package) until the asking DB_Id commits it. A session starts with a request without <Commit>; its state
// (the session id) comes back in each answer. An answer holds at most PageSize packages not committed and not yet
// handed out in the session (an unacknowledged package comes again in the next session only); finished is true
// only in an answer without packages.
// Restore data, the one format of the restore service, made here (buildDataToRestore) and read by
// SentinelLokalDatabase.InstallReceivedData: a zip file (getDataToRestore hands it out in chunks) whose entries are
// <RestoreDataId>/<name>.xml, flat in one folder named by the RestoreDataId ("<ydernr>_<yyyyMMddHHmmss>"), each file a
// <DataRecords> document of DataRecords in ComUtil's format, all of the one ydernr: "records.xml" the records submitted
// (submitData2) by any DB_Id with that Ydernr, as kept in the store (S_Id, DB_Id, Opdateret and Slettet as sent, plus
// Modtaget, set here), then a copy of each restore/<ydernr>/*.xml. A restore is permitted when there is such data; with
// a file restore/<ydernr>/kode only for that code.
// retrieveData: the records of download/ and those submitted, with Modtaget after From and not after To, oldest
// first, at most MaxRecords; with Ydernumre (separated by , ; or space) only the records of those ydernumre, and
// submitted records only then.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml;
using dk.dalvilix.Util;
using ICSharpCode.SharpZipLib.Zip;
using Sentinel;

namespace CentralServer
{
	public class CentralServer : IDisposable
	{
		private const string SoapNs = "http://schemas.xmlsoap.org/soap/envelope/", ServiceNs = "http://tempuri.org/";
		private static readonly string[] kinds = { "projects", "permissions", "records", "sql" };
		private static readonly string[] packageTypes = { "projects", "projectpermissions", "records", "sqlstatements" };
		private readonly HttpListener listener = new HttpListener();
		private readonly object storeLock = new object();
		private readonly Dictionary<string, Tuple<string, HashSet<string>>> sessions = new Dictionary<string, Tuple<string, HashSet<string>>>();
		public readonly string Folder;
		public readonly int Port;
		public int PageSize = 10;
		public Action<string> Log = Console.WriteLine;

		public CentralServer(string folder, int port)
		{
			Folder = Path.GetFullPath(folder);
			Port = port;
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		}

		public void Start()
		{
			Directory.CreateDirectory(Path.Combine(Folder, "store"));
			listener.Start();
			listener.BeginGetContext(OnContext, null);
		}

		public void Dispose()
		{
			listener.Close();
		}

		private void OnContext(IAsyncResult result)
		{
			HttpListenerContext context;
			try
			{
				context = listener.EndGetContext(result);
				listener.BeginGetContext(OnContext, null);
			}
			catch (Exception)
			{
				return;   // closed
			}
			Handle(context);
		}

		private void Handle(HttpListenerContext context)
		{
			string operation = "?";
			int status = 200;
			string answer;
			try
			{
				XmlDocument request = new XmlDocument();
				using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
					request.LoadXml(reader.ReadToEnd());
				XmlNamespaceManager ns = new XmlNamespaceManager(request.NameTable);
				ns.AddNamespace("soap", SoapNs);
				XmlElement call = request.SelectSingleNode("/soap:Envelope/soap:Body/*", ns) as XmlElement ?? throw new ArgumentException("no SOAP body");
				operation = call.LocalName;
				XmlDocument response = new XmlDocument();
				XmlElement body = (XmlElement)response.AppendChild(response.CreateElement("soap", "Envelope", SoapNs)).AppendChild(response.CreateElement("soap", "Body", SoapNs));
				XmlElement wrapper = (XmlElement)body.AppendChild(response.CreateElement(operation + "Response", ServiceNs));
				object value;
				lock (storeLock)
					value = Call(context.Request.Url.AbsolutePath.Trim('/').ToLowerInvariant(), operation, call);
				XmlElement resultElement = response.CreateElement(operation + "Result", ServiceNs);
				if (value is XmlDocument doc)
					resultElement.AppendChild(response.ImportNode(doc.DocumentElement, true));
				else if (value is byte[] bytes)
					resultElement.InnerText = Convert.ToBase64String(bytes);
				else if (value is string text)
					resultElement.InnerText = text;
				if (value != null)
					wrapper.AppendChild(resultElement);
				answer = response.OuterXml;
				Log(operation + ": OK");
			}
			catch (Exception e)
			{
				status = 500;
				answer = "<soap:Envelope xmlns:soap=\"" + SoapNs + "\"><soap:Body><soap:Fault><faultcode>soap:Server</faultcode><faultstring>"
					+ System.Security.SecurityElement.Escape(e.Message) + "</faultstring></soap:Fault></soap:Body></soap:Envelope>";
				Log(operation + ": fejl " + e.Message);
			}
			try
			{
				byte[] data = Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"utf-8\"?>" + answer);
				context.Response.StatusCode = status;
				context.Response.ContentType = "text/xml; charset=utf-8";
				context.Response.ContentLength64 = data.Length;
				context.Response.OutputStream.Write(data, 0, data.Length);
				context.Response.Close();
			}
			catch (Exception e)
			{
				Log(operation + ": svaret kunne ikke sendes: " + e.Message);
			}
		}

		private static string Arg(XmlElement call, string name)
		{
			return call.ChildNodes.OfType<XmlElement>().FirstOrDefault(e => e.LocalName == name)?.InnerText;
		}

		private static int IntArg(XmlElement call, string name)
		{
			return int.Parse(Arg(call, name) ?? "0");
		}

		/// <summary>The payload of an XmlNode parameter (its first element), unzipped.</summary>
		private static XmlElement NodeArg(XmlElement call, string name)
		{
			XmlElement payload = call.ChildNodes.OfType<XmlElement>().FirstOrDefault(e => e.LocalName == name)?.ChildNodes.OfType<XmlElement>().FirstOrDefault()
				?? throw new ArgumentException(name + " mangler");
			XmlDocument doc = new XmlDocument();
			doc.AppendChild(doc.ImportNode(payload, true));
			return Zip.FromZippedBase64Xml(doc).DocumentElement;
		}

		private object Call(string service, string operation, XmlElement call)
		{
			switch (service + "/" + operation)
			{
				case "sentinelservices.asmx/GetChanges":
					return Zip.ToZippedBase64Xml(GetChanges(NodeArg(call, "request")), 10000);
				case "sentinelservices.asmx/submitData2":
					return Zip.ToZippedBase64Xml(SubmitData(NodeArg(call, "XmlDataBlock")), 10000);
				case "sentinelservices.asmx/retrieveData":
					return Zip.ToZippedBase64Xml(RetrieveData(NodeArg(call, "XmlDataBlock")), 10000);
				case "sentinelservices.asmx/SubmitChanges":
					return Zip.ToZippedBase64Xml(Result("SubmitChangesResult", 0, "OK"), 10000);
				case "sentinelservices.asmx/getProjectStatus":
					return Zip.ToZippedBase64Xml(Result("getProjectStatusResult", 0, "OK"), 10000);
				case "sentinelrestoreservices.asmx/getRestoreDataPermission":
					return RestorePermission(Arg(call, "ydernr"), Arg(call, "kode"));
				case "sentinelrestoreservices.asmx/buildDataToRestore":
					return BuildDataToRestore(Arg(call, "ydernr"));
				case "sentinelrestoreservices.asmx/getDataToRestore":
					return Chunk(Path.Combine(Folder, "store", "restore", Path.GetFileName(Arg(call, "restoreDataId")) + ".zip"), IntArg(call, "from"), IntArg(call, "maxLen"));
				case "sentinelrestoreservices.asmx/setRestoreDataStatus":
					XmlElement status = NodeArg(call, "XmlReq");
					AppendStatus("restore " + XmlUtil.Value(status, "Ydernummer", "") + " " + XmlUtil.Value(status, "Status", "") + " " + XmlUtil.Value(status, "StatusText", ""));
					return Result("submitDataResult", 0, "OK");
				case "sentinelupdateservice.asmx/getNewSentinelVersionNumber":
					return NewerVersion("Sentinel_", Arg(call, "version"));
				case "sentinelupdateservice.asmx/getNewServiceVersionNumber":
					return NewerVersion("Service_", Arg(call, "version"));
				case "sentinelupdateservice.asmx/getSentinelPacket":
					return Chunk(Path.Combine(Folder, "updates", "Sentinel_" + Path.GetFileName(Arg(call, "version")) + ".zip"), IntArg(call, "from"), IntArg(call, "maxLen"));
				case "sentinelupdateservice.asmx/getServicePacket":
					return Chunk(Path.Combine(Folder, "updates", "Service_" + Path.GetFileName(Arg(call, "version")) + ".zip"), IntArg(call, "from"), IntArg(call, "maxLen"));
				case "sentinelupdateservice.asmx/giveStatus":
					AppendStatus("status " + string.Join(" ", new[] { "ydernummer", "version", "eventDesc", "success", "comment" }.Select(a => Arg(call, a))));
					return null;
				default:
					throw new ArgumentException("ukendt operation " + service + "/" + operation);
			}
		}

		private static XmlDocument Result(string root, int code, string text)
		{
			XmlDocument doc = ComUtil.makeSimpleCommand(root);
			XmlElement returnVal = doc.DocumentElement.AddE("ReturnVal");
			returnVal.AddE("ReturnCode", code.ToString());
			returnVal.AddE("ReturnText", text);
			return doc;
		}

		private string StoreDir(string db_id)
		{
			if (string.IsNullOrEmpty(db_id) || db_id != Path.GetFileName(db_id))
				throw new ArgumentException("ugyldigt DB_Id '" + db_id + "'");
			return Directory.CreateDirectory(Path.Combine(Folder, "store", db_id)).FullName;
		}

		#region data service
		private class Package
		{
			public string Id, Kind, File;
		}

		private List<Package> Packages()
		{
			return kinds.SelectMany(kind =>
			{
				string dir = Path.Combine(Folder, "changes", kind);
				return Directory.Exists(dir)
					? Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal).Select(f => new Package { Kind = kind, File = f, Id = kind + "/" + Path.GetFileName(f) + "@" + File.GetLastWriteTimeUtc(f).Ticks })
					: Enumerable.Empty<Package>();
			}).ToList();
		}

		private XmlDocument GetChanges(XmlElement request)
		{
			string db_id = XmlUtil.Value(request, "db_id", "");
			string committedFile = Path.Combine(StoreDir(db_id), "committed.txt");
			List<string> acks = request.Elements("Commit/PackageIds/PackageId").Select(e => e.InnerText).ToList();
			if (acks.Count > 0)
				File.AppendAllLines(committedFile, acks);
			HashSet<string> committed = new HashSet<string>(File.Exists(committedFile) ? File.ReadAllLines(committedFile) : new string[0]);

			string laststate = XmlUtil.Value(request, "laststate", "");
			if (request["Commit"] == null || !sessions.TryGetValue(db_id, out Tuple<string, HashSet<string>> session) || session.Item1 != laststate)
				sessions[db_id] = session = Tuple.Create(Guid.NewGuid().ToString("N"), new HashSet<string>());

			List<Package> page = Packages().Where(p => !committed.Contains(p.Id) && !session.Item2.Contains(p.Id)).Take(PageSize).ToList();
			XmlDocument doc = Result("GetChangesResult", 0, "OK");
			XmlElement root = doc.DocumentElement;
			root.SetValue("state", session.Item1);
			root.SetValue("finished", page.Count == 0);
			XmlElement packages = root.AddE("Packages");
			foreach (Package p in page)
			{
				session.Item2.Add(p.Id);
				XmlElement package = packages.AddE("Package");
				package.AddE("PackageId", p.Id);
				package.AddE("PackageType", packageTypes[Array.IndexOf(kinds, p.Kind)]);
				XmlElement data = package.AddE("PackageData");
				switch (p.Kind)
				{
					case "projects":
						string definition = File.ReadAllText(p.File);
						XmlDocument project = new XmlDocument();
						project.LoadXml(definition);
						XmlDocument record = new XmlDocument();
						ComUtil.addRecord(record, "S__Projekt", new[] { "ProjektNavn", "Version", "Definition" },
							new object[] { XmlUtil.Value(project.DocumentElement, "ProjectDefinition/ProjectName", ""), XmlUtil.Value(project.DocumentElement, "ProjectDefinition/Version", ""), definition });
						data.Add(record.DocumentElement);
						break;
					case "sql":
						data.AddE("SqlStatement").AddE("Sql", File.ReadAllText(p.File));
						break;
					case "records":
						package.AddE("PackageParams").AddE("Operation", "InsertOrUpdate");
						goto default;
					default:
						ReadRecords(p.File).ForEach(r => data.Add(r));
						break;
				}
			}
			Log(string.Format("GetChanges {0}: {1} pakker, {2} kvitteret", db_id, page.Count, acks.Count));
			return doc;
		}

		/// <summary>The DataRecords of a file holding one DataRecord or a DataRecords element.</summary>
		private static List<XmlElement> ReadRecords(string file)
		{
			XmlDocument doc = new XmlDocument();
			doc.Load(file);
			return doc.DocumentElement.Name == "DataRecord" ? new List<XmlElement> { doc.DocumentElement } : doc.DocumentElement.Elements("DataRecord");
		}

		private XmlDocument SubmitData(XmlElement request)
		{
			switch (request.Name)
			{
				case "submitData":
					List<XmlElement> records = request.Elements("DataRecords/DataRecord").Concat(request.Elements("DataRecord")).ToList();
					XmlElement missing = records.FirstOrDefault(r => ComUtil.FieldValue(r, "DB_Id", "") == "");
					if (missing != null)
						return Result("submitDataResult", 1, "DataRecord i " + ComUtil.TableName(missing) + " uden DB_Id");
					foreach (IGrouping<string, XmlElement> group in records.GroupBy(r => ComUtil.FieldValue(r, "DB_Id", "")))
					{
						string file = Path.Combine(StoreDir(group.Key), "records.xml");
						XmlDocument store = new XmlDocument();
						if (File.Exists(file))
							store.Load(file);
						else
							store.AppendChild(store.CreateElement("DataRecords"));
						foreach (XmlElement record in group)
						{
							string table = ComUtil.TableName(record);
							int s_id = ComUtil.FieldValue(record, "S_Id", 0);
							XmlElement old = store.DocumentElement.Elements("DataRecord").FirstOrDefault(r => ComUtil.TableName(r) == table && ComUtil.FieldValue(r, "S_Id", 0) == s_id);
							XmlElement copy = (XmlElement)store.ImportNode(record, true);
							ComUtil.setOrCreateRecordValue(copy, "Modtaget", DateTime.Now);
							if (old != null)
								store.DocumentElement.ReplaceChild(copy, old);
							else
								store.DocumentElement.AppendChild(copy);
						}
						store.Save(file);
						Log(string.Format("submitData {0}: {1} records", group.Key, group.Count()));
					}
					return Result("submitDataResult", 0, "OK");
				case "LastSuccessfullUpdate":
					XmlDocument last = new XmlDocument();
					last.AppendChild(last.ImportNode(request, true));
					last.Save(Path.Combine(StoreDir(XmlUtil.Value(request, "DB_Id", "")), "LastSuccessfullUpdate.xml"));
					return Result("submitDataResult", 0, "OK");
				default:
					return Result("submitDataResult", 1, "ukendt forespoergsel " + request.Name);
			}
		}

		private XmlDocument RetrieveData(XmlElement request)
		{
			string[] ydernumre = XmlUtil.Value(request, "Ydernumre", "").Split(new[] { ',', ';', ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(ComUtil.NormalizeYdernr).ToArray();
			DateTime from = XmlUtil.Value(request, "From", DateTime.MinValue), to = XmlUtil.Value(request, "To", DateTime.MaxValue);
			int max = XmlUtil.Value(request, "MaxRecords", 100);
			List<XmlElement> records = new List<XmlElement>();
			string download = Path.Combine(Folder, "download");
			if (Directory.Exists(download))
				foreach (string file in Directory.GetFiles(download, "*.xml"))
					foreach (XmlElement record in ReadRecords(file))
					{
						if (ComUtil.FieldValue(record, "Modtaget", DateTime.MinValue) == DateTime.MinValue)
							ComUtil.setOrCreateRecordValue(record, "Modtaget", File.GetLastWriteTime(file));
						records.Add(record);
					}
			if (ydernumre.Length > 0)
				foreach (string file in Directory.GetFiles(Path.Combine(Folder, "store"), "records.xml", SearchOption.AllDirectories))
					records.AddRange(ReadRecords(file));
			XmlDocument doc = Result("retrieveDataResult", 0, "OK");
			XmlElement result = doc.DocumentElement.AddE("DataRecords");
			foreach (XmlElement record in records.Where(r => ydernumre.Length == 0 || ydernumre.Contains(ComUtil.NormalizeYdernr(ComUtil.FieldValue(r, "Ydernr", ""))))
				.Select(r => Tuple.Create(r, ComUtil.FieldValue(r, "Modtaget", DateTime.MinValue))).Where(t => t.Item2 > from && t.Item2 <= to)
				.OrderBy(t => t.Item2).Take(max).Select(t => t.Item1))
				result.Add(record);
			Log(string.Format("retrieveData: {0} records", result.ChildNodes.Count));
			return doc;
		}
		#endregion

		#region restore and update services
		private string RestoreDir(string ydernr)
		{
			return Path.Combine(Folder, "restore", Path.GetFileName(ComUtil.NormalizeYdernr(ydernr)));
		}

		/// <summary>The records submitted with the ydernr (any DB_Id), as stored.</summary>
		private List<XmlElement> StoredRecords(string ydernr)
		{
			string normalized = ComUtil.NormalizeYdernr(ydernr ?? "");
			return Directory.GetFiles(Path.Combine(Folder, "store"), "records.xml", SearchOption.AllDirectories).SelectMany(ReadRecords)
				.Where(r => ComUtil.NormalizeYdernr(ComUtil.FieldValue(r, "Ydernr", "")) == normalized).ToList();
		}

		private XmlDocument RestorePermission(string ydernr, string kode)
		{
			string dir = RestoreDir(ydernr), kodeFile = Path.Combine(dir, "kode");
			string refusal = !Directory.Exists(dir) && StoredRecords(ydernr).Count == 0 ? "Der er ingen data at genskabe"
				: File.Exists(kodeFile) && File.ReadAllText(kodeFile).Trim() != (kode ?? "").Trim() ? "Forkert kode" : null;
			XmlDocument doc = Result("getRestoreDataPermissionResult", 0, refusal ?? "OK");
			doc.DocumentElement.SetValue("RestorePermission", refusal == null ? 1 : 0);
			return doc;
		}

		/// <summary>Builds the ydernr's restore data (the format at the top) into store/restore/&lt;id&gt;.zip.</summary>
		private XmlDocument BuildDataToRestore(string ydernr)
		{
			string dir = RestoreDir(ydernr);
			List<XmlElement> records = StoredRecords(ydernr);
			if (!Directory.Exists(dir) && records.Count == 0)
				return Result("buildDataToRestoreResult", 1, "Der er ingen data at genskabe for " + ydernr);
			string id = Path.GetFileName(dir) + "_" + DateTime.Now.ToString("yyyyMMddHHmmss");
			string zip = Path.Combine(Directory.CreateDirectory(Path.Combine(Folder, "store", "restore")).FullName, id + ".zip");
			XmlDocument stored = new XmlDocument();
			XmlElement root = (XmlElement)stored.AppendChild(stored.CreateElement("DataRecords"));
			records.ForEach(r => root.Add(r));
			using (ZipOutputStream output = new ZipOutputStream(File.Create(zip)))
			{
				Action<string, byte[]> entry = (name, data) =>
				{
					output.PutNextEntry(new ZipEntry(id + "/" + name));
					output.Write(data, 0, data.Length);
				};
				entry("records.xml", Encoding.UTF8.GetBytes(stored.OuterXml));
				if (Directory.Exists(dir))
					foreach (string file in Directory.GetFiles(dir, "*.xml").Where(f => Path.GetFileName(f) != "records.xml"))
						entry(Path.GetFileName(file), File.ReadAllBytes(file));
			}
			Log(string.Format("buildDataToRestore {0}: {1} records fra lageret", ydernr, records.Count));
			XmlDocument doc = Result("buildDataToRestoreResult", 0, "OK");
			doc.DocumentElement.SetValue("RestoreDataId", id);
			return doc;
		}

		/// <summary>Up to maxLen bytes of the file from offset from; empty at the end.</summary>
		private static byte[] Chunk(string file, int from, int maxLen)
		{
			using (FileStream stream = File.OpenRead(file))
			{
				stream.Position = Math.Min(from, stream.Length);
				byte[] buffer = new byte[Math.Max(0, Math.Min(maxLen, stream.Length - stream.Position))];
				int read = 0;
				while (read < buffer.Length)
					read += stream.Read(buffer, read, buffer.Length - read);
				return buffer;
			}
		}

		/// <summary>The newest version v of updates/&lt;prefix&gt;v.zip newer than version; null when there is none.</summary>
		private string NewerVersion(string prefix, string version)
		{
			string dir = Path.Combine(Folder, "updates");
			Version current = Version.TryParse(version, out Version v) ? v : new Version(0, 0);
			return (Directory.Exists(dir) ? Directory.GetFiles(dir, prefix + "*.zip") : new string[0])
				.Select(f => Version.TryParse(Path.GetFileNameWithoutExtension(f).Substring(prefix.Length), out Version fv) ? fv : null)
				.Where(fv => fv != null && fv > current).OrderByDescending(fv => fv).FirstOrDefault()?.ToString();
		}

		private void AppendStatus(string line)
		{
			File.AppendAllText(Path.Combine(Folder, "store", "status.log"), DateTime.Now.ToString(XmlUtil.DateTimeFormat) + " " + line + Environment.NewLine);
		}
		#endregion

		/// <summary>CentralServer.exe [--port 9060] [--folder central] [--page 10]: serves until stopped (Ctrl+C, SIGTERM).</summary>
		public static void Main(string[] args)
		{
			int port = 9060, page = 10;
			string folder = "central";
			for (int i = 0; i + 1 < args.Length; i += 2)
				switch (args[i])
				{
					case "--port": port = int.Parse(args[i + 1]); break;
					case "--folder": folder = args[i + 1]; break;
					case "--page": page = int.Parse(args[i + 1]); break;
					default: Console.Error.WriteLine("brug: CentralServer.exe [--port 9060] [--folder central] [--page 10]"); return;
				}
			CentralServer server = new CentralServer(folder, port) { PageSize = page };
			server.Start();
			Console.WriteLine("CentralServer lytter paa http://127.0.0.1:" + port + "/ (mappe " + server.Folder + ")");
			System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
		}
	}
}
