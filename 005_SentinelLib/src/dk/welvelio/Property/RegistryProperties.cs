using System;
using System.Collections;
using Microsoft.Win32;

namespace dk.welvelio.Property
{
	/// <summary>
	/// The values of one registry key, read and written live (no cache; Flush and Refresh do
	/// nothing). Value names match without regard to case, as on Windows. A missing key reads
	/// as empty and is created on the first write.
	/// </summary>
	public class RegistryProperties : IProperties
	{
		private RegistryKey root;
		private string subKeyPath;

		public RegistryProperties(RegistryKey root, string subKeyPath)
		{
			this.root = root;
			this.subKeyPath = subKeyPath;
		}

		private static string Name(RegistryKey key, object name)
		{
			string n = name.ToString();
			return Array.Find(key.GetValueNames(), v => string.Equals(v, n, StringComparison.OrdinalIgnoreCase)) ?? n;
		}

		public object this[object key]
		{
			get { return Get(key); }
			set { Add(key, value); }
		}

		public ICollection Keys
		{
			get
			{
				using (RegistryKey key = root.OpenSubKey(subKeyPath))
				{
					return key == null ? new string[0] : key.GetValueNames();
				}
			}
		}

		public ICollection Values
		{
			get { return GetDictionary().Values; }
		}

		public void Add(object key, object value)
		{
			using (RegistryKey k = root.CreateSubKey(subKeyPath))
			{
				k.SetValue(Name(k, key), value);
			}
		}

		public object Get(object key)
		{
			using (RegistryKey k = root.OpenSubKey(subKeyPath))
			{
				return k?.GetValue(Name(k, key));
			}
		}

		public void Remove(object key)
		{
			using (RegistryKey k = root.OpenSubKey(subKeyPath, true))
			{
				k?.DeleteValue(Name(k, key), false);
			}
		}

		public void Clear()
		{
			foreach (string name in Keys)
			{
				Remove(name);
			}
		}

		public bool Contains(object key)
		{
			return Get(key) != null;
		}

		public void Flush()
		{
		}

		public void Refresh()
		{
		}

		public IDictionary GetDictionary()
		{
			Hashtable dict = new Hashtable();
			foreach (string name in Keys)
			{
				dict[name] = Get(name);
			}
			return dict;
		}
	}
}
