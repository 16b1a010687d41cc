using System;
using System.IO;

namespace Sentinel.Database
{
    public static class SentinelDBBackupShortcut
    {
        /// <summary>The backup file when the registry names none: {0} is the time of the backup (string.Format).</summary>
        public static string getDefaultBackupFilePattern()
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Sentinel", "Backup", "Sentinel_{0:yyyyMMdd_HHmm}.bak");
        }
    }
}
