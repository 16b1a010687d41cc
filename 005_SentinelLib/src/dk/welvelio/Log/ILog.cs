namespace dk.welvelio.Log
{
	/// <summary>
	/// A log target.
	/// </summary>
	public interface ILog
	{
		void log(string message, LogSeverity severity);
	}
}
