using System;

namespace dk.welvelio.Log
{
	/// <summary>
	/// Hands a log to remote clients by reference; every line goes to the wrapped log.
	/// </summary>
	public class RemoteLog : MarshalByRefObject, ILog
	{
		private ILog inner;

		public RemoteLog(ILog inner)
		{
			this.inner = inner;
		}

		public void log(string message, LogSeverity severity)
		{
			inner.log(message, severity);
		}
	}
}
