/*
 * Loads a fixed list of named entries from the assembly's embedded resource set into a static
 * table and answers string lookups from it. LoadResource must run before lookups find anything:
 * until then GetStringResource gives "??" and ShowResource prints blank lines. Only string, Icon
 * and Bitmap values are stored.
 */
using System;
using System.Reflection;
using System.Resources;
using System.Collections;
using System.Drawing;
using System.Security;



using dk.welvelio.Log;

namespace Sentinel.Resource
{
	class SentinelResource
	{
		public SentinelResource()
		{
		}

		/// <summary>
		/// Static, so every instance reads the same table; LoadResource replaces it with a whole
		/// new table rather than adding to it.
		/// </summary>
		private static Hashtable resourceList = new Hashtable();

		public void LoadResource()
		{
			Hashtable list = new Hashtable();

			Assembly asm;
			asm = Assembly.GetExecutingAssembly();
			ResourceManager resMan = new ResourceManager("SentinelDatabase.Sentinel", asm);

			GetResourceObject(resMan,ref list,"icon");
			GetResourceObject(resMan,ref list,"Test");
			GetResourceObject(resMan,ref list,"Test1");
			GetResourceObject(resMan,ref list,"Test2");
			GetResourceObject(resMan,ref list,"Test3");
			GetResourceObject(resMan,ref list,"XSLT");
			// The new table is filled in a local first and put in place in a single assignment.
			lock(resourceList)
			{
				resourceList = list;
			}
		}

		public void ShowResource()
		{
			Console.WriteLine(resourceList["Test"]);
			Console.WriteLine(resourceList["Test1"]);
			Console.WriteLine(resourceList["Test2"]);
			Console.WriteLine(resourceList["Test3"]);
			Console.WriteLine(resourceList["XSLT"]);
		}

		public string GetStringResource(string key)
		{
			// Stays "??" when the key is absent or its value is not a string; for an Icon value,
			// the cast throws, the error is logged and "??" is returned.
			string str = "??";

			try
			{
				if (resourceList.ContainsKey(key))
				{
					str = (string) resourceList[key];
				}
			}
			catch(Exception exc)
			{
				Logs.doTryLog("SentinelResource.GetStringResource.Exception-->" + exc.Message,LogSeverity.Warning);
			}

			return str;
		}

		public void GetIconResource(string key)
		{
		}

		public void GetBitmapResource(string key)
		{
		}

		/// <summary>
		/// A key that is not in the resource set gives null, which matches none of the checks, so
		/// nothing is added. A value of another type is skipped. If the key is already present, Add
		/// throws, and the error is logged.
		/// </summary>
		private void GetResourceObject(ResourceManager resMan,ref Hashtable list,string key)
		{
			try
			{
				if (resMan.GetObject(key) is string)
				{
					string str = (string) resMan.GetObject(key);
					list.Add(key,str);
				}
				else if (resMan.GetObject(key) is Icon)
				{
					System.Drawing.Icon icon = (Icon) resMan.GetObject(key);
					list.Add(key,icon);
				}
				else if (resMan.GetObject(key) is Bitmap)
				{
					Bitmap bitmap = (Bitmap) resMan.GetObject(key);
					list.Add(key,bitmap);
				}

			}
			catch(Exception exc)
			{
				Logs.doTryLog("SentinelResource.GetReosurceObject.Exception-->" + exc.Message,LogSeverity.Warning);
			}

		}

	}
}
