using System;
using System.IO;
using System.Reflection;

namespace dk.dalvilix.Util
{
    public static class DivUtil
    {
        public static Version getAssemblyVersion(Type type)
        {
            return type.Assembly.GetName().Version;
        }

        /// <summary>The program's version as major.minor.build.</summary>
        public static Version getAssembly3Version()
        {
            Version v = (Assembly.GetEntryAssembly() ?? Assembly.GetCallingAssembly()).GetName().Version;
            return new Version(v.Major, v.Minor, Math.Max(0, v.Build));
        }

        public static string getVersionString(Version version)
        {
            return version.ToString();
        }

        /// <summary>Deletes a folder with everything in it; a folder that isn't there is fine.</summary>
        public static void delSubtree(string dir)
        {
            if (Directory.Exists(dir))
                Directory.Delete(dir, true);
        }
    }
}
