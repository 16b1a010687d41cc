using System;
using System.Globalization;

namespace dk.welvelio.Property
{
	/// <summary>
	/// A setting read through Props on first use and then kept for the given milliseconds.
	/// A bool is true for 1 or True (any case) and false otherwise; another value that does not
	/// convert gives the default.
	/// </summary>
	public class CachedProperty<T>
	{
		private string propName;
		private T defaultValue;
		private int cacheMilliseconds;
		private T value;
		private DateTime readAt = DateTime.MinValue;

		public CachedProperty(string propName, T defaultValue, int cacheMilliseconds)
		{
			this.propName = propName;
			this.defaultValue = defaultValue;
			this.cacheMilliseconds = cacheMilliseconds;
		}

		public T GetValue()
		{
			lock (this)
			{
				if ((DateTime.UtcNow - readAt).TotalMilliseconds >= cacheMilliseconds)
				{
					value = Read();
					readAt = DateTime.UtcNow;
				}
				return value;
			}
		}

		private T Read()
		{
			object v = Props.Get(propName);
			if (v == null)
			{
				return defaultValue;
			}
			if (typeof(T) == typeof(bool))
			{
				string s = v.ToString().Trim();
				v = s == "1" || s.Equals("true", StringComparison.OrdinalIgnoreCase);
			}
			try
			{
				return (T)Convert.ChangeType(v, typeof(T), CultureInfo.InvariantCulture);
			}
			catch (Exception)
			{
				return defaultValue;
			}
		}
	}
}
