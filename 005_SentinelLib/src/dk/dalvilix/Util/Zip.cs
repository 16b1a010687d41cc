using System;
using System.IO;
using System.Text;
using System.Xml;
using ICSharpCode.SharpZipLib.Zip;

namespace dk.dalvilix.Util
{
    /// <summary>
    /// The zipped base64 format shared by every part:
    /// - zipped base64 text: the text as UTF-8 in a zip archive (SharpZipLib) with one entry named "data", in base64;
    /// - a zipped command: &lt;ZippedBase64&gt;zipped base64 text&lt;/ZippedBase64&gt;. A command that does not start
    ///   that way is plain and passes through FromZippedBase64Command unchanged.
    /// - a zipped XML document: the document holding that zipped command as its one element.
    /// </summary>
    public static class Zip
    {
        private const string CommandStart = "<ZippedBase64>", CommandEnd = "</ZippedBase64>";

        public static string ToZippedBase64Str(string text)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                using (ZipOutputStream zip = new ZipOutputStream(ms))
                {
                    zip.PutNextEntry(new ZipEntry("data"));
                    byte[] data = Encoding.UTF8.GetBytes(text);
                    zip.Write(data, 0, data.Length);
                    zip.CloseEntry();
                }
                return Convert.ToBase64String(ms.ToArray());
            }
        }

        public static string FromZippedBase64Str(string zippedBase64)
        {
            using (ZipInputStream zip = new ZipInputStream(new MemoryStream(Convert.FromBase64String(zippedBase64))))
            using (StreamReader reader = new StreamReader(zip, Encoding.UTF8))
            {
                zip.GetNextEntry();
                return reader.ReadToEnd();
            }
        }

        /// <summary>Zips a command of at least minLength characters; a shorter one stays plain.</summary>
        public static string ToZippedBase64Command(string command, int minLength)
        {
            if (command.Length < minLength)
                return command;
            return CommandStart + ToZippedBase64Str(command) + CommandEnd;
        }

        public static string FromZippedBase64Command(string command)
        {
            string trimmed = command.Trim();
            if (!trimmed.StartsWith(CommandStart) || !trimmed.EndsWith(CommandEnd))
                return command;
            return FromZippedBase64Str(trimmed.Substring(CommandStart.Length, trimmed.Length - CommandStart.Length - CommandEnd.Length));
        }

        /// <summary>Zips a document whose XML has at least minLength characters; a shorter one is returned as it is.</summary>
        public static XmlDocument ToZippedBase64Xml(XmlDocument doc, int minLength)
        {
            if (doc.OuterXml.Length < minLength)
                return doc;
            XmlDocument zipped = new XmlDocument();
            zipped.LoadXml(ToZippedBase64Command(doc.OuterXml, minLength));
            return zipped;
        }

        /// <summary>The document inside a zipped document; any other document is returned as it is.</summary>
        public static XmlDocument FromZippedBase64Xml(XmlDocument doc)
        {
            if (doc.DocumentElement == null || doc.DocumentElement.Name != "ZippedBase64")
                return doc;
            XmlDocument plain = new XmlDocument();
            plain.LoadXml(FromZippedBase64Str(doc.DocumentElement.InnerText));
            return plain;
        }

        /// <summary>Unpacks the zip file (its entries that fileFilter matches; all when null) into targetDir, folders included.</summary>
        public static void DoUnZipFolder(string zipFile, string fileFilter, string targetDir)
        {
            new FastZip().ExtractZip(zipFile, targetDir, fileFilter ?? "");
        }
    }
}
