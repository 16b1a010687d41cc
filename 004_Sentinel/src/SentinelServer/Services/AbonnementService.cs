using dk.welvelio.Log;
using dk.dalvilix.Job;
using oio.lorbetec.plo._2009._12._31;
using Sentinel;
using Sentinel.Database.SentinelLokal;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;

namespace SentinelServer.Services
{
	/// <summary>
	/// Subscriptions and course criteria for export to the journal system (PRINOMEX).
	/// A subscription is a row of S__Abonnement (Ydernr, HaendelsesKode): the practice ydernr subscribes to the patients
	/// whose course a Haendelse of that code marks (the course criterion). A practice adds its rows with insert.
	/// PatientChanged(ydernr, cpr), called after every insert, update and soft delete, queues an export (Low): when a
	/// subscription of ydernr covers the patient (the patient has a not deleted Haendelse row at ydernr with a subscribed
	/// HaendelsesKode), the patient's data is written as one file &lt;folder&gt;/&lt;ydernr&gt;_&lt;cpr&gt;_&lt;yyyyMMddHHmmssfff&gt;.xml
	/// in the PLO form of 001 (oio.lorbetec.plo._2009._12._31, DataContractSerializer): root PRINOMEX in
	/// urn:oio:lorbetec:plo:2009.12.31 holding PLOHeaderStruktur (partial extract, system "Sentinel", KlinikStruktur's
	/// YderIdentifikator = ydernr, the time), StamdataStruktur (the CPRnummerIdentifikator, FoedselsDato and PersonKoenKode
	/// from the cpr) and NoteSamling (a NoteStruktur
	/// per Haendelse row of the patient at ydernr, oldest first: UUID DB_Id/S_Id, OverskriftTekst the code, DatoTid
	/// Opdateret, BehandlerIdentifikator Initialer). The folder is S__Egenskab PRINOMEXFolder, set on a new database by
	/// SentinelLokalDatabase.InitForloebsKriteriePRINOMEXFolder (folder PRINOMEX beside the program). A patient no
	/// subscription covers is not exported; nothing is exported while the service is stopped.
	/// </summary>
	public class AbonnementService : BaseService
	{
		private const string PLONamespace = "urn:oio:lorbetec:plo:2009.12.31";

		private static readonly object fileLock = new object();

		private volatile bool stopping = false;

		public AbonnementService(IResourcePool<SentinelLokalDatabase> dbPool, IJobQueue<JobPriority> jobQueue)
			: base("AbonnementService", dbPool, jobQueue)
		{
		}

		protected override void StartAllJobs(Func<bool> ForceTerminate)
		{
			stopping = false;
		}

		protected override void StopAllJobs(Func<bool> ForceTerminate)
		{
			// Queued exports see the flag and return; one already running finishes.
			stopping = true;
		}

		public void PatientChanged(string ydernr, string cpr)
		{
			if (stopping || string.IsNullOrEmpty(ydernr) || string.IsNullOrEmpty(cpr))
				return;
			try
			{
				jobQueue.Enqueue(new DelegatedJob<int>((job) =>
				{
					if (!stopping && !job.Terminated)
						Export(ydernr, cpr);
				}), JobPriority.Low);
			}
			catch (QueueAbortException e)
			{
				Logs.doTryLog(string.Format("Kan ikke saette eksport af {0} i koe: {1}", ydernr, e.Message), LogSeverity.Warn);
			}
		}

		private void Export(string ydernr, string cpr)
		{
			try
			{
				UseDB((db) =>
				{
					List<XmlNode> haendelser = db.GetAbonnementHaendelser(ydernr, cpr);
					if (haendelser.Count == 0)
						return;
					string folder = db.GetPRINOMEXFolder();
					if (string.IsNullOrEmpty(folder))
					{
						Logs.doTryLog("Ingen mappe til eksport til journalsystemet (PRINOMEXFolder)", LogSeverity.Warn);
						return;
					}

					PLOHeaderStrukturType header = new PLOHeaderStrukturType { DelvistUdtraekIndikator = true, SystemIdentifikator = "Sentinel", DatoTid = DateTime.Now };
					header.KlinikStruktur.YderIdentifikator = ydernr;
					// cpr DDMMYYNNNN: the 7th digit gives the century, an odd last digit a man
					int yy = int.Parse(cpr.Substring(4, 2)), c = cpr[6] - '0';
					StamdataStrukturType stamdata = new StamdataStrukturType { ItemElementName = ItemChoiceType1.CPRnummerIdentifikator, Item = cpr,
						FoedselsDato = new DateTime(yy + (c < 4 ? 1900 : c == 4 || c == 9 ? (yy <= 36 ? 2000 : 1900) : (yy <= 57 ? 2000 : 1800)), int.Parse(cpr.Substring(2, 2)), int.Parse(cpr.Substring(0, 2))),
						PersonKoenKode = (cpr[9] - '0') % 2 == 1 ? PersonKoenKodeType.mand : PersonKoenKodeType.kvinde };
					NoteSamlingType noter = new NoteSamlingType();
					foreach (XmlNode haendelse in haendelser)
					{
						noter.NoteStruktur.Add(new NoteStrukturType
						{
							UUID = ComUtil.FieldValue(haendelse, "DB_Id", "") + "/" + ComUtil.FieldValue(haendelse, "S_Id", 0),
							OverskriftTekst = ComUtil.FieldValue(haendelse, "HaendelsesKode", ""),
							DatoTid = ComUtil.FieldValue(haendelse, "Opdateret", DateTime.MinValue),
							BehandlerIdentifikator = ComUtil.FieldValue(haendelse, "Initialer", "")
						});
					}

					lock (fileLock)
					{
						Directory.CreateDirectory(folder);
						string file;
						DateTime time = DateTime.Now;
						while (File.Exists(file = Path.Combine(folder, string.Format("{0}_{1}_{2:yyyyMMddHHmmssfff}.xml", ydernr, cpr, time))))
							time = time.AddMilliseconds(1);
						// Written under another name and then renamed, so the journal system never reads half a file.
						using (XmlWriter writer = XmlWriter.Create(file + ".tmp", new XmlWriterSettings { Indent = true, Encoding = new UTF8Encoding(false) }))
						{
							writer.WriteStartElement("PRINOMEX", PLONamespace);
							new DataContractSerializer(typeof(PLOHeaderStrukturType), "PLOHeaderStruktur", PLONamespace).WriteObject(writer, header);
							new DataContractSerializer(typeof(StamdataStrukturType), "StamdataStruktur", PLONamespace).WriteObject(writer, stamdata);
							new DataContractSerializer(typeof(NoteSamlingType), "NoteSamling", PLONamespace).WriteObject(writer, noter);
							writer.WriteEndElement();
						}
						File.Move(file + ".tmp", file);
						Logs.doTryLog(string.Format("Eksporteret til journalsystemet: {0}", file), LogSeverity.Debug);
					}
				});
			}
			catch (Exception e)
			{
				Logs.doTryLog(string.Format("Fejl i eksport af {0} til journalsystemet: {1}", ydernr, e.Message), LogSeverity.Error);
			}
		}
	}
}
