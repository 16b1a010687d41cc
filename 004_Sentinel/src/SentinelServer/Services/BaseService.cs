using dk.welvelio.Log;
using dk.dalvilix.Job;
using Sentinel.Database.SentinelLokal;
using SentinelLib.Database.SentinelLokal;
using System;

namespace SentinelServer.Services
{
	/// <summary>
	/// Base for a service whose run loop executes as a job on a private queue. Subclasses supply
	/// StartAllJobs and StopAllJobs.
	/// </summary>
	public abstract class BaseService : IService
	{
		public enum JobPriority
		{
			Low,
			High
		}

		public string ServiceName { get; protected set; }

		protected IResourcePool<SentinelLokalDatabase> dbPool;

		protected IJobQueue<JobPriority> jobQueue;

		private JobQueue RunQueue = new JobQueue(1, true, 1);


		private System.Threading.ManualResetEvent should_stop = new System.Threading.ManualResetEvent(false);

		public BaseService(string serviceName, IResourcePool<SentinelLokalDatabase> dbPool, IJobQueue<JobPriority> jobQueue)
		{
			ServiceName = serviceName;
			this.dbPool = dbPool;
			this.jobQueue = jobQueue;
		}

		#region Implement IService
		/// <summary>
		/// Main service handler.
		/// This handler wait for a stop request and then returns. 
		/// After a stopped acception has completed all started jobs a required to complete before return!
		/// 
		/// When terminating something from another thread, use the "ForceTerminate" function provided.
		/// 
		/// This function generally should not return with an exception. If this happens, no warning will be given, apart from a warning in the log. This can be considered as a fatal error for the service.
		/// </summary>
		private void OnRunExecute(DelegatedJob<int> job, System.Threading.ManualResetEvent stopEvent)
		{
			// Passed to subclasses so they can poll the run job's Terminated flag and return
			// early.
			Func<bool> ForceTerminate = () => { return job.Terminated; };

			Logs.doTryLog("Starter " + ServiceName, LogSeverity.Debug);

			try
			{


				StartAllJobs(ForceTerminate);
				Logs.doTryLog(ServiceName + " startet", LogSeverity.Debug);
				// Blocks until stop is called. StopAllJobs runs only after that.
				stopEvent.WaitOne();

				Logs.doTryLog("Lukker " + ServiceName, LogSeverity.Debug);

				StopAllJobs(ForceTerminate);
			}
			finally
			{
				Logs.doTryLog(ServiceName + " afsluttet", LogSeverity.Debug);
			}
		}

		static int dbPoolTimeout = 30000;

		protected void UseDB(Action<SentinelLokalDatabase> action)
		{
			// pooled is disposed when action returns or throws, so db must not be kept beyond
			// action.
			using (var pooled = dbPool.Get(dbPoolTimeout))
			{
				var db = pooled.Resource;
				action(db);
			}
		}

		protected void UseDBContext(SentinelLokalDatabase db, Action<FasteTabellerContext> action)
		{
			using (FasteTabellerContext ctx = db.GetLokalTabellerContext())
			{
				action(ctx);
			}
		}

		protected void UseDBContext(Action<FasteTabellerContext> action)
		{
			// Takes a pooled connection and a context for one action. Both are disposed
			// afterwards.
			UseDB((db) => UseDBContext(db, action));
		}

		/// <summary>
		/// Create exception. Define a function because of limitation in compiler.
		/// </summary>
		/// <param name="format"></param>
		/// <param name="args"></param>
		/// <returns></returns>
		public static Exception FormatedException(string format, params object[] args)
		{
			return new Exception(String.Format(format, args));
		}

		/// <summary>
		/// Service starter. This functions set the system to a state right before enter the main loop service function.
		/// This way startup services may communicate according to the service has an service instance being running.
		/// 
		/// Startup may not wait for queue based tasks.
		/// </summary>
		/// <param name="ForceTerminate"></param>
		protected abstract void StartAllJobs(Func<bool> ForceTerminate);

		/// <summary>
		/// Stop services.
		/// 
		/// Priority of jobs are handled by priority queue. Jobs must not by suspended. The job must wait for all inner queue items has been completely processed.
		/// Perform the main task if required, log this happening.
		/// dispose those initialized by constructor.
		/// </summary>
		/// <param name="ForceTerminate">true, if the service has received "terminate now" warning.</param>
		protected abstract void StopAllJobs(Func<bool> ForceTerminate);

		/// <summary>
		/// Start service.
		/// This service should at least be called once, on startup.
		/// </summary>
		public void start()
		{
			// A new event for each run, so that a stop left over from the previous run does not end
			// the new run at once, and a run still starting keeps the stop meant for it.
			System.Threading.ManualResetEvent stopEvent = should_stop = new System.Threading.ManualResetEvent(false);

			// After a terminated run, clear the flag and wait up to a second for the previous job
			// to finish before queuing a new one.
			if (RunQueue.Terminated)
			{
				RunQueue.Terminated = false;
				RunQueue.AllDone.WaitOne(1000);
			}

			IJob run = new DelegatedJob<int>(job => OnRunExecute(job, stopEvent));
			RunQueue.Enqueue(run, 1);
		}



		/// <summary>
		/// Returns the waithandler if the service has stopped.
		/// </summary>
		public System.Threading.WaitHandle IsStopped
		{
			get
			{
				return RunQueue.AllDone;
			}
		}

		/// <summary>
		/// Ask for service to stop.
		/// </summary>
		public void stop(bool terminate)
		{
			// Ask jobs to return instead of waiting for completion!
			if (terminate)
			{
				Logs.doTryLog("Job SetTerminated", LogSeverity.Error);
				RunQueue.DoTerminate();
			}

			// Releases the WaitOne in OnRunExecute, which then calls StopAllJobs.
			should_stop.Set();
		}

		#endregion
	}
}
