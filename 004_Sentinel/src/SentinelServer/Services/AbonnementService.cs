using dk.welvelio.Log;
using dk.dalvilix.Job;
using Sentinel.Database.SentinelLokal;
using System;

namespace SentinelServer.Services
{
	/// <summary>
	/// Subscriptions and course criteria for export to the journal system (issue 9): not written yet.
	/// No subscription is defined, so PatientChanged exports nothing and only logs that.
	/// </summary>
	public class AbonnementService : BaseService
	{
		public AbonnementService(IResourcePool<SentinelLokalDatabase> dbPool, IJobQueue<JobPriority> jobQueue)
			: base("AbonnementService", dbPool, jobQueue)
		{
		}

		protected override void StartAllJobs(Func<bool> ForceTerminate)
		{
		}

		protected override void StopAllJobs(Func<bool> ForceTerminate)
		{
		}

		public void PatientChanged(string ydernr, string cpr)
		{
			Logs.doTryLog(string.Format("AbonnementService: intet abonnement defineret, ydernr {0} eksporteres ikke", ydernr), LogSeverity.Debug);
		}
	}
}
