using System;
using System.Collections;
using System.IO;
using System.Threading;
using Microsoft.Win32;

namespace dk.welvelio.Property
{
	/// <summary>
	/// The values of one registry key, read and written live (no cache; Flush and Refresh do
	/// nothing). Value names match without regard to case, as on Windows. A missing key reads
	/// as empty and is created on the first write.
	/// Mono keeps a key's values in a file that it rewrites in place, 3 s after a change; a process
	/// (the server, the Exchange) that reads the file meanwhile sees no values, and its next write
	/// saves only its own. So every read and write holds a lock shared by all processes and threads
	/// (a file lock on Sentinel.registry.lock in the temp folder), and a write is saved at once.
	/// </summary>
	public class RegistryProperties : IProperties
	{
		private RegistryKey root;
		private string subKeyPath;
		private static readonly object threadLock = new object();
		private static readonly string lockFilename = Path.Combine(Path.GetTempPath(), "Sentinel.registry.lock");

		public RegistryProperties(RegistryKey root, string subKeyPath)
		{
			this.root = root;
			this.subKeyPath = subKeyPath;
		}

		private static T Locked<T>(Func<T> action)
		{
			lock (threadLock)
			{
				using (FileStream lockFile = new FileStream(lockFilename, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite))
				{
					while (true)
					{
						try
						{
							lockFile.Lock(0, 1);
							break;
						}
						catch (IOException)
						{
							Thread.Sleep(10);
						}
					}
					return action();
				}
			}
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
				return Locked(() =>
				{
					using (RegistryKey key = root.OpenSubKey(subKeyPath))
					{
						return key == null ? new string[0] : key.GetValueNames();
					}
				});
			}
		}

		public ICollection Values
		{
			get { return GetDictionary().Values; }
		}

		public void Add(object key, object value)
		{
			Locked(() =>
			{
				using (RegistryKey k = root.CreateSubKey(subKeyPath))
				{
					k.SetValue(Name(k, key), value);
					k.Flush();
				}
				return true;
			});
		}

		public object Get(object key)
		{
			return Locked(() =>
			{
				using (RegistryKey k = root.OpenSubKey(subKeyPath))
				{
					return k?.GetValue(Name(k, key));
				}
			});
		}

		public void Remove(object key)
		{
			Locked(() =>
			{
				using (RegistryKey k = root.OpenSubKey(subKeyPath, true))
				{
					k?.DeleteValue(Name(k, key), false);
					k?.Flush();
				}
				return true;
			});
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
