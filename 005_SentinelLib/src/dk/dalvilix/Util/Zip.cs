using System;
using System.IO;
using System.Text;
using ICSharpCode.SharpZipLib.Zip;

namespace dk.dalvilix.Util
{
    /// <summary>
    /// The zipped base64 format shared by every part:
    /// - zipped base64 text: the text as UTF-8 in a zip archive (SharpZipLib) with one entry named "data", in base64;
    /// - a zipped command: &lt;ZippedBase64&gt;zipped base64 text&lt;/ZippedBase64&gt;. A command that does not start
    ///   that way is plain and passes through FromZippedBase64Command unchanged.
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
    }
}
