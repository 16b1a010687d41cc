using System;
using System.IO;

namespace dk.welvelio.Log
{
	/// <summary>
	/// Appends one line per message to a text file: "yyyy-MM-dd HH:mm:ss [Level] message".
	/// </summary>
	public class FileLog : ILog
	{
		private static readonly string[] names = { "Debug", "Log", "Info", "Note", "Important", "Warning", "Error", "Critical" };
		private string path;

		/// <summary>
		/// Logs to &lt;program folder&gt;/&lt;program name&gt;.log.
		/// </summary>
		public FileLog()
			: this(Path.Combine(AppDomain.CurrentDomain.BaseDirectory,
				Path.GetFileNameWithoutExtension(AppDomain.CurrentDomain.FriendlyName) + ".log"))
		{
		}

		public FileLog(string path)
		{
			this.path = path;
		}

		public void log(string message, LogSeverity severity)
		{
			lock (this)
			{
				File.AppendAllText(path, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") +
					" [" + names[(int)severity] + "] " + message + Environment.NewLine);
			}
		}
	}
}
