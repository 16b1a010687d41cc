/*
 * Runs a background exchange as a Windows service and, separately, keeps a local store of update
 * archives fetched from a remote update web service. ExchangeService builds an Exchange in
 * OnStart, runs it on its own thread, and in OnStop asks it to stop, waits for the thread and
 * shuts it down. Update.updateSentinel is the entry point for updating. It takes a named mutex,
 * asks the web service for a newer version, and downloads it in packets into a temporary folder.
 * It then unzips it, moves the inner archives into the archive folder and trims old backups. Every
 * step reports progress through SentinelDatabase.SetStatus and giveStatus.
 */
using System;
using System.Reflection;
using System.ServiceProcess;
using System.Runtime.Remoting;
using System.Diagnostics;
using System.Transactions;
using System.Data.SqlClient;
using System.IO;
using Sentinel.Database;
using dk.welvelio.Property;


namespace Sentinel
{
	/// <summary>
	/// Windows service that runs the exchange.
	/// </summary>
	public class ExchangeService : System.ServiceProcess.ServiceBase
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.Diagnostics.EventLog eventLog;

		/// <summary>
		/// Stays null unless something assigns it, so Dispose checks for null before disposing it.
		/// </summary>
		private System.ComponentModel.Container components = null;
		
		/// <summary>
		/// Shared between OnStart and OnStop: OnStart creates both, and OnStop uses them to stop
		/// the work and then clears the exchange.
		/// </summary>
		private Exchange exchange;
		private System.Threading.Thread exchangeThread;

		public ExchangeService()
		{
			// This call is required by the Windows.NET Component Designer.
			InitializeComponent();
	    }
        
		/// <summary>
		/// ServiceBase.Run hands the service to the Service Control Manager and blocks for the life
		/// of the service, so Main returns only after the service has stopped.
		/// </summary>
		static void Main()
		{
			ServiceBase[] ServicesToRun;
	
			// More than one user Service may run within the same process. To add
			// another service to this process, change the following line to
			// create a second service object.
			ServicesToRun = new ServiceBase[] { new ExchangeService() };

			ServiceBase.Run(ServicesToRun);
		}

		/// <summary>Required method for Designer support - do not modify
		/// the contents of this method with the code editor.</summary>
		private void InitializeComponent()
		{
			this.eventLog = new System.Diagnostics.EventLog();
			((System.ComponentModel.ISupportInitialize)(this.eventLog)).BeginInit();
			// 
			// eventLog
			// 
			this.eventLog.Log = "Application";
			this.eventLog.Source = "Sentinel Exchange";
			// 
			// ExchangeService
			// 
			this.CanShutdown = true;
			this.ServiceName = "Sentinel Exchange";
			((System.ComponentModel.ISupportInitialize)(this.eventLog)).EndInit();

		}

		/// <summary>Clean up any resources being used.</summary>
		protected override void Dispose( bool disposing )
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>Set things in motion so your Service can do its work</summary>
		protected override void OnStart(string[] args)
		{
			// The Exchange reports construction problems through hasError/getError rather than by
			// throwing, so the check converts them into an exception that makes the service start
			// fail with the error text.
			exchange = new Exchange();
			if (exchange.hasError())
				throw new Exception(exchange.getError());

			// The exchange runs on its own thread so that OnStart can return promptly, as the
			// Service Control Manager expects.
			exchangeThread = new System.Threading.Thread(exchange.start);
			exchangeThread.Start();
		}

		/// <summary>Stop this service.</summary>
		protected override void OnStop()
		{
			try
			{
				// A null thread means OnStart never got as far as starting the exchange, so there
				// is nothing to stop or wait for.
				if (exchangeThread != null)
				{
					// The stop request must come before Join. Join blocks until exchange.start
					// returns, so without the request the wait could last indefinitely.
					exchange.requestStop();
					exchangeThread.Join();
				}
			}
			catch (Exception e)
			{
				// The error is written to the Application event log under the source set in
				// InitializeComponent and is not rethrown, so the finally block still shuts the
				// exchange down.
				eventLog.WriteEntry("Sentinel Server OnStop exception: " + e.ToString());
			}
			finally
			{
				// Runs whether or not the stop or join threw, so shutdown is attempted on every
				// stop.
				exchange.shutdown();
				exchange = null;
			}
		}

	}

    /// <summary>
    /// Manages update archives. The directory fields are assigned only in updateSentinel and in the
    /// null branch of updateVersionService. Every download, unzip, accept and cleanup helper builds
    /// its paths from them, so one of those two methods must run before the helpers.
    /// </summary>
    class Update
    {
		/// <summary>
		/// Appended directly to the trimmed directory name, so the temporary folder is a sibling
		/// rather than a subfolder: for example "C:\Upd" gives "C:\Upd_tmp".
		/// </summary>
		const string DIR_TEMP = "_tmp";

        /// <summary>
        /// Stays null if creating the proxy throws in the constructor; the version-query methods
        /// and giveStatus check for null before calling it.
        /// </summary>
        private SentinelLib.dk.welvelio.sentinel.webservice.client.lorbetec.fea.sentinelupdate.SentinelUpdateService webService = null;

		/// <summary>
		/// Archive folder and temporary download folder; both are null until an update run reads
		/// them from the properties.
		/// </summary>
		private string newZipDirname = null;
		private string tempDownloadDirname = null;

        private SentinelDatabase sdb;

        public Update(SentinelDatabase sdb)
        {
            try
            {
                // Assigned first so the status store is available even if creating the web service
                // proxy throws below.
                this.sdb = sdb;
           

                webService = new SentinelLib.dk.welvelio.sentinel.webservice.client.lorbetec.fea.sentinelupdate.SentinelUpdateService();

                // Reads the configured update server address, with a fallback to the default
                // address; updateSentinel reads it again on every run.
                string url =
                    dk.welvelio.Property.Props.GetAddress_ResetIfRequired(
                    Constants.Address,
                    Constants.UpdServerURLPropName, 
                    adds => adds.DefaultUpdServerURL);

                webService.Url = url;
                dk.welvelio.Log.Logs.doTryLog("UpdateServer URL = '" + url + "'", dk.welvelio.Log.LogSeverity.INFORMATION);
            }
            catch (Exception e3) 
            {
                // Failures are only logged, so the object is still constructed, possibly with a
                // null webService or the proxy's default URL.
                dk.welvelio.Log.Logs.doTryLog("Update webservice: " + e3.ToString(), dk.welvelio.Log.LogSeverity.ERROR);
            }
        }



        /// <summary>
        /// Reports an update event to the web service. It always logs the event locally, but it
        /// calls the service only when the status-reporting property is non-zero and a proxy
        /// exists. The site identifier comes from properties, defaulting to "?".
        /// </summary>
        internal void giveStatus(string version, string eventDesc, bool success, string comment)
        {
            string ydernummer = dk.welvelio.Property.Props.GetStr(Constants.ydernumrePropName, "?");
            int indberetStatus = dk.welvelio.Property.Props.GetInt(Constants.UpdIndberetStatusPropName, Constants.defaultIndberetStatus);

            string version1 = version;
            string eventDesc1 = eventDesc;
            string comment1 = comment;

            dk.welvelio.Log.Logs.doTryLog("givestatus: '" + version + "', '" + eventDesc + "', '" + success.ToString() + "', '" + comment + "'", dk.welvelio.Log.LogSeverity.INFORMATION);

            if ((0 != indberetStatus) && (null != webService))
            {
				// Null arguments are replaced with placeholder text or an empty comment before
				// they are sent to the service.
				if (null == version1) version1 = "<unknown version>";
                if (null == eventDesc1) eventDesc1 = "<unknown event>";
                if (null == comment1) comment1 = "";
                try
                {
                    webService.giveStatus(
                        ydernummer, 
                        version1,
                        eventDesc1,
                        success,
                        comment1);
                }
                catch (Exception e1) 
                {
                    // Errors are logged as warnings and swallowed, so callers can safely call
                    // giveStatus from their own catch blocks.
                    dk.welvelio.Log.Logs.doTryLog("giveStatus: " + e1.ToString(), dk.welvelio.Log.LogSeverity.WARNING);
                }

            }
        }


		/// <summary>
		/// Returns the highest version among the Server_&lt;version&gt;.zip archives already stored
		/// in newZipDirname. For example, Server_1.2.zip and Server_1.10.3.zip give "1.10.3",
		/// because Version compares each part as a number rather than as text. The result is
		/// "0.0.0" when the folder is missing or has no matching file.
		/// </summary>
		private string getNewestDownloadedVersionNumber()
		{
			System.Version newestDownloadedVersion = new System.Version("0.0.0");

			try
			{
				if (Directory.Exists(newZipDirname))
				{
					string[] files = Directory.GetFiles(newZipDirname, "Server_*.zip");
					foreach (string filename in files)
					{
						// Accepts two- or three-part numeric versions at the end of the path,
						// ignoring case, so a name such as Server_beta.zip is skipped.
						System.Text.RegularExpressions.Match backupMatch = System.Text.RegularExpressions.Regex.Match(
							filename,
							@"server_(\d+\.\d+(\.\d+)?)\.zip$", System.Text.RegularExpressions.RegexOptions.IgnoreCase);

						if (backupMatch.Success)
						{
							string fileVersion = backupMatch.Groups[1].ToString();
							fileVersion.Trim();
							System.Version tempVersion = new System.Version(fileVersion);
							if (newestDownloadedVersion.CompareTo(tempVersion) < 0)
							{
								newestDownloadedVersion = tempVersion;
							}
						}
					}
				}
			}
			catch (Exception e)
			{
				dk.welvelio.Log.Logs.doTryLog("getNewestDownloadedVersionNumber: " + e.ToString(), dk.welvelio.Log.LogSeverity.ERROR);
				// Any exception during the scan discards the partial result rather than returning
				// the highest version seen so far.
				newestDownloadedVersion = new System.Version("0.0.0");
			}
			return newestDownloadedVersion.ToString();
		}


        /// <summary>
        /// Tells the web service the highest version this installation has, and returns whatever
        /// the service answers. Callers treat a null answer as "no newer version".
        /// </summary>
        private string getNewSentinelVersionNumber()
        {
            string newVersion;

            if (null != webService)
            {
				string versionStr;
                string newestDownloadedVersion = getNewestDownloadedVersionNumber();
                System.Version myAssemblyVersion = dk.dalvilix.Util.DivUtil.getAssembly3Version();
                // Picks the larger of the running assembly's version and the newest stored
                // archive. For example, an assembly version of 2.1.0 and a stored Server_2.3.1.zip
                // make "2.3.1" the version sent.
                if (myAssemblyVersion.CompareTo(new System.Version(newestDownloadedVersion)) < 0)
                {
                    versionStr = newestDownloadedVersion;
                }
                else
                {
					// ToString(3) gives major.minor.build and drops the revision part.
					versionStr = myAssemblyVersion.ToString(3);
				}


                string ydernummer = dk.welvelio.Property.Props.GetStr(Constants.ydernumrePropName, "?");
                
                newVersion = webService.getNewSentinelVersionNumber(ydernummer, versionStr);
            }
            else {
                newVersion = null;
                // Status code 1 marks "service unreachable"; the later failure paths use 2, and
                // success uses 0.
                sdb.SetStatus("AutoopdDownload", "", "", 1, 0, DateTime.MinValue, "Can not access the update-service", false);
                this.giveStatus("", "getVersionNumber", false, "Can not access the update-service");
            }
            return newVersion;
        }

        /// <summary>
        /// Same query for the service package. The only caller passes "0.0.0" as the current
        /// version, so the server is asked as if nothing were installed.
        /// </summary>
        private string getNewServiceVersionNumber(string newestDownloadedVersion)
        {
            string newVersion;

            if (null != webService)
            {
                string ydernummer = dk.welvelio.Property.Props.GetStr(Constants.ydernumrePropName, "?");

                newVersion = webService.getNewServiceVersionNumber(ydernummer, newestDownloadedVersion);
            }
            else
            {
                newVersion = null;
                this.giveStatus("", "getVersionNumber", false, "Can not access the update-service");
            }
            return newVersion;
        }

        /// <summary>
        /// Downloads a package as a sequence of packets from the web service into a zip file in the
        /// temporary folder. It returns true only when a zero-length packet ends the transfer.
        /// Every failure path writes status code 2, reports through giveStatus, closes the file and
        /// returns false.
        /// </summary>
        private bool downloadNewUpgrade(string type, string newVersion)
        {

            System.IO.BinaryWriter fout = null;
            int bufSize = dk.welvelio.Property.Props.GetInt(Constants.UpdBufSizePropName, Constants.defaultUpdBufSize);
            int maxRetry = dk.welvelio.Property.Props.GetInt(Constants.UpdRetryCommunicatePropName, Constants.defaultUpdRetryCommunicate);
            int retryWaitTime = dk.welvelio.Property.Props.GetInt(Constants.UpdRetryWaitCommunicatePropName, Constants.defaultUpdRetryWaitCommunicate);

			// The type string selects both the file name prefix and, further down, which web
			// service method supplies the packets.
			string zipPath = tempDownloadDirname + "\\Service_" + newVersion + ".zip";
            if (type.CompareTo(Constants.versionUserPrivilegeTypeSentinel) == 0)
            {
				zipPath = tempDownloadDirname + "\\Sentinel_" + newVersion + ".zip";
			}
			try
			{
				int pos = 0;
				// The temporary folder is wiped before each download. A failed delete is only a
				// warning, because the next check creates the folder again only if it is gone.
				if (System.IO.Directory.Exists(tempDownloadDirname))
				{
					try
					{
						dk.dalvilix.Util.DivUtil.delSubtree(tempDownloadDirname);
					}
					catch (Exception e2)
					{
						dk.welvelio.Log.Logs.doTryLog(e2.Message, dk.welvelio.Log.LogSeverity.WARNING);
					}
				}
				if (!System.IO.Directory.Exists(tempDownloadDirname))
				{
					try
					{
						System.IO.Directory.CreateDirectory(tempDownloadDirname);
					}
					catch (Exception e)
					{
						dk.welvelio.Log.Logs.doTryLog("downloadNewUpgrade: " + e.Message, dk.welvelio.Log.LogSeverity.ERROR);
						sdb.SetStatus("AutoopdDownload", "", "", 2, 0, DateTime.MinValue, "Can not create directory " + tempDownloadDirname, false);
						this.giveStatus(newVersion, "download", false, "Can not create directory " + tempDownloadDirname);
						return false;
					}
				}

				// File.Create overwrites any existing file of the same name.
				fout = new BinaryWriter(File.Create(zipPath));
				if (null == fout)
				{
					dk.welvelio.Log.Logs.doTryLog("downloadNewUpgrade: unexpected fout == null", dk.welvelio.Log.LogSeverity.ERROR);
					sdb.SetStatus("AutoopdDownload", "", "", 2, 0, DateTime.MinValue, "Can not write the new upgrade", false);
					this.giveStatus(newVersion, "download", false, "Can not write the new sentinel");
					return false;
				}


				string UpdYdernummer = dk.welvelio.Property.Props.GetStr(Constants.ydernumrePropName, "?");
                byte[] buf;

				// Each pass asks for bufSize bytes starting at pos and appends what arrives. For
				// example, with bufSize 65536 and a 150000-byte package, the packets are 65536,
				// 65536 and 18928 bytes, and then a zero-length packet at pos 150000 ends the
				// loop.
				do
				{
					int j = 0;
					bool retry;
					// A packet is attempted at most maxRetry times, with a sleep of retryWaitTime
					// milliseconds between attempts. With maxRetry 3, that is three calls and two
					// sleeps; a value of 1 or less gives a single attempt.
					do
					{
						try
						{
							j++;
							if (type.CompareTo(Constants.versionUserPrivilegeTypeSentinel) == 0)
							{
								buf = webService.getSentinelPacket(UpdYdernummer, newVersion, pos, bufSize);
							}
							else
							{
								buf = webService.getServicePacket(UpdYdernummer, newVersion, pos, bufSize);
							}
						}
						catch (Exception)
						{
							// An exception from the web service counts the same as a null packet,
							// so it is retried.
							buf = null;
						}
						retry = (buf == null) && (j < maxRetry);
						if (retry)
						{
							System.Threading.Thread.Sleep(retryWaitTime);
						}

					} while (retry);
					// buf is still null only after every attempt has failed, which aborts the
					// whole download.
					if (null == buf)
					{
						dk.welvelio.Log.Logs.doTryLog("downloadNewUpgrade: Can not read new Upgrade. from = " + pos.ToString() + ", bufsize = " + bufSize.ToString() + ", k = " + j.ToString(), dk.welvelio.Log.LogSeverity.ERROR);
						sdb.SetStatus("AutoopdDownload", "", "", 2, 0, DateTime.MinValue, "Can not read the new upgrade", false);
						this.giveStatus(newVersion, "download", false, "Can not read new Upgrade");
						if (null != fout) fout.Close();
						return false;
					}
					if (1 < j)
					{
						dk.welvelio.Log.Logs.doTryLog("downloadNewUpgrade: Read succeeded of packet: from = " + pos.ToString() + ", bufsize = " + bufSize.ToString() + ", k = " + j.ToString(), dk.welvelio.Log.LogSeverity.INFORMATION);
					}

					// A zero-length packet writes nothing and also ends the outer loop.
					if ((buf != null) && (buf.Length > 0))
					{
						pos = pos + buf.Length;
						if (null != fout)
						{
							fout.Write(buf);
						}
						else
						{
							dk.welvelio.Log.Logs.doTryLog("downloadNewSentinel: unexpected fout == null", dk.welvelio.Log.LogSeverity.ERROR);
						}
					}
				} while ((buf != null) && (buf.Length > 0));
				// Closing flushes the BinaryWriter and releases the file before unzipDownloaded
				// opens it.
				fout.Close();
				fout = null;

			}
			catch (Exception e)
			{
				dk.welvelio.Log.Logs.doTryLog("downloadNewUpgrade error: " + e.Message, dk.welvelio.Log.LogSeverity.ERROR);
				sdb.SetStatus("AutoopdDownload", "", "", 2, 0, DateTime.MinValue, "downloadNewUpgrade error: " + e.Message, false);
				this.giveStatus(newVersion, "download", false, e.Message);
				if (null != fout) fout.Close();
				return false;
			}
            if (type.CompareTo(Constants.versionUserPrivilegeTypeSentinel) == 0)
            {
                dk.welvelio.Log.Logs.doTryLog("Downloaded Sentinel " + newVersion + " Ok.", dk.welvelio.Log.LogSeverity.INFORMATION);
            }
            else
            {
                dk.welvelio.Log.Logs.doTryLog("Downloaded Service " + newVersion + " Ok.", dk.welvelio.Log.LogSeverity.INFORMATION);
            }
            return true;
		}


        /// <summary>
        /// Extracts the downloaded package into the temporary folder next to itself and then
        /// deletes the package, so only its contents remain for acceptFiles.
        /// </summary>
        private bool unzipDownloaded(string type, string newVersion)
        {
			bool ret = true;
			string zipPath = tempDownloadDirname + "\\Service_" + newVersion + ".zip";
            if (type.CompareTo(Constants.versionUserPrivilegeTypeSentinel) == 0)
            {
                zipPath = tempDownloadDirname + "\\Sentinel_" + newVersion + ".zip";
            }

			try
			{
				ICSharpCode.SharpZipLib.Zip.FastZip fz = new ICSharpCode.SharpZipLib.Zip.FastZip();
				fz.ExtractZip(zipPath, tempDownloadDirname, "");
				System.IO.File.Delete(zipPath);
			}
			catch (Exception e)
			{
				dk.welvelio.Log.Logs.doTryLog("unzipDownloaded: " + e, dk.welvelio.Log.LogSeverity.ERROR);
				sdb.SetStatus("AutoopdDownload", "", "", 2, 0, DateTime.MinValue, "unzipDownloaded: " + e.Message, false);
				this.giveStatus(newVersion, "download", false, e.Message);
				ret = false;
			}
			return ret;
		}

		/// <summary>
		/// Moves the UpdateVersion_, Client_ and Server_ archives for newVersion from the temporary
		/// folder into the archive folder, creating that folder if needed. Archives missing from
		/// the package are simply skipped.
		/// </summary>
		private bool acceptFiles(string newVersion)
		{
			bool ret = true;

			string from;
			string to;

			try
			{
				if (!System.IO.Directory.Exists(newZipDirname))
					System.IO.Directory.CreateDirectory(newZipDirname);

				from = tempDownloadDirname + "\\UpdateVersion_" + newVersion + ".zip";
				to = newZipDirname + "\\UpdateVersion_" + newVersion + ".zip";
				if (System.IO.File.Exists(from))
				{
					// Existing files are overwritten. A copy failure jumps to the outer catch and
					// returns false, but archives already moved stay moved; a failed delete of the
					// temporary copy is only a warning.
					System.IO.File.Copy(from, to, true);
					try
					{
						System.IO.File.Delete(from);
					}
					catch (Exception e)
					{
						dk.welvelio.Log.Logs.doTryLog(e.Message, dk.welvelio.Log.LogSeverity.WARNING);
					}
				}

				from = tempDownloadDirname + "\\Client_" + newVersion + ".zip";
				to = newZipDirname + "\\Client_" + newVersion + ".zip";
				if (System.IO.File.Exists(from))
				{
					System.IO.File.Copy(from, to, true);
					try
					{
						System.IO.File.Delete(from);
					}
					catch (Exception e)
					{
						dk.welvelio.Log.Logs.doTryLog(e.Message, dk.welvelio.Log.LogSeverity.WARNING);
					}
				}

				from = tempDownloadDirname + "\\Server_" + newVersion + ".zip";
				to = newZipDirname + "\\Server_" + newVersion + ".zip";
				if (System.IO.File.Exists(from))
				{
					System.IO.File.Copy(from, to, true);
					try
					{
						System.IO.File.Delete(from);
					}
					catch (Exception e)
					{
						dk.welvelio.Log.Logs.doTryLog(e.Message, dk.welvelio.Log.LogSeverity.WARNING);
					}
				}
			}
			catch (Exception e)
			{
				ret = false;
				dk.welvelio.Log.Logs.doTryLog("acceptFiles: " + e, dk.welvelio.Log.LogSeverity.ERROR);
				sdb.SetStatus("AutoopdDownload", "", "", 2, 0, DateTime.MinValue, "acceptFiles: " + e.Message, false);
				this.giveStatus(newVersion, "download", false, e.Message);
			}
			return ret;
		}

		/// <summary>
		/// Removes at most one old version per call: the lowest version found, and only when there
		/// are more matching archives than the allowed backup count. For example, with a limit of 2
		/// and Server_1.0, 1.1 and 1.2 present, the count is 3, so the 1.0 Client_ and Server_
		/// archives are deleted.
		/// </summary>
		private bool removeOldFiles(string type, string newVersion)
		{
			bool ret = true;

			int maxBackups = dk.welvelio.Property.Props.GetInt(Constants.UpdMaxBackupsPropName, Constants.defaultUpdMaxBackups);
			// The backup count is never allowed below 2, whatever the property says.
			if (maxBackups < 2)
				maxBackups = 2;

			try
			{
				// The minimum starts at newVersion, so the chosen version can never be higher than
				// the one just installed.
				System.Version minimumVersion = new System.Version(newVersion);
				string[] files = System.IO.Directory.GetFiles(newZipDirname, "UpdateVersion_*.zip");
				if (type.CompareTo(Constants.versionUserPrivilegeTypeSentinel) == 0)
				{
					files = System.IO.Directory.GetFiles(newZipDirname, "Server_*.zip");
				}
				int fileCount = 0;
				foreach (string filename in files)
				{
					System.Text.RegularExpressions.Match backupMatch = System.Text.RegularExpressions.Regex.Match(
						filename,
						@"updateversion_(\d+\.\d+(\.\d+)?)\.zip$", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
					if (type.CompareTo(Constants.versionUserPrivilegeTypeSentinel) == 0)
					{
						backupMatch = System.Text.RegularExpressions.Regex.Match(
							filename,
							@"server_(\d+\.\d+(\.\d+)?)\.zip$", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
					}
					if (backupMatch.Success)
					{
						fileCount++;
						string fileVersion = backupMatch.Groups[1].ToString();
						fileVersion.Trim();
						System.Version tempVersion = new System.Version(fileVersion);
						if (tempVersion.CompareTo(minimumVersion) < 0)
						{
							minimumVersion = tempVersion;
						}
					}
				}


				if (maxBackups < fileCount)
				{
					if (type.CompareTo(Constants.versionUserPrivilegeTypeSentinel) == 0)
					{
						// Version.ToString reproduces the parts as parsed, so a file named
						// ..._1.0.zip maps back to "1.0".
						string filename = newZipDirname + "\\Client_" + minimumVersion + ".zip";
						if (System.IO.File.Exists(filename))
						{
							try
							{
								System.IO.File.Delete(filename);
							}
							catch (Exception e)
							{
								dk.welvelio.Log.Logs.doTryLog(e.Message, dk.welvelio.Log.LogSeverity.WARNING);
							}
						}
					
						filename = newZipDirname + "\\Server_" + minimumVersion + ".zip";
						if (System.IO.File.Exists(filename))
						{
							try
							{
								System.IO.File.Delete(filename);
							}
							catch (Exception e)
							{
								dk.welvelio.Log.Logs.doTryLog(e.Message, dk.welvelio.Log.LogSeverity.WARNING);
							}
						}
					}
					else
					{
						string filename = newZipDirname + "\\UpdateVersion_" + minimumVersion + ".zip";
						if (System.IO.File.Exists(filename))
						{
							try
							{
								System.IO.File.Delete(filename);
							}
							catch (Exception e)
							{
								dk.welvelio.Log.Logs.doTryLog(e.Message, dk.welvelio.Log.LogSeverity.WARNING);
							}
						}
					}
				} //if (maxBackups < fileCount)
			}
			catch (Exception e)
			{
				ret = false;
				dk.welvelio.Log.Logs.doTryLog("removeOldFiles: " + e, dk.welvelio.Log.LogSeverity.ERROR);
				sdb.SetStatus("AutoopdDownload", "", "", 2, 0, DateTime.MinValue, "removeOldFiles: " + e.Message, false);
				this.giveStatus(newVersion, "download", false, e.Message);
			}
			return ret;
		}






        /// <summary>
        /// Gets the helper service package and installs it when it is not already present. With a
        /// null newVersion, it first queries, downloads and stores the newest service package
        /// itself. With a non-null version, it skips that and uses the directory fields already set
        /// by updateSentinel. All exceptions end in the outer catch and are only logged.
        /// </summary>
        private void updateVersionService(string type, string newVersion)
        {
            bool versionsUpdate = false;

            string newServiceVersion = "0.0.0";

            try
            {
                if (newVersion == null)
                {
                    
						try
						{
							newZipDirname = dk.welvelio.Property.Props.GetStr(Constants.UpdNewZipDirPropName, Constants.defaultUpdNewZipDir);
							newZipDirname = newZipDirname.TrimEnd(new char[] { '/', '\\', ' ' });
							tempDownloadDirname = newZipDirname + Update.DIR_TEMP;
							// Passing "0.0.0" asks the server for its newest service version
							// regardless of what is stored locally.
							newServiceVersion = this.getNewServiceVersionNumber(newServiceVersion);
							if (newServiceVersion != null)
							{
								dk.welvelio.Log.Logs.doTryLog("Downloading new service version " + newServiceVersion, dk.welvelio.Log.LogSeverity.INFORMATION);
								versionsUpdate = this.downloadNewUpgrade(type, newServiceVersion);

								if (versionsUpdate)
								{
									//unzip zip-file
									versionsUpdate = this.unzipDownloaded(type, newServiceVersion);
								}

								if (versionsUpdate)
								{
									versionsUpdate = this.acceptFiles(newServiceVersion);
								}

								if (versionsUpdate)
								{
									this.removeOldFiles(type, newServiceVersion);
								}
							}
							else
							{
                               dk.welvelio.Log.Logs.doTryLog("Tested for new Service version but no newer version was found", dk.welvelio.Log.LogSeverity.INFORMATION);
							}
						}
						catch (Exception e)
						{
							versionsUpdate = false;
							dk.welvelio.Log.Logs.doTryLog("updateVersionService - Unexpected: " + e, dk.welvelio.Log.LogSeverity.ERROR);
							sdb.SetStatus("AutoopdDownload", "", "", 2, 0, DateTime.MinValue, "updateSentinel - Unexpected: " + e.Message, false);
							this.giveStatus(newServiceVersion, "download", false, e.Message);
						}

						if (versionsUpdate && newServiceVersion != null)
						{
							sdb.SetStatus("AutoopdDownload", "", "", 0, 0, DateTime.MinValue, "Ny version " + newServiceVersion + " downloaded", false);
							this.giveStatus(newServiceVersion, "download", true, "Ok");
						}
						// From here on, newVersion is the downloaded service version, or null if
						// any step failed, which skips the install below.
						newVersion = newServiceVersion;
						if (!versionsUpdate)
						{
							newVersion = null;
						}
                }
                if (newVersion != null)
                {
                    // The install needs the UpdateVersion_ archive for that version in the archive
                    // folder; if it is absent, nothing happens.
                    string zipPath = newZipDirname + "\\UpdateVersion_" + newVersion + ".zip";
                    if (System.IO.File.Exists(zipPath))
                    {
                        //unzip to application directory

                        string nv = dk.welvelio.Property.Props.GetStr(Constants.updateVersionServiceNamePropName, Constants.defaultUpdateVersionServiceName);
                        string oldServiceName = Constants.defaultUpdateVersionServiceOldName;
						// Both the configured service name and the older default name are checked,
						// so no install happens if either one already exists.
						if (!dk.dalvilix.Service.WindowService.ServiceIsInstalled(nv) && !dk.dalvilix.Service.WindowService.ServiceIsInstalled(oldServiceName))
                        {
							// The package is unpacked into the folder of the running assembly,
							// where the helper executable is then expected.
							string appDir = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
							dk.welvelio.Log.Logs.doTryLog(appDir, dk.welvelio.Log.LogSeverity.INFORMATION);
							ICSharpCode.SharpZipLib.Zip.FastZip fz = new ICSharpCode.SharpZipLib.Zip.FastZip();
							fz.ExtractZip(zipPath, appDir, "");
							System.IO.File.Delete(zipPath);

							string path = appDir + "\\SentinelUpdateVersionService.exe";
							dk.dalvilix.Service.WindowService.InstallAndStart(nv, nv, path);
							dk.welvelio.Log.Logs.doTryLog("InstallAndStart service: " + nv, dk.welvelio.Log.LogSeverity.INFORMATION);
							dk.dalvilix.Service.ServiceState st = dk.dalvilix.Service.WindowService.GetServiceStatus(nv);
							// The service's state after InstallAndStart decides whether it is
							// started again; only STOPPED or PAUSED trigger an explicit start.
							if (st == dk.dalvilix.Service.ServiceState.STOPPED || st == dk.dalvilix.Service.ServiceState.PAUSED)
							{
								dk.dalvilix.Service.WindowService.StartService(nv);
								dk.welvelio.Log.Logs.doTryLog("Start service: " + nv, dk.welvelio.Log.LogSeverity.INFORMATION);
							}
						}
                    }
                }

            }
            catch (Exception e)
            {
                dk.welvelio.Log.Logs.doTryLog("updateVersionService: " + e.ToString(), dk.welvelio.Log.LogSeverity.ERROR);
            }

        }

        /// <summary>
        /// Entry point for an update run. It returns true when auto-update is enabled and no step
        /// failed, even if no newer version existed. It returns false when auto-update is off, when
        /// another holder has the mutex, or on any failure.
        /// </summary>
        public bool updateSentinel()
        {
            bool versionsUpdate = false;
            string newVersion = null;

			bool updateService = false;

            
            try
            {
                // The named mutex keeps runs exclusive across processes. If another holder keeps
                // it for more than 10 ms, the run is skipped and returns false.
                using (System.Threading.Mutex testMutex = new System.Threading.Mutex(false, Constants.sentinelUpdateVersionMutexName))
                {
                if (testMutex.WaitOne(10, false) == true)
                {
                    try
                    {
                        try
                        {
                            // The URL is refreshed on every run so property changes take effect
                            // without recreating the object. Errors here, including a null
                            // webService, are only logged.
                            string url =
                                dk.welvelio.Property.Props.GetAddress_ResetIfRequired(
                                Constants.Address,
                                Constants.UpdServerURLPropName, 
                                adds => adds.DefaultUpdServerURL);

                            webService.Url = url;
                            dk.welvelio.Log.Logs.doTryLog("UpdateServer URL = '" + url + "'", dk.welvelio.Log.LogSeverity.INFORMATION);
                        }
                        catch (Exception e3) 
                        {
                            dk.welvelio.Log.Logs.doTryLog("updateSentinel webservice: " + e3.ToString(), dk.welvelio.Log.LogSeverity.ERROR);
                        }

                        string nv = dk.welvelio.Property.Props.GetStr(Constants.updateVersionServiceNamePropName, Constants.defaultUpdateVersionServiceName);
						// Remembers whether the helper service is missing, so the service update
						// is attempted only in that case and only when auto-update is on.
						if (!dk.dalvilix.Service.WindowService.ServiceIsInstalled(nv))
						{
							updateService = true;
						}

						// A zero auto-update property skips the whole update and leaves the return
						// value false.
						int autoUpdate = dk.welvelio.Property.Props.GetInt(Constants.UpdAutoUpdatePropName, Constants.defaultUpdAutoUpdate);
                        if (autoUpdate != 0)
                        {
                            // Starts as true so that a run that finds no newer version still
                            // counts as a success.
                            versionsUpdate = true;
                            try
                            {
                                newZipDirname = dk.welvelio.Property.Props.GetStr(Constants.UpdNewZipDirPropName, Constants.defaultUpdNewZipDir);
                                newZipDirname = newZipDirname.TrimEnd(new char[] { '/', '\\', ' ' });
                                tempDownloadDirname = newZipDirname + Update.DIR_TEMP;
                                newVersion = this.getNewSentinelVersionNumber();
                                if (newVersion != null)
                                {
                                    dk.welvelio.Log.Logs.doTryLog("Downloading new version " + newVersion, dk.welvelio.Log.LogSeverity.INFORMATION);
                                    versionsUpdate = this.downloadNewUpgrade(Constants.versionUserPrivilegeTypeSentinel, newVersion);

									if (versionsUpdate)
									{
										//unzip zip-file
										versionsUpdate = this.unzipDownloaded(Constants.versionUserPrivilegeTypeSentinel, newVersion);
									}

									if (versionsUpdate)
									{
										versionsUpdate = this.acceptFiles(newVersion);
									}

									if (versionsUpdate)
									{
										this.removeOldFiles(Constants.versionUserPrivilegeTypeSentinel, newVersion);
									}
								}
                                else
                                {
                                    dk.welvelio.Log.Logs.doTryLog("Tested for new Sentinel version but no newer version was found", dk.welvelio.Log.LogSeverity.INFORMATION);
                                }

								//check if updateVersionService is installed
								if (updateService)
								{
									// newVersion is passed on as is. When a newer main version was
									// found, updateVersionService skips its own query and looks
									// for the UpdateVersion_ archive of that same version; when
									// none was found, it queries the service package separately.
									updateVersionService(Constants.versionUserPrivilegeTypeService, newVersion);
								}
							}
                            catch (Exception e)
                            {
                                versionsUpdate = false;
                                dk.welvelio.Log.Logs.doTryLog("updateSentinel - Unexpected: " + e, dk.welvelio.Log.LogSeverity.ERROR);
                                sdb.SetStatus("AutoopdDownload", "", "", 2, 0, DateTime.MinValue, "updateSentinel - Unexpected: " + e.Message, false);
                                this.giveStatus(newVersion, "download", false, e.Message);
                            }

                            // Success is written as status code 0 and reported only when a version
                            // was actually downloaded.
                            if (versionsUpdate && newVersion != null)
                            {
                                sdb.SetStatus("AutoopdDownload", "", "", 0, 0, DateTime.MinValue, "Ny version " + newVersion + " downloaded", false);
                                this.giveStatus(newVersion, "download", true, "Ok");
                            }

                        }
                    }
                    finally
                    {
                        // Released only on the path that acquired the mutex, since releasing a
                        // mutex the thread does not own throws.
                        testMutex.ReleaseMutex();
                    }
                }
                }

            }
            catch (Exception e)
            {
                // Catches failures around the mutex itself, including a failed release, and makes
                // the run return false.
                versionsUpdate = false;
                dk.welvelio.Log.Logs.doTryLog("updateSentinel - Unexpected: " + e.Message, dk.welvelio.Log.LogSeverity.ERROR);
            }

            return versionsUpdate;
        }
    }
}
