/*
 * Runs the local exchange service that connects a local Sentinel database, a Sentinel Lokal Server
 * reached over .NET Remoting, and a central server reached through WSClient. start keeps calling
 * initialize until the database answers, auto-update has run and the exchange is registered with
 * the local server. It then builds the upload schedule and drains a queue of commands that arrive
 * through reply. Scheduled ticks and some commands hand SyncronizeWithCentralServer to a job
 * queue, which pulls changes from central, uploads local records in date windows and stores the
 * last successful times as properties. A separate worker thread moves each pending restore through
 * a state machine whose level is stored in the database, so it can resume after a restart. The
 * stop flag and exchangeLock coordinate these threads.
 */
using System;
using Microsoft.Win32;
using System.IO;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Http;
using System.Runtime.Remoting.Lifetime;
using System.Runtime.Remoting.Messaging;

using System.Threading;
using System.Xml;
using NetFwTypeLib;
using ICSharpCode.SharpZipLib.Zip;

using dk.welvelio.Communication;
using dk.welvelio.Log;
using dk.welvelio.Property;

using dk.dalvilix.Cryptography;
using dk.dalvilix.Util;
using dk.dalvilix.Job;
using dk.Sentinel.Firewall;
using System.Collections.Generic;
using dk.dalvilix.sentinel.webservice.client;

namespace Sentinel
{
    /// <summary>
    /// Derives from MarshalByRefObject so remoting hands the local server a reference to this
    /// instance rather than a copy. reply is the entry point for commands coming back from the
    /// local server, and an AsyncReply built around this instance is passed with every outgoing
    /// call.
    /// </summary>
    public class Exchange : MarshalByRefObject, IAsyncReply
	{
		/// <summary>
		/// HTTP remoting channel registered during registration and unregistered again in shutdown.
		/// </summary>
		private HttpChannel channel = null;
		/// <summary>
		/// Proxy to the local server's ServerInterface, created by Activator.GetObject; all
		/// outgoing calls go through rlsisendCommand or rlsipostCommand, which encrypt the XML
		/// first.
		/// </summary>
		private IServerInterface rlsi = null;
		/// <summary>
		/// Passed with every call on rlsi; it is created in initialize before any call is made and
		/// receives the identifier __exchange during registration.
		/// </summary>
		private AsyncReply sender = null;
		/// <summary>
		/// Reference til bagved liggende lokale database               
		/// </summary>
        private Database.SentinelLokal.SentinelLokalDatabase sdb = null;
		/// <summary>
		/// indeholder en fejl besked hvis der er opstået problemer under initialization               
		/// </summary>
		private string initErrorText = null;
        /// <summary>
        /// Created in CheckAutoUpdate and used later by the full synchronization pass and the
        /// givestatus command, so those depend on initialize having reached CheckAutoUpdate.
        /// </summary>
        private Update update = null;
        
       

        /// <summary>
        /// Page size for doDownload: a reply with at least this many records (100) means more may
        /// remain, so another request follows.
        /// </summary>
        private const int maxRecordsToDownload = 100;
        /// <summary>
        /// Held for all of initialize and for each queued command in ist_reply, so a queued command
        /// does not run while initialize is still setting up the database and proxy.
        /// </summary>
        private object exchangeLock = new Object();

        /// <summary>
        /// Holds CommandObject items that reply could not handle at once; start's main loop drains
        /// it, and a null from Dequeue is treated as an empty queue.
        /// </summary>
        private dk.dalvilix.ThreadQueue.ThreadQueue threadQ = new dk.dalvilix.ThreadQueue.ThreadQueue();
        /// <summary>
        /// Runs synchronization and schedule refreshes away from the calling thread; requestStop
        /// terminates it and waits on AllDone.
        /// </summary>
        private JobQueue jobQueue = new JobQueue(10);
        /// <summary>
        /// Read by SyncronizeWithCentralServer to decide whether doDownload runs after a successful
        /// upload; the default is false.
        /// </summary>
        private static CachedProperty<bool> UseDownloadData = new CachedProperty<bool>("UseDownloadData", false, 10000);


        /// <summary>
        /// Set by requestStop and read by the startup retry loops, the main loop, doUpload and the
        /// synchronization loops; DoTerminate exposes it to export and change-download callbacks.
        /// </summary>
        private ThreadSafeBool _shouldStop = new ThreadSafeBool(false);

        /// <summary>
        /// Queue item that carries either a raw command string or an already parsed XmlDocument;
        /// each constructor leaves exactly one of the two non-null, and start dispatches on whether
        /// command is null.
        /// </summary>
        private class CommandObject
        {
            public CommandObject(string command)
            {
                this.command = command;
                message = null;
            }
            public CommandObject(XmlDocument message)
            {
                command = null;
                this.message = message;
            }

            public string command { get; private set; }
            public XmlDocument message;
        }

        #region RestoreData
        //Restore af data til modtagne patienter hentes i baggrunden              
        private const string RD_REFRESH_PROJECTDEF_STATUS = "Ajourfør ProjektDefinitioner...";
        private const string RD_REFRESH_PROJECTDEF_END = "ProjektDefinitioner ajourført";
        private const string RD_BUILDING_RESTOREDATA_STATUS = "Starter byg af data fra CS...";
        private const string RD_BUILDING_RESTOREDATA_END = "Bygning af data fra CS færdig";
        private const string RD_DOWNLOAD_RESTOREDATA_STATUS = "Henter data fra CS...";
        private const string RD_DOWNLOAD_RESTOREDATA_END = "Data fra CS hentet";
        private const string RD_UNZIP_RESTOREDATA_STATUS = "Unzipper data fra CS...";
        private const string RD_UNZIP_RESTOREDATA_END = "Data fra CS unzippet";
        private const string RD_INSTALL_RESTOREDATA_STATUS = "Installerer data fra CS...";
        private const string RD_INSTALL_RESTOREDATA_END = "Data fra CS installeret";
        private const string RD_REBUILD_PROJECTPATIENTTRIGGET_STATUS = "Genbyg ProjektPatientTrigget...";                              
        private const string RD_REBUILD_PROJECTPATIENTTRIGGET_END = "ProjektPatientTrigget genbygget";
        private const string RD_REBUILD_UBESVARETPROJECT_STATUS = "Genbyg UbesvaretProjekt...";
        private const string RD_REBUILD_UBESVARETPROJECT_END = "UbesvaretProjekt genbygget";
        private const string RD_FINISHED_STATUS_REMARK = "Restore af data gennemført, men IKKE ALLE data gemt (se log - Sentinel Exchange)";
        private const string RD_FINISHED_STATUS = "Restore af data gennemført";
        private const string RD_ERROR_STATUS = "";
        private const int RestoreDataJobThreadStopped = 0;
        private const int RestoreDataJobThreadStarted = 1;
        /// <summary>
        /// Static gate for the restore worker, switched with Interlocked.Exchange between the two
        /// constants above so that a scheduled tick starts RestoreDataJobThread only when no
        /// earlier one is still marked as running.
        /// </summary>
        private static int RestoreDataJobThreadStatus = RestoreDataJobThreadStopped;
        #endregion

        #region AutoSynk
        /// <summary>
        /// Signalled by reply and requestStop to wake start's loop, which otherwise checks the
        /// queue about once a second.
        /// </summary>
        private static AutoResetEvent queueEvent = new AutoResetEvent(false);
        /// <summary>
        /// True while one SyncronizeWithCentralServer call is inside its loop; static, so it is
        /// shared by every Exchange instance in the process.
        /// </summary>
        static ThreadSafeBool Syncronizing = new ThreadSafeBool(false);
        /// <summary>
        /// Raised by every SyncronizeWithCentralServer call; the running loop clears it at the
        /// start of each upload pass and goes round again if another request raised it in the
        /// meantime.
        /// </summary>
        static ThreadSafeBool ContinueSyncronizing = new ThreadSafeBool(false);
        /// <summary>
        /// Requests the full part of a synchronization (auto-update, change download,
        /// ProjectsChanged notice); it starts true, so the first synchronization after startup
        /// always includes that full part.
        /// </summary>
        static ThreadSafeBool EnsureFullSynch = new ThreadSafeBool(true);
        #endregion

        /// <summary>
		/// <para>Constructor for Exchange</para>
		/// </summary>
		public Exchange()
		{
            // No setup happens here; the real work is done by initialize, which start calls.
            oldinitialize();
		}


        public override object InitializeLifetimeService()
        {
            // A zero InitialLeaseTime gives the remoting lease no expiry, so the local server can
            // keep calling this object for as long as the process runs. Lease properties are
            // changed only while the lease is still in its Initial state, because they cannot be
            // set after that.
            ILease lease = (ILease)base.InitializeLifetimeService();

            if (lease.CurrentState == LeaseState.Initial)
            {
                lease.InitialLeaseTime = TimeSpan.Zero;
            }
            return lease;
        }
		/// <summary>
		/// <para>initialize kaldes ved startup og opretter forbindelsen til Sentinel Lokal Serveren og til den lokale database</para>
		/// </summary>
        public bool initialize()
        {
            // Any exception not handled inside, including a malformed version string in
            // CheckAutoUpdate, is stored in initErrorText and makes initialize return false, which
            // sends start round its retry loop again.
            try
            {
                lock (exchangeLock)
                {
                    Assembly asm = Assembly.GetExecutingAssembly();
                    string exeDir = Path.GetDirectoryName(asm.Location);
                    // Firewall rules are set before any channel is opened; a failure there is only
                    // logged and does not stop startup.
                    SetFirewallRules();

                    sender = new AsyncReply(this);
                    // Every Props read below, including DebugDelay, the database settings and the
                    // log severity, comes from HKLM\Software\Sentinel, so SetProps has to come
                    // first.
                    Props.SetProps(new RegistryProperties(Registry.LocalMachine, "Software\\Sentinel"));


                    // Optional pause in milliseconds before logging starts; 0 or a negative value
                    // skips it.
                    int debugDelay = Props.GetInt("DebugDelay", 0);

                    if (debugDelay > 0)
                    {
                        System.Threading.Thread.Sleep(debugDelay);
                    }

                    // The log file sits next to the executable, with the executable's extension
                    // replaced by .log.
                    Logs.setLog(new FileLog(Path.ChangeExtension(asm.Location, ".log")));
                    Logs.doTryLog("********************************************************************", LogSeverity.Important);
                    Logs.doTryLog("*                       O P S T A R T                              *", LogSeverity.Important);
                    Logs.doTryLog("********************************************************************", LogSeverity.Important);
                    Logs.doTryLog("Starter Sentinel Lokal Exchange Service ver. " + asm.GetName().Version, LogSeverity.Important);


                    string dbServer = Props.GetStr(Constants.databaseServerNamePropName, Constants.defaultDatabaseServerName);
                    string dbUser = Props.GetStr(Constants.databaseUserPropName, Constants.defaultDatabaseUser);
                    string dbPass = Props.GetStr(Constants.databasePasswordPropName, Constants.defaultDatabasePassword);
                    string dbFilepath = Props.GetStr(Constants.databaseFilepathPropName, Constants.defaultDatabaseFilepath);
                    string fasteTabellerXmlPath = exeDir + "\\FasteTabeller.xml";
                    // FasteTabeller.xml is looked up in the folder of the running executable.
                    sdb = new Database.SentinelLokal.SentinelLokalDatabase(dbServer, dbFilepath, "Sentinel", fasteTabellerXmlPath, "sentinel", "<db-password>");
                    bool aok = false;
                    // Retries until the database reports available and has been refreshed, or
                    // until stop is requested; an exception from either call is logged and
                    // followed by a 5 s wait before the next attempt.
                    while (!aok && !_shouldStop.Value)
                    {
                        try
                        {
                            aok = sdb.AvailableDatabase();
                            if (aok)
                            {
                                sdb.RefreshSentinelDatabase();
                            }
                        }
                        catch
                        {
                            Logs.doTryLog("Databasen er ikke tilgængelig, proever igen om 5 sek", LogSeverity.Information);
                            System.Threading.Thread.Sleep(5000);
                        }
                    }

                    // aok can only be false here if stop was requested during the retry loop
                    // above.
                    if (!aok)
                    {
                        Logs.doTryLog("Databasen er ikke tilgængelig", LogSeverity.Error);
                        return false;
                    }


                    bool result = false;
                    if (!_shouldStop.Value)
                    {

                        // AUTOOPDATERING 
                        CheckAutoUpdate();

                        // CheckAutoUpdate runs before registration and before any synchronization,
                        // because it creates the update object that synchronization and the
                        // givestatus command use.
                        result = OpretForbindelseOgRegistrerExchangeIServer();

                        if (result)
                        {
                            // Only after a successful registration: restore work stored in the
                            // database is rescheduled, and an alive timestamp is written every 60
                            // s, starting 10 s from now.
                            RestartRestoreDataJob();

                            DateTime dt = DateTime.Now.AddSeconds(10);
                            Schedule.add("SentinelExchangeAlive", new RepeatingTask(dt, 60, doAliveProc));
                            Logs.doTryLog("Sentinel Exchange er startet", LogSeverity.Information);

                            // The configured minimum log severity is applied only at this point,
                            // after the startup messages above have been written.
                            Logs.SetMinSeverity(Props.GetStr(Constants.MinLogSeverityPropName, Constants.DefaultMinLogSeverity));
                        }

                    }
                    Logs.doTryLog("********************************************************************", LogSeverity.Important);
                    return result;
                }
            }
            catch (Exception exp)
            {
                initErrorText = "Startfejl i Sentinel Exchange: " + exp.ToString();
                Logs.doTryLog(initErrorText, LogSeverity.Error);
                return false;
            }
        }

        private void CheckAutoUpdate()
        {
            update = new Update(sdb);
            int autoUpdate = Props.GetInt(Constants.UpdAutoUpdatePropName, Constants.defaultUpdAutoUpdate);
            {
                var versionFromProps = new Version(Props.GetStr(Constants.exchangeVersionPropName, Constants.defaultExchangeVersion));
                var programVersion = DivUtil.getAssemblyVersion(GetType());
                if (versionFromProps.CompareTo(programVersion) < 0)
                {
                    //første start af ny server version !
                    Props.Add(Constants.exchangeVersionPropName, programVersion.ToString());
                    Logs.doTryLog("Foerste start af version " + programVersion.ToString(), LogSeverity.Important);
                    
                    sdb.SetStatus("AutoopdDownload", "", "", 0, 0, DateTime.MinValue, "Første start af version " + programVersion.ToString(), false);

                    update.giveStatus(programVersion.ToString(), "Server installeret", true, "Ok");

                }
                // updateSentinel runs on every start, not only after a version change.
                update.updateSentinel();
                
            }
           
        }

        private bool OpretForbindelseOgRegistrerExchangeIServer()
        {

            // The outer loop builds and registers a new channel after a communication exception;
            // the inner loop retries registration every 5 s for as long as the local server
            // answers with anything other than 0.
            bool result = false;
            while (!result && !_shouldStop.Value)
            {

                RemotingConfiguration.ApplicationName = "SentinelExchange";


                string minIpAddrStr = Props.GetStr(Constants.minIpAddrPropName, Constants.defaultIpAddr);
                string maxIpAddrStr = Props.GetStr(Constants.maxIpAddrPropName, Constants.defaultIpAddr);

                // Picks a local IP address inside the configured min/max range; if the result is
                // null or empty, the default local server host below is used in the URL instead.
                string hostIpAddrStr = IPAddressUtil.getLocalIPAddressStr(minIpAddrStr, maxIpAddrStr, false);

                channel = ChannelUtil.createHttpSoapChannel(null, 0, hostIpAddrStr, false, null);
                ChannelServices.RegisterChannel(channel, false);

                string serverName = "SentinelLocalServer";
                string serverObject = "ServerInterface";
                string localServerHost = Constants.defaultLocalServerHost;
                if (hostIpAddrStr != null && hostIpAddrStr.Length > 0)
                {
                    localServerHost = hostIpAddrStr;
                }
                int localServerPort = Props.GetInt(Constants.localServerPortPropName, Constants.defaultLocalServerPort);
                string localServerUrl = "http://" + localServerHost + ":" + localServerPort.ToString() + "/" + serverName + "/" + serverObject;
                try
                {
                    while (!result && !_shouldStop.Value)
                    {


                        // GetObject only builds a proxy; the first real contact with the server is
                        // the Register command below.
                        rlsi = (IServerInterface)Activator.GetObject(typeof(IServerInterface), localServerUrl);

                        sender.setSenderIdentifier("__exchange");
                        Version v = Assembly.GetExecutingAssembly().GetName().Version;

                        XmlDocument doc = ComUtil.makeSimpleCommand("Register", new string[] { "ClientIdentifier", "version" }, new object[] { "__exchange", v.ToString() });

                        // Registration counts only when the reply is a boxed int 0;
                        // rlsisendCommand returns 1 after any exception, so a transport error also
                        // counts as a failed attempt and leads to the 5 s retry.
                        result = rlsisendCommand(doc.OuterXml).Equals(0);
                        if (!result)
                        {
                            Logs.doTryLog("SentinelExchange kan ikke registreres i Sentinel Lokal Server prøver igen om 5 sek (Se evt. SentinelServer.Log)", LogSeverity.Error);
                            System.Threading.Thread.Sleep(5000);
                        }
                    }
                }
                catch
                {
                    // This text stays in initErrorText even after a later attempt succeeds;
                    // nothing in this class sets it back to null.
                    initErrorText = "Kan ikke kommunikere med Sentinel Lokal Server på port " + localServerPort.ToString();
                    Logs.doTryLog(initErrorText, LogSeverity.Error);

                }
            }

            return result;
        }

        public bool oldinitialize()
        {
            return true;
        }

        /// <summary>
        /// <para>håndtering her at meddele Sentinel Lokal Server omkring livstegnet</para>
        /// </summary>
        private void doAliveProc(Task sender)
        {
            // Writes the alive timestamp as a property in yyyy-MM-dd HH:mm:ss form; the colons are
            // quoted so the culture's time separator is not substituted. doUpload also calls this
            // directly, with a null task.
            Props.Add(Constants.exchangeAlivePropName, DateTime.Now.ToString("yyyy-MM-dd HH':'mm':'ss"));
        }

		/// <summary>
		/// <para>funktion til at fortælle om der er opstået fejl ved intialisering</para>
		/// </summary>
		/// <returns>sandt hvis der er opstået fejl</returns>
		public bool hasError()
		{
			// initErrorText is set when initialize throws or when registration cannot reach the
			// local server.
			return (initErrorText != null);
		}

		/// <summary>
		/// returnerer den opsamlede fejl tekst
		/// </summary>
		/// <returns>fejltekst</returns>
		public string getError()
		{
			if (initErrorText != null)
				return initErrorText;
			return "";
		}


		/// <summary>
		/// start er det metode der blot kører indtil programmet lukkes ved CTRL+C eller Process Manageren
		/// </summary>
		public void start()
		{
            // Resets the stop flag, then calls initialize again straight away after each failure
            // until it succeeds or stop is requested; the only waits are the ones inside
            // initialize.
            _shouldStop.Value = false;
            while (!_shouldStop.Value)
            {
                if (initialize())
                    break;
            }

            if (!_shouldStop.Value)
            {
                // Builds the upload schedule once after startup; later changes arrive through the
                // refreshschedule command.
                refreshschedule();

                while (!_shouldStop.Value)
                {
                    // Queued items are handled one at a time on this thread, each under
                    // exchangeLock; when the queue is empty the loop waits up to 1 s on
                    // queueEvent, so a missed signal delays work by at most about a second.
                    CommandObject co = (CommandObject)threadQ.Dequeue();
                    if (co != null)
                    {

                        if (co.command != null)
                        {
                            ist_reply(co.command);
                        }
                        else
                        {
                            ist_reply(co.message);
                        }
                    }
                    else
                    {
                        queueEvent.WaitOne(1000, true);
                    }
                }
            }
		}

		/// <summary>
		/// stops the exchange server we are waiting for parse data to stop
		/// </summary>
		public void requestStop()
		{
            // The order matters: the flag stops further loop passes, DoTerminate stops the job
            // queue, the event wakes start at once, and the final wait gives running jobs up to 10
            // s to signal AllDone before this returns.
            _shouldStop.Value = true;
            jobQueue.DoTerminate();
            queueEvent.Set();
            jobQueue.AllDone.WaitOne(10000);
		}

		/// <summary>
		/// <para>efter normalt Sentinel Lokal Server kontakt</para>
		/// </summary>
		public void shutdown()
		{
			// Unregister is sent while the channel is still registered; any failure, such as a
			// null channel when startup never connected, is only logged.
			try
			{
				//der meddeles til Sentinel Lokal Server at de ikke vil komme flere bureau busser
				rlsisendCommand("<Unregister/>");

				ChannelServices.UnregisterChannel(channel);
				Logs.doTryLog("Sentinel Exchange er lukket ned", LogSeverity.Information);
			}
			catch (Exception e)
			{
				Logs.doTryLog("Exchange::shutdown --> " + e, LogSeverity.Error);
			}
		}

		/// <summary>
		/// Every outgoing message is encrypted with CryptUtils, the counterpart of the Decrypt in
		/// parseCommand. Exceptions are logged and turned into the value 1, which registration
		/// treats as a failure.
		/// </summary>
		private object rlsisendCommand(string xml)
		{
			try
			{
				xml = CryptUtils.Encrypt(xml);
				return rlsi.sendCommand(sender, xml);
			}
			catch (Exception ex)
			{
				Logs.doTryLog("rlsisendCommand exception " + ex.Message, LogSeverity.Error);
				return 1;
			}
		}

		/// <summary>
		/// Same encryption and error value as rlsisendCommand; used for notifications whose return
		/// value no caller in this class reads.
		/// </summary>
		private object rlsipostCommand(string xml)
		{
			try
			{
				xml = CryptUtils.Encrypt(xml);
				return rlsi.postCommand(sender, xml);
			}
			catch (Exception ex)
			{
				Logs.doTryLog("rlsipostCommand exception " + ex.ToString(), LogSeverity.Error);
				return 1;
			}
		}

        private void setweeklyschedule(DayOfWeek weekday, string weekdaypropname, string hourpropname, string minutepropname, bool defchecked, int defhour, int defminute)
        {

            // The day flag is stored as text and read with bool.Parse, so the default is passed as
            // defchecked.ToString(), that is True or False. An enabled day gets a weekly task at
            // the stored hour and minute, keyed by the weekday so refreshschedule can remove it
            // again.
            bool uploadOnDay = bool.Parse(Props.GetStr(weekdaypropname, defchecked.ToString()));
            if (uploadOnDay)
            {
                int hour = Props.GetInt(hourpropname, defhour);
                int minute = Props.GetInt(minutepropname, defminute);
                ITask weeklyTask =
                    new OnceAWeekTask(weekday, hour, minute, 0, shouldupdate);
                Schedule.add(weekday, weeklyTask);
            }

        }

        /// <summary>
        /// sets all the elements in the schedule
        /// </summary>
        /// <returns>always true</returns>
        public bool refreshschedule()
        {
            Logs.doTryLog("refreshschedule", LogSeverity.Information);

            // Every key that either mode can create is removed first, so switching between
            // interval mode and weekly mode leaves no old task behind.
            Schedule.remove("UploadByInterval");

            Schedule.remove(DayOfWeek.Monday);
            Schedule.remove(DayOfWeek.Tuesday);
            Schedule.remove(DayOfWeek.Wednesday);
            Schedule.remove(DayOfWeek.Thursday);
            Schedule.remove(DayOfWeek.Friday);
            Schedule.remove(DayOfWeek.Saturday);
            Schedule.remove(DayOfWeek.Sunday);

            // The scheduler is given the last successful upload time as its last call.
            Schedule.lastCall = Props.GetDateTime(Constants.lastSuccessFullUpdatePropName, DateTime.MinValue);
            Schedule.maxInterval = 10000;
            int uploadInterval = Props.GetInt(Constants.UploadIntervalMinPropName, Constants.defaultUploadIntervalMin);
            // A non-zero interval in minutes selects interval mode; 0 selects the weekly table, in
            // which only Friday is enabled by default, at 15:00.
            if (uploadInterval != 0)
            {
                setintervalschedule(uploadInterval);
            }
            else
            {
                setweeklyschedule(DayOfWeek.Monday, Constants.UploadMandagPropName, Constants.UploadMandagTimerPropName, Constants.UploadMandagMinutPropName, false, 0, 0);
                setweeklyschedule(DayOfWeek.Tuesday, Constants.UploadTirsdagPropName, Constants.UploadTirsdagTimerPropName, Constants.UploadTirsdagMinutPropName, false, 0, 0);
                setweeklyschedule(DayOfWeek.Wednesday, Constants.UploadOnsdagPropName, Constants.UploadOnsdagTimerPropName, Constants.UploadOnsdagMinutPropName, false, 0, 0);
                setweeklyschedule(DayOfWeek.Thursday, Constants.UploadTorsdagPropName, Constants.UploadTorsdagTimerPropName, Constants.UploadTorsdagMinutPropName, false, 0, 0);
                setweeklyschedule(DayOfWeek.Friday, Constants.UploadFredagPropName, Constants.UploadFredagTimerPropName, Constants.UploadFredagMinutPropName, true, 15, 0);
                setweeklyschedule(DayOfWeek.Saturday, Constants.UploadLoerdagPropName, Constants.UploadLoerdagTimerPropName, Constants.UploadLoerdagMinutPropName, false, 0, 0);
                setweeklyschedule(DayOfWeek.Sunday, Constants.UploadSoendagPropName, Constants.UploadSoendagTimerPropName, Constants.UploadSoendagMinutPropName, false, 0, 0);
            }

            return true;
        }

        private void setintervalschedule(int uploadInterval)
        {
            // The first run is spread at random: with an interval of 30, Random.Next(1, 30) gives
            // 1 to 29 minutes from now, followed by a repeat every 30 × 60 = 1800 seconds. With an
            // interval of 1, Next(1, 1) returns 1.
            Random rand = new Random();
            ITask intervalTask =
                new RepeatingTask(DateTime.Now.AddMinutes(rand.Next(1, uploadInterval)), uploadInterval * 60, shouldupdate);
            Schedule.add("UploadByInterval", intervalTask);
        }

        /// <summary>
		/// this is called from the scheduler and Checks if there is anything to upload or to download
		/// </summary>
		/// <param name="sender">being the scheduler</param>
        private void shouldupdate(Task sender)
        {
            // Scheduled runs always ask for the full synchronization; the work is handed to
            // jobQueue instead of running on the scheduler's thread.
            this.jobQueue.AsyncExec<bool>(() => { return SyncronizeWithCentralServer(true); }, false);
        }

        /// <summary>
        /// Callback for sdb.ExportData: it sends one batch of records to central and returns true
        /// when an error occurred. When stop has been requested it sets terminated and returns true
        /// without sending anything.
        /// </summary>
        protected bool UploadRecords(XmlElement records, ref bool terminated)
        {
            if (_shouldStop.Value)
            {
                terminated = true;
                return true;
            }
            bool anyError = false;
            System.Xml.XmlDocument doc = ComUtil.makeSimpleCommand("submitData");
            // The records element belongs to another XmlDocument, so it has to be imported before
            // it can be appended to this one.
            doc.DocumentElement.AppendChild(doc.ImportNode(records, true));
            try
            {
                WSClient.submitData(doc);
            }
            catch (WSClientException exp)
            {
                // ErrorCode -1 is logged as Information and every other code as Error; both count
                // as a failed batch.
                if (exp.ErrorCode == -1)
                {
                    Logs.doTryLog("Problem i kommunikation med central server (upload): " + exp.ToString(), LogSeverity.Information);
                }
                else
                {
                    Logs.doTryLog("Fejl i kommunikation med central server (upload): " + exp.ToString(), LogSeverity.Error);
                }
                anyError = true;
            }
            catch (Exception exp)
            {
                Logs.doTryLog("Fejl i kommunikation med central server (upload): " + exp.ToString(), LogSeverity.Error);
                anyError = true;
            }
            return anyError;
        }

        /// <summary>
        /// Passed as a polling callback to ExportData and WSClient.GetChanges so they can notice a
        /// stop request.
        /// </summary>
        public bool DoTerminate()
        {
            return _shouldStop.Value;
        }

        private bool doUpdateRecordsAccordingToSynkRules(DateTime from, DateTime to)
        {
            return sdb.SynkUpdateGodkendelseOfRecordsAccordingToRules(from, to);
        }

		/// this is called to send local data to central server       
        public bool doUpload()
        {
            // Walks from the last successful update up to now in windows of UploadNumOfDays days.
            // For dt = 1 March and 7 days the window is 1–8 March; on success the stored last
            // success becomes 1 March (the window start) and dt moves on to 8 March. A failed
            // window leaves dt unchanged and ends the loop, and so does a stop request.
            sdb.RefreshSentinelDatabase();
            doAliveProc(null);
            bool success = true;

            DateTime dt = Props.GetDateTime(Constants.lastSuccessFullUpdatePropName, new DateTime(2005, 5, 1));
            while(success && dt < DateTime.Now)
            {
                DateTime dtTo = dt.AddDays(Props.GetInt(Constants.UploadNumOfDaysPropName, Constants.defaultUploadNumOfDays));
                Logs.doTryLog(string.Format("uploader data for perioden {0} - {1}", dt.ToString("dd-MM-yyyy HH':'mm':'ss"), dtTo.ToString("dd-MM-yyyy HH':'mm':'ss")), LogSeverity.Information);
                // The synchronization rules are applied to the records of this window before the
                // same window is exported.
                success &= doUpdateRecordsAccordingToSynkRules(dt, dtTo);

                // ExportData hands batches to UploadRecords and polls DoTerminate; its result is
                // combined into success with &=, so once success is false it stays false.
                success &= sdb.ExportData(UploadRecords, dt, dtTo, DoTerminate);
                if (success)
                {
                    // Setting the property also notifies the local server.
                    lastSuccessFullUpdate = dt;
                    Logs.doTryLog(string.Format("lastSuccessfullUpdate = {0}", dt.ToString("dd-MM-yyyy")), LogSeverity.Information);
                    dt = dtTo;
                }
                else
                {
                    Logs.doTryLog(string.Format("upload fejlede, lastSuccessfullUpdate = {0}", dt.ToString("dd-MM-yyyy")), LogSeverity.Information);

                }
                success &= (!_shouldStop.Value);
            }
            return success;
        }


        /// <summary>
        /// this is called to download data from central server
        /// </summary>
        public bool doDownload()
        {
            // Pages forward from the last successful download, using the newest Modtaget value
            // seen. If a page returns 100 records whose newest Modtaget is T, the next request
            // starts at T; a page with fewer than 100 records ends the loop.
            bool success = true;
            try
            {

                DateTime from = this.lastSuccessFullDownload;
                DateTime latestModtaget = from;
                string filtrer = Props.GetStr(Constants.ydernumrePropName, "");

                bool repeat = true;
                while (repeat)
                {

                    string[] names = { "Ydernumre", "From", "To", "MaxRecords" };
                    object[] values = { filtrer, from, DateTime.Now, maxRecordsToDownload };
                    Logs.doTryLog("Downloader data", LogSeverity.Information);
                    XmlDocument doc = WSClient.retrieveData(ComUtil.makeSimpleCommand("retrieveData", names, values));

                    XmlNodeList nodes = XmlUtil.Nodes(doc.DocumentElement, "DataRecords/DataRecord");

                    repeat = (nodes.Count >= maxRecordsToDownload);


                    foreach (XmlElement data in nodes)
                    {

                        if (data.Name.ToLower() == "datarecord")
                        {

                            DateTime modtaget = ComUtil.FieldValue(data, "Modtaget", DateTime.MinValue);
                            if (modtaget > latestModtaget)
                            {
                                latestModtaget = modtaget;
                            }
                            // Modtaget is read first to track the page position and then
                            // overwritten with the local time before the record is saved; an
                            // insert that returns 0 or less is retried as an update.
                            ComUtil.setOrCreateRecordValue(data, "Modtaget", DateTime.Now);
                            if (0 >= sdb.InsertDataRecord(data))
                            {
                                sdb.UpdateDataRecord(data, false);
                            }
                        }
                    }
                    from = latestModtaget;
                    // The download position is saved after every page, so an exception in a later
                    // page keeps the progress of the earlier ones.
                    this.lastSuccessFullDownload = from;
                }
            }
            catch (WSClientException exp)
            {
                if (exp.ErrorCode == -1)
                {
                    Logs.doTryLog("Problem i kommunikation med central server (download data): " + exp.ErrorText, LogSeverity.Information);
                }
                else
                {
                    Logs.doTryLog("Fejl i kommunikation med central server (download data): " + exp.ErrorText, LogSeverity.Error);
                }
                success = false;
            }
            catch (Exception exp)
            {
                Logs.doTryLog("Fejl i kommunikation med central server (download data): " + exp.ToString(), LogSeverity.Error);
                success = false;
            }
            return success;
        }

        /// <summary>
        /// this is called to download data from central server
        /// </summary>
        public bool doGetChangesFromCentral()
        {
            // Calls WSClient.GetChanges repeatedly until the server reports finished. The server's
            // state token is read from the SynkGetState text property before each call and saved
            // back after it, so an interrupted run continues from the last saved token.
            bool success = true;
            try
            {
                string DB_Id = sdb.GetDB_Id();
                string filtrer = Props.GetStr(Constants.ydernumrePropName, "");
                List<XmlElement> packagesToCommit = null;
                bool finished = false;
                string state = "";
                string newState = null;
                while (!finished)
                {
                    sdb.GetTextProperty("SynkGetState", null, null, ref state);
                    var changes = WSClient.GetChanges(DB_Id, filtrer, DateTime.MinValue, DateTime.Now, packagesToCommit, state, out newState, out finished, DoTerminate);
                    sdb.SetTextProperty("SynkGetState", "", "", newState);
                    // Packages applied by HandlePackage in this batch are passed as
                    // packagesToCommit on the following call; packages that failed are left out.
                    packagesToCommit = new List<XmlElement>();
                    foreach (var package in changes)
                    {
                        if (HandlePackage(package))
                        {
                            packagesToCommit.Add(package);
                        }
                    }
                }

                success = true;
            }
            catch (WSClientException exp)
            {
                if (exp.ErrorCode == -1)
                {
                    Logs.doTryLog("Problem i kommunikation med central server (download): " + exp.ErrorText, LogSeverity.Information);
                }
                else
                {
                    Logs.doTryLog("Fejl i kommunikation med central server (download): " + exp.ErrorText, LogSeverity.Error);
                }
                success = false;
            }
            catch (Exception exp)
            {
                Logs.doTryLog("Fejl i kommunikation med central server (download): " + exp.ToString(), LogSeverity.Error);
                success = false;
            }
            return success;
        }

        /// <summary>
        /// Dispatches on PackageType, ignoring case. Records packages are applied only for the
        /// insertorupdate operation. An sqlstatements package succeeds only if every statement
        /// returns 0 or more, and one with no statements counts as success. Unknown types count as
        /// failures, so they are not committed.
        /// </summary>
        private bool HandlePackage(XmlElement package)
        {
            bool success = false;
            string packageType = XmlUtil.Value(package, "PackageType", "");
            XmlElement packageParams = XmlUtil.Element(package, "PackageParams");

            XmlElement packageData = XmlUtil.Element(package, "PackageData");
            switch(packageType.ToLower())
            {
                case "projects":
                    List<XmlElement> projectrecords = XmlUtil.Elements(packageData, "DataRecord");
                    success = sdb.UpdateSentinelProjects(projectrecords, true);
                    break;
                case "projectpermissions":
                    List<XmlElement> projectPermissionsrecords = XmlUtil.Elements(packageData, "DataRecord");
                    success = sdb.UpdateProjectUserPrivileges(projectPermissionsrecords);
                    break;
                case "records":
                    string operation = XmlUtil.Value(packageParams, "Operation", "").ToLower();
                    List<XmlElement> records = XmlUtil.Elements(packageData, "DataRecord");
                    if (operation.ToLower() == "insertorupdate")
                    {
                        success = sdb.ImportDataToLocalServer(records);
                    }
                    else
                    {
                        success = false;
                    }
                    break;
                case "sqlstatements":
                    success = true;
                    foreach (XmlElement node in XmlUtil.Elements(packageData, "SqlStatement"))
                    {
                        string sql = XmlUtil.Value(node, "Sql", "");
                        // A missing Timeout element gives -1.
                        int timeOut = XmlUtil.Value(node, "Timeout", -1);
                        success &= (-1 < sdb.DoExecuteNonQuery(sql, timeOut));
                    }
                    break;
                default:
                    success = false;
                    break;
            }
            return success;
        }

        /// <summary>
        /// this is called to download data from central server
        /// </summary>
        public bool doRefreshProjects()
        {
            // Asks central for the project status since the last successful update and applies
            // each ProjectInfo child by its name: project, user privileges, or a data record
            // (insert first, then update when the insert returns 0 or less). Children with other
            // names are skipped, and unlike doDownload this method does not rewrite Modtaget.
            bool success = true;
            try
            {
                DateTime from = Props.GetDateTime(Constants.lastSuccessFullUpdatePropName, new DateTime(2005, 5, 1));
                string filtrer = Props.GetStr(Constants.ydernumrePropName, "");

                string[] names = { "FromDate", "YderNumre" };
                object[] values = { from, filtrer };
                Logs.doTryLog("Henter eventuelle nye projekter", LogSeverity.Information);
                XmlDocument doc = WSClient.getProjectStatus(ComUtil.makeSimpleCommand("getProjectStatus", names, values));

                XmlNode projectInfoElement = XmlUtil.Node(doc.DocumentElement, "ProjectInfo");


                if (projectInfoElement != null && projectInfoElement.ChildNodes != null)
                {
                    foreach (XmlElement node in projectInfoElement.ChildNodes)
                    {
                        switch (node.Name.ToLower())
                        {
                            case "sentinelproject":
                                sdb.UpdateSentinelProject(node, true);
                                break;
                            case "userprivileges":
                                // modtager lokale bruger informationer fra Det Centrale system
                                sdb.UpdateProjectUserPrivileges(node);
                                break;
                            case "datarecord":
                                // modtager data som skal opdateres                    
                                if (0 >= sdb.InsertDataRecord(node))
                                {
                                    sdb.UpdateDataRecord(node);
                                }
                                break;
                        }
                    }
                }
            }
            catch (WSClientException exp)
            {
                if (exp.ErrorCode == -1)
                {
                    Logs.doTryLog("Problem i kommunikation med central server (download): " + exp.ErrorText, LogSeverity.Information);
                }
                else
                {
                    Logs.doTryLog("Fejl i kommunikation med central server (download): " + exp.ErrorText, LogSeverity.Error);
                }
                success = false;
            }
            catch (Exception exp)
            {
                Logs.doTryLog("Fejl i kommunikation med central server (download): " + exp.ToString(), LogSeverity.Error);
                success = false;
            }
            return success;
        }

        /// <summary>
        /// Tells central the reference time of this database's last synchronization; any exception
        /// is swallowed and shows only in the return value, which SyncronizeWithCentralServer does
        /// not check.
        /// </summary>
        private bool doSendLast(DateTime dt)
        {

            string DB_Id = sdb.GetDB_Id();
            string filtrer = Props.GetStr(Constants.ydernumrePropName, "");

            string[] names = { "DateTime", "Ydernumre", "DB_Id" };
            object[] values = { dt, filtrer, DB_Id };
            XmlDocument doc = ComUtil.makeSimpleCommand("LastSuccessfullUpdate", names, values);
            try
            {
                WSClient.submitData(doc);
                return true;
            }
            catch
            {
                //ignore
                return false;
            }
        }

        /// <summary>
        /// Gets or sets the LastSuccess FullUpdate property.
        /// </summary>
        private DateTime lastSuccessFullUpdate
        {
            // Stored as a property; when none is stored, 1 May 2005 is used, so the first upload
            // starts from that date. The setter also posts LastSuccessfullUpdateChanged to the
            // local server.
            get
            {
                return Props.GetDateTime(Constants.lastSuccessFullUpdatePropName, new DateTime(2005, 5, 1));
            }
            set
            {
                Props.Add(Constants.lastSuccessFullUpdatePropName, value.ToString("yyyy-MM-dd HH':'mm':'ss")); 
                rlsipostCommand("<LastSuccessfullUpdateChanged/>"); // informer sentinellokal                   
            }
        }

        /// <summary>
        /// Gets or sets the LastSuccess FullDownload property.
        /// </summary>
        private DateTime lastSuccessFullDownload
        {
            // Works like lastSuccessFullUpdate, with its own property and its own
            // LastSuccessfullDownloadChanged notice.
            get
            {
                return Props.GetDateTime(Constants.lastSuccessFullDownloadPropName, new DateTime(2005, 5, 1));
            }
            set
            {
                Props.Add(Constants.lastSuccessFullDownloadPropName, value.ToString("yyyy-MM-dd HH':'mm':'ss")); 
                rlsipostCommand("<LastSuccessfullDownloadChanged/>"); // informer sentinellokal                   
            }
        }


        private bool SyncronizeWithCentralServer()
        {
            // Passing false does not itself request the full part, although one may already be
            // pending through EnsureFullSynch.
            return SyncronizeWithCentralServer(false);
        }

        private bool SyncronizeWithCentralServer(bool ensureFullSynch)
        {
            // Both flags are raised before the gate below, so a call that finds another
            // synchronization running leaves its request for that running loop and returns true
            // without doing any work itself.
            ContinueSyncronizing.Value = true;
            if (ensureFullSynch)
            {
                EnsureFullSynch.Value = true;
            }
            Logs.doTryLog("SyncronizeWithCentralServer", LogSeverity.Information);
            bool success = true;
            // Only the caller for which TrySet(true) succeeds runs the loop. Each outer pass
            // optionally does the full part, then repeats upload passes for up to an hour while
            // new requests keep arriving, and finally marks old projects as deleted.
            if (Syncronizing.TrySet(true))
            {
                try
                {
                    do
                    {
                        sdb.RefreshSentinelDatabase();

                        SetCentralWSUrls();

                        // The flag is cleared before the full part runs, so a request for a full
                        // pass that arrives during it triggers another one.
                        if (EnsureFullSynch.Value)
                        {
                            EnsureFullSynch.Value = false;
                            update.updateSentinel();
                            success &= doGetChangesFromCentral();

                            rlsipostCommand("<ProjectsChanged/>");
                        }

                        // Caps the inner upload loop at one hour, so a steady stream of requests
                        // cannot hold off the full part and doMarkOldProjectsAsDeleted for longer
                        // than that.
                        DateTime endTime = DateTime.Now.AddHours(1);

                        do
                        {
                            // Cleared at the start of the pass, so a request that arrives while
                            // the pass runs raises it again and causes another pass.
                            ContinueSyncronizing.Value = false;
                            
                            DateTime timeOfSynk = DateTime.Now;
                            if (success)
                            {
                                success &= doUpload();
                            }
                            // Once an upload has failed, the download and the timestamp updates
                            // below are skipped.
                            if (success && UseDownloadData.GetValue())
                            {
                                doDownload();
                            }

                            // timeOfSynk is taken before the upload starts and becomes the next
                            // upload's starting point, so records changed during this pass fall
                            // after it and are sent next time.
                            if (success)
                            {
                                // gemmer hvilken tid den efterlysende server bruger som reference til
                                // next download                            
                                doSendLast(timeOfSynk);
                                // gemmer hvornår den efterlysende computer har haft succes med upload.
                                this.lastSuccessFullUpdate = timeOfSynk;
                            }
                        } while (!_shouldStop.Value && success && ContinueSyncronizing.Value && DateTime.Now < endTime && !EnsureFullSynch.Value);

                        // Reached with a request still pending only when the hour has run out; a
                        // full pass is then forced on the next outer iteration.
                        if (!_shouldStop.Value && success && ContinueSyncronizing.Value && !EnsureFullSynch.Value)
                        {
                            // if this full syncronization was triggered by a database change we do a complete
                            // syncronization after the quick update has completed
                            EnsureFullSynch.Value = true;
                        }
                        // Runs after every outer pass, even when the upload failed, as long as no
                        // exception was thrown.
                        doMarkOldProjectsAsDeleted();
                    } while (!_shouldStop.Value && success && (ContinueSyncronizing.Value || EnsureFullSynch.Value));
                }
                catch (Exception exp)
                {
                    Logs.doTryLog("SyncronizeWithCentralServer() fejl: " + exp.ToString(), LogSeverity.Error);
                    success = false;
                }
                finally
                {
                    // The gate is released even after an exception, so later calls can start a new
                    // synchronization.
                    Syncronizing.Value = false;
                }
            }

            return success;
        }

        private static void SetCentralWSUrls()
        {
            // Called before each use of the central web service, so URL changes in the properties
            // take effect on the next synchronization or restore step.
            WSClient.SetUrls(Props.GetAddress_ResetIfRequired(Constants.Address, Constants.serverURLPropName, adds => adds.DefaultServerUrl),
                             Props.GetAddress_ResetIfRequired(Constants.Address, Constants.restoreDataServerURLPropName, adds => adds.DefaultRestoreDataServerUrl)
                            );
        }

        private void doMarkOldProjectsAsDeleted()
        {
            sdb.MarkOldProjectsAsDeleted();
        }


        private int ist_reply(string command)
        {
            // Handles one queued item on start's thread under exchangeLock; parse and command
            // errors are logged and swallowed, and 0 is returned in every case.
            lock (exchangeLock)
            {
                try
                {
                    XmlDocument message = parseCommand(command);
                    ist_DoParsedXmlCommand(message);
                }
                catch (Exception eio)
                {
                    Logs.doTryLog("Exchange::ist_reply --> " + eio.ToString(), LogSeverity.Error);
                }
            }
            return 0;
        }

        private int ist_reply(XmlDocument message)
        {
            lock (exchangeLock)
            {
                try
                {
                    ist_DoParsedXmlCommand(message);
                }
                catch (Exception eio)
                {
                    Logs.doTryLog("Exchange::ist_reply --> " + eio.ToString(), LogSeverity.Error);
                }
            }
            return 0;
        }

        private static XmlDocument parseCommand(string command)
        {
            // Incoming commands arrive encrypted and are decrypted before being loaded as XML. Bad
            // cipher text or malformed XML throws to the caller: reply lets it propagate, while
            // ist_reply logs it.
            command = CryptUtils.Decrypt(command);
            XmlDocument message = new XmlDocument();
            message.LoadXml(command);
            return message;
        }

        private bool ist_DoParsedXmlCommand(XmlDocument message)
        {
            // Dispatcher for queued commands, keyed on the lower-cased root element. Unlike
            // DoParsedXmlCommand it runs synchronization directly on the main loop thread, and it
            // is the only handler for requestrestoredatafromcentralserver and givestatus. Unknown
            // roots return false and are dropped.
            XmlNode root = message.DocumentElement;
            string commandName = root.Name.ToLower();

            switch (commandName)
            {

                case "helloclient":
                    Logs.doTryLog("Kontaktet af Lokal Server", LogSeverity.Information);
                    return true;
                case "requestrestoredatafromcentralserver":
                    string ydernr = XmlUtil.Value(root, "ydernr", "");
                    string kode = XmlUtil.Value(root, "kode", "");
                    string startDato = XmlUtil.Value(root, "startDato", "");
                    RequestRestoreDataFromCentralServer(ydernr, kode, startDato);
                    return true;
                case "syncronizewithcentralserver":
                    // onlydata=true does not request the full part; when the element is missing it
                    // is false, which does request it.
                    bool onlydata = XmlUtil.Value(root, "onlydata", false);
                    SyncronizeWithCentralServer(!onlydata);
                    return true;

                case "refreshschedule":
                    refreshschedule();
                    return true;
                case "givestatus":
                    string version = XmlUtil.Value(root, "version", "");
                    string event_ = XmlUtil.Value(root, "event", "");
                    bool success = XmlUtil.Value(root, "success", false);
                    string comment = XmlUtil.Value(root, "comment", "");
                    update.giveStatus(version, event_, success, comment);
                    return true;
                default:
                    return false;
            }

        }

        private bool DoParsedXmlCommand(XmlDocument message)
        {
            // Fast path run on the caller's thread inside reply. For the three commands it knows,
            // it answers at once or hands the work to jobQueue and returns true. Any other
            // command, or an exception while reading one, returns false, and reply then queues the
            // message for ist_DoParsedXmlCommand.
            string rootTag = "";
            try
            {
                XmlNode root = message.DocumentElement;
                rootTag = root.Name.ToLower();

                switch (rootTag)
                {
                    case "helloclient":
                        Logs.doTryLog("Kontaktet af Lokal Server", LogSeverity.Information);
                        return true;
                    case "syncronizewithcentralserver":
                        bool onlydata = XmlUtil.Value(root, "onlydata", false);
                        jobQueue.AsyncExec(() => { return SyncronizeWithCentralServer(!onlydata); }, false);
                        return true;

                    case "refreshschedule":
                        jobQueue.AsyncExec(() => { return refreshschedule(); }, false);
                        return true;
                }
            }
            catch (Exception exp)
            {
                Logs.doTryLog("DoParsedXmlCommand " + rootTag + " " + exp.ToString(), LogSeverity.Error);
            }
            return false;
        }
        /// <summary>
        /// This is where you have your command queue
        /// </summary>
        /// <param name="command">is the CommandXml</param>
        /// <returns>always 0 / null</returns>
		public int reply(string command)
		{
            // Entry point for commands from the local server. It returns 0 as soon as the command
            // has been dispatched or queued, so the sender does not wait for the work itself; the
            // Command Enqued line is logged on both paths.
            Logs.doTryLog("Command Received " + command, LogSeverity.Information);
            XmlDocument message = parseCommand(command);

            if (!DoParsedXmlCommand(message))
            {
                threadQ.Enqueue(new CommandObject(message));
            }
            Logs.doTryLog("Command Enqued ", LogSeverity.Information);
            // The event is set even when nothing was queued; start then just finds the queue empty
            // and waits again.
            queueEvent.Set();
            Logs.doTryLog("QueueEvent Set - Returnere 0=OK", LogSeverity.Information);
            return 0;
        }

        #region RestoreData
        //Hvis der er igangværende RestoreData properties i databasen startes restore job op igen             
        private void RestartRestoreDataJob()
        {
            // A stored StartDate later than DateTime.MinValue means a restore was pending when the
            // service stopped. A start time already in the past is moved to one minute from now;
            // for example, a stored 08:00 seen at 09:30 becomes 09:31. It is then saved and
            // scheduled to repeat every 86400 s, which is one day.
            DateTime dtSet = DateTime.Now;
            DateTime dtInProps = RestoreDataUtil.GetRestoreDataPropertyStartDate(sdb, "StartDate");
            if (dtInProps.CompareTo(DateTime.MinValue) > 0)
            {
                if (dtInProps.CompareTo(dtSet) < 0)
                {
                    dtInProps = dtSet.AddMinutes(1);
                }
                RestoreDataUtil.SetRestoreDataPropertyStartDate(sdb, "StartDate", dtInProps);

                Schedule.add("DBRestoreDataFromCS", new RepeatingTask(dtInProps, 86400, doRestoreDataFromCentralServer));
            }
        }

        //Metoden tilgås fra database (properties) og starter restore job i den maskin        
        private void RequestRestoreDataFromCentralServer(string ydernr, string kode, string startDato)
        {
            // result starts as an empty status so the finally block always has something to post
            // to the local server, even after an exception.
            XmlDocument result = ComUtil.makeSimpleCommand("RefreshRestoreDataStatus", new string[] { "status" }, new object[] { "" });
            try
            {
                SetCentralWSUrls();
                XmlDocument doc = WSClient.getRestoreDataPermission(ydernr, kode);
                // Only a permission value of 1 allows the restore; any other value posts the
                // server's ReturnText as the status. A missing node throws and ends in the catch
                // blocks below.
                int restorePermission = int.Parse(doc.SelectSingleNode(@"/getRestoreDataPermissionResult/RestorePermission").InnerText);
                string errText = doc.SelectSingleNode(@"/getRestoreDataPermissionResult/ReturnVal/ReturnText").InnerText;
                if (restorePermission == 1)
                {
                    // Only one restore per ydernr at a time: if a Restore property already exists,
                    // the request is rejected with a status message.
                    if (!RestoreDataUtil.ExistRestoreDataProperty(sdb, ydernr, "Restore"))
                    {
                        Logs.doTryLog("RequestRestoreDataFromCentralServer: SetRestoreDataProperty " + ydernr, LogSeverity.Information);
                        RestoreDataUtil.SetRestoreDataProperty(sdb, ydernr, "Restore", ydernr, (int)StatusRestoreDataRestoreType.RestoreDataRequest, "Anmodning modtaget om data til at gendanne db.");

                        // The scheduled task is replaced rather than added, so there is a single
                        // DBRestoreDataFromCS task, and its one worker handles every pending
                        // ydernr.
                        Schedule.remove("DBRestoreDataFromCS");
                        DateTime dtSet = DateTime.Now;
                        // startDato has to parse as a date; a parse failure ends in the generic
                        // catch. A date already in the past is moved to one minute from now, as in
                        // RestartRestoreDataJob.
                        DateTime dtInProps = DateTime.Parse(startDato);
                        if (DateTime.Compare(dtInProps, dtSet) < 0)
                        {
                            dtInProps = dtSet.AddMinutes(1);
                        }
                        RestoreDataUtil.SetRestoreDataPropertyStartDate(sdb, "StartDate", dtInProps);

                        Schedule.add("DBRestoreDataFromCS", new RepeatingTask(dtInProps, 86400, doRestoreDataFromCentralServer));
                        result = ComUtil.makeSimpleCommand("RefreshRestoreDataStatus", new string[] { "status" }, new object[] { ydernr + " - Starter Restore job kl " + dtInProps.ToString("dd-MM-yyyy HH':'mm") + "..." });
                    }
                    else
                    {
                        result = ComUtil.makeSimpleCommand("RefreshRestoreDataStatus", new string[] { "status" }, new object[] { ydernr + " - Ikke muligt at foretage restore af data, da der i forvejen foretages restore for pågældende ydernr..." });
                    }
                }
                else
                {
                    result = ComUtil.makeSimpleCommand("RefreshRestoreDataStatus", new string[] { "status" }, new object[] { ydernr + " -" + errText });
                }
            }
            catch (WSClientException exp)
            {
                Logs.doTryLog("Problem i kommunikation med central server (RequestRestoreDataFromCentralServer): " + exp.ErrorText, LogSeverity.Error);
                SetStatusText(ydernr, exp.ErrorText);
            }
            catch (Exception exp)
            {
                Logs.doTryLog("Fejl i kommunikation med central server (RequestRestoreDataFromCentralServer): " + exp.ToString(), LogSeverity.Error);
                SetStatusText(ydernr, exp.ToString());
            }
            finally
            {
                rlsipostCommand(result.OuterXml);
            }
        }

        private void doRestoreDataFromCentralServer(Task target)
        {
            // Atomic gate: Exchange stores Started and returns the previous value, so only a tick
            // that finds Stopped starts a thread. A daily tick that arrives while a worker is
            // still running sees Started and does nothing.
            if (Interlocked.Exchange(ref RestoreDataJobThreadStatus, RestoreDataJobThreadStarted) == RestoreDataJobThreadStopped)
            {
                SetCentralWSUrls();
                Logs.doTryLog("doRestoreDataFromCentralServer: Start", LogSeverity.Information);
                try
                {
                    Thread RestoreDataJobThreadThread = new Thread(RestoreDataJobThread);
                    RestoreDataJobThreadThread.Start();
                    Logs.doTryLog("doRestoreDataFromCentralServer: Start RestoreDataJobThread", LogSeverity.Information);
                }
                catch (Exception exp)
                {
                    Logs.doTryLog("doRestoreDataFromCentralServer: RestoreDataJobThread-Exception " + exp.Message, LogSeverity.Error);
                }
            }
        }

        private void RestoreDataJobThread()
        {
            // Sweeps all pending Restore properties, running RestoreDataJob for each; an exception
            // for one ydernr is logged and the sweep moves on to the next.
            XmlNodeList properties = RestoreDataUtil.GetRestoreDataProperties(sdb, "Restore");
            while (properties != null && properties.Count > 0)
            {
                foreach (XmlNode node in properties)
                {
                    try
                    {
                        string ydernr = RestoreDataUtil.GetRestoreDataPropertyStrValue(node);
                        StatusRestoreDataRestoreType restoreLevel = (StatusRestoreDataRestoreType)RestoreDataUtil.GetRestoreDataPropertyStatus(sdb, ydernr, "Restore");
                        Logs.doTryLog("doRestoreDataFromCentralServer: RestoreDataJob " + ydernr + " - " + ((int)restoreLevel).ToString(), LogSeverity.Information);
                        RestoreDataJob(restoreLevel, ydernr);
                    }
                    catch (WSClientException exp)
                    {
                        Logs.doTryLog("doRestoreDataFromCentralServer: RestoreDataJob-WSClientException " + exp.Message, LogSeverity.Error);
                    }
                    catch (Exception exp)
                    {
                        Logs.doTryLog("doRestoreDataFromCentralServer: RestoreDataJob-Exception " + exp.Message, LogSeverity.Error);
                    }
                }
                // Waits 15 s between sweeps; properties that are still present, for example after
                // a failed download, are tried again on the next sweep.
                Thread.Sleep(15000);
                properties = RestoreDataUtil.GetRestoreDataProperties(sdb, "Restore");
            }
            // With no Restore properties left, the StartDate property is removed so
            // RestartRestoreDataJob does not schedule anything at the next start, and the gate is
            // then reopened.
            RestoreDataUtil.DeleteRestoreDataProperties(sdb, "StartDate", "");
            Logs.doTryLog("doRestoreDataFromCentralServer: Stop", LogSeverity.Information);
            Interlocked.Exchange(ref RestoreDataJobThreadStatus, RestoreDataJobThreadStopped);
        }

        private void RestoreDataJob(StatusRestoreDataRestoreType restoreLevel, string ydernr)
        {
            int returnValue;
            string returnText = "";
            string restoreDataID = "";
            // Moves one ydernr through the restore steps, starting at the level stored in its
            // Restore property, so a restart resumes where work stopped. Each step publishes its
            // status through SetRestoreDataStatus and sets the next level. The loop ends only at a
            // finish state, in the default case, or on a failed download; every other failure sets
            // returnText and goes to FinishAtError.
            while (true)
            {
                switch (restoreLevel)
                {
                    // A new request and a resumed project refresh both begin by pulling changes
                    // from central, so project definitions are up to date before any data is
                    // rebuilt.
                    case StatusRestoreDataRestoreType.RestoreDataRequest: //Der er udelukkende tale om restore af real time data
                    case StatusRestoreDataRestoreType.AfterRefreshProjectDef:
                        SetRestoreDataStatus(ydernr, (int)StatusRestoreDataRestoreType.AfterRefreshProjectDef, RD_REFRESH_PROJECTDEF_STATUS);
                        if (doGetChangesFromCentral())
                        {
                            restoreLevel = StatusRestoreDataRestoreType.BuildDataToRestoreStart;
                        }
                        else
                        {
                            returnText = RD_REFRESH_PROJECTDEF_STATUS + " FEJL";
                            restoreLevel = StatusRestoreDataRestoreType.FinishAtError;
                        }
                        break;
                    case StatusRestoreDataRestoreType.BuildDataToRestoreStart:
                        SetRestoreDataStatus(ydernr, (int)StatusRestoreDataRestoreType.BuildDataToRestoreStart, RD_BUILDING_RESTOREDATA_STATUS);
                        // A return code of 0 together with a non-empty RestoreDataId is the only
                        // success; the id is stored so later steps, even after a restart, can read
                        // it back.
                        XmlDocument doc = WSClient.buildDataToRestore(ydernr);
                        returnValue = int.Parse(doc.SelectSingleNode(@"/buildDataToRestoreResult/ReturnVal/ReturnCode").InnerText);
                        returnText = doc.SelectSingleNode(@"/buildDataToRestoreResult/ReturnVal/ReturnText").InnerText;
                        restoreDataID = doc.SelectSingleNode(@"/buildDataToRestoreResult/RestoreDataId").InnerText;
                        if (returnValue == 0 && restoreDataID.Length > 0)
                        {
                            RestoreDataUtil.SetRestoreDataProperty(sdb, ydernr, "RestoreDataId", restoreDataID, 0, "");
                            restoreLevel = StatusRestoreDataRestoreType.DownloadDataStart;
                        }
                        else
                        {
                            RestoreDataUtil.SetRestoreDataProperty(sdb, ydernr, "RestoreDataId", restoreDataID, (int)StatusRestoreDataRestoreType.FinishAtError, returnText);
                            restoreLevel = StatusRestoreDataRestoreType.FinishAtError;
                        }
                        break;
                    case StatusRestoreDataRestoreType.DownloadDataStart:
                        SetRestoreDataStatus(ydernr, (int)StatusRestoreDataRestoreType.DownloadDataStart, RD_DOWNLOAD_RESTOREDATA_STATUS);
                        restoreDataID = RestoreDataUtil.GetRestoreDataPropertyStrValue(sdb, ydernr, "RestoreDataId");
                        if (restoreDataID.Length > 0)
                        {
                            // A failed download returns without reaching a finish state and
                            // without deleting properties, so the stored level stays
                            // DownloadDataStart and the next sweep of RestoreDataJobThread tries
                            // again.
                            if (!WSClient.getDataToRestore(ydernr, restoreDataID))
                            {
                                return;
                            }
                            restoreLevel = StatusRestoreDataRestoreType.UnzipDataStart;
                        }
                        else
                        {
                            returnText = "RestoreDataId ukendt!";
                            restoreLevel = StatusRestoreDataRestoreType.FinishAtError;
                        }
                        break;
                    case StatusRestoreDataRestoreType.UnzipDataStart:
                        SetRestoreDataStatus(ydernr, (int)StatusRestoreDataRestoreType.UnzipDataStart, RD_UNZIP_RESTOREDATA_STATUS);
                        restoreDataID = RestoreDataUtil.GetRestoreDataPropertyStrValue(sdb, ydernr, "RestoreDataId");
                        if (restoreDataID.Length > 0)
                        {
                            string restoreDataDir = Props.GetStr(Constants.restoreDataDirNamePropName, Constants.defaultRestoreDataDir);
                            // The download is expected as <id>_downloaded.zip in the restore
                            // directory. It is unzipped into that directory and deleted, and the
                            // Restore property is advanced before the next step runs, so a restart
                            // skips the unzip.
                            string zipFile = Path.Combine(restoreDataDir, restoreDataID + "_downloaded.zip");
                            if (File.Exists(zipFile))
                            {
                                Zip.DoUnZipFolder(zipFile, null, restoreDataDir);
                                File.Delete(zipFile);
                                RestoreDataUtil.SetRestoreDataProperty(sdb, ydernr, "Restore", ydernr, (int)StatusRestoreDataRestoreType.InstallDownloadedRestoreData, RD_INSTALL_RESTOREDATA_STATUS);
                                restoreLevel = StatusRestoreDataRestoreType.InstallDownloadedRestoreData;
                            }
                            else
                            {
                                returnText = "Zip fil findes ikke!";
                                restoreLevel = StatusRestoreDataRestoreType.FinishAtError;
                            }
                        }
                        else
                        {
                            returnText = "RestoreDataId ukendt!";
                            restoreLevel = StatusRestoreDataRestoreType.FinishAtError;
                        }
                        break;
                    case StatusRestoreDataRestoreType.InstallDownloadedRestoreData:
                        SetRestoreDataStatus(ydernr, (int)StatusRestoreDataRestoreType.InstallDownloadedRestoreData, RD_INSTALL_RESTOREDATA_STATUS);
                        restoreDataID = RestoreDataUtil.GetRestoreDataPropertyStrValue(sdb, ydernr, "RestoreDataId");
                        if (restoreDataID.Length > 0)
                        {
                            string folder = Path.Combine(Props.GetStr(Constants.restoreDataDirNamePropName, Constants.defaultRestoreDataDir), restoreDataID);
                            int res = sdb.InstallReceivedData(ydernr, folder);
                            // InstallReceivedData results of -1 or more count as installed, with
                            // exactly -1 meaning that not all data were saved, which is recorded
                            // as a RestoreRemark; anything below -1 is an error. The folder is
                            // removed only after a successful install, and errors while removing
                            // it are ignored.
                            if (res >= -1)
                            {
                                try
                                {
                                    foreach (string f in Directory.GetFiles(folder))
                                    {
                                        File.Delete(f);
                                    }
                                    Directory.Delete(folder);
                                }
                                catch (Exception)
                                {
                                }
                                if (res == -1)
                                {
                                    RestoreDataUtil.SetRestoreDataProperty(sdb, ydernr, "RestoreRemark", ydernr, 0, RD_FINISHED_STATUS_REMARK);
                                }
                                RestoreDataUtil.SetRestoreDataProperty(sdb, ydernr, "Restore", ydernr, (int)StatusRestoreDataRestoreType.RebuildProjektPatientTrigget, RD_REBUILD_PROJECTPATIENTTRIGGET_STATUS);
                                restoreLevel = StatusRestoreDataRestoreType.RebuildProjektPatientTrigget;
                            }
                            else
                            {
                                returnText = "Ikke muligt at indlæse modtagne data!";
                                restoreLevel = StatusRestoreDataRestoreType.FinishAtError;
                            }
                        }
                        else
                        {
                            returnText = "RestoreDataId ukendt!";
                            restoreLevel = StatusRestoreDataRestoreType.FinishAtError;
                        }
                        break;
                    case StatusRestoreDataRestoreType.RebuildProjektPatientTrigget:
                        SetRestoreDataStatus(ydernr, (int)StatusRestoreDataRestoreType.RebuildProjektPatientTrigget, RD_REBUILD_PROJECTPATIENTTRIGGET_STATUS);
                        if (!sdb.RebuildProjektPatientTrigget())
                        {
                            returnText = "Ikke muligt at bygge manglende data i tabel S__ProjektPatientTrigget!";
                            restoreLevel = StatusRestoreDataRestoreType.FinishAtError;
                        }
                        else
                        {
                            restoreLevel = StatusRestoreDataRestoreType.RebuildUbesvaretProject;
                        }
                        break;
                    case StatusRestoreDataRestoreType.RebuildUbesvaretProject:
                        SetRestoreDataStatus(ydernr, (int)StatusRestoreDataRestoreType.RebuildUbesvaretProject, RD_REBUILD_UBESVARETPROJECT_STATUS);
                        // This step only publishes its status before moving on to the finish
                        // state.
                        restoreLevel = StatusRestoreDataRestoreType.FinishAfterRestore;
                        break;
                    case StatusRestoreDataRestoreType.FinishAfterRestore:
                        // A RestoreRemark stored during install replaces the normal finished text,
                        // so a partial install is reported as such.
                        string finishRemark = RestoreDataUtil.GetRestoreDataPropertyTextValue(sdb, ydernr, "RestoreRemark");
                        if (finishRemark.Length > 0)
                        {
                            SetRestoreDataStatus(ydernr, (int)StatusRestoreDataRestoreType.FinishAfterRestore, finishRemark);
                        }
                        else
                        {
                            SetRestoreDataStatus(ydernr, (int)StatusRestoreDataRestoreType.FinishAfterRestore, RD_FINISHED_STATUS);
                        }
                        // Passing null removes every restore property for this ydernr, which takes
                        // it out of the worker's next sweep.
                        RestoreDataUtil.DeleteRestoreDataProperties(sdb, ydernr, null);
                        return;
                    case StatusRestoreDataRestoreType.FinishAtError:
                        SetStatusText(ydernr, returnText);
                        SetRestoreDataStatus(ydernr, (int)StatusRestoreDataRestoreType.FinishAtError, returnText);
                        RestoreDataUtil.DeleteRestoreDataProperties(sdb, ydernr, null);
                        return;
                    default:
                        return;
                }
            }
        }

        private void SetStatusText(string ydernr, string statusText)
        {
            // Rewrites only the text of the Restore property and keeps the status level already
            // stored there.
            int status = RestoreDataUtil.GetRestoreDataPropertyStatus(sdb, ydernr, "Restore");
            RestoreDataUtil.SetRestoreDataProperty(sdb, ydernr, "Restore", ydernr, status, statusText);
        }

        private void SetRestoreDataStatus(string ydernr, int status, string statusText)
        {
            SetRestoreDataStatus(ydernr, status, statusText, true);
        }

        private void SetRestoreDataStatus(string ydernr, int status, string statusText, bool setRestoreDataProperty)
        {
            // Publishes a restore status in three places: the Restore property (unless told not
            // to), the local server as a RefreshRestoreDataStatus notice, and the central server.
            // An exception from the central call propagates up to RestoreDataJobThread, which logs
            // it.
            if (setRestoreDataProperty)
            {
                RestoreDataUtil.SetRestoreDataProperty(sdb, ydernr, "Restore", ydernr, status, statusText);
            }
            XmlDocument xmldoc = ComUtil.makeSimpleCommand("RefreshRestoreDataStatus", new string[] { "status" }, new object[] { ydernr + " - " + statusText });
            rlsipostCommand(xmldoc.OuterXml);
            WSClient.setRestoreDataStatus(ydernr, status, statusText);
        }
        #endregion RestoreData

        /// <summary>
        /// Indstiller skal alle (FULL) klientprogrammerne kunne kontakt serveren
        /// </summary>
        private static void SetFirewallRules()
        {
            try
            {
                // Adds inbound and outbound allow rules for this executable; failures are logged
                // as a warning and startup continues.
                string file = Assembly.GetExecutingAssembly().Location;
                Firewall.FWRule(file, NET_FW_RULE_DIRECTION_.NET_FW_RULE_DIR_IN, NET_FW_ACTION_.NET_FW_ACTION_ALLOW, true);
                Firewall.FWRule(file, NET_FW_RULE_DIRECTION_.NET_FW_RULE_DIR_OUT, NET_FW_ACTION_.NET_FW_ACTION_ALLOW, true);
            }
            catch (Exception e)
            {
                Logs.doLog("kan ikke opdatere firewall regler " + e.Message, LogSeverity.Warning);
            }
        }
    }
}
