using dk.welvelio.Log;
using dk.dalvilix.Job;
using dk.dalvilix.Util;
using dk.dalvilix.xml.Transformation;
using dk.dalvilix.Xml.Schema;
using dk.dalvilix.xmlediconverter.EdiAst.Model;
using dk.dalvilix.xmlediconverter.Error;
using Sentinel;
using Sentinel.Database.SentinelLokal;
using System;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace SentinelServer.Services
{
	/// <summary>
	/// Converts the electronic mail of every Oversaettelse row with the 001 converter.
	/// A row (DB_Id, S_Id) points by Post_Id at the ElektroniskPost row (same DB_Id) whose Post holds
	/// the EDIFACT text zipped base64 (as indsaetpost stores it). The text is parsed and converted to Emessage;
	/// Format is "EDIFACT", SubFormat the version, Type and SubType those of the first UNH.
	/// Status: 0 not converted, 1 converted (Oversat holds the Emessage, Fejl any warnings), 2 failed (Fejl holds
	/// the errors, Oversat keeps what an earlier version converted).
	/// ForsoegtMedVersion is set to ConverterVersion on every attempt, OversatMedVersion on success;
	/// rows tried with a lower version are converted again at start (Low priority), new rows at once
	/// (ConvertNewOrChangedPost, High). The two pools default to the converter's own .Instance.
	/// </summary>
	public class ConverterService : BaseService
	{
		public const int ConverterVersion = 1;

		public const int StatusIkkeOversat = 0;
		public const int StatusOversat = 1;
		public const int StatusFejl = 2;

		private IResourcePool<IXmlTransformations> transformationsPool;
		private IResourcePool<IXmlValidations> validationsPool;

		private volatile bool stopping = false;

		private const int poolTimeout = 30000;

		public ConverterService(IResourcePool<SentinelLokalDatabase> dbPool, IResourcePool<IXmlTransformations> transformationsPool, IResourcePool<IXmlValidations> validationsPool, IJobQueue<JobPriority> jobQueue)
			: base("ConverterService", dbPool, jobQueue)
		{
			this.transformationsPool = transformationsPool ?? ResourceXmlTransformationsPool.Instance;
			this.validationsPool = validationsPool ?? ResourceXmlValidationsPool.Instance;
		}

		protected override void StartAllJobs(Func<bool> ForceTerminate)
		{
			stopping = false;
			// The backlog: rows not yet tried with this converter version.
			UseDB((db) =>
			{
				XmlElement query = Record(new string[0], new object[0]);
				ComUtil.SetOrCreateWhereValue(query, "ForsoegtMedVersion", ConverterVersion, "<");
				ComUtil.SetOrCreateWhereValue(query, "Slettet", false);
				var rows = db.readData2DataRecordList(db.ReadDataRecords(query));
				Logs.doTryLog(string.Format("ConverterService: {0} breve venter paa oversaettelse", rows.Count), LogSeverity.Note);
				foreach (XmlNode row in rows)
				{
					if (ForceTerminate())
						break;
					ConvertNewOrChangedPost(ComUtil.FieldValue(row, "DB_Id", ""), ComUtil.FieldValue(row, "S_Id", 0), false);
				}
			});
		}

		protected override void StopAllJobs(Func<bool> ForceTerminate)
		{
			// Queued conversions see the flag and return; one already running finishes.
			stopping = true;
		}

		/// <summary>Queues the conversion of the Oversaettelse row (dbId, s_id); highPriority for a new row.</summary>
		public void ConvertNewOrChangedPost(string dbId, int s_id, bool highPriority)
		{
			if (stopping)
			{
				Logs.doTryLog(string.Format("ConverterService er stoppet, oversaettelse {0}/{1} udfoeres ikke nu", dbId, s_id), LogSeverity.Warn);
				return;
			}
			try
			{
				jobQueue.Enqueue(new DelegatedJob<int>((job) =>
				{
					if (!stopping && !job.Terminated)
						Convert(dbId, s_id);
				}), highPriority ? JobPriority.High : JobPriority.Low);
			}
			catch (QueueAbortException e)
			{
				Logs.doTryLog(string.Format("Kan ikke saette oversaettelse {0}/{1} i koe: {2}", dbId, s_id, e.Message), LogSeverity.Warn);
			}
		}

		private void Convert(string dbId, int s_id)
		{
			try
			{
				UseDB((db) =>
				{
					XmlNode row = ReadOne(db, "Oversaettelse", dbId, s_id);
					if (row == null)
					{
						Logs.doTryLog(string.Format("Oversaettelse {0}/{1} findes ikke", dbId, s_id), LogSeverity.Warn);
						return;
					}
					int postId = ComUtil.FieldValue(row, "Post_Id", 0);
					XmlNode post = ReadOne(db, "ElektroniskPost", dbId, postId);

					PosErrors errors = null;
					string emessage = null;
					string type = null, subType = null, version = null;
					try
					{
						string text = post == null ? null : ComUtil.FieldValue<string>(post, "Post", null);
						if (string.IsNullOrEmpty(text))
						{
							PosErrors.AddError(ref errors, string.Format("ElektroniskPost {0}/{1} findes ikke eller er tom", dbId, postId));
						}
						else
						{
							AstEdifact edifact = AstEdifact.Parse(new StringReader(Zip.FromZippedBase64Str(text)), ref errors);
							if (edifact != null && edifact.Breve.Count > 0)
							{
								type = edifact.getBrevType(0, false)?.Value;
								subType = edifact.getBrevSubType(0, false)?.Value;
								version = edifact.getBrevVersion(0, false)?.Value;
								using (var transformations = transformationsPool.Get(poolTimeout))
								using (var validations = validationsPool.Get(poolTimeout))
								{
									XDocument result = edifact.ToEMessage(ref errors, transformations.Resource, null, validations.Resource);
									emessage = result?.ToString();
								}
							}
							else
							{
								PosErrors.AddError(ref errors, "Ingen breve i posten");
							}
						}
					}
					catch (Exception e)
					{
						PosErrors.AddError(ref errors, e.Message);
					}

					bool ok = emessage != null;
					if (errors != null && errors.Count > 0)
						Logs.doTryLog(string.Format("Oversaettelse {0}/{1}{2}: {3}", dbId, s_id, ok ? " med fejl" : " fejlede", errors), ok ? LogSeverity.Warn : LogSeverity.Error);

					XmlElement update = Record(
						new string[] { "Opdateret", "Status", "ForsoegtMedVersion", "OversatMedVersion", "Oversat", "Fejl", "Format", "SubFormat", "Type", "SubType" },
						new object[] { DateTime.Now, ok ? StatusOversat : StatusFejl, ConverterVersion, ok ? ConverterVersion : ComUtil.FieldValue(row, "OversatMedVersion", 0),
							ok ? emessage : ComUtil.FieldValue<string>(row, "Oversat", null), errors != null && errors.Count > 0 ? errors.ToString() : null, "EDIFACT", version, type, subType });
					ComUtil.AddWhereValue(update, "DB_Id", dbId, false);
					ComUtil.AddWhereValue(update, "S_Id", s_id, false);
					if (db.UpdateDataRecord(update) < 0)
						Logs.doTryLog(string.Format("Kan ikke gemme oversaettelse {0}/{1}", dbId, s_id), LogSeverity.Error);
				});
			}
			catch (Exception e)
			{
				Logs.doTryLog(string.Format("Fejl i oversaettelse {0}/{1}: {2}", dbId, s_id, e.Message), LogSeverity.Error);
			}
		}

		private static XmlElement Record(string[] names, object[] values)
		{
			XmlDocument doc = new XmlDocument();
			ComUtil.addRecord(doc, "Oversaettelse", names, values);
			return doc.DocumentElement;
		}

		private static XmlNode ReadOne(SentinelLokalDatabase db, string table, string dbId, int s_id)
		{
			XmlDocument doc = new XmlDocument();
			ComUtil.addRecord(doc, table, new string[0], new object[0]);
			ComUtil.AddWhereValue(doc.DocumentElement, "DB_Id", dbId, false);
			ComUtil.AddWhereValue(doc.DocumentElement, "S_Id", s_id, false);
			return db.readData2DataRecordList(db.ReadDataRecords(doc.DocumentElement)).FirstOrDefault();
		}
	}
}
