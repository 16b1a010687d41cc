/*
 * Serves client update zips to connected clients and installs newer server versions found in the
 * update directory. For clients, getNewSentinelVersionNumber offers the running server's version
 * only when a matching Client_ zip exists, and getClientPacket then hands out that zip in byte
 * ranges. For the server, updateVersionIfNewVersionIsAvailable holds a named mutex and a persisted
 * "last was ok" flag, and looks for a newer Server_*.zip. When no clients are connected it deletes
 * old extracted folders, unzips the package and launches its Setup.exe. Failures are logged,
 * written through SetStatus when a database has been set, and broadcast through the parent's
 * connections as a giveStatus XML command.
 */
using System;
using System.Diagnostics;
using System.Xml;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Text.RegularExpressions;

using ICSharpCode.SharpZipLib.Zip;
using dk.welvelio.Log;
using dk.welvelio.Property;
using dk.dalvilix.Util;
using Sentinel;
using Sentinel.Database;


namespace Sentinel
{
    internal class Update
    {
        /// <summary>
        /// Only used to reach parent.connections for broadcasting status messages.
        /// </summary>
        private Server parent;
        /// <summary>
        /// Stays null until SetSdb is called, and while null SetStatus writes nothing.
        /// </summary>
        private SentinelDatabase sdb = null;

        public Update(Server parent)
        {
            this.parent = parent;
        }

        public void SetSdb(SentinelDatabase sdb)
        {
            this.sdb = sdb;
        }

        internal void giveStatus(String command)
        {
            // Broadcasts the given text through the parent's connections under the name
            // "__exchange".
            parent.connections.connectionMessage("__exchange", command);
        }

        private void giveStatus(String version, String eventDesc, Boolean success, String comment)
        {
            // The name array and value array are paired by position, so the two arrays must stay
            // in the same order.
            XmlDocument xmlDoc = ComUtil.makeSimpleCommand("giveStatus",
                           new String[] { "version", "event", "success", "comment" },
                           new Object[] { version, eventDesc, success, comment });
            giveStatus(xmlDoc.OuterXml);
        }
        public void SetStatus(int status, String statusTekst)
        {
            if (sdb != null)
                sdb.SetStatus("AutoopdInstall", "", "", status, 0, DateTime.MinValue, statusTekst, false);
        }

        /// <summary>
        /// Hvis der findes et Sentinel opdateringszip-fil med versionsnummer højere end '<paramref name="version"/>', skal dens versionsnummer returneres.</summary>
        /// <returns>Hvis der en nyere version end '<paramref name="version"/>', returneres dens versionsnummer.
        /// Hvis ikke returneres null</returns>
        internal string getNewSentinelVersionNumber(string version)
        {
            String newversion = null;
            try
            {
                // Malformed input makes the Version constructor throw, which the catch below turns
                // into a null result.
                var cVersion = new Version(version);
                var sVersion = DivUtil.getAssembly3Version();
                // With no zip for the server's version, sVersion falls back to the client's
                // version, so the comparison below cannot succeed. Example: client 1.2.3, server
                // 1.3.0 and no Client_1.3.0 zip, so sVersion becomes 1.2.3 and null is returned.
                if (!File.Exists(GetClientUpdateZipFileName(sVersion.ToString())))
                {
                    Logs.doTryLog($"Der findes ingen klientopgradering fra {cVersion.ToString()} til den version som serveren kører {sVersion.ToString()}",
                        LogSeverity.WARNING);
                    sVersion = cVersion;
                }
                // Version.CompareTo ranks an undefined component below any defined one, so a
                // client reporting "1.3" is older than a server at "1.3.0".
                if (cVersion.CompareTo(sVersion) < 0)
                    newversion = sVersion.ToString();
            }
            catch (Exception ex)
            {
                Logs.doTryLog("Server.getNewSentinelVersionNumber(" + version + "): " + ex.Message, LogSeverity.ERROR);
                newversion = null;
            }

            return newversion;
        }


        /// <summary>
        /// Get up to maxLen bytes from the specified Sentinel zip file.</summary>
        /// <param name="version">Sentinel opdateringsfilens navn. Alle filer søges søgt i 'newZipDirname'</param>
        /// <param name="from">Position i filen 'maxLen' bytes skal hentes fra</param>
        /// <param name="maxLen">Maksimalt 'maxLen' bytes hentes fra filen.</param>
        /// <returns>De eftergsøgte (højest) 'maxLen' bytes.</returns>
        internal byte[] getClientPacket(String version, int from, int maxLen)
        {
            byte[] retur = null;
            try
            {
                // The resolver may return a path that does not exist, which is why it is checked
                // again here.
                var fullname = GetClientUpdateZipFileName(version);

                if (File.Exists(fullname))
                {
                    using (BinaryReader br = new BinaryReader(File.OpenRead(fullname)))
                    {
                        // A position past the end makes ReadBytes return an empty array. A
                        // negative position or length throws, and that is caught as a
                        // SystemException and gives null.
                        br.BaseStream.Position = from;
                        // Near the end fewer bytes come back: for a 2500-byte file, from 2048 and
                        // maxLen 1024 return 452 bytes.
                        retur = br.ReadBytes(maxLen);
                    }
                }
                else
                {
                    Logs.doTryLog("SentinelServer.getClientPacket(" + version + "," + from + "," + maxLen + "): failed with asked-for version = " + version, LogSeverity.ERROR);
                    retur = null;
                }
            }
            catch (SystemException sysex)
            {
                Logs.doTryLog("SentinelServer.getSentinelPacket(" + version + "," + from + "," + maxLen + "): " + sysex.Message, LogSeverity.ERROR);

                retur = null;
            }

            return retur;
        }

        private static string GetClientUpdateZipFileName(string version)
        {
            String newZipDirname = Props.GetStr(Constants.UpdNewZipDirPropName, Constants.defaultUpdNewZipDir);
            // Strips trailing separators and spaces so that the backslash added below is not
            // doubled.
            newZipDirname = newZipDirname.TrimEnd(new char[] { '/', '\\', ' ' });
            var fullname = newZipDirname + @"\Client_" + version + ".zip";
            Version wantedVersion = new Version(version);
            if (!File.Exists(fullname))
                fullname = newZipDirname + @"\Client_" + $"{wantedVersion.ToString(3)}" + ".zip";
            if (!File.Exists(fullname))
                fullname = newZipDirname + @"\Client_" + $"{wantedVersion.ToString(2)}" + ".zip";
            return fullname;
        }



        /// <summary>
        ///  Udpakker det ny Sentinel Dot Net server x.y.zip opdateringsfil</summary>
        /// <returns>returnere true hvis det er lykkedes</returns>
        private bool unzipSentinel(String newZipDirname, String newVersion)
        {
            Boolean retur = true;

            String newZipFilename, newExtractDir;

            // The archive is Server_<version>.zip and it is extracted into a folder of the same
            // name next to it.
            newZipFilename = newZipDirname + @"\Server_" + newVersion + ".zip";
            newExtractDir = newZipDirname + @"\Server_" + newVersion;

            try
            {
                // Removing the target first keeps files from an earlier extraction from mixing
                // with the new ones, and the check below then always recreates the folder.
                if (Directory.Exists(newExtractDir))
                    Directory.Delete(newExtractDir, true); // Først slettes TARGET-mappen

                if (!Directory.Exists(newExtractDir))
                    Directory.CreateDirectory(newExtractDir);

                FastZip fz = new FastZip();
                fz.ExtractZip(newZipFilename, newExtractDir, "");
            }
            catch (Exception ex)
            {
                // Any failure is logged, stored as FAILED, broadcast, and reported to the caller
                // as false.
                Logs.doTryLog("unzipSentinel: " + ex, LogSeverity.ERROR);
                SetStatus((int)eStatus.FAILED, "unzipSentinel: " + ex.Message);
                giveStatus(newVersion, "Server unzip", false, ex.Message);
                retur = false;
            }

            return retur;
        }

        /// <summary>
        /// Sletter ALLE mapper i 'newZipDirname' hvor mappennavnet indeholder "Server_"</summary>
        private void deleteUnzippedServer(String newZipDirname)
        {
            try
            {
                // A folder that cannot be deleted is logged as a warning and the loop goes on. A
                // failure to list the directory is ignored without logging.
                String[] dirs = Directory.GetDirectories(newZipDirname);

                foreach (String d in dirs)
                    if ((d.Contains("Server_")) && (Directory.Exists(d)))
                    {
                        try
                        {
                            DivUtil.delSubtree(d);
                        }
                        catch (Exception ex)
                        {
                            Logs.doTryLog(ex.Message, LogSeverity.WARNING);
                        }
                    }
            }
            catch (Exception)
            {
            }
        }

        private Version getNewestDownloadedVersionNumber(String newZipDirname)
        {
            // 0.0.0 is the baseline meaning nothing was found, and the catch returns it too, so
            // one exception throws away versions already found.
            Version newVersion = new Version("0.0.0");
            try
            {
                if (Directory.Exists(newZipDirname))
                {
                    // Only names with two or three numeric parts pass the regex, so
                    // Server_1.5.0.1.zip is ignored. Given Server_1.5.zip and Server_1.4.9.zip,
                    // 1.5 wins because its minor part 5 beats 4.
                    String[] files = Directory.GetFiles(newZipDirname, "Server_*.zip");

                    foreach (String f in files)
                    {
                        Match m = Regex.Match(f, @"server_(\d+\.\d+(\.\d+)?)\.zip$", RegexOptions.IgnoreCase);
                        if (m.Success)
                        {
                            String newVer = m.Groups[1].ToString();
                            newVer.Trim();
                            Version v = new Version(newVer);
                            if (newVersion.CompareTo(v) < 0)
                                newVersion = v;
                        }
                    }
                }
            }
            catch (Exception ex) 
            {
                Logs.doTryLog("getNewestDownloadedVersionNumber: " + ex.ToString(), LogSeverity.ERROR);
                SetStatus((int)eStatus.FAILED, "getNewestDownloadedVersionNumber: " + ex.ToString());
                newVersion = new Version("0.0.0");
            }

            return newVersion;
        }


        /// <summary>
        /// True when the newest downloaded server zip is newer than the running assembly's version.
        /// A missing or empty directory yields 0.0.0, which is not newer than any installed
        /// version.
        /// </summary>
        internal bool isNewVersionReady()
        {
            String newZipDirname = Props.GetStr(Constants.UpdNewZipDirPropName, Constants.defaultUpdNewZipDir);
            newZipDirname = newZipDirname.TrimEnd(new char[] { '/', '\\', ' ' });

            Version installed = DivUtil.getAssembly3Version();
            Version newVersion = getNewestDownloadedVersionNumber(newZipDirname);

            return (installed.CompareTo(newVersion) < 0);
        }


        /// <summary>
        /// Order matters: old extracted folders are deleted, the newest zip is extracted afresh,
        /// Setup.exe is located, and only then is it started.
        /// </summary>
        private bool installNewVersion()
        {
            String newZipDirname = Props.GetStr(Constants.UpdNewZipDirPropName, Constants.defaultUpdNewZipDir);
            newZipDirname = newZipDirname.TrimEnd(new char[] { '/', '\\', ' ' });

            // First delete the old versions to save disk space
            deleteUnzippedServer(newZipDirname);

            // The version is looked up again here instead of being passed in from
            // isNewVersionReady.
            Version newVersion = getNewestDownloadedVersionNumber(newZipDirname);

            // Uppakker fil (i tilfælde af at det ikke allerede er sket)
            if (!unzipSentinel(newZipDirname, newVersion.ToString()))
            {
                Logs.doTryLog("Unzip fejl", LogSeverity.INFORMATION);
                return false;
            }

            // Builds the same folder name that unzipSentinel extracted to, because both use
            // newVersion.ToString().
            string setupDir = newZipDirname + @"\Server_" + newVersion;
            // A NET48 subfolder is preferred when it contains Setup.exe, and otherwise the setup
            // is expected at the root of the extracted folder.
            if (File.Exists(Path.Combine(setupDir, "NET48", "Setup.exe")))
                setupDir = Path.Combine(setupDir, "NET48");

            String setupFilename = Path.Combine(setupDir, "Setup.exe");

            if (!File.Exists(setupFilename))
            {
                Logs.doTryLog("Cannot install version " + newVersion + ": cannot find '" + setupFilename + "'", LogSeverity.ERROR);

                SetStatus((int)eStatus.FAILED, "Cannot install version " + newVersion + ": cannot find '" + setupFilename + "'");
                giveStatus(newVersion.ToString(), "Server install", false, "cannot find '" + setupFilename + "'");
                return false;
            }

            // Den nye version skal installeres
            String serverBinDirname = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

            Logs.doTryLog("Ny version installeres, serverBinDirname = '" + serverBinDirname + "', setupFilename = '" + setupFilename + "'", LogSeverity.INFORMATION);
            try
            {
                Logs.doTryLog("Starter " + setupFilename, LogSeverity.INFORMATION);
                // Process.Start does not wait, so a true result means only that setup was
                // launched, not that it finished.
                Process.Start(setupFilename, '"' + serverBinDirname + '"');
            }
            catch (Exception ex)
            {
                Logs.doTryLog("Starting Setup: " + ex.Message, LogSeverity.ERROR);
                SetStatus((int)eStatus.FAILED, "Starting Setup Error: " + ex.Message);
                giveStatus(newVersion.ToString(), "Server install", false, "Starting Setup: " + ex.Message);
                return false;
            }

            return true;
        }

        // Kan kaldes jævnligt (fx hvert 10. sekund), der laves kun noget, hvis ingen klienter er forbundet - og der er ny Server tilgængelig til download,
        // i den forbindelse opdateres Server (i første omgang en gang i døgnet) - kan selvfølgelig bare køres manuelt
        internal bool updateVersionIfNewVersionIsAvailable(bool isUpstart, int numConnections)
        {
            var retur = false;
            try
            {
                using (Mutex mutex = new Mutex(false, Constants.sentinelUpdateVersionMutexName))
                {
                    if (mutex.WaitOne(10))
                    {
                        try
                        {
                            // The flag is set to 0 before an attempt and back to 1 unless an
                            // install was launched. Trace: the flag is 1, setup is launched and
                            // the flag stays 0. On restart isUpstart is true and lastWasOk is
                            // false, so the update is skipped once and the flag returns to 1.
                            Boolean lastWasOk = (Props.GetInt(Constants.UpdLastWasOkPropName, Constants.defaultUpdLastWasOk) != 0);
                            if (lastWasOk)
                                Props.Add(Constants.UpdLastWasOkPropName, "0");

                            Boolean lastWasNotOk = isUpstart && !lastWasOk;

                            Logs.doTryLog("updateVersionIfNewVersionIsAvailable(" + isUpstart + ", " + numConnections + "), lastOk = " + lastWasOk, LogSeverity.INFORMATION);

                            if (!lastWasNotOk && isNewVersionReady())
                            {
                                Logs.doTryLog("A new version is ready to install. Number of connected clients = " + numConnections, LogSeverity.INFORMATION);

                                // Short-circuit evaluation means installNewVersion is not called
                                // at all while any client is connected.
                                if ((numConnections == 0) && installNewVersion())
                                {
                                    retur = true;
                                    Logs.doTryLog("Lokal Server afventer opdatering til ny version", LogSeverity.INFORMATION);
                                }
                            }
                            if (!retur)
                                Props.Add(Constants.UpdLastWasOkPropName, "1");
                        }
                        finally
                        {
                            // Released inside finally so that an exception cannot leave the mutex
                            // held and block later calls.
                            mutex.ReleaseMutex();// Prevent deadlock
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logs.doTryLog("updateVersionIfNewVersionIsAvailable - Unexpected: " + ex.Message, LogSeverity.ERROR);
            }

            // True only when Setup.exe was started. Any other outcome, including an unexpected
            // exception, gives false.
            return retur;
        }

    }
}
