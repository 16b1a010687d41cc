namespace dk.welvelio.Log
{
	/// <summary>
	/// Severity of a log line, least important first. Each file spells the levels its own way,
	/// so the spellings of one level share its value.
	/// </summary>
	public enum LogSeverity
	{
		Debug = 0,
		Log = 1,
		Info = 2, Information = 2, INFORMATION = 2, Informational = 2,
		Note = 3, NOTICE = 3,
		Important = 4,
		Warning = 5, WARNING = 5, Warn = 5,
		Error = 6, ERROR = 6,
		Critical = 7
	}
}
