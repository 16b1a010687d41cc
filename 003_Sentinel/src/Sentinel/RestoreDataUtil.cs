using System;
using System.Globalization;
using System.Xml;
using dk.dalvilix.Util;
using Sentinel.Database.SentinelLokal;

namespace Sentinel
{
	/// <summary>
	/// The properties of a restore of data from the central server, kept in the local database (S__Egenskab: Navn
	/// "RestoreData", Sub1 = key, Sub2 = name). The key is the ydernr the restore is for ("StartDate" for the start
	/// date); the names are Restore, RestoreDataId, RestoreRemark and StartDate. A property is stored as
	/// &lt;RestoreDataProperty&gt;&lt;StrValue/&gt;&lt;Status/&gt;&lt;Text/&gt;&lt;/RestoreDataProperty&gt;.
	/// </summary>
	public static class RestoreDataUtil
	{
		private const string Navn = "RestoreData";

		public static DateTime GetRestoreDataPropertyStartDate(SentinelLokalDatabase sdb, string name)
		{
			string text = GetRestoreDataPropertyStrValue(sdb, name, name);
			return text.Length == 0 ? DateTime.MinValue : DateTime.ParseExact(text, XmlUtil.DateTimeFormat, CultureInfo.InvariantCulture);
		}

		public static void SetRestoreDataPropertyStartDate(SentinelLokalDatabase sdb, string name, DateTime startDate)
		{
			SetRestoreDataProperty(sdb, name, name, startDate.ToString(XmlUtil.DateTimeFormat, CultureInfo.InvariantCulture), 0, "");
		}

		public static bool ExistRestoreDataProperty(SentinelLokalDatabase sdb, string key, string name)
		{
			return Property(sdb, key, name) != null;
		}

		public static void SetRestoreDataProperty(SentinelLokalDatabase sdb, string key, string name, string strValue, int status, string text)
		{
			XmlDocument doc = new XmlDocument();
			XmlElement property = (XmlElement)doc.AppendChild(doc.CreateElement("RestoreDataProperty"));
			property.SetValue("StrValue", strValue);
			property.SetValue("Status", status);
			property.SetValue("Text", text);
			sdb.SetTextProperty(Navn, key, name, doc.OuterXml);
		}

		/// <summary>Every property named name, whatever its key.</summary>
		public static XmlNodeList GetRestoreDataProperties(SentinelLokalDatabase sdb, string name)
		{
			XmlDocument doc = new XmlDocument();
			XmlElement root = (XmlElement)doc.AppendChild(doc.CreateElement("RestoreDataProperties"));
			foreach (string text in sdb.GetTextProperties(Navn, null, name))
			{
				XmlDocument property = new XmlDocument();
				property.LoadXml(text);
				root.Add(property.DocumentElement);
			}
			return root.ChildNodes;
		}

		public static string GetRestoreDataPropertyStrValue(XmlNode property)
		{
			return XmlUtil.Value(property, "StrValue", "");
		}

		public static string GetRestoreDataPropertyStrValue(SentinelLokalDatabase sdb, string key, string name)
		{
			XmlNode property = Property(sdb, key, name);
			return property == null ? "" : GetRestoreDataPropertyStrValue(property);
		}

		/// <summary>The property's status; 0 when there is none.</summary>
		public static int GetRestoreDataPropertyStatus(SentinelLokalDatabase sdb, string key, string name)
		{
			XmlNode property = Property(sdb, key, name);
			return property == null ? 0 : XmlUtil.Value(property, "Status", 0);
		}

		public static string GetRestoreDataPropertyTextValue(SentinelLokalDatabase sdb, string key, string name)
		{
			XmlNode property = Property(sdb, key, name);
			return property == null ? "" : XmlUtil.Value(property, "Text", "");
		}

		/// <summary>Deletes the key's property named name, or all its properties when name is null or empty.</summary>
		public static void DeleteRestoreDataProperties(SentinelLokalDatabase sdb, string key, string name)
		{
			sdb.DeleteTextProperties(Navn, key, string.IsNullOrEmpty(name) ? null : name);
		}

		private static XmlNode Property(SentinelLokalDatabase sdb, string key, string name)
		{
			string text = null;
			if (!sdb.GetTextProperty(Navn, key, name, ref text))
				return null;
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(text);
			return doc.DocumentElement;
		}
	}
}
