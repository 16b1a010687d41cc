using System;
using System.Collections;
using System.Threading;

namespace dk.welvelio.Log
{
	/// <summary>
	/// The process' logs: one default log and named ones (e.g. "Client"). Until a log is set,
	/// every call does nothing. Lines below the minimum severity (default Log, so Debug is left
	/// out) are not written.
	/// </summary>
	public static class Logs
	{
		private static ILog defaultLog;
		private static Hashtable logs = Hashtable.Synchronized(new Hashtable());
		private static LogSeverity minSeverity = LogSeverity.Log;
		/// <summary>Last state per thread, written out by DumpTraces.</summary>
		private static Hashtable traces = Hashtable.Synchronized(new Hashtable());

		public static void setLog(ILog log)
		{
			defaultLog = log;
		}

		public static void setLog(string name, ILog log)
		{
			logs[name] = log;
		}

		public static ILog getLog(string name)
		{
			return (ILog)logs[name];
		}

		/// <summary>
		/// Sets the minimum severity by name, in any case; an unknown name is ignored.
		/// </summary>
		public static void SetMinSeverity(string severityName)
		{
			LogSeverity s;
			if (Enum.TryParse(severityName, true, out s))
			{
				minSeverity = s;
			}
		}

		/// <summary>
		/// Writes to the default log; exceptions from the log reach the caller.
		/// </summary>
		public static void doLog(string message, LogSeverity severity)
		{
			ILog log = defaultLog;
			if (log != null && severity >= minSeverity)
			{
				log.log(message, severity);
			}
		}

		/// <summary>
		/// Writes to the default log and never throws.
		/// </summary>
		public static void doTryLog(string message, LogSeverity severity)
		{
			try
			{
				doLog(message, severity);
			}
			catch (Exception)
			{
			}
		}

		public static void doTryLog(LogSeverity severity, string format, params object[] args)
		{
			try
			{
				doLog(string.Format(format, args), severity);
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Remembers where the calling thread is; nothing is written until DumpTraces.
		/// </summary>
		public static void doTryLogState(Type type, string method, string state, string info)
		{
			traces[Thread.CurrentThread.ManagedThreadId] = DateTime.Now.ToString("HH:mm:ss.fff") + " " +
				type?.Name + "." + method + " " + state + " " + info;
		}

		/// <summary>
		/// Writes the last state of every thread to the log; clear forgets them afterwards.
		/// </summary>
		public static void DumpTraces(bool clear)
		{
			lock (traces.SyncRoot)
			{
				foreach (DictionaryEntry e in traces)
				{
					doTryLog("Tilstand for tråd " + e.Key + ": " + e.Value, LogSeverity.Log);
				}
				if (clear)
				{
					traces.Clear();
				}
			}
		}
	}
}
