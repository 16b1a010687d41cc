using System;
using System.Collections;
using System.Globalization;

namespace dk.welvelio.Property
{
	/// <summary>
	/// The process' settings: one default store and named ones (e.g. "Client"). Until a store is
	/// set, every Get returns its default and Add does nothing. Dates are kept as
	/// "yyyy-MM-dd HH:mm:ss".
	/// </summary>
	public static class Props
	{
		private static IProperties props;
		private static Hashtable named = Hashtable.Synchronized(new Hashtable());

		public static void SetProps(IProperties p)
		{
			props = p;
		}

		public static void SetProps(string name, IProperties p)
		{
			named[name] = p;
		}

		public static IProperties GetProps(string name)
		{
			return (IProperties)named[name];
		}

		/// <summary>The stored value, or null when there is none or no store.</summary>
		internal static object Get(string name)
		{
			IProperties p = props;
			return p == null ? null : p.Get(name);
		}

		public static void Add(string name, object value)
		{
			props?.Add(name, value);
		}

		public static int GetInt(string name, int defaultValue)
		{
			object v = Get(name);
			int i;
			if (v is int)
			{
				return (int)v;
			}
			return v != null && int.TryParse(v.ToString(), out i) ? i : defaultValue;
		}

		public static string GetStr(string name, string defaultValue)
		{
			return Get(name)?.ToString() ?? defaultValue;
		}

		public static DateTime GetDateTime(string name, DateTime defaultValue)
		{
			DateTime d;
			return DateTime.TryParseExact(GetStr(name, ""), "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture,
				DateTimeStyles.None, out d) ? d : defaultValue;
		}

		/// <summary>
		/// The address stored under propName; when none is stored, the default that
		/// defaultSelector picks from addresses is stored and returned.
		/// </summary>
		public static string GetAddress_ResetIfRequired<T>(T addresses, string propName, Func<T, string> defaultSelector)
		{
			string url = GetStr(propName, "");
			if (url.Length == 0)
			{
				url = defaultSelector(addresses);
				Add(propName, url);
			}
			return url;
		}
	}
}
