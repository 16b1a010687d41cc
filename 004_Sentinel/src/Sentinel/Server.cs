/*
 * Runs the local Sentinel server as a lazily created singleton. start calls initialize until it
 * returns true, then loops on its own command queue until requestStop sets the stop flag and
 * signals queueEvent. initialize reads registry properties, opens the startup database, applies
 * version-gated data migrations, and publishes ServerInterface over one HTTP remoting channel per
 * local address, plus optional socket servers. Clients send encrypted, zipped XML: postCommand
 * queues it as a Highest-priority job that rti_postCommand later decodes and dispatches through
 * the doXmlCommand overloads on a pooled database, while sendCommand answers registration and
 * client-update requests at once. Inserts, updates, soft deletes, sign-ups and logins run project
 * triggers through ExamineTriggers, and results reach clients through the shared Connections
 * object.
 */
using System;
using System.IO;
using System.Xml;
using dk.welvelio.Log;
using System.Threading;
using System.Timers;
using System.Linq;
using System.Reflection;
using dk.dalvilix.Cryptography;
using dk.dalvilix.ThreadQueue;
using dk.dalvilix.Util;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Http;
using dk.welvelio.Property;
using System.Xml.Linq;
using SentinelLib.Database.SentinelLokal;
using Converter;
using System.Runtime.Remoting.Messaging;
using dk.welvelio.Communication;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using System.Collections;
using System.Data.SqlClient;
using System.Net;
using dk.dalvilix.sentinel.Performance;
using dk.dalvilix.Xml;
using Sentinel.BroadCast;
using System.Collections.Generic;
using Sentinel.Database;
using Sentinel.Database.SentinelLokal;
using System.Data.SqlTypes;
using dk.welvelio.Sockets.Remoting;
using SentinelServer;
using SentinelServer.Services;
using Sentinel.Interfaces.SQI;
using dk.dalvilix.Job;
using dk.dalvilix.Script.XmlScript;
using dk.dalvilix.Xml.Schema;
using System.Diagnostics;
using dk.dalvilix.xml.Transformation;

namespace Sentinel
{
    /// <summary>
    /// Implements both the remoting entry points (postCommand, sendCommand, getLog, getProperties)
    /// and the socket client callbacks. Only one instance exists, so fields such as jobQueue,
    /// databasePool, connections and serverToken are reached from job-queue workers, scheduled
    /// tasks and the main loop in start.
    /// </summary>
    public class Server : IServerInterface, IClientService
    {
        private const bool MULTICHANNELS = true;
        private HttpChannel channel;
        private Dictionary<IPAddress, HttpChannel> MULTIchannels;
        /// <summary>
        /// Startup database created in initialize. It is used for startup work, the scheduled
        /// backup, the resume of unfinished deletions and the projectschanged refresh, while
        /// command handling borrows separate instances from databasePool.
        /// </summary>
        private SentinelLokalDatabase sdb;
        /// <summary>
        /// Null until startup fails. hasError and getError report it, and once initialize has
        /// returned true from its catch block this text is the only sign that startup went wrong.
        /// </summary>
        private string initErrorText = null;
        private Update update = null;

        /// <summary>
        /// Pool of database objects borrowed per command through Get inside a using block. Its size
        /// comes from sizeOfServerDBPool and is applied again on every main-loop pass by
        /// RefreshRegistryRelatedParameters.
        /// </summary>
        private DelegatedResourcePool<SentinelLokalDatabase> databasePool = null;

        /// <summary>
        /// Turns on the Warn lines in ExamineTriggers for triggered projects that could not be
        /// delivered to the user's own connection.
        /// </summary>
        private static CachedProperty<bool> logTriggetUserWarnings = new CachedProperty<bool>("LogTriggetUserWarnings", false, 10000);
        /// <summary>
        /// Read again at every ten-minute performance dump, so profiling can be switched on or off
        /// without a restart.
        /// </summary>
        private static CachedProperty<bool> logPerformanceProfile = new CachedProperty<bool>("PerformanceProfile", false, 10000);
        /// <summary>
        /// When true, DoInsertRecord logs one Warn line for each insert that reaches its end.
        /// </summary>
        private static CachedProperty<bool> logInserts = new CachedProperty<bool>("LogInserts", false, 10000);
        /// <summary>
        /// Limit on concurrent jobs. It is read once for the JobQueue constructor and then copied
        /// into jobQueue.MaxConcurrent on each main-loop pass, so a registry change takes effect
        /// while running.
        /// </summary>
        private static CachedProperty<int> numOfServerQueueThreads = new CachedProperty<int>(Constants.NumOfServerQueueThreadsPropName, Constants.defaultNumOfServerQueueThreads, 10 * 1000);
        private static CachedProperty<int> sizeOfServerDBPool = new CachedProperty<int>(Constants.SizeOfServerDBPoolPropName, Constants.defaultSizeOfServerDBPool, 10 * 1000);
        /// <summary>
        /// Controls whether the socket remoting callbacks near the end of the class log their event
        /// names.
        /// </summary>
        private CachedProperty<bool> LogSocketRemoting = new CachedProperty<bool>("LogSocketRemoting", false, 10 * 1000);
        /// <summary>
        /// Token sent in every keepalive reply. SetTokenParam fills it with ServerId, Version,
        /// DB_Version and DB_Id, and both SetTokenParam and GetToken lock on the token object
        /// itself.
        /// </summary>
        SQIToken serverToken = new SQIToken("SentinelServer");
        object serverLock = new object();
        /// <summary>
        /// Created near the end of initialize and used by DoInsertRecord for new Oversaettelse
        /// rows. requestStop stops it first and then waits for it.
        /// </summary>
        private ConverterService converterService = null;
        /// <summary>
        /// Told about every changed patient through PatientChanged from insert, update and
        /// soft-delete paths. It stays null, and those calls are skipped, until initialize reaches
        /// its creation.
        /// </summary>
        private AbonnementService abonnementService = null;

        /// <summary>
        /// Remembers whether initialize started socket servers, so requestStop knows whether
        /// StopMULTISocketCommunicationServers must run.
        /// </summary>
        private bool useSocket;
        private PseudoSentinel.SocketCommunicationServer scs;
        private RemotingServer remotingServer;
        /// <summary>
        /// Per-address socket servers keyed by local IP. Both dictionaries are created on first use
        /// and set back to null when they are stopped.
        /// </summary>
        private Dictionary<IPAddress, PseudoSentinel.SocketCommunicationServer> MULTIscss;
        private Dictionary<IPAddress, RemotingServer> MULTIremotingServers;

        /// <summary>
        /// Registry of client connections that routes replies, broadcasts and user notices. It is
        /// internal so other server classes can reach it.
        /// </summary>
        internal Connections connections = new Connections();
        /// <summary>
        /// Queue drained by the main loop in start. Commands taken from it run directly on that
        /// thread instead of through jobQueue.
        /// </summary>
        private dk.dalvilix.ThreadQueue.ThreadQueue threadQ = new dk.dalvilix.ThreadQueue.ThreadQueue();
        /// <summary>
        /// Measures time since the last performance dump. CheckPerformance resets it each time ten
        /// minutes have passed.
        /// </summary>
        private Stopwatch performanceStopWatch = Stopwatch.StartNew();

        /// <summary>
        /// Shared priority queue. Posted client commands run at Highest, and deletion steps use its
        /// Highest executer. The converter and subscription services submit through wrappers that
        /// map their priorities to High or Low only.
        /// </summary>
        private JobQueue<JobPriority> jobQueue = null;
        enum JobPriority { Lowest = 0, Low = 1, Normal = 2, High = 3, Highest = 4 };

        /// <summary>
        /// Wraps one posted command in a job whose callbacks log each phase, record queue metrics
        /// and finally run rti_postCommand. Created is logged before the enqueue attempt, and
        /// Queued is logged only when the queue accepted the job. Returns whether the job was
        /// accepted; postCommand does not look at that value.
        /// </summary>
        bool EnqueuePostCommand(CommandObject command)
        {
            DelegatedJob<CommandObject> job;
            job = new DelegatedJob<CommandObject>(
                command,
                OnPostCommandInitialize,
                OnPostCommandExecute,
                OnPostCommandSuccess,
                OnPostCommandError,
                OnPostCommandCleanUp
            );
            OnPostCommandCreated(job);
            // Highest places client commands ahead of converter and subscription work, because
            // their wrappers in initialize map only to High or Low.
            var queued = jobQueue.Enqueue(job, JobPriority.Highest);
            if (queued)
            {
                OnPostCommandQueued(job);
            }
            return queued;
        }

        void OnPostCommandCreated(DelegatedJob<CommandObject> job)
        {
            Logs.doTryLogState(GetType(), "OnPostCommandCreated", "", "");
        }
        void OnPostCommandQueued(DelegatedJob<CommandObject> job)
        {
            Logs.doTryLogState(GetType(), "OnPostCommandQueued", "", "");
        }
        /// <summary>
        /// Runs when a worker picks the job up. Stop freezes the command's stopwatch, so the
        /// recorded value spans from arrival in postCommand to this start: created at t=0 and
        /// started at t=250 ms records 250.
        /// </summary>
        void OnPostCommandInitialize(DelegatedJob<CommandObject> job)
        {
            Logs.doTryLogState(GetType(), "OnPostCommandInitialize", "", "");
            PerformanceValues.GetInstance().GetPerformanceValue("CommandThreadQueue timeInQueue (ms)").SetValue(job.Context.Stop());
            PerformanceValues.GetInstance().GetPerformanceValue("CommandThreadQueue size (#)").SetValue(jobQueue.Count);
        }
        /// <summary>
        /// The integer result of rti_postCommand is dropped here. Replies reach the client through
        /// connections, not through the job.
        /// </summary>
        void OnPostCommandExecute(DelegatedJob<CommandObject> job)
        {
            Logs.doTryLogState(GetType(), "OnPostCommandExecute", "Start", "");
            rti_postCommand(job.Context.sender, job.Context.command);
            Logs.doTryLogState(GetType(), "OnPostCommandExecute", "End", "");
        }
        void OnPostCommandSuccess(DelegatedJob<CommandObject> job)
        {
            Logs.doTryLogState(GetType(), "OnPostCommandSuccess", "", "");
        }
        /// <summary>
        /// Only the exception message is logged, not the stack trace.
        /// </summary>
        void OnPostCommandError(DelegatedJob<CommandObject> job, Exception e)
        {
            Logs.doTryLogState(GetType(), "OnPostCommandError", "Exception", e.Message);
        }
        void OnPostCommandCleanUp(DelegatedJob<CommandObject> job)
        {
            Logs.doTryLogState(GetType(), "OnPostCommandCleanUp", "", "");
        }

        /// <summary>
        /// Carries one posted command and the reply channel of its sender. The stopwatch starts at
        /// construction so the time spent in the queue can be read once with Stop.
        /// </summary>
        private class CommandObject
        {
            Stopwatch stopWatch;
            public AsyncReply sender;
            public string command;
            public CommandObject(AsyncReply sender, string command)
            {
                this.sender = sender;
                this.command = command;
                this.stopWatch = Stopwatch.StartNew();
            }
            /// <summary>
            /// Stops the watch and returns whole elapsed milliseconds. A stopped watch keeps its
            /// value, so a second call returns the same number.
            /// </summary>
            public long Stop()
            {
                this.stopWatch.Stop();
                return this.stopWatch.ElapsedMilliseconds;
            }
        }

        /// <summary>
        /// A new Guid is generated for each process, so the ServerId in the token changes whenever
        /// the service restarts.
        /// </summary>
        public Guid serverId = System.Guid.NewGuid();

        private static object synchRoot = new Object();
        /// <summary>
        /// Wakes the main loop early. start waits on it for at most one second when threadQ is
        /// empty, and requestStop sets it so shutdown does not wait out that second.
        /// </summary>
        private static AutoResetEvent queueEvent = new AutoResetEvent(false);

        private static Server singleton = null;
        /// <summary>
        /// Serializes DoDeleteYdernummer, so two deletion requests cannot both read the
        /// not-in-progress state and start parallel runs for the same ydernr.
        /// </summary>
        private static object DELETEYDERNRLOCK = new Object();

        /// <summary>
        /// Private so that only getInstance creates the object. The token receives the ServerId
        /// before anything else, and Update is given this instance.
        /// </summary>
        private Server()
        {
            SetTokenParam("ServerId", serverId);
            update = new Update(this);
        }
        /// <summary>
        /// Locking synchRoot around the null check means only one Server is ever built, and every
        /// caller after the first gets that same object.
        /// </summary>
        public static Server getInstance()
        {
            lock (synchRoot)
            {
                if (null == singleton)
                {
                    singleton = new Server();
                }
                return singleton;
            }
        }

        /// <summary>
        /// Returns false only when the startup database cannot be created, which makes start call
        /// it again. Any exception is logged into initErrorText and still returns true, so start
        /// stops retrying and hasError reports the failure. It also returns true early, before any
        /// channel is opened, when Update reports a pending new version.
        /// </summary>
        public bool initialize()
        {
            try
            {
                Assembly assembly = Assembly.GetExecutingAssembly();
                String appDir = Path.GetDirectoryName(assembly.Location);

                // Firewall rules are set first, before the registry properties and the file log
                // are in place.
                SetFirewallRules();
                // All later Props reads go to the LocalMachine key Software\Sentinel set here, so
                // no property-based setting can be read before this point.
                RegistryProperties rProps = new RegistryProperties(Microsoft.Win32.Registry.LocalMachine, "Software\\Sentinel");
                Props.SetProps(rProps);

                // A positive DebugDelay in milliseconds pauses startup. A value of 30000 holds
                // startup for 30 seconds before the log file is opened.
                int initTimeoutMS = Props.GetInt("DebugDelay", 0);
                if (initTimeoutMS > 0)
                {
                    Thread.Sleep(initTimeoutMS);
                }

                // The log file defaults to the assembly path with a .log extension, so Server.exe
                // in the program folder writes Server.log beside it unless the registry names
                // another file.
                FileLog log = new FileLog(Props.GetStr(Constants.localServerLogFilePropName, Path.ChangeExtension(assembly.Location, ".log")));
                Logs.setLog(log);

                // Clients get this RemoteLog through getLog. It is built over the same file log,
                // so remote log calls and server logging share one file.
                ILog client = new RemoteLog(log);
                Logs.setLog("Client", client);

                Logs.doTryLog("********************************************************************", LogSeverity.Log);
                Logs.doTryLog("*                       O P S T A R T                              *", LogSeverity.Log);
                Logs.doTryLog("********************************************************************", LogSeverity.Log);
                Logs.doTryLog("Starter Sentinel Lokal Server Service ver. " + assembly.GetName().Version, LogSeverity.Log);

                // getProperties hands clients this RemoteProperties, built over the same registry
                // store the server reads.
                IProperties cProps = new RemoteProperties(rProps);
                Props.SetProps("Client", cProps);

                // Pooled databases are created by CreateLokalDatabase. Before a pooled database is
                // handed out, the hook refreshes it when TrySet(false) on its State flag reports
                // true. The projectschanged case sets that flag on every pooled member, so each
                // one refreshes before its next use.
                databasePool = new DelegatedResourcePool<SentinelLokalDatabase>(
                    createResource: CreateLokalDatabase,
                    releaseResource: ReleaseLokalDatabase,
                    maxCount: sizeOfServerDBPool.GetValue()
                ).SetBeforeResourceIsUsed(r => {
                    if (r.State.TrySet(false))
                    {
                        r.Resource.RefreshSentinelDatabase();
                    }
                });
                // The concurrency limit comes from numOfServerQueueThreads and is updated later by
                // RefreshRegistryRelatedParameters.
                jobQueue = new JobQueue<JobPriority>(
                    maxConcurrent: numOfServerQueueThreads.GetValue()
                );
                // This is the first CreateLokalDatabase call, so the full database check with its
                // retry timeout runs on this instance and firstDB is cleared. If initialize is
                // called again after returning false below, that retry takes the short creation
                // path.
                sdb = CreateLokalDatabase();
                if (sdb == null)
                {
                    initErrorText = "Databasen kan ikke initieres";
                    Logs.doTryLog(initErrorText, LogSeverity.Error);
                    return false;
                }
                // DB_Id is copied into properties when available. Any failure is swallowed so
                // startup continues without it.
                try { Props.Add("DB_Id", sdb.GetDB_Id()); } catch (Exception e) { }

                // Update needs the startup database before its
                // updateVersionIfNewVersionIsAvailable call further down.
                update.SetSdb(sdb);

                Version assemblyVersion = DivUtil.getAssemblyVersion(GetType());
                SetTokenParam("Version", assemblyVersion);
                Version db_version = sdb.GetDB_Version();
                SetTokenParam("DB_Version", db_version);
                // sentinelVersion is the version last recorded in the registry. When the running
                // assembly is newer, the registry version and the upgrade timestamp are rewritten
                // and Update gets a first-start status. With registry 3.5.40 and assembly 3.5.44
                // this block runs once; the next start sees equal versions and skips it.
                Version sentinelVersion = new Version(Props.GetStr(Constants.sentinelVersionPropName, Constants.defaultSentinelVersion));
                if (sentinelVersion.CompareTo(assemblyVersion) < 0)
                {
                    Props.Add(Constants.sentinelVersionPropName, assemblyVersion.ToString());
                    Props.Add(Constants.sentinelLastVerUpdPropName, DateTime.Now.ToString("yyyy-MM-dd HH':'mm':'ss"));
                    update.SetStatus(0, "Første start af version " + assemblyVersion.ToString());
                    Logs.doTryLog("Foerste start af version " + assemblyVersion.ToString(), LogSeverity.Log);
                }
                DateTime sentinelLastVerUpd = DateTime.ParseExact(Props.GetStr(Constants.sentinelLastVerUpdPropName, Constants.defaultSentinelLastVerUpd), "yyyy-MM-dd HH:mm:ss", null);
                sdb.SetStatus("LokalserverVersion", "", "", 0, 0.0, sentinelLastVerUpd, assemblyVersion.ToString(3), true);

                string osVersion = Environment.OSVersion.VersionString;
                // Records the host operating system's version string as a status row.
                sdb.SetStatus("Operativsystem", "", "", 0, 0, DateTime.MinValue, osVersion, true);

                // create new table definition in database
                try
                {
                    if (sdb.RebuildTabelDefinition())
                    {
                        Logs.doTryLog("Genbyggede S__TabelDefinition", LogSeverity.Info);
                    }
                    else
                    {
                        Logs.doTryLog("Kan ikke genbygge S__TabelDefinition", LogSeverity.Warn);
                    }
                }
                catch (Exception e)
                {
                    Logs.doTryLog("Kan ikke genbygge S__TabelDefinition: " + e.Message, LogSeverity.Error);
                }
                // fetch SqlVersion
                try
                {
                    string sqlVersion = sdb.GetSqlVersion();
                    sdb.SetStatus("Database", "SqlVersion", "", 0, 0, DateTime.MinValue, sqlVersion, true);
                }
                catch (Exception e)
                {
                    Logs.doTryLog("Kan ikke hente SqlVersion: " + e.Message, LogSeverity.Error);
                }
                // calculate database size
                try
                {
                    // Sums all table sizes into one overall row, with the row total cast to int.
                    // It then writes one row per table under the same keys, labelled by table
                    // name. Any failure here is only logged.
                    var dbsizes = sdb.GetTableSizes();
                    double total = dbsizes.Sum((TableSize ts) => ts.TotalSpaceMB);
                    double rows = dbsizes.Sum((TableSize ts) => ts.Rows);
                    sdb.SetStatus("Database", "Stoerrelse", "", (int)rows, total, DateTime.MinValue, null, true);

                    foreach (var size in dbsizes)
                    {
                        sdb.SetStatus("Database", "Stoerrelse", size.TableName, size.Rows, size.TotalSpaceMB, DateTime.MinValue, size.ToString());
                    }
                }
                catch (Exception e)
                {
                    Logs.doTryLog("Kan ikke opdatere database og tabel størrelser i status: " + e.Message, LogSeverity.Error);
                }

                //Changes to Opgaver done in 3.5.x
                Version assemblyVersion3 = new Version(assemblyVersion.Major, assemblyVersion.Minor, assemblyVersion.Build);
                int default_ge_mode = Props.GetInt(Constants.DefaultTransferModePropName, 0);
                Version version3_5_12 = new Version(3, 5, 12);
                // default_ge_mode starts from the registry and is forced to 2 by any matching
                // block. The same value is used further down by CreateActuelTransferModes.
                if (assemblyVersion3.Equals(version3_5_12) && db_version.CompareTo(version3_5_12) < 0)
                {
                    default_ge_mode = 2;
                    Props.Add(Constants.DefaultTransferModePropName, default_ge_mode);
                    sdb.ChangeActuelTransferModes(default_ge_mode);
                }

                Version version3_5_14 = new Version(3, 5, 14);
                if (assemblyVersion3.Equals(version3_5_14) && db_version.CompareTo(version3_5_14) < 0)
                {
                    default_ge_mode = 2;
                    Props.Add(Constants.DefaultTransferModePropName, default_ge_mode);
                    sdb.ChangeActuelTransferModes(default_ge_mode);
                    Props.Add(Constants.ShowEditTransferModesPropName, "1");
                }

                Version version3_5_21 = new Version(3, 5, 21);
                if (assemblyVersion3.Equals(version3_5_21) && db_version.CompareTo(version3_5_21) < 0)
                {
                    default_ge_mode = 2;
                    Props.Add(Constants.DefaultTransferModePropName, default_ge_mode);
                    sdb.ChangeActuelTransferModes(default_ge_mode);
                    Props.Add(Constants.ShowEditTransferModesPropName, "1");
                }

                Version version3_5_32 = new Version(3, 5, 32);
                if (db_version.CompareTo(version3_5_32) < 0)
                {
                    // The Patient trigger is probably not created and must therefore be re-created
                    sdb.RebuildProjektPatientTrigget();
                }

                Version version3_5_44 = new Version(3, 5, 44);
                if (assemblyVersion3.Equals(version3_5_44) && db_version.CompareTo(version3_5_44) < 0)
                {
                    default_ge_mode = 2;
                    Props.Add(Constants.DefaultTransferModePropName, default_ge_mode);
                    sdb.ChangeActuelTransferModes(default_ge_mode);
                    Props.Add(Constants.ShowEditTransferModesPropName, "1");
                }

                Version version3_5_46 = new Version(3, 5, 46);
                // Unlike the other blocks, a failure here throws into the outer catch.
                // initErrorText is set, initialize returns true and no channels are opened. The
                // database version is not raised either, so these steps are tried again on the
                // next start.
                if (db_version < version3_5_46)
                {
                    Logs.doTryLog("opdaterer SidstOpdateret i S__PatientSidstOpdateret", LogSeverity.Info);
                    if (!sdb.UpdatePatientSidstOpdateret())
                    {
                        throw new Exception("Kan IKKE opdatere SidstOpdateret i S__PatientSidstOpdateret");
                    }
                    Logs.doTryLog("indsaetter abonnement og forloebskriteriner for eksport til journalsystemet", LogSeverity.Info);
                    if (!sdb.InitForloebsKriteriePRINOMEXFolder())
                    {
                        throw new Exception("Kan IKKE indsætte abonnement og forloebskriterier for eksport til journalsystemet");
                    }
                }


                Version version3_5_50 = new Version(3, 5, 50);
                if (db_version.CompareTo(version3_5_50) < 0)
                {
                    //soft delete index cashe rebuild
                    try
                    {
                        Logs.doTryLog("Tjekker og fikser softdelete problemer", LogSeverity.Info);
                        using (SentinelLib.Database.SentinelLokal.FasteTabellerContext fasteTabeller = sdb.GetLokalTabellerContext())
                        {
                            // A negative result from ExecuteCommand is logged as unresolved.
                            // Exceptions are logged at Info as well, and neither stops startup.
                            var cmd = SentinelSqlStmts.FixSoftDeleteProblems();
                            var result = fasteTabeller.ExecuteCommand(cmd);
                            if (result < 0)
                            {
                                Logs.doTryLog("Softdelete problemer blev ikke løst", LogSeverity.Info);
                            }
                        }
                    }
                    catch (Exception e)
                    { Logs.doTryLog("Softdelete problemer blev ikke løst:" + e.ToString(), LogSeverity.Info); }
                }


                Version version3_6_5 = new Version(3, 6, 5);
                DateTime version3_6_5_LastSuccess = new DateTime(2014, 8, 15);
                // For databases below 3.6.5 this moves the resend point back to a fixed earlier
                // date, but only if the point is currently later. The property setter also
                // broadcasts LastSuccessfullUpdateChanged.
                if (db_version.CompareTo(version3_6_5) < 0 && lastSuccessFullUpdate > version3_6_5_LastSuccess)
                {
                    lastSuccessFullUpdate = version3_6_5_LastSuccess;
                }

                Version version4_0_12 = new Version(4, 0, 12);
                // Both steps only log a failure and continue, and the database version is still
                // raised further down.
                if (db_version.CompareTo(version4_0_12) < 0)
                {
                    Logs.doTryLog("Opdatererer projekter", LogSeverity.Info);
                    if (!sdb.ReSaveAllProjects())
                    {
                        Logs.doTryLog("Opdatering af Projekter gik galt", LogSeverity.Error);
                    }
                    Logs.doTryLog("Opdatererer SynkProjekt for alle projekter", LogSeverity.Info);
                    if (!sdb.UpdateAllSynkProjects())
                    {
                        Logs.doTryLog("Opdatering af SynkProjekt gik galt", LogSeverity.Error);
                    }
                }

                Version version4_0_15 = new Version(4, 0, 15);
                if (db_version.CompareTo(version4_0_15) < 0)
                {
                    Logs.doTryLog("Sletter alle ydelser (jvf. eKVIS beslutning.)", LogSeverity.Info);
                    // SletAlleYdelser runs once for databases below 4.0.15. A false result is
                    // logged and startup continues.
                    if (!sdb.SletAlleYdelser())
                    {
                        Logs.doTryLog("Sletning af ydelser gik galt", LogSeverity.Error);
                    }
                }

                Version version4_0_24 = new Version(4, 0, 24);
                // For databases below 4.0.24 the resend point is set to a fixed early date even
                // when it is already earlier.
                if (db_version.CompareTo(version4_0_24) < 0)
                {
                    lastSuccessFullUpdate = new DateTime(2005, 1, 1);
                }

                // The database version is only ever raised, and only after every block above has
                // run, so each block fires once per upgrade. The local db_version keeps the old
                // value for the checks below.
                Props.Add(Constants.versionPropName, assemblyVersion.ToString());
                if (db_version.CompareTo(assemblyVersion) < 0)
                {
                    sdb.SetDB_Version(assemblyVersion);
                    sdb.UpdateSentinelVersion(assemblyVersion.ToString());
                }
                SetTokenParam("DB_Version", sdb.GetDB_Version());

                // One-shot request: when the registry asks for the trigger rebuild and the rebuild
                // succeeds, the flag is reset to the not-build value. A failed rebuild leaves it
                // set for the next start.
                if (Props.GetStr(Constants.buildProjectPatientTriggetPropName, Constants.defaultNotBuildData) == Constants.defaultBuildData
                    && sdb.RebuildProjektPatientTrigget())
                {
                    Props.Add(Constants.buildProjectPatientTriggetPropName, Constants.defaultNotBuildData);
                }

                string createActuelTransferModes = Props.GetStr(Constants.createActuelTransferModesPropName, Constants.defaultNotBuildData);
                // Transfer modes are recreated after every version upgrade, because db_version
                // still holds the pre-upgrade value, or when the registry flag asks for it. This
                // uses default_ge_mode, which the blocks above may have forced to 2. This flag is
                // not reset here.
                if (db_version.CompareTo(assemblyVersion) < 0 || createActuelTransferModes == Constants.defaultBuildData)
                {
                    sdb.CreateActuelTransferModes(default_ge_mode);
                }

                // When the database reports Icd10Problem.hasproblem as 1 and its timestamp is
                // earlier than the resend point, the point moves back to that timestamp.
                if (sdb.Icd10Problem.hasproblem == 1 && lastSuccessFullUpdate > sdb.Icd10Problem.datetime)
                {
                    lastSuccessFullUpdate = sdb.Icd10Problem.datetime;
                }

                // Each *.project file beside the assembly is imported once. Its definition is
                // saved, a user-privilege record keyed on ProjectName is added, and the file is
                // renamed, so a.project becomes a.<yyyyMMddHHmmss>.read and the next start skips
                // it. A file that fails to load throws into the outer catch.
                foreach (string file in Directory.GetFiles(appDir, "*.project"))
                {
                    XmlDocument document = new XmlDocument();
                    document.Load(file);
                    string projectName = XmlUtil.Value(document.DocumentElement, "ProjectDefinition/ProjectName");
                    sdb.UpdateSentinelProject(document.DocumentElement, true);
                    XmlDocument record = new XmlDocument();
                    ComUtil.addRecord(record, "S__ProjektBrugerRettighed", new string[] { "ProjektNavn" }, new object[] { projectName });
                    sdb.AddProjectUserPrivilege(record.DocumentElement);
                    File.Move(file, Path.ChangeExtension(file, DateTime.Now.ToString("yyyyMMddHHmmss") + ".read"));
                }

                // If Update reports a pending new version, initialize stops here with true.
                // Schedules, channels, services and the alive task are then not set up.
                if (update.updateVersionIfNewVersionIsAvailable(true, 0))
                {
                    Logs.doTryLog("Lokal Server er startet og afventer opdatering til ny version", LogSeverity.Log);
                    return true;
                }
                refreshAutoUpdSchedule();
                refreshDBAutoBackupSchedule();

                // Create comunication channels
                int serverPort = Props.GetInt(Constants.localServerPortPropName, Constants.defaultLocalServerPort);
                // Only local addresses between the min and max properties are served. A max left
                // at the default address falls back to defaultMaxIpAddr.
                String minIpAddr = Props.GetStr(Constants.minIpAddrPropName, Constants.defaultIpAddr);
                String maxIpAddr = Props.GetStr(Constants.maxIpAddrPropName, Constants.defaultIpAddr);

                if (maxIpAddr == Constants.defaultIpAddr)
                    maxIpAddr = Constants.defaultMaxIpAddr;
                // One SOAP HTTP channel is opened per matching local address, all on serverPort
                // and each named "channel" plus the address. An address that fails to bind is
                // logged and skipped, and only a completely empty result stops startup.
                IPAddress[] serverIpAddrList = IPAddressUtil.getLocalMULTIIpAddresses(minIpAddr, maxIpAddr);
                foreach (IPAddress senderIpAddr in serverIpAddrList)
                {

                    try
                    {
                        HttpChannel channel = ChannelUtil.createHttpSoapChannel("channel" + senderIpAddr.ToString(), serverPort,senderIpAddr.ToString());

                        ChannelServices.RegisterChannel(channel, false);
                        if (this.MULTIchannels == null)
                            this.MULTIchannels = new System.Collections.Generic.Dictionary<System.Net.IPAddress, HttpChannel>();
                        MULTIchannels.Add(senderIpAddr, channel);
                        Logs.doTryLog(String.Format("Lokal Server anvender ipAdresse {0} og lytter paa port {1}",
                                                senderIpAddr, serverPort), LogSeverity.Log);
                    }
                    catch
                    {
                        Logs.doTryLog(String.Format("Lokal Server kan ikke lytte på port {0} for ipAdresse {1}", serverPort, senderIpAddr), LogSeverity.Error);
                    }
                }
                if (MULTIchannels?.Any() != true)
                    throw new Exception("Kunne ikke registrere nogen channel at lytte på");

                RemotingConfiguration.ApplicationName = "SentinelLocalServer";
                // ServerInterface is published as a well-known singleton named ServerInterface,
                // reachable on every registered channel.
                RemotingConfiguration.RegisterWellKnownServiceType(new
                   WellKnownServiceTypeEntry(typeof(ServerInterface), "ServerInterface", WellKnownObjectMode.Singleton));

                string useSocketStr = Props.GetStr(Constants.UseSocketConnectionName, Constants.defaultUseSocketConnection);
                useSocket = false;
                // Socket servers start only when the property equals selectYes exactly. The
                // server-to-server port defaults to the socket port plus 10, so 9000 gives 9010.
                // useSocket is kept so requestStop knows to stop these servers.
                if (String.Equals(useSocketStr, Constants.selectYes))
                {
                    useSocket = true;
                    int serverSocketPort = Props.GetInt(Constants.localServerSocketPortPropName,Constants.defaultLocalServerSocketPort);
                    int newserverSocketPort = Props.GetInt(Constants.localServerNewSocketPortPropName, serverSocketPort + 10);
                    IPAddress[] serverSocketIpAddrList = IPAddressUtil.getLocalMULTIIpAddresses(minIpAddr, maxIpAddr);
                    StartMULTISocketCommunicationServers(serverSocketIpAddrList, serverPort, serverSocketPort, newserverSocketPort);
                }

                // Starts the broadcast listener on port 9052 and passes serverPort along to it.
                new Sentinel.BroadCast.ListenAndSend().Start(9052, serverPort);

                DateTime firstRun = DateTime.Now.AddSeconds(10);
                // The alive heartbeat first runs ten seconds from now and then repeats every 60
                // seconds through doAliveProc.
                Schedule.add("SentinelServerAlive", new RepeatingTask(firstRun, 60, new TaskCallback(doAliveProc)));

                Logs.doTryLog("Lokal Server er startet og lytter paa port " + serverPort, LogSeverity.Log);
                Logs.doTryLog("********************************************************************", LogSeverity.Log);

                // The configured minimum severity applies only from here on. The startup lines
                // above are written under the log's initial setting.
                Logs.SetMinSeverity(Props.GetStr(Constants.MinLogSeverityPropName, Constants.DefaultMinLogSeverity));

                PerformanceValues.GetInstance().IsActive = logPerformanceProfile.GetValue();

                // Converter and subscription services share jobQueue through wrappers that map
                // their own High to High and every other priority to Low. Both therefore stay
                // below posted client commands, which run at Highest.
                var converterServiceQueue = new JobQueuePriorityWrapper<ConverterService.JobPriority, JobPriority>(jobQueue, (p) => (p == ConverterService.JobPriority.High) ? JobPriority.High : JobPriority.Low);
                converterService = new SentinelServer.Services.ConverterService(databasePool, null, null, converterServiceQueue);
                converterService.start();

                var abonnementServiceQueue = new JobQueuePriorityWrapper<BaseService.JobPriority, JobPriority>(jobQueue, (p) => (p == BaseService.JobPriority.High) ? JobPriority.High : JobPriority.Low);
                abonnementService = new AbonnementService(databasePool, abonnementServiceQueue);
                abonnementService.start();

                // deletions of a practice's data stopped before they finished go on
                foreach (XmlNode record in sdb.readData2DataRecordList(sdb.ReadDataRecords("S__YdernrOptioner", "SletIGang = 1")))
                {
                    // restartIfNotFinished is true here, so DoDeleteYdernummer resumes a run only
                    // if one is recorded and unfinished. It passes the initials stored as SletAf.
                    DoDeleteYdernummer(sdb, ComUtil.FieldValue(record, "Ydernr", ""), ComUtil.FieldValue(record, "SletAf", ""), true);
                }

                return true;
            }
            catch (Exception e)
            {
                // Any exception from the steps above ends here. The full exception text becomes
                // initErrorText and true is returned, so start does not retry a failing startup
                // forever.
                initErrorText = "Startfejl i Lokal Server: " + e.ToString();
                Logs.doTryLog(initErrorText, LogSeverity.Error);
                return true;
            }
        }


        /// <summary>
        /// The first call, for which firstDB.TrySet(false) reports true, builds the full database
        /// object with the table-definition file. It retries CheckSentinelDatabase with the
        /// registry credentials every five seconds until it succeeds or the timeout passes, then
        /// tries the sa login once; a 60-second timeout allows about 12 attempts. Every later call
        /// builds a light object from the server name only and refreshes it.
        /// </summary>
        private SentinelLokalDatabase CreateLokalDatabase()
        {
            string server = Props.GetStr(Constants.databaseServerNamePropName, Constants.defaultDatabaseServerName);
            SentinelLokalDatabase db;
            if (firstDB.TrySet(false))
            {
                String appDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

                string user = Props.GetStr(Constants.databaseUserPropName, Constants.defaultDatabaseUser);
                string password = Props.GetStr(Constants.databasePasswordPropName, Constants.defaultDatabasePassword);
                string path = Props.GetStr(Constants.databaseFilepathPropName, Constants.defaultDatabaseFilepath);

                string fastetabellerFilePath = appDir + "\\FasteTabeller.xml";

                db = new SentinelLokalDatabase(server, path, "Sentinel", fastetabellerFilePath, User: "sentinel", Password: "DB_PASSWORD_PLACEHOLDER");

                bool dbinitialized = false;
                int dbInitTimeoutInSeconds = Props.GetInt(Constants.databaseInitTimeoutPropName, Constants.defaultDatabaseInitTimeout);

                DateTime tryuntil = DateTime.Now.AddSeconds(dbInitTimeoutInSeconds);
                while (!dbinitialized && DateTime.Now < tryuntil)
                {
                    try { dbinitialized = db.CheckSentinelDatabase(user, password, true); }
                    catch { dbinitialized = false; }

                    if (!dbinitialized)
                    {
                        // The remaining time is clamped at zero for the log text, so 95 seconds
                        // left prints 1min 35sek.
                        var timeleft = tryuntil - DateTime.Now;
                        if (timeleft.TotalSeconds < 0) timeleft = TimeSpan.Zero;
                        Logs.doTryLog("Databasen kunne ikke initieres, proever fortsat i " + string.Format("{0}min {1}sek", (int)timeleft.TotalMinutes, timeleft.Seconds), LogSeverity.Log);
                        Thread.Sleep(5000);
                    }
                }

                // Try with the sa login, which will upgrade all Sentinel objects
                if (!dbinitialized)
                {
                    dbinitialized = db.CheckSentinelDatabase("sa", "", true);
                }
                // The database id enters the server token only on this first path.
                SetTokenParam("DB_Id", db.GetDB_Id());
            }
            else
            {
                // Later instances, such as pool members, connect to the same server with an empty
                // second argument and are refreshed before being returned.
                db = new SentinelLokalDatabase(server, "");
                db.RefreshSentinelDatabase();
            }
            return db;
        }
        /// <summary>
        /// The pool's release hook does nothing, so instances returned to the pool are not closed
        /// here.
        /// </summary>
        private void ReleaseLokalDatabase(SentinelDatabase database)
        {
        }

        /// <summary>
        /// Runs every 60 seconds from the SentinelServerAlive task. It writes the current time and
        /// connections.numOfRealClients() into properties.
        /// </summary>
        private void doAliveProc(dk.dalvilix.Util.Task sender)
        {
            Props.Add(Constants.sentinelAlivePropName, DateTime.Now.ToString("yyyy-MM-dd HH':'mm':'ss"));
            Props.Add(Constants.numOfRealClientsPropName, connections.numOfRealClients());
        }

        /// <summary>
        /// Removes any existing DBAutoBackup task first, so repeated calls such as the
        /// refreshautobackup command never leave two tasks. When backup is enabled, the first run
        /// is today at the configured hour and minute, or tomorrow if that moment has passed, and
        /// then every 24 hours. At 14:30 with 02:15 configured, the first backup runs tomorrow at
        /// 02:15; at 01:00 it runs today at 02:15.
        /// </summary>
        public void refreshDBAutoBackupSchedule()
        {
            dk.dalvilix.Util.Schedule.@remove("DBAutoBackup");
            bool autoDBBackup = 1 == Props.GetInt(Constants.AutoBackupPropName, Constants.defaultAutoBackup);
            int inWhatHour = Props.GetInt(Constants.AutoBackupHHPropName, Constants.defaultAutoBackupMM);
            int inWhatMinute = Props.GetInt(Constants.AutoBackupMMPropName, Constants.defaultAutoBackupMM);

            if (autoDBBackup)
            {
                DateTime now = DateTime.Now;
                DateTime firstBackupRun = new DateTime(now.Year, now.Month, now.Day, inWhatHour, inWhatMinute, 0, 0);
                if (firstBackupRun.CompareTo(now) < 0)
                    firstBackupRun = firstBackupRun.AddDays(1);

                Schedule.add("DBAutoBackup", new RepeatingTask(firstBackupRun, 24 * 3600, new dk.dalvilix.Util.TaskCallback(doAutoBackup)));
            }
        }

        /// <summary>
        /// Runs on the startup database sdb from the scheduler. The backup receives the file
        /// pattern, the network flag, the value 2 and a timeout from DBBackUpTimeout (default
        /// 1200), and returns status text and a message by ref. Success records the time,
        /// broadcasts LastSuccessfullBackupChanged and writes two success status rows. Failure
        /// writes one error row carrying the message.
        /// </summary>
        public void doAutoBackup(dk.dalvilix.Util.Task target)
        {
            string fileName = Props.GetStr(Constants.BackupFilenamePatternPropName, Sentinel.Database.SentinelDBBackupShortcut.getDefaultBackupFilePattern());
            bool allowNetwork = (1 == Props.GetInt(Constants.AutoBackupAllowedOnNetworkPropName, Constants.defaultAutoBackupAllowedOnNetwork));

            Logs.doTryLog(string.Format("Starter auto backup af Sentinel databasen -> {0}", fileName), LogSeverity.Log);
            
            string DBBackupMsg = "";
            string DBBackupStatusText = "";
            if (sdb.doBackup(fileName, allowNetwork, 2, Props.GetInt("DBBackUpTimeout", 1200), ref DBBackupStatusText, ref DBBackupMsg))
            {
                Logs.doTryLog("Auto backup afsluttet successfuldt ", LogSeverity.Log);

                Props.Add(Constants.lastSuccessFullBackupPropName, DateTime.Now.ToString("yyyy-MM-dd HH':'mm':'ss"));
                connections.broadcastMessage("<LastSuccessfullBackupChanged/>");
                sdb.SetStatus("Database", "Autobackup", "Sidste Success", 0, 0, DateTime.Now, DBBackupStatusText, StatusFieldUpdateType.AlwaysSet, StatusFieldUpdateType.AlwaysSet, false);
                sdb.SetStatus("Database", "Autobackup", "Status", 0, 0, DateTime.Now, "Success", StatusFieldUpdateType.AlwaysSet, StatusFieldUpdateType.NoUpdate, false);
            }
            else
            {
                sdb.SetStatus("Database", "Autobackup", "Status", 1, 1, DateTime.Now, "Fejl " + DBBackupMsg, StatusFieldUpdateType.UpdateOnly, StatusFieldUpdateType.UpdateOnly, false);
                Logs.doTryLog("Auto backup fejlede", LogSeverity.Error);
            }
        }

        public bool hasError()
        {
            return initErrorText != null;
        }
        public string getError()
        {
            if (initErrorText != null)
            {
                return initErrorText;
            }
            return "";
        }

        /// <summary>
        /// Set in requestStop's finally block and checked by both loops in start. A ThreadSafeBool
        /// is used because the stopping thread writes it while the main thread reads it.
        /// </summary>
        private ThreadSafeBool _shouldStop = new ThreadSafeBool(false);
        /// <summary>
        /// Starts true. The first CreateLokalDatabase call takes the full-check path through
        /// TrySet(false), and every call after that sees false.
        /// </summary>
        private ThreadSafeBool firstDB = new ThreadSafeBool(true);

        /// <summary>
        /// Blocks the calling thread for the service's lifetime. The first loop repeats initialize
        /// until it returns true or a stop is requested. The second loop runs commands from threadQ
        /// inline and otherwise sleeps on queueEvent for up to a second, so the performance check
        /// and pool-size refresh run about once a second when idle.
        /// </summary>
        public void start()
        {
            _shouldStop.Value = false;
            do
            {
                if (_shouldStop.Value)
                {
                    break;
                }
            } while (!initialize());

            while (!_shouldStop.Value)
            {
                CheckPerformance();
                RefreshRegistryRelatedParameters();

                CommandObject command = (CommandObject)threadQ.Dequeue();
                if (command != null)
                {
                    PerformanceValues.GetInstance().GetPerformanceValue("CommandQueue timeInQueue (ms)").SetValue(command.Stop());
                    PerformanceValues.GetInstance().GetPerformanceValue("CommandQueue size (#)").SetValue(threadQ.Count());
                    rti_postCommand(command.sender, command.command);
                }
                else
                {
                    // Returns on requestStop's Set or after one second, and either way the loop
                    // checks _shouldStop again.
                    queueEvent.WaitOne(1000, true);
                }
            }
        }

        /// <summary>
        /// This method starts a socket communication server to commuicate with the clients.
        /// </summary>
        /// <param name="serverPort">The httpchannel portnumber</param>
        /// <param name="serverSocketPort">The socket port number</param>
        /// <param name="newserverSocketPort">the sntinel server to sntinel server port number</param>
        /// <exception cref="Exception">Throws an exception, if there is a problem with the server</exception>
        private void StartSocketCommunicationServer(string serverIpAddr, int serverPort, int serverSocketPort, int newserverSocketPort)
        {
            // The server-to-server RemotingServer is created only once, while the client socket
            // server scs is rebuilt on each call. An error reported by scs is thrown to the caller
            // instead of being logged.
            if (this.remotingServer == null)
            {
                IPEndPoint newserverEndPoint = new IPEndPoint(IPAddress.Parse(serverIpAddr), newserverSocketPort);
                this.remotingServer = new RemotingServer(newserverEndPoint, this);
                this.remotingServer.Binder = new ServerRemotingSerializationBinder();

                Guid frozenId = new Guid("{5046E2D4-77F3-4323-9D83-DDB4C11EAAD5}");
                // ServerInterface is registered under a fixed Guid, the same one
                // StartMULTISocketCommunicationServers uses for each address.
                this.remotingServer.RegisterWellKnownObject(new WellKnownObject("ServerInterface", typeof(IServerInterface), new ServerInterface(), frozenId));

                this.remotingServer.Start();
                Logs.doTryLog("Lokal Server: NewSocketCommunicationServer startet. Anvender ipAdresse " + serverIpAddr + " og lytter paa port " + newserverSocketPort.ToString(), LogSeverity.Log);

            }
            this.scs = new PseudoSentinel.SocketCommunicationServer(serverIpAddr, serverPort, serverSocketPort);
            if (this.scs.hasError())
            {
                throw new Exception(this.scs.getError());
            }

            Logs.doTryLog("Lokal Server: SocketCommunicationServer startet. Anvender ipAdresse " + serverIpAddr + " og lytter paa port " + serverSocketPort.ToString(), LogSeverity.Log);

        }

        /// <summary>
        /// This method starts a socket communication server to commuicate with te clients.
        /// </summary>
        /// <param name="serverPort">The httpchannel portnumber</param>
        /// <param name="serverSocketPort">The socket port number</param>
        /// <param name="newserverSocketPort">the sntinel server to sntinel server port number</param>
        /// <exception cref="Exception">Throws an exception, if there is a problem with the server</exception>
        private void StartMULTISocketCommunicationServers(IPAddress[] serverIpAddrs, int serverPort, int serverSocketPort, int newserverSocketPort)
        {
            // The dictionaries are created on first use and keyed by address, so a second call
            // skips addresses already present. Each entry is added before its server starts, so an
            // address whose start throws stays recorded and is not tried again. Failures are
            // logged, never thrown, unlike StartSocketCommunicationServer.
            if (this.MULTIremotingServers == null)
                this.MULTIremotingServers = new Dictionary<IPAddress, RemotingServer>();
            if (this.MULTIscss == null)
                this.MULTIscss = new Dictionary<IPAddress, PseudoSentinel.SocketCommunicationServer>();
            foreach (IPAddress serverIpAddr in serverIpAddrs)
            {
                IPEndPoint newserverEndPoint = new IPEndPoint(serverIpAddr, newserverSocketPort);
                if (!this.MULTIremotingServers.ContainsKey(serverIpAddr))
                {
                    try
                    {
                        RemotingServer remotingServer = new RemotingServer(newserverEndPoint, this);
                        MULTIremotingServers.Add(serverIpAddr, remotingServer);
                        remotingServer.Binder = new ServerRemotingSerializationBinder();

                        Guid frozenId = new Guid("{5046E2D4-77F3-4323-9D83-DDB4C11EAAD5}");
                        remotingServer.RegisterWellKnownObject(new WellKnownObject("ServerInterface", typeof(IServerInterface), new ServerInterface(), frozenId));

                        remotingServer.Start();
                        Logs.doTryLog("Lokal Server: NewSocketCommunicationServer startet. Anvender ipAdresse " + serverIpAddr.ToString() + " og lytter paa port " + newserverSocketPort.ToString(), LogSeverity.Log);
                    }
                    catch (Exception e)
                    {
                        Logs.doTryLog(String.Format("Lokal Server NewSocketCommunicationServer kan ikke lytte på port {0} for ipAdresse {1}",
                                  newserverSocketPort, serverIpAddr), LogSeverity.Error);
                    }

                }

                if (!this.MULTIscss.ContainsKey(serverIpAddr))
                {
                    try
                    {
                        PseudoSentinel.SocketCommunicationServer scs = new PseudoSentinel.SocketCommunicationServer(serverIpAddr.ToString(), serverPort, serverSocketPort);
                        // An scs that reports hasError is kept in MULTIscss as well; only the log
                        // line differs.
                        MULTIscss.Add(serverIpAddr, scs);
                        if (scs.hasError())
                        {
                            Logs.doTryLog(String.Format("{0}", scs.getError()), LogSeverity.Error);
                        }
                        else
                        {
                            Logs.doTryLog("Lokal Server: SocketCommunicationServer startet. Anvender ipAdresse " + serverIpAddr.ToString() + " og lytter paa port " + serverSocketPort.ToString(), LogSeverity.Log);
                        }
                    }
                    catch (Exception e)
                    {
                        Logs.doTryLog(String.Format("Lokal Server SocketCommunicationServer kan ikke lytte på port {0} for ipAdresse {1}",
                                  serverSocketPort, serverIpAddr), LogSeverity.Error);
                    }
                }
            }
        }

        /// <summary>
        /// This method closes socketcommunication server.
        /// </summary>
        private void StopSocketCommunicationServer()
        {
            // The finally block always clears remotingServer and logs the shutdown, whether or not
            // Stop and Dispose succeeded. After that, scs is stopped.
            if (this.remotingServer != null)
            {
                try
                {
                    this.remotingServer.Stop();
                    this.remotingServer.Dispose();
                }
                catch (Exception e)
                {
                    Logs.doTryLog("Lokal Server: Exception i nedlukning af NewSocketCommunicationServer " + e.ToString(), LogSeverity.Error);
                }
                finally
                {
                    this.remotingServer = null;
                    Logs.doTryLog("Lokal Server: NewSocketCommunicationServer er lukket ned", LogSeverity.Log);
                }
            }

            this.scs.Stop();
            Logs.doTryLog("Lokal Server: SocketCommunicationServer er lukket ned", LogSeverity.Log);
        }

        /// <summary>
        /// This method closes socketcommunication server.
        /// </summary>
        private void StopMULTISocketCommunicationServers()
        {
            // The finally blocks set each dictionary to null whether or not stopping succeeded, so
            // a later StartMULTISocketCommunicationServers builds everything again.
            if (this.MULTIremotingServers != null)
            {
                try
                {
                    foreach (var remotingServer in MULTIremotingServers.Values)
                    {
                        remotingServer.Stop();
                        remotingServer.Dispose();
                    }
                }
                catch (Exception e)
                {
                    Logs.doTryLog("Lokal Server: Exception i nedlukning af NewSocketCommunicationServer " + e.ToString(), LogSeverity.Error);
                }
                finally
                {
                    MULTIremotingServers = null;
                    Logs.doTryLog("Lokal Server: NewSocketCommunicationServer er lukket ned", LogSeverity.Log);
                }
            }
            if (this.MULTIscss != null)
            {
                try
                {
                    foreach (var scs in MULTIscss.Values)
                    {
                        scs.Stop();
                    }
                }
                catch (Exception e)
                {
                    Logs.doTryLog("Lokal Server: Exception i nedlukning af NewSocketCommunicationServer " + e.ToString(), LogSeverity.Error);
                }
                finally
                {
                    MULTIscss = null;
                    Logs.doTryLog("Lokal Server: SocketCommunicationServer er lukket ned", LogSeverity.Log);
                }
            }
        }

        /// <summary>
        /// Shuts down in dependency order. New requests are stopped first (HTTP channels, then
        /// socket servers), both services are asked to stop, jobQueue is drained, the services are
        /// awaited, and finally pending replies are awaited. The finally block always sets the stop
        /// flag and signals queueEvent, so start's loop ends even if a step throws.
        /// </summary>
        public void requestStop()
        {
            try
            {
                Logs.doTryLog("Stopper channel listeners", LogSeverity.Note);
                if (this.MULTIchannels != null)
                    foreach(var kvp in MULTIchannels)
                    {
                        HttpChannel channel = kvp.Value;
                        channel.StopListening(channel);
                        Logs.doTryLog("Afregistrerer channel" + channel.ChannelName, LogSeverity.Note);
                        ChannelServices.UnregisterChannel(channel);
                    }
                MULTIchannels = null;
                if (useSocket)
                {
                    Logs.doTryLog("Stopper Socket Communication Sever", LogSeverity.Note);
                    this.StopMULTISocketCommunicationServers();
                }
                if (converterService != null)
                {
                    Logs.doTryLog("Stopper ConverterService", LogSeverity.Note);
                    converterService.stop(false);
                }
                if (abonnementService != null)
                {
                    Logs.doTryLog("Stopper AbonnementService", LogSeverity.Note);
                    abonnementService.stop(false);
                }

                int maxWaitCount;
                {
                    // Waits in two-second slices for jobQueue.AllDone. maxWaitCount++ == 30 is
                    // true on the 31st timeout, about 62 seconds in, and then DoTerminate is
                    // called. The loop keeps waiting for AllDone afterwards, and Dispose runs only
                    // once it is signalled.
                    maxWaitCount = 0;
                    Logs.doTryLog(String.Format("Venter på at alle {0} opgaver i interne køer skal færdiggøres", jobQueue.CountAllJobs), LogSeverity.Info);
                    while (!jobQueue.AllDone.WaitOne(2000))
                    {
                        Logs.doTryLog(String.Format("{0} opgaver i kø", jobQueue.CountAllJobs), LogSeverity.Info);
                        if (maxWaitCount++ == 30)
                        {
                            Logs.doTryLog("Forcerer lukning af interne køer", LogSeverity.Error);
                            jobQueue.DoTerminate();
                        }
                    }
                    jobQueue.Dispose();
                }
                if (converterService != null)
                {
                    // Each service gets five two-second timeouts. On the sixth, about 12 seconds
                    // in, stop(terminate: true) is called, and waiting continues until IsStopped
                    // is set.
                    maxWaitCount = 0;
                    Logs.doTryLog("Venter på at servicen til konvertering af elektronisk post stopper", LogSeverity.Info);
                    while (!converterService.IsStopped.WaitOne(2000))
                    {
                        Logs.doTryLog("...", LogSeverity.Info);
                        if (maxWaitCount++ == 5)
                        {
                            Logs.doTryLog("Forcerer lukning af konvertering af elektronisk post", LogSeverity.Error);
                            converterService.stop(terminate: true);
                        }
                    }
                }
                if (abonnementService != null)
                {
                    maxWaitCount = 0;
                    Logs.doTryLog("Venter på at abonnement servicen stopper", LogSeverity.Info);
                    while (!abonnementService.IsStopped.WaitOne(2000))
                    {
                        Logs.doTryLog("...", LogSeverity.Info);
                        if (maxWaitCount++ == 5)
                        {
                            Logs.doTryLog("Forcerer lukning af abonnement servicen", LogSeverity.Error);
                            abonnementService.stop(terminate: true);
                        }
                    }
                }

                Logs.doTryLog("Venter på at alle tilbagemeldinger er foretaget", LogSeverity.Note);
                // Pending replies get one three-second grace period. After that StopResponses runs
                // whether or not they have finished.
                if (!Connection.AllDone.WaitOne(3000))
                    Logs.doTryLog("Forcerer lukning af tilbagemeldinger", LogSeverity.Error);
                
                Connection.StopResponses();
            }
            catch (Exception e)
            {
                Logs.doTryLog("Lokal Server::requestStop --> " + e.ToString(), LogSeverity.Error);
            }
            finally
            {
                Logs.doTryLog("stopper hovedtråd", LogSeverity.Note);
                _shouldStop.Value = true;
                queueEvent.Set();
            }
        }
        /// <summary>
        /// Only writes the final log line; the stopping work happens in requestStop.
        /// </summary>
        public void shutdown()
        {
            try
            {
            }
            finally
            {
                Logs.doTryLog("Lokal Server er lukket ned", LogSeverity.Info);
            }
        }

        /// <summary>
        /// Forwards the request XML unchanged to the connection registered under
        /// exchangeIdentifier. A failed delivery is only logged, and nothing is sent back to the
        /// requester.
        /// </summary>
        private void RequestRestoreDataFromCentralServer(string command)
        {
            if (!connections.connectionMessage(exchangeIdentifier, command))
            {
                Logs.doTryLog("Kunne ikke gendanne data fra Centralserver via Exchange service", LogSeverity.Error);
            }
        }
        /// <summary>
        /// These overloads default sender to null and onlydata to false. With a null sender no
        /// status reply goes out.
        /// </summary>
        private void SynchronizeWithCentralServer()
        {
            SynchronizeWithCentralServer(null);
        }
        private void SynchronizeWithCentralServer(bool onlydata)
        {
            SynchronizeWithCentralServer(null, onlydata);
        }
        private void SynchronizeWithCentralServer(AsyncReply sender)
        {
            SynchronizeWithCentralServer(sender, false);
        }
        /// <summary>
        /// Sends syncronizewithcentralserver with the onlydata flag to the exchange connection. If
        /// delivery fails, a sender gets status 1 and an update check runs with the current client
        /// count. On success the sender gets status 0, which means only that the request was handed
        /// over.
        /// </summary>
        private void SynchronizeWithCentralServer(AsyncReply sender, bool onlydata)
        {
            string msg = ComUtil.makeSimpleCommand("syncronizewithcentralserver", new string[] { "onlydata" }, new object[] { onlydata }).OuterXml;
            if (!connections.connectionMessage(exchangeIdentifier, msg))
            {
                Logs.doTryLog("Kunne ikke synkronisere med Centralserver via Exchange service", LogSeverity.Error);
                if (sender != null)
                {
                    XmlDocument doc = ComUtil.makeSimpleCommand("SyncronizeWithCentralServerStatus", new string[] { "status", "statustext" }, new object[] { 1, "Kunne ikke kontakte Exchange Service" });
                    connections.connectionMessage(sender, doc.OuterXml);
                }
                update.updateVersionIfNewVersionIsAvailable(false, connections.numOfRealClients());
            }
            else
            {
                if (sender != null)
                {
                    XmlDocument doc = ComUtil.makeSimpleCommand("SyncronizeWithCentralServerStatus", new string[] { "status", "statustext" }, new object[] { 0, "Forespørgsel sendt til Exchange Service" });
                    connections.connectionMessage(sender, doc.OuterXml);
                }
            }
        }

        /// <summary>
        /// Called on every main-loop pass. Once more than 600000 ms (ten minutes) have passed, it
        /// restarts the timer, dumps performance values and traces, and re-reads
        /// PerformanceProfile. Holding PerformanceValues' SynchLock keeps the dump apart from other
        /// code that takes the same lock.
        /// </summary>
        private void CheckPerformance()
        {
            lock (PerformanceValues.GetInstance().SynchLock)
            {
                if (performanceStopWatch.ElapsedMilliseconds > 600000)
                {
                    performanceStopWatch.Reset();
                    performanceStopWatch.Start();
                    PerformanceValues.GetInstance().DumpValues("Sentinel Server Performance Profile");
                    Logs.DumpTraces(false);
                    PerformanceValues.GetInstance().IsActive = logPerformanceProfile.GetValue();
                }
            }
        }
        /// <summary>
        /// Copies the cached thread and pool limits into the live objects on each main-loop pass.
        /// Both objects are null until initialize creates them, which is why they are checked.
        /// </summary>
        private void RefreshRegistryRelatedParameters()
        {
            //refresh thread pool count from registry
            if (jobQueue != null)
                jobQueue.MaxConcurrent = numOfServerQueueThreads.GetValue();
            if (databasePool != null)
                databasePool.MaxCount = sizeOfServerDBPool.GetValue();
        }

       

        /// <summary>
        /// Command names in this set go to the PDL log at LogSeverity.Log instead of Info. Entries
        /// must be lower case, because comtype is lowered before the lookup.
        /// </summary>
        private static HashSet<string> ignoreInPDLLog = new HashSet<string>
        {
            {"keepalive"},
            {"insert"},
            {"indsaetstamdata"},
            {"getactueltransfermode"},
            {"getprojects"},
            {"administrer"},
            {"udfoerkommando"},
            {"startstamdata"},
            {"slutstamdata"},
            {"delete"},
            {"undelete"},
            {"update"},
            {"praksisopsaetningudfoert"},
            {"hentydernroptioner"},
            {"hentydernrbenyttersentinel"},
            {"refreshschedule"},
            {"refreshautobackup"},
            {"projectschanged"},
            {"givestatus"},
            {"systemname"},
            {"indsaetpost"},
            {"echo"},
            {"insertorupdate"},
            {"gempraksissamtykke"},
        };


        /// <summary>
        /// Decrypts, unzips and parses one posted command, then runs it on a pooled database
        /// through doXmlCommand. Phase times come from subtracting earlier marks: with decryption
        /// done at 3 ms, parsing at 5 ms and execution at 40 ms, it records 3, 2 and 35 ms. Any
        /// exception, bad XML included, is logged, counted as a failure and gives 1.
        /// </summary>
        private object rti_postCommand(AsyncReply sender, string command)
        {
            Logs.doTryLogState(GetType(), "rti_postCommand", "Start", "");
            Stopwatch watch = Stopwatch.StartNew();
            int res = 0;
            // Read right after the stopwatch starts, so it holds the near-zero time before
            // decryption, which the later phase values subtract.
            long timeWaitedForLock = watch.ElapsedMilliseconds;
            try
            {
                command = CryptUtils.Decrypt(command);
                command = Zip.FromZippedBase64Command(command);
                long timeToDecryptCommand = watch.ElapsedMilliseconds - timeWaitedForLock;

                XmlDocument document = new XmlDocument();
                document.LoadXml(command);
                long timeToParseCommand = watch.ElapsedMilliseconds - timeToDecryptCommand - timeWaitedForLock;

                res = doXmlCommand(sender, document, command);
                long timeToExecuteCommand = watch.ElapsedMilliseconds - timeToParseCommand - timeToDecryptCommand - timeWaitedForLock;

                long totalTime = watch.ElapsedMilliseconds;

                PerformanceValues.GetInstance().GetPerformanceValue("rtiPostCommand count (#)").SetValue(1);
                PerformanceValues.GetInstance().GetPerformanceValue("rtiPostCommand timeWaitedForLock (ms)").SetValue(timeWaitedForLock);
                PerformanceValues.GetInstance().GetPerformanceValue("rtiPostCommand timeToDecryptCommand (ms)").SetValue(timeToDecryptCommand);
                PerformanceValues.GetInstance().GetPerformanceValue("rtiPostCommand timeToParseCommand (ms)").SetValue(timeToParseCommand);
                PerformanceValues.GetInstance().GetPerformanceValue("rtiPostCommand timeToExecuteCommand (ms)").SetValue(timeToExecuteCommand);
                PerformanceValues.GetInstance().GetPerformanceValue("rtiPostCommand totalTime (ms)").SetValue(totalTime);
            }
            catch (Exception e)
            {
                long totalTime = watch.ElapsedMilliseconds;

                PerformanceValues.GetInstance().GetPerformanceValue("rtiPostCommand failure count (#)").SetValue(1);
                PerformanceValues.GetInstance().GetPerformanceValue("rtiPostCommand failure timeWaitedForLock (ms)").SetValue(timeWaitedForLock);
                PerformanceValues.GetInstance().GetPerformanceValue("rtiPostCommand failure totalTime (ms)").SetValue(totalTime);
                Logs.doTryLog("Lokal Server::rti_postCommand --> " + e.ToString(), LogSeverity.Error);
                res = 1;
            }
            watch.Stop();
            Logs.doTryLogState(GetType(), "rti_postCommand", "End", "");
            return res;
        }

        /// <summary>
        /// Form without raw command text. Its command argument is null, so a givestatus handled
        /// this way forwards null to the exchange connection.
        /// </summary>
        private int doXmlCommand(AsyncReply sender, XmlDocument message)
        {
            Logs.doTryLogState(GetType(), "doXmlCommand ~1", "Start", "");
            try
            {
                return doXmlCommand(sender, message, null);
            }
            finally
            {
                Logs.doTryLogState(GetType(), "doXmlCommand ~1", "End", "");
            }
        }
        /// <summary>
        /// Borrows one database from databasePool for the whole command, and the using block
        /// returns it even if the handler throws. Nested inserts started inside use the overload
        /// that takes a database, so they run on this same instance instead of taking another pool
        /// slot.
        /// </summary>
        private int doXmlCommand(AsyncReply sender, XmlDocument message, string command)
        {
            Logs.doTryLogState(GetType(), "doXmlCommand ~2", "Start", "");
            try
            {
                using (var databaseRef = databasePool.Get())
                {
                    Logs.doTryLogState(GetType(), "doXmlCommand ~2", "database received", "");
                    var sdb = databaseRef.Resource;
                    return doXmlCommand(sdb, sender, message, command);
                }
            }
            finally
            {
                Logs.doTryLogState(GetType(), "doXmlCommand ~2", "End", "");
            }
        }
        /// <summary>
        /// Runs a command on a database the caller already holds. DoInsertPost and the
        /// ElektroniskPost branch of DoInsertRecord build an insert in memory and pass it here,
        /// with the client acting as sender.
        /// </summary>
        private int doXmlCommand(SentinelLokalDatabase sdb, AsyncReply sender, XmlDocument message)
        {
            Logs.doTryLogState(GetType(), "doXmlCommand ~3", "Start", "");
            try
            {
                return doXmlCommand(sdb, sender, message, null);
            }
            finally
            {
                Logs.doTryLogState(GetType(), "doXmlCommand ~3", "End", "");
            }
        }
        /// <summary>
        /// Records connection and reply-queue gauges, lower-cases the root element name into the
        /// command type, and resolves the onbehafeof attribute. The run time of each command type
        /// is recorded under "DoXmlCommand &lt;type&gt; (ms)".
        /// </summary>
        private int doXmlCommand(SentinelLokalDatabase sdb, AsyncReply sender, XmlDocument message, string command)
        {
            Logs.doTryLogState(GetType(), "doXmlCommand ~4", "Start", "");
            Stopwatch stopWatch = Stopwatch.StartNew();

            PerformanceValues.GetInstance().GetPerformanceValue("Connections Count (#)").SetValue(connections.numOfRealClients(), true);
            Logs.doTryLogState(GetType(), "doXmlCommand ~4", "Calling Connection.NumOfReplyThreads()", "");
            PerformanceValues.GetInstance().GetPerformanceValue("ReplyThreads Count (#)").SetValue(Connection.NumOfReplyThreads(), true);
            Logs.doTryLogState(GetType(), "doXmlCommand ~4", "Calling Connection.NumOfConnectionsInQueue()", "");
            PerformanceValues.GetInstance().GetPerformanceValue("ReplyConnectionQueue Size (#)").SetValue(Connection.NumOfConnectionsInQueue(), true);
            Logs.doTryLogState(GetType(), "doXmlCommand ~4", "Calling Connection.NumOfMessagesInQueues()", "");
            PerformanceValues.GetInstance().GetPerformanceValue("ReplyMessageQueues total size(#)").SetValue(Connection.NumOfMessagesInQueues(), true);

            Logs.doTryLogState(GetType(), "doXmlCommand ~4", "message.DocumentElement", "");
            XmlElement cmd = message.DocumentElement;
            Logs.doTryLogState(GetType(), "doXmlCommand ~4", "cmd.Name.ToLower()", "");
            string comtype = cmd.Name.ToLower();
            Logs.doTryLogState(GetType(), "doXmlCommand ~4", "@onbehafeof", "");
            string onbehaf = XmlUtil.Value(cmd, "@onbehafeof", "");
            // Replies normally go to the sender. With onbehafeof set, they go to the registered
            // client with that identifier, which is null when none is registered; several cases
            // therefore break early on a null client.
            AsyncReply client = sender;
            if (onbehaf != "")
            { // does this msg apply for another session ?
                Logs.doTryLogState(GetType(), "doXmlCommand ~4", "Calling connections.getRegisteredClient(onbehafeof)", onbehaf);
                client = connections.getRegisteredClient(onbehaf);
            }
            Logs.doTryLogState(GetType(), "doXmlCommand ~4", "switch (comtype)", comtype);

            int res = doXmlCommand(sdb, sender, cmd, comtype, client, command);
            PerformanceValues.GetInstance().GetPerformanceValue("DoXmlCommand " + comtype + " (ms)").SetValue(stopWatch.ElapsedMilliseconds);
            Logs.doTryLogState(GetType(), "doXmlCommand ~4", "End", "");
            return res;
        }

        /// <summary>
        /// Builds a fresh server context for each command, writes one PDL log line, then dispatches
        /// on comtype. Unknown types log an error and return 1, while export and import are
        /// accepted and do nothing. Some cases reply to client, others to sender, and request-style
        /// replies are tied to their request through XmlRequestResponse.
        /// </summary>
        private int doXmlCommand(SentinelLokalDatabase sdb, AsyncReply sender, XmlElement cmd, string comtype, AsyncReply client, string command)
        {
            Context serverContext = CreateServerContext(sdb, sender, client);
            int res = 0;
            try
            {
                // keepalive is left out of the PDL log. For every other command, one line holds
                // the connection's last known user and the command's ydernr, initialer, cpr,
                // table, project, where and s_id. Any failure while building the line, for example
                // no connection for client, is caught so the command still runs.
                if (comtype != "keepalive")
                {
                    Connection connection = connections.getConnection(client);
                    string connectionId = connection.Identifier ?? "";
                    User lastKnownUser = connection.lastKnownUser;
                    string lastKnownYdernr = lastKnownUser != null && lastKnownUser.ydernr != null ? lastKnownUser.ydernr : "";
                    string lastKnownInitialer = lastKnownUser != null && lastKnownUser.initialer != null ? lastKnownUser.initialer : "";
                    string logYdernr = ComUtil.NormalizeYdernr(XmlUtil.Value(cmd, "ydernr", ""));
                    string logInitialer = XmlUtil.Value(cmd, "initialer", "").Trim();
                    string logCpr = XmlUtil.Value(cmd, "cpr", "");
                    string logTablename = XmlUtil.Value(cmd, "tablename", "");
                    string logProjectname = XmlUtil.Value(cmd, "projectname", "");
                    string logWhere = XmlUtil.Value(cmd, "where", "");
                    int logS_id = XmlUtil.Value(cmd, "s_id", -1);
                    Logs.doTryLog(ignoreInPDLLog.Contains(comtype) ? LogSeverity.Log : LogSeverity.Info,
                        "[PDL-log] cmd={0}, lny={1}, lni={2}, y={3}, u={4}, cpr={5}, t={6}, p={7}, w={8}, s_id={9}, cid={10}",
                        new object[] { comtype, lastKnownYdernr, lastKnownInitialer, logYdernr, logInitialer, logCpr, logTablename, logProjectname, logWhere, logS_id, connectionId });
                }
            }
            catch (Exception)
            {
                Logs.doTryLog("Ikke muligt at foretage [PDL-log]", LogSeverity.Error);
            }

            switch (comtype)
            {
                // Status codes: 10 is registered with active users, 100 is registered but data
                // ignored, 31 is registered without users, 1 is registered but no Connection
                // object, and 3 is not registered. The reply also carries the current server
                // token, so clients see ServerId, versions and DB_Id on every keepalive.
                case "keepalive":
                    {
                        res = 10;
                        if (connections.IsClientRegistered(sender))
                        {
                            Connection connection = connections.getConnection(sender);
                            if (connection != null)
                            {
                                if (connection.DataIgnored)
                                {
                                    res = 100;
                                }
                                else if (!connection.hasUsers())
                                {
                                    res = 31;
                                }
                            }
                            else
                            {
                                res = 1;
                            }
                        }
                        else
                        {
                            res = 3;
                        }
                        XmlDocument keepAlive = ComUtil.makeSimpleCommand("KeepAlive", new string[] { "Status", "ServerToken" }, new object[] { res, GetToken() });
                        connections.connectionMessage(sender, keepAlive.OuterXml);
                    }
                    break;
                case "adminstrer":
                    {
                        // Relays the request to the client resolved from onbehafeof, with ydernr
                        // normalized and initialer trimmed. Nothing is stored and the sender gets
                        // no reply.
                        if (client == null)
                            break;
                        string ydernr = ComUtil.NormalizeYdernr(XmlUtil.Value(cmd, "ydernr", ""));
                        string initialer = XmlUtil.Value(cmd, "initialer", "").Trim();
                        string cpr = XmlUtil.Value(cmd, "cpr", "");
                        string kontekst = XmlUtil.Value(cmd, "kontekst", "");
                        XmlDocument doc = ComUtil.makeSimpleCommand("adminstrer", new string[] { "ydernr", "initialer", "cpr", "kontekst" }, new object[] { ydernr, initialer, cpr, kontekst });
                        connections.connectionMessage(client, doc.OuterXml);
                    }
                    break;
                case "udfoerkommando":
                    {
                        // Relays the command fields to the target client, normalizing only ydernr
                        // and trimming the initials.
                        if (client == null)
                            break;
                        string interfaceToken = XmlUtil.Value(cmd, "interfacetoken", "");
                        string ydernr = ComUtil.NormalizeYdernr(XmlUtil.Value(cmd, "ydernr", ""));
                        string initialer = XmlUtil.Value(cmd, "initialer", "").Trim();
                        string egenLaegeYdernr = XmlUtil.Value(cmd, "egenlaegeydernr", "").Trim();
                        string egenLaegeInitialer = XmlUtil.Value(cmd, "egenlaegeinitialer", "").Trim();
                        string cpr = XmlUtil.Value(cmd, "cpr", "");
                        string kommandoKode = XmlUtil.Value(cmd, "kommandokode", "");
                        XmlDocument doc = ComUtil.makeSimpleCommand("udfoerkommando",
                            new string[] { "interfacetoken", "ydernr", "initialer", "egenlaegeydernr", "egenlaegeinitialer", "cpr", "kommandokode" },
                            new object[] { interfaceToken, ydernr, initialer, egenLaegeYdernr, egenLaegeInitialer, cpr, kommandoKode });
                        connections.connectionMessage(client, doc.OuterXml);
                    }
                    break;
                case "insert":
                    {
                        // The record is the first child of the command element, and
                        // DoInsertRecord's code becomes the command's result.
                        XmlElement record = (XmlElement)cmd.ChildNodes[0];
                        res = DoInsertRecord(sdb, sender, client, record, serverContext);
                    }
                    break;
                case "aendreydernrbenyttersentinel":
                    {
                        string ydernr = ComUtil.NormalizeYdernr(XmlUtil.Value(cmd, "ydernr", ""));
                        string initialer = XmlUtil.Value(cmd, "initialer", "").Trim();
                        // An absent benytsentinel element counts as true. The new setting is
                        // broadcast to every connection, not only the sender.
                        bool benytSentinel = XmlUtil.Value(cmd, "benytsentinel", true);
                        sdb.SetYdernummerIsUsingSentinel(ydernr, initialer, benytSentinel);
                        XmlDocument doc = ComUtil.makeSimpleCommand("ydernrbenyttersentinel", new string[] { "ydernr", "initialer", "benyttersentinel" }, new object[] { ydernr, initialer, benytSentinel });
                        connections.broadcastMessage(doc.OuterXml);
                    }
                    break;
                case "aendreydernrbenytterreduceretdata":
                    {
                        string ydernr = ComUtil.NormalizeYdernr(XmlUtil.Value(cmd, "ydernr", ""));
                        string initialer = XmlUtil.Value(cmd, "initialer", "").Trim();
                        // An absent benytreduceretdata counts as false. The broadcast includes the
                        // current time as sidstaendret.
                        bool benytReduceretData = XmlUtil.Value(cmd, "benytreduceretdata", false);
                        sdb.SetYdernrIsUsingReduceretLokalDatabase(ydernr, initialer, benytReduceretData);
                        XmlDocument doc = ComUtil.makeSimpleCommand("ydernrbenytterreduceretdata", new string[] { "ydernr", "initialer", "sidstaendret", "benytterreduceretdata" }, new object[] { ydernr, initialer, DateTime.Now, benytReduceretData });
                        connections.broadcastMessage(doc.OuterXml);
                    }
                    break;
                case "sletlokaldatabaseforydernummer":
                    {
                        string ydernr = ComUtil.NormalizeYdernr(XmlUtil.Value(cmd, "ydernr", ""));
                        string initialer = XmlUtil.Value(cmd, "initialer", "").Trim();
                        // With restartIfNotFinished false, a new deletion starts unless one is
                        // already running. The work is queued, so the command returns before the
                        // data is gone.
                        DoDeleteYdernummer(sdb, ydernr, initialer, false);
                    }
                    break;
                case "praksisopsaetningudfoert":
                    {
                        string ydernr = ComUtil.NormalizeYdernr(XmlUtil.Value(cmd, "ydernr", ""));
                        string initialer = XmlUtil.Value(cmd, "initialer", "").Trim();
                        // Clears the flag asking for a practice-options advice for this ydernr and
                        // sends no reply.
                        sdb.SetAdviserOmPraksisOptioner(ydernr, initialer, false);
                    }
                    break;
                // Builds one reply from several stores: Sentinel use, the reduced-data setting
                // with its change time and author when recorded, the last deletion state, and the
                // practice consent. Each deletion field is added only when it has a value, so
                // absent values are left out rather than sent empty.
                case "hentydernroptioner":
                    {
                        string ydernr = ComUtil.NormalizeYdernr(XmlUtil.Value(cmd, "ydernr", ""));
                        bool benytterSentinel = sdb.YdernrIsUsingSentinel(ydernr);
                        XmlDocument options = ComUtil.makeSimpleCommand("ydernroptioner", new string[] { "ydernr", "benyttersentinel" }, new object[] { ydernr, benytterSentinel });
                        bool? reduceretData;
                        DateTime? reduceretSidstAendret;
                        string reduceretSidstAendretAf;
                        if (sdb.GetYdernrIsUsingReduceretLokalDatabase(ydernr, out reduceretData, out reduceretSidstAendret, out reduceretSidstAendretAf))
                        {
                            // A recorded row with no reduced-data value reports false.
                            ComUtil.addParameter(options, "reduceretdata", reduceretData.GetValueOrDefault());
                            if (reduceretSidstAendret.HasValue)
                            {
                                ComUtil.addParameter(options, "reduceretdatasidstaendret", reduceretSidstAendret.Value);
                            }
                            ComUtil.addParameter(options, "reduceretdatasidstaendretaf", reduceretSidstAendretAf);
                        }
                        DateTime? sidstSlettet;
                        string sidstSlettetAf;
                        bool? udfoert, iGang, fejl;
                        double? progress;
                        if (sdb.GetYdernrLokalDatabaseSidstSlettet(ydernr, out sidstSlettet, out sidstSlettetAf, out udfoert, out iGang, out fejl, out progress))
                        {
                            if (sidstSlettet.HasValue)
                            {
                                ComUtil.addParameter(options, "lokaldatabasesidstslettet", sidstSlettet.Value);
                            }
                            ComUtil.addParameter(options, "lokaldatabasesidstslettetaf", sidstSlettetAf);
                            if (udfoert.HasValue)
                            {
                                ComUtil.addParameter(options, "lokaldatabasesidstslettetudfoert", udfoert);
                            }
                            if (iGang.HasValue)
                            {
                                ComUtil.addParameter(options, "lokaldatabasesidstslettetigang", iGang);
                            }
                            if (fejl.HasValue)
                            {
                                ComUtil.addParameter(options, "lokaldatabasesidstsletteterror", fejl);
                            }
                            if (progress.HasValue)
                            {
                                ComUtil.addParameter(options, "lokaldatabasesidstslettetprogress", progress);
                            }
                        }
                        ComUtil.addParameter(options, "praksissamtykke", sdb.PraksisSamtykke(ydernr));
                        XmlRequestResponse.BindResponseToRequestCmd(options, cmd);
                        connections.connectionMessage(client, options.OuterXml);
                    }
                    break;
                case "hentydernrbenyttersentinel":
                    {
                        string ydernr = ComUtil.NormalizeYdernr(XmlUtil.Value(cmd, "ydernr", ""));
                        bool benytterSentinel = sdb.YdernrIsUsingSentinel(ydernr);
                        XmlDocument doc = ComUtil.makeSimpleCommand("ydernrbenyttersentinel", new string[] { "ydernr", "benyttersentinel" }, new object[] { ydernr, benytterSentinel });
                        XmlRequestResponse.BindResponseToRequestCmd(doc, cmd);
                        connections.connectionMessage(client, doc.OuterXml);
                    }
                    break;
                case "aendreregeltilmelding":
                    {
                        string ydernr = ComUtil.NormalizeYdernr(XmlUtil.Value(cmd, "ydernr", ""));
                        string initialer = XmlUtil.Value(cmd, "initialer", "").Trim();
                        int regelId = XmlUtil.Value(cmd, "regel_id", -1);
                        // Rule ids come from regel_id and from regel_ids split on ';' or ','.
                        // Parts that do not parse are skipped and duplicates are kept. regel_id 5
                        // with regel_ids "7;8,x" gives 5, 7, 8, while regel_id 5 with regel_ids
                        // "5" applies the change twice. A regel_id of -1 means none was given.
                        string regelIds = XmlUtil.Value(cmd, "regel_ids", "").Trim();
                        bool tilmeld = XmlUtil.Value(cmd, "tilmeld", false);
                        List<int> regler = new List<int>();
                        if (regelId != -1)
                        {
                            regler.Add(regelId);
                        }
                        foreach (string id in regelIds.Split(new char[] { ';', ',' }))
                        {
                            int parsedId;
                            if (int.TryParse(id, out parsedId))
                            {
                                regler.Add(parsedId);
                            }
                        }
                        foreach (int regel in regler)
                        {
                            sdb.AendreYdernummerTilmeldingTilRegel(regel, ydernr, initialer, tilmeld);
                        }
                        XmlDocument doc = ComUtil.makeSimpleCommand("regeltilmeldingaendret", new string[] { "ydernr" }, new object[] { ydernr });
                        // The broadcast names only the ydernr, not the rules or the direction of
                        // the change.
                        connections.broadcastMessage(doc.OuterXml);
                    }
                    break;
                case "startstamdata":
                    {
                        // startstamdata and slutstamdata take the table name from the StringValue
                        // of their first child and bracket the indsaetstamdata records for that
                        // table. The order depends on the sender.
                        string tableName = cmd.ChildNodes[0].SelectSingleNode("StringValue").InnerText;
                        sdb.StartStamdataInsert(tableName);
                    }
                    break;
                case "indsaetstamdata":
                    {
                        XmlElement record = (XmlElement)cmd.ChildNodes[0];
                        sdb.InsertStamdata(record);
                    }
                    break;
                case "slutstamdata":
                    {
                        string tableName = cmd.ChildNodes[0].SelectSingleNode("StringValue").InnerText;
                        sdb.EndStamdataInsert(tableName);
                    }
                    break;
                case "undelete":
                    {
                        XmlElement record = (XmlElement)cmd.ChildNodes[0];
                        // Without explicit where elements, the record's own primary-key values
                        // become the where clause. A table with no primary key, or a record
                        // lacking a key value, throws, and rti_postCommand turns that into result
                        // 1.
                        if (!ComUtil.HasWhereElements(record))
                        {
                            string tableName = SentinelTable.GetTableName(record);
                            List<string> primaryKeys = sdb.GetPrimaryKeyColumnNames(tableName);
                            if (primaryKeys.Count() == 0)
                            {
                                throw new Exception("Forsøger at gendanne record på tabel uden primary key");
                            }
                            foreach (string primaryKey in primaryKeys)
                            {
                                if (ComUtil.MoveDataElementToWhereElements(record, primaryKey) == null)
                                {
                                    throw new Exception("Forsøger at gendanne record hvor primary key ikke er sat");
                                }
                            }
                        }
                        DoChangeSoftDeleteRecord(sdb, sender, client, record, false, serverContext);
                    }
                    break;
                case "delete":
                    {
                        XmlElement record = (XmlElement)cmd.ChildNodes[0];
                        // Uses the same primary-key rule as undelete.
                        if (!ComUtil.HasWhereElements(record))
                        {
                            string tableName = SentinelTable.GetTableName(record);
                            List<string> primaryKeys = sdb.GetPrimaryKeyColumnNames(tableName);
                            if (primaryKeys.Count() == 0)
                            {
                                throw new Exception("Forsøger at slette record på tabel uden primary key");
                            }
                            foreach (string primaryKey in primaryKeys)
                            {
                                if (ComUtil.MoveDataElementToWhereElements(record, primaryKey) == null)
                                {
                                    throw new Exception("Forsøger at slette record hvor primary key ikke er sat");
                                }
                            }
                        }
                        else
                        {
                            // When the sender supplied where elements but no Opdateret condition,
                            // one is added so only rows last updated more than ten seconds ago
                            // match. At 12:00:30 only rows with Opdateret before 12:00:20 are
                            // deleted.
                            DateTime opdateret = ComUtil.WhereValue(record, "Opdateret", DateTime.MinValue);
                            if (opdateret.Equals(DateTime.MinValue))
                            {
                                ComUtil.SetOrCreateWhereValue(record, "Opdateret", DateTime.Now.AddSeconds(-10), "<");
                            }
                        }
                        DoChangeSoftDeleteRecord(sdb, sender, client, record, true, serverContext);
                    }
                    break;
                case "update":
                    {
                        XmlElement record = (XmlElement)cmd.ChildNodes[0];
                        // The result of DoUpdateRecord is not copied into res, so update reports 0
                        // unless it throws.
                        DoUpdateRecord(sdb, sender, client, record, serverContext);
                    }
                    break;
                case "logind":
                    {
                        // If the ydernr does not use Sentinel, the connection is marked
                        // DataIgnored and the method returns at once without a reply. Otherwise
                        // the user is logged in and ChangedLogin triggers run with loggedin true.
                        // The client is then advised about consent when it is absent, or about the
                        // data-processor agreement check when present, and loggedinchanged
                        // confirms the login.
                        if (client == null)
                            break;
                        string ydernr = ComUtil.NormalizeYdernr(XmlUtil.Value(cmd, "ydernr", ""));
                        string initialer = XmlUtil.Value(cmd, "initialer", "").Trim();
                        string loginId = XmlUtil.Value(cmd, "logindid", Login.defaultLoginId);
                        if (!sdb.YdernrIsUsingSentinel(ydernr))
                        {
                            connections.getConnection(client).DataIgnored = true;
                            return 0;
                        }
                        bool reduceret = sdb.YdernrIsUsingReduceretLokalDatabase(ydernr);
                        connections.getConnection(client).DataIgnored = false;
                        connections.loginUser(ydernr, initialer, loginId, client);
                        serverContext["loggedin"] = true;
                        ExamineTriggers(sdb, sender, client, "ChangedLogin", "Login", reduceret, ydernr, initialer, null, null, null, true, loginId, 0, serverContext);
                        if (!sdb.PraksisSamtykke(ydernr))
                        {
                            XmlDocument advis = ComUtil.makeSimpleCommand("adviserompraksissamtykke", new string[] { "ydernr", "initialer" }, new object[] { ydernr, initialer });
                            connections.connectionMessage(client, advis.OuterXml);
                        }
                        else
                        {
                            XmlDocument advis = ComUtil.makeSimpleCommand("adviseromtjekdatabehandleraftale", new string[] { "ydernr", "initialer" }, new object[] { ydernr, initialer });
                            connections.connectionMessage(client, advis.OuterXml);
                        }
                        XmlDocument loggedIn = ComUtil.makeSimpleCommand("loggedinchanged", new string[] { "ydernr", "initialer", "logindid", "loggedin" }, new object[] { ydernr, initialer, loginId, true });
                        connections.connectionMessage(client, loggedIn.OuterXml);
                    }
                    break;
                case "logud":
                    {
                        // Mirrors logind with loggedin false, then counts the user's waiting
                        // projects. The status row is keyed on initialer, or YDERNUMMER when that
                        // is empty, and its text is OK at zero and Fejl otherwise.
                        // advis_ventende_projekter is sent only when projects remain.
                        if (client == null)
                            break;
                        string ydernr = ComUtil.NormalizeYdernr(XmlUtil.Value(cmd, "ydernr", ""));
                        string initialer = XmlUtil.Value(cmd, "initialer", "").Trim();
                        string loginId = XmlUtil.Value(cmd, "logindid", Login.defaultLoginId);
                        bool reducedInfo = XmlUtil.Value(cmd, "reducedinfo", false);
                        if (!sdb.YdernrIsUsingSentinel(ydernr))
                        {
                            connections.getConnection(client).DataIgnored = true;
                            return 0;
                        }
                        bool reduceret = sdb.YdernrIsUsingReduceretLokalDatabase(ydernr);
                        connections.getConnection(client).DataIgnored = false;
                        connections.logoutUser(ydernr, initialer, loginId, client);
                        serverContext["loggedin"] = false;
                        ExamineTriggers(sdb, sender, client, "ChangedLogin", "Login", reduceret, ydernr, initialer, null, null, null, true, loginId, 0, serverContext);
                        int waitingCount;
                        XmlNode waitingProjects = sdb.GetWaitingTriggetProjects(ydernr, initialer, null, false, false, out waitingCount, reducedInfo);
                        sdb.SetStatus(ydernr, "Database", "WaitingProjects", string.IsNullOrEmpty(initialer) ? "YDERNUMMER" : initialer, waitingCount, waitingCount, DateTime.Now, waitingCount == 0 ? "OK" : "Fejl", StatusFieldUpdateType.AlwaysSet, StatusFieldUpdateType.SetIfHigher);
                        if (waitingProjects.ChildNodes != null && waitingProjects.ChildNodes.Count > 0)
                        {
                            XmlDocument advis = ComUtil.makeSimpleCommand("advis_ventende_projekter", new string[] { "ydernr", "initialer" }, new object[] { ydernr, initialer });
                            if (reducedInfo)
                            {
                                ComUtil.addParameter(advis, "reducedinfo", reducedInfo);
                            }
                            connections.connectionMessage(client, advis.OuterXml);
                        }
                        XmlDocument loggedIn = ComUtil.makeSimpleCommand("loggedinchanged", new string[] { "ydernr", "initialer", "logindid", "loggedin" }, new object[] { ydernr, initialer, loginId, false });
                        connections.connectionMessage(client, loggedIn.OuterXml);
                    }
                    break;
                case "query":
                    {
                        // Reads records for the given table, alias, count, where and order. The
                        // result goes to the sender even when onbehafeof named another client.
                        string tableName = XmlUtil.Value(cmd, "tablename", "");
                        string tableAlias = XmlUtil.Value(cmd, "tablealias", "");
                        int maxCount = XmlUtil.Value(cmd, "maxcount", -1);
                        string where = XmlUtil.Value(cmd, "where", "");
                        string orderBy = XmlUtil.Value(cmd, "orderby", "");
                        XmlElement records = sdb.ReadDataRecords(tableName, tableAlias, maxCount, where, orderBy);
                        XmlDocument result = ComUtil.makeSimpleCommand("query_result");
                        result.DocumentElement.AppendChildX(records);
                        XmlRequestResponse.BindResponseToRequestCmd(result, cmd);
                        connections.connectionMessage(sender, result.OuterXml);
                    }
                    break;
                case "getrecords":
                    {
                        string tableName = XmlUtil.Value(cmd, "tablename", "");
                        int maxCount = XmlUtil.Value(cmd, "maxcount", -1);
                        string orderBy = XmlUtil.Value(cmd, "orderby", "");
                        string ydernr = XmlUtil.Value(cmd, "ydernr", "");
                        string initialer = XmlUtil.Value(cmd, "initialer", "");
                        string cpr = XmlUtil.Value(cmd, "cpr", "");
                        bool slettet = XmlUtil.Value(cmd, "slettet", false);
                        // The where clause is built here. It always filters on ydernr, adds
                        // initialer and cpr when given, and ends with slettet=1 or slettet!=1.
                        // Values pass through EscapeSqlValue, so initialer O'B becomes 'O''B', and
                        // an absent ydernr still filters on ydernr=''.
                        string where = "ydernr='" + EscapeSqlValue(ydernr) + "'";
                        if (!string.IsNullOrEmpty(initialer))
                        {
                            where = where + " AND initialer='" + EscapeSqlValue(initialer) + "'";
                        }
                        if (!string.IsNullOrEmpty(cpr))
                        {
                            where = where + " AND cpr='" + EscapeSqlValue(cpr) + "'";
                        }
                        if (slettet)
                        {
                            where += " AND slettet=1";
                        }
                        else
                        {
                            where += " AND slettet!=1";
                        }
                        XmlElement records = sdb.ReadDataRecords(tableName, maxCount, where, orderBy);
                        XmlDocument result = ComUtil.makeSimpleCommand("getrecords_result");
                        result.DocumentElement.AppendChildX(records);
                        XmlRequestResponse.BindResponseToRequestCmd(result, cmd);
                        connections.connectionMessage(sender, result.OuterXml);
                    }
                    break;
                case "getprojects":
                    {
                        string ydernr = ComUtil.NormalizeYdernr(XmlUtil.Value(cmd, "ydernr", ""));
                        string initialer = XmlUtil.Value(cmd, "initialer", "").Trim();
                        bool tilladYdernrRelateret = XmlUtil.Value(cmd, "tilladydernrrelateret", false);
                        // The reduced-database setting of the ydernr decides which project
                        // definitions are read. The reply echoes ydernr and initialer.
                        bool reduceret = sdb.YdernrIsUsingReduceretLokalDatabase(ydernr);
                        XmlNode projects = sdb.GetSentinelProjectDefinitions(ydernr, initialer, tilladYdernrRelateret, reduceret);
                        XmlDocument result = ComUtil.makeSimpleCommand("Projects");
                        result.DocumentElement.AppendChild(result.ImportNode(projects, true));
                        XmlUtil.SetValue(result.DocumentElement, "ydernr", ydernr);
                        XmlUtil.SetValue(result.DocumentElement, "initialer", initialer);
                        XmlRequestResponse.BindResponseToRequestCmd(result, cmd);
                        connections.connectionMessage(sender, result.OuterXml);
                    }
                    break;
                case "getwaitingprojects":
                    {
                        string ydernr = ComUtil.NormalizeYdernr(XmlUtil.Value(cmd, "ydernr", ""));
                        string initialer = XmlUtil.Value(cmd, "initialer", "").Trim();
                        string cpr = XmlUtil.Value(cmd, "cpr", "");
                        bool inklIkkeTilmeldte = XmlUtil.Value(cmd, "inklikketilmeldte", false);
                        bool inklLukkede = XmlUtil.Value(cmd, "inkllukkede", false);
                        bool reducedInfo = XmlUtil.Value(cmd, "reducedinfo", false);
                        int waitingCount;
                        XmlNode waitingProjects = sdb.GetWaitingTriggetProjects(ydernr, initialer, cpr, inklIkkeTilmeldte, inklLukkede, out waitingCount, reducedInfo);
                        // The status row is updated only for queries without a cpr, so a
                        // per-patient count never overwrites the user's total.
                        if (string.IsNullOrEmpty(cpr))
                        {
                            sdb.SetStatus(ydernr, "Database", "WaitingProjects", string.IsNullOrEmpty(initialer) ? "YDERNUMMER" : initialer, waitingCount, waitingCount, DateTime.Now, waitingCount == 0 ? "OK" : "Fejl", StatusFieldUpdateType.AlwaysSet, StatusFieldUpdateType.SetIfHigher);
                        }
                        XmlDocument result = ComUtil.makeSimpleCommand("WaitingProjects");
                        if (reducedInfo)
                        {
                            ComUtil.addParameter(result, "reducedinfo", reducedInfo);
                        }
                        result.DocumentElement.AppendChild(result.ImportNode(waitingProjects, true));
                        XmlRequestResponse.BindResponseToRequestCmd(result, cmd);
                        connections.connectionMessage(sender, result.OuterXml);
                    }
                    break;
                case "edittriggedproject":
                    {
                        // Looks up one triggered project by project name, database id and s_id (-1
                        // when absent). Unlike most query replies, this one is not tied to the
                        // request.
                        string projektNavn = XmlUtil.Value(cmd, "projektnavn", "");
                        string db_id = XmlUtil.Value(cmd, "db_id", "");
                        int s_id = XmlUtil.Value(cmd, "s_id", -1);
                        XmlNode project = sdb.GetTriggetSentinelProject(projektNavn, db_id, s_id);
                        XmlDocument result = ComUtil.makeSimpleCommand("EditTriggedProject");
                        result.DocumentElement.AppendChild(result.ImportNode(project, true));
                        connections.connectionMessage(sender, result.OuterXml);
                    }
                    break;
                case "previewtriggedproject":
                    {
                        string projektNavn = XmlUtil.Value(cmd, "projektnavn", "");
                        string db_id = XmlUtil.Value(cmd, "db_id", "");
                        int s_id = XmlUtil.Value(cmd, "s_id", -1);
                        // Same lookup as edittriggedproject; the caller's previewId is echoed back
                        // as previewid.
                        int previewId = XmlUtil.Value(cmd, "previewId", -1);
                        XmlNode project = sdb.GetTriggetSentinelProject(projektNavn, db_id, s_id);
                        XmlDocument result = ComUtil.makeSimpleCommand("PreviewTriggedProject");
                        result.DocumentElement.AppendChild(result.ImportNode(project, true));
                        XmlUtil.SetValue(result.DocumentElement, "previewid", previewId);
                        connections.connectionMessage(sender, result.OuterXml);
                    }
                    break;
                case "getactueltransfermode":
                    {
                        string ydernr = ComUtil.NormalizeYdernr(XmlUtil.Value(cmd, "ydernr", ""));
                        XmlNode transferMode = sdb.GetActuelTransferMode(ydernr);
                        XmlDocument result = ComUtil.makeSimpleCommand("ActuelTransferMode");
                        result.DocumentElement.AppendChild(result.ImportNode(transferMode, true));
                        connections.connectionMessage(sender, result.OuterXml);
                    }
                    break;
                case "settransfermode":
                    {
                        string ydernr = ComUtil.NormalizeYdernr(XmlUtil.Value(cmd, "ydernr", ""));
                        string initialer = XmlUtil.Value(cmd, "initialer", "").Trim();
                        // maade defaults to the registry's default transfer mode. When
                        // EnterTransferMode returns false, the sender gets the current mode
                        // instead of ReplySetTransferMode.
                        int maade = XmlUtil.Value(cmd, "maade", Props.GetInt(Constants.DefaultTransferModePropName, 0));
                        bool gensend = XmlUtil.Value(cmd, "gensend", false);
                        DateTime gensendFra = XmlUtil.Value(cmd, "gensendfra", DateTime.Now);
                        if (!sdb.EnterTransferMode(ydernr, initialer, maade, DateTime.Now, true))
                        {
                            XmlNode transferMode = sdb.GetActuelTransferMode(ydernr);
                            XmlDocument result = ComUtil.makeSimpleCommand("ActuelTransferMode");
                            result.DocumentElement.AppendChild(result.ImportNode(transferMode, true));
                            connections.connectionMessage(sender, result.OuterXml);
                        }
                        else
                        {
                            XmlDocument reply = ComUtil.makeSimpleCommand("ReplySetTransferMode");
                            connections.connectionMessage(sender, reply.OuterXml);
                        }
                        // With gensend, the resend point moves back to gensendfra (default now)
                        // only when that is earlier. A point on day 10 with gensendfra on day 3
                        // moves to day 3, while gensendfra on day 12 changes nothing.
                        if (gensend && gensendFra < lastSuccessFullUpdate)
                        {
                            lastSuccessFullUpdate = gensendFra;
                        }
                    }
                    break;
                case "updatetransfermode":
                    {
                        string ydernr = ComUtil.NormalizeYdernr(XmlUtil.Value(cmd, "ydernr", ""));
                        string initialer = XmlUtil.Value(cmd, "initialer", "").Trim();
                        int maade = XmlUtil.Value(cmd, "maade", Props.GetInt(Constants.DefaultTransferModePropName, 0));
                        // Same call as settransfermode but with the last flag false and no reply.
                        sdb.EnterTransferMode(ydernr, initialer, maade, DateTime.Now, false);
                    }
                    break;
                case "setproject":
                    {
                        string projectName = XmlUtil.Value(cmd, "projectname", "");
                        string ydernr = ComUtil.NormalizeYdernr(XmlUtil.Value(cmd, "ydernr", ""));
                        string initialer = XmlUtil.Value(cmd, "initialer", "").Trim();
                        // setproject and subproject go through the same helpers as the scripting
                        // ChangeSignUp, so triggers and ProjectsChanged messages behave the same
                        // on every route.
                        DoSignUpUserForProject(sdb, sender, client, projectName, ydernr, initialer, serverContext);
                    }
                    break;
                case "subproject":
                    {
                        string projectName = XmlUtil.Value(cmd, "projectname", "");
                        string ydernr = ComUtil.NormalizeYdernr(XmlUtil.Value(cmd, "ydernr", ""));
                        string initialer = XmlUtil.Value(cmd, "initialer", "").Trim();
                        DoSignOffUserForProject(sdb, sender, client, projectName, ydernr, initialer, serverContext);
                    }
                    break;
                case "requestrestoredatafromcentralserver":
                    RequestRestoreDataFromCentralServer(cmd.OuterXml);
                    break;
                case "refreshrestoredatastatus":
                    // Relays the status command to the connection registered as
                    // __serveradministration.
                    connections.connectionMessage("__serveradministration", cmd.OuterXml);
                    break;
                case "syncronizewithcentralserver":
                    SynchronizeWithCentralServer(sender);
                    break;
                case "refreshschedule":
                    // Tells every connection to refresh its schedule. The server's own schedules
                    // are refreshed by the next two cases.
                    connections.broadcastMessage("<refreshschedule/>");
                    break;
                case "refreshautoupdschedule":
                    refreshAutoUpdSchedule();
                    break;
                case "refreshautobackup":
                    refreshDBAutoBackupSchedule();
                    break;
                case "lastsuccessfullupdatechanged":
                    connections.broadcastMessage("<LastSuccessfullUpdateChanged/>");
                    break;
                case "projectschanged":
                    // Refreshes the startup database at once and flags every pooled database for
                    // refresh before its next use. Then ProjectsChanged is broadcast and a version
                    // check runs with the live client count.
                    sdb.RefreshSentinelDatabase();
                    databasePool.ForEach(r => { r.State.Value = true; });
                    connections.broadcastMessage("<ProjectsChanged/>");
                    update.updateVersionIfNewVersionIsAvailable(false, connections.numOfRealClients());
                    break;
                case "unregister":
                    connections.unregisterConnection(sender);
                    break;
                case "getprojectsforupdate":
                    {
                        string ydernr = ComUtil.NormalizeYdernr(XmlUtil.Value(cmd, "ydernr", ""));
                        string initialer = XmlUtil.Value(cmd, "initialer", "").Trim();
                        // These two cases read the patient number from a cprnr element rather than
                        // cpr.
                        string cprnr = XmlUtil.Value(cmd, "cprnr", "");
                        bool inklIkkeTilmeldte = XmlUtil.Value(cmd, "inklikketilmeldte", false);
                        bool inklLukkede = XmlUtil.Value(cmd, "inkllukkede", false);
                        bool reducedInfo = XmlUtil.Value(cmd, "reducedinfo", false);
                        int projectCount;
                        XmlNode projects = sdb.GetSentinelProjectsForUpdate(ydernr, initialer, cprnr, inklIkkeTilmeldte, inklLukkede, out projectCount, reducedInfo);
                        XmlDocument result = ComUtil.makeSimpleCommand("ProjectsForUpdate");
                        result.DocumentElement.AppendChild(result.ImportNode(projects, true));
                        XmlRequestResponse.BindResponseToRequestCmd(result, cmd);
                        connections.connectionMessage(sender, result.OuterXml);
                    }
                    break;
                case "getprojectsdisabled":
                    {
                        string ydernr = ComUtil.NormalizeYdernr(XmlUtil.Value(cmd, "ydernr", ""));
                        string initialer = XmlUtil.Value(cmd, "initialer", "").Trim();
                        string cprnr = XmlUtil.Value(cmd, "cprnr", "");
                        bool inklIkkeTilmeldte = XmlUtil.Value(cmd, "inklikketilmeldte", false);
                        bool inklLukkede = XmlUtil.Value(cmd, "inkllukkede", false);
                        bool reducedInfo = XmlUtil.Value(cmd, "reducedinfo", false);
                        int projectCount;
                        XmlNode projects = sdb.GetSentinelProjectsDisabled(ydernr, initialer, cprnr, inklIkkeTilmeldte, inklLukkede, out projectCount, reducedInfo);
                        XmlDocument result = ComUtil.makeSimpleCommand("ProjectsDisabled");
                        result.DocumentElement.AppendChild(result.ImportNode(projects, true));
                        XmlRequestResponse.BindResponseToRequestCmd(result, cmd);
                        connections.connectionMessage(sender, result.OuterXml);
                    }
                    break;
                case "givestatus":
                    {
                        string version = XmlUtil.Value(cmd, "version", "");
                        string eventName = XmlUtil.Value(cmd, "event", "");
                        string comment = XmlUtil.Value(cmd, "comment", "");
                        string errorNum = XmlUtil.Value(cmd, "errornum", "");
                        string statusText = eventName + ", " + version + ": " + comment;
                        int errorCode = -999;
                        if (errorNum != null && 0 < errorNum.Length)
                        {
                            // errornum is parsed as base 10, and text that is not a number throws,
                            // ending the command with result 1. Only positive codes are stored,
                            // keyed on the sender, with the text cut to 249 characters, so a
                            // 300-character text keeps its first 249.
                            errorCode = Convert.ToInt32(errorNum, 10);
                        }
                        if (0 < errorCode)
                        {
                            if (249 < statusText.Length)
                            {
                                statusText = statusText.Substring(0, 249);
                            }
                            sdb.SetStatus("KlientAutoopdFejl", sender.getSenderIdentifier(), "", errorCode, 0, DateTime.MinValue, statusText, false);
                        }
                        // The raw command text is forwarded to the exchange connection in every
                        // case, so errornum 0 stores nothing but is still forwarded.
                        connections.connectionMessage(exchangeIdentifier, command);
                    }
                    break;
                case "systemname":
                    {
                        string name = XmlUtil.Value(cmd, "name", "<unknown>");
                        string version = XmlUtil.Value(cmd, "version", "<unknown>");
                        // Records the sender's journal system name and version as two status rows;
                        // absent values become <unknown>.
                        sdb.SetStatus("EPJSystem", sender.getSenderIdentifier(), "", 0, 0, DateTime.MinValue, name, false);
                        sdb.SetStatus("EPJVersion", sender.getSenderIdentifier(), "", 1, 0, DateTime.MinValue, version, StatusFieldUpdateType.UpdateOnly, StatusFieldUpdateType.AlwaysSet, false);
                    }
                    break;
                case "indsaetpost":
                    {
                        string lokalId = XmlUtil.Value(cmd, "lokalid", "");
                        string ydernr = ComUtil.NormalizeYdernr(XmlUtil.Value(cmd, "ydernr", ""));
                        string initialer = XmlUtil.Value(cmd, "initialer", "").Trim();
                        bool udgaaende = XmlUtil.Value(cmd, "udgaaende", false);
                        bool fraFil = XmlUtil.Value(cmd, "frafil", false);
                        bool paaServer = XmlUtil.Value(cmd, "paaserver", false);
                        bool sletEfterImport = XmlUtil.Value(cmd, "sletefterimport", false);
                        string postEllerFilNavn = XmlUtil.Value(cmd, "postellerfilnavn", "");
                        // postellerfilnavn holds either the post text or, with frafil and
                        // paaserver, a file path on this server. DoInsertPost returns 0 on
                        // success.
                        res = DoInsertPost(sdb, client, lokalId, ydernr, initialer, udgaaende, fraFil, paaServer, sletEfterImport, ref postEllerFilNavn);
                    }
                    break;
                case "echo":
                    // Sends the whole received document back unchanged to the sender.
                    connections.connectionMessage(sender, cmd.OwnerDocument.OuterXml);
                    break;
                case "insertorupdate":
                    {
                        XmlElement record = (XmlElement)cmd.ChildNodes[0];
                        res = DoInsertOrUpdate(sdb, sender, client, record, serverContext);
                    }
                    break;
                case "export":
                    break;
                case "import":
                    break;
                case "gempraksissamtykke":
                    {
                        string ydernr = ComUtil.NormalizeYdernr(XmlUtil.Value(cmd, "ydernr", ""));
                        string initialer = XmlUtil.Value(cmd, "initialer", "").Trim();
                        bool samtykke = XmlUtil.Value(cmd, "samtykke", false);
                        // The consent change is broadcast only when the database reports it saved.
                        if (sdb.GemSamtykkeInfoILokalDatabase(ydernr, initialer, samtykke))
                        {
                            XmlDocument doc = ComUtil.makeSimpleCommand("praksissamtykke", new string[] { "ydernr", "initialer", "sidstaendret", "samtykke" }, new object[] { ydernr, initialer, DateTime.Now, samtykke });
                            connections.broadcastMessage(doc.OuterXml);
                        }
                    }
                    break;
                default:
                    Logs.doTryLog("Lokal Server::rti_postCommand --> unknown command '" + comtype + "'", LogSeverity.Error);
                    res = 1;
                    break;
            }
            return res;
        }

        /// <summary>
        /// Doubles every single quote for use inside a quoted SQL literal, so d'Or becomes d''Or;
        /// null stays null.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Marks a deletion as running, then deletes every ydernr-related table in seven-day slices
        /// as a chain of Highest-priority jobs, returning without waiting. With
        /// restartIfNotFinished true (startup), it resumes only a recorded, unfinished run. With
        /// false (client command), it starts a new run unless one is in progress, stamping it with
        /// the caller's initials and the current time.
        /// </summary>
        private void DoDeleteYdernummer(SentinelLokalDatabase sdb, string ydernr, string initialer, bool restartIfNotFinished)
        {
            lock (DELETEYDERNRLOCK)
            {
                var deleteExecuter = jobQueue.GetPriorityExecuter(JobPriority.Highest);
                DateTime? sidstSlettet;
                string sidstSlettetAf;
                bool? udfoert, iGang, fejl;
                double? progress;
                bool found = sdb.GetYdernrLokalDatabaseSidstSlettet(ydernr, out sidstSlettet, out sidstSlettetAf, out udfoert, out iGang, out fejl, out progress);
                // Startup with found true and udfoert false restarts. A client request while iGang
                // is true does nothing. Any other client request starts a new run, even if an
                // earlier run finished.
                bool restart = restartIfNotFinished && found && !udfoert.GetValueOrDefault();
                bool startNew = !restartIfNotFinished && !iGang.GetValueOrDefault();
                if (startNew)
                {
                    sidstSlettetAf = initialer;
                    sidstSlettet = DateTime.Now;
                }
                if (restart || startNew)
                {
                    // The run is marked in progress at 0 and broadcast before any step runs, so
                    // clients see the state change at once.
                    sdb.SetYdernrLokalDatabaseSidstSlettet(ydernr, sidstSlettetAf, false, false, true, 0, sidstSlettet);
                    BroadcastLokaldatabaseSidstSlettet(sdb, ydernr);
                    IEnumerable<TableDefinition> tableDefs = sdb.GetYdernummerRelatedTableDefs();
                    // The whole span from DateTime.MinValue to the run's timestamp is passed to
                    // IntervalExt.Split, together with a fixed first date and a seven-day length.
                    Interval<DateTime> wholePeriod = new Interval<DateTime>(DateTime.MinValue, sidstSlettet.Value);
                    TimeSpan intervalLength = new TimeSpan(7, 0, 0, 0, 0);
                    DateTime firstDate = new DateTime(2005, 1, 1);
                    IEnumerable<Interval<DateTime>> intervals = IntervalExt.Split(wholePeriod, firstDate, intervalLength);
                    List<Func<bool>> deleteSteps = new List<Func<bool>>();
                    int intervalCount = intervals.Count();
                    int intervalNo = 0;
                    foreach (Interval<DateTime> interval in intervals)
                    {
                        intervalNo++;
                        foreach (TableDefinition tableDef in tableDefs)
                        {
                            // Each delete step takes its own pooled database when it runs, because
                            // it executes later on a queue worker, after the caller may have
                            // returned sdb to the pool.
                            TableDefinition closureTd = tableDef;
                            Interval<DateTime> closureTi = interval;
                            deleteSteps.Add(() =>
                            {
                                using (var databaseRef = databasePool.Get())
                                {
                                    return databaseRef.Resource.DeleteTableForYdernrAndInterval(ydernr, closureTd, closureTi.From, closureTi.To);
                                }
                            });
                        }
                        // Every tenth interval adds a progress step. With 520 intervals, the step
                        // after interval 10 writes 10/520 ≈ 0.019 and the one after interval 520
                        // writes 1.0.
                        if (intervalNo % 10 == 0)
                        {
                            double closureProgress = (double)intervalNo / (double)intervalCount;
                            deleteSteps.Add(() =>
                            {
                                using (var databaseRef = databasePool.Get())
                                {
                                    var database = databaseRef.Resource;
                                    database.SetYdernrLokalDatabaseSidstSlettet(ydernr, initialer, false, false, true, closureProgress, sidstSlettet);
                                    BroadcastLokaldatabaseSidstSlettet(database, ydernr);
                                }
                                return true;
                            });
                        }
                    }
                    // Steps are bound to jobQueue's Highest-priority executer and chained by
                    // IEnumerableAsyncFuncExtensions.Sequential using combineResults.
                    IEnumerable<Func<IAsyncRes<bool>>> asyncDeleteSteps = deleteSteps.Select(step => FuncExtensions.BindAsyncExecTo<bool>(step, deleteExecuter, false));
                    Func<ThreadSafeReference<bool>, ThreadSafeReference<Exception>, bool, Exception, bool> combineResults =
                        (ThreadSafeReference<bool> tres, ThreadSafeReference<Exception> tex, bool res, Exception ex) =>
                        {
                            // Keeps the first exception and reports false for it. A false step
                            // result sets the shared result to false, while true only fills the
                            // shared result while it is still unset, so one false is never
                            // overwritten by later trues.
                            if (ex != null)
                            {
                                tex.SetIfNotSet(ex);
                                return false;
                            }
                            if (!res)
                            {
                                tres.Value = res;
                            }
                            else if (!tres.HasValue)
                            {
                                tres.Value = true;
                            }
                            return res;
                        };
                    // On completion, a run with no exception and a true result is recorded as
                    // finished with progress 1. Any other outcome is recorded as failed with
                    // progress 0. Both paths take a fresh pooled database and broadcast the final
                    // state.
                    IAsyncResExtensions.OnFinished<bool>(IEnumerableAsyncFuncExtensions.Sequential<bool, bool>(asyncDeleteSteps, combineResults).Invoke(), (object s, bool r, Exception e) =>
                    {
                        if (e == null && r)
                        {
                            using (var databaseRef = databasePool.Get())
                            {
                                var database = databaseRef.Resource;
                                database.SetYdernrLokalDatabaseSidstSlettet(ydernr, initialer, true, false, false, 1, sidstSlettet);
                                Logs.doLog(string.Format("Ydernummer {0} blev slettet ", ydernr), LogSeverity.Info);
                                BroadcastLokaldatabaseSidstSlettet(database, ydernr);
                            }
                        }
                        else
                        {
                            using (var databaseRef = databasePool.Get())
                            {
                                var database = databaseRef.Resource;
                                database.SetYdernrLokalDatabaseSidstSlettet(ydernr, initialer, false, true, false, 0, sidstSlettet);
                                Logs.doLog(string.Format("Ydernummer {0} blev IKKE slettet {1}", ydernr, e != null ? e.ToString() : ""), LogSeverity.Error);
                                BroadcastLokaldatabaseSidstSlettet(database, ydernr);
                            }
                        }
                    });
                    // Broadcasts again right after scheduling, when the steps may not have started
                    // yet.
                    BroadcastLokaldatabaseSidstSlettet(sdb, ydernr);
                }
            }
        }

        /// <summary>
        /// Sends the stored deletion state for one ydernr to every connection. Nothing is sent when
        /// no state row exists, and fields without a value go out as the current time, false or 0.
        /// </summary>
        private void BroadcastLokaldatabaseSidstSlettet(SentinelLokalDatabase sdb, string ydernr)
        {
            DateTime? sidstSlettet;
            string initialer;
            bool? udfoert, iGang, fejl;
            double? progress;
            if (sdb.GetYdernrLokalDatabaseSidstSlettet(ydernr, out sidstSlettet, out initialer, out udfoert, out iGang, out fejl, out progress))
            {
                XmlDocument message = ComUtil.makeSimpleCommand("lokaldatabasesidstslettet",
                    new string[] { "ydernr", "initialer", "sidstslettet", "udfoert", "igang", "fejl", "progress" },
                    new object[] { ydernr, initialer, sidstSlettet ?? DateTime.Now, udfoert.GetValueOrDefault(), iGang.GetValueOrDefault(), fejl.GetValueOrDefault(), progress.GetValueOrDefault() });
                connections.broadcastMessage(message.OuterXml);
            }
        }

        public void SetTokenParam(string paramname, object value)
        {
            lock (serverToken)
            {
                if (value == null && serverToken.Params.ContainsKey(paramname))
                {
                    serverToken.Params.Remove(paramname);
                    return;
                }
                if (value != null)
                {
                    serverToken.Params[paramname] = value.ToString();
                }
            }
        }

        /// <summary>
        /// Built under the same lock as SetTokenParam, so a keepalive reply is not formed while a
        /// parameter is being changed.
        /// </summary>
        public string GetToken()
        {
            lock (serverToken)
            {
                return serverToken.ToString();
            }
        }

        /// <summary>
        /// Turns all where elements back into data fields, stamps Opdateret with the current time,
        /// fills an empty DB_Id with this database's id, and returns TryInsertOrUpdateDataRecord's
        /// code. SqlInsertOrUpdate treats zero or more as success. Unlike DoInsertRecord, it runs
        /// no triggers and no ydernr checks.
        /// </summary>
        private int DoInsertOrUpdate(SentinelLokalDatabase sdb, AsyncReply sender, AsyncReply client, XmlElement record, Context serverContext)
        {
            ComUtil.MoveAllWhereElementsToDataElements(record);
            ComUtil.setRecordValue(record, "Opdateret", DateTime.Now);
            if (string.IsNullOrEmpty(ComUtil.FieldValue(record, "DB_Id", "")))
            {
                ComUtil.setRecordValue(record, "DB_Id", sdb.GetDB_Id());
            }
            return sdb.TryInsertOrUpdateDataRecord(record);
        }

        /// <summary>
        /// Packs the context dictionary and the script into one RunOnClient message for the client.
        /// The return value says only whether the message was handed to the connection.
        /// </summary>
        private bool DoRunOnClient(IDictionary context, XmlElement script, AsyncReply client)
        {
            XmlDocument message = ComUtil.makeSimpleCommand("RunOnClient");
            XmlElement contextElement = message.DocumentElement.AppendChild(message.CreateElement("Context")) as XmlElement;
            XmlUtil.WriteDictionary(context, contextElement);
            XmlElement scriptElement = message.DocumentElement.AppendChild(message.CreateElement("Script")) as XmlElement;
            scriptElement.AppendChildX(script);
            return connections.connectionMessage(client, message.OuterXml);
        }

        /// <summary>
        /// Registers the database, this server, connections and one SentinelServerService bound to
        /// this command's sender and client. Code that receives the context then acts on the same
        /// connection and database as the command.
        /// </summary>
        private Context CreateServerContext(SentinelLokalDatabase sdb, AsyncReply sender, AsyncReply client)
        {
            Context serverContext = new Context();
            serverContext.AddService(typeof(SentinelLokalDatabase), sdb);
            serverContext.AddService(typeof(Server), this);
            serverContext.AddService(typeof(IServerInterface), this);
            serverContext.AddService(typeof(IClientService), this);
            serverContext.AddService(typeof(Connections), connections);

            var serverService = new SentinelServerService(connections, sender, client, serverContext);
            serverContext.AddService(typeof(ISentinelServerService), serverService);
            serverContext.AddService(typeof(ISentinelCommonService), serverService);
            serverContext.AddService(typeof(dk.dalvilix.Script.XmlScript.ISentinelSqlService), serverService);
            return serverContext;
        }

        private bool DoSignOffUserForProject(SentinelLokalDatabase sdb, AsyncReply sender, AsyncReply client, string projectname, string ydernr, string initialer, Context serverContext)
        {
            // Triggers run and the user and sender are notified only when the database reports
            // that the sign-off happened. tilmeldt false lets triggers tell a sign-off from a
            // sign-up.
            if (sdb.SignOffUserForProject(ydernr, initialer, projectname, serverContext))
            {
                bool reduceret = sdb.YdernrIsUsingReduceretLokalDatabase(ydernr);
                serverContext["tilmeldt"] = false;
                ExamineTriggers(sdb, sender, client, "ChangedSignUp", "ProjektBrugerTilmeldt", reduceret, ydernr, initialer, null, null, null, false, null, -1, serverContext);
                connections.userAndConnectionMessage(ydernr, initialer, sender, "<ProjectsChanged/>");
                return true;
            }
            return false;
        }

        private bool DoSignUpUserForProject(SentinelLokalDatabase sdb, AsyncReply sender, AsyncReply client, string projectname, string ydernr, string initialer, Context serverContext)
        {
            // The running assembly's version string is stored with the sign-up.
            string version = DivUtil.getVersionString(DivUtil.getAssemblyVersion(GetType()));
            if (sdb.SignUpUserForProject(ydernr, initialer, projectname, version, serverContext))
            {
                bool reduceret = sdb.YdernrIsUsingReduceretLokalDatabase(ydernr);
                serverContext["tilmeldt"] = true;
                ExamineTriggers(sdb, sender, client, "ChangedSignUp", "ProjektBrugerTilmeldt", reduceret, ydernr, initialer, null, null, null, false, "", -1, serverContext);
                connections.userAndConnectionMessage(ydernr, initialer, sender, "<ProjectsChanged/>");
                return true;
            }
            return false;
        }

        private int DoChangeSoftDeleteRecord(SentinelLokalDatabase sdb, AsyncReply sender, AsyncReply client, XmlElement dataRecordWithWhere, bool delete, Context serverContext)
        {
            // Adding Slettet = !delete to the where clause means delete only touches live rows and
            // undelete only deleted ones. The matching rows are read before anything changes.
            ComUtil.SetOrCreateWhereValue(dataRecordWithWhere, "Slettet", !delete);
            XmlElement readData = sdb.ReadDataRecords(dataRecordWithWhere);
            List<XmlNode> records = sdb.readData2DataRecordList(readData);
            if (records.Count() > 1)
            {
                // If the rows span more than one Ydernr_Cpr pair, the client is told and -1 is
                // returned with nothing changed. Rows for 1234_A and 1234_B are refused, while two
                // rows for 1234_A go ahead.
                if (records.Select(r => ComUtil.FieldValue(r, "Ydernr", "") + "_" + ComUtil.FieldValue(r, "Cpr", "")).Distinct().Count() > 1)
                {
                    if (delete)
                    {
                        connections.notifyConnection(client, "Fejl i forbindelse med sletning", "Der blev forsøgt at slette records, hvor patienten ikke er entydig!\nSletningen blev derfor ikke overført til Sentinel.\n Dette forventes at være rettet i næste version af dit journalsystem.");
                    }
                    else
                    {
                        connections.notifyConnection(client, "Fejl i forbindelse med gendan", "Der blev forsøgt at gendanne records, hvor patienten ikke er entydig!\nGendannelsen blev derfor ikke gennemført i Sentinel.");
                    }
                    return -1;
                }
            }
            // Triggers run for the rows read before the change, with Slettet and Opdateret set in
            // memory to match. The reduced-database lookup is repeated only when the ydernr
            // differs from the previous row.
            int changed = sdb.ChangeSoftDeleteOnDataRecords(dataRecordWithWhere, delete);
            if (changed > 0)
            {
                bool reduceret = false;
                string lastYdernr = null;
                foreach (XmlElement record in records)
                {
                    string tableName = SentinelTable.GetTableName(record);
                    ComUtil.setRecordValue(record, "Slettet", delete);
                    ComUtil.setRecordValue(record, "Opdateret", DateTime.Now);
                    DataRecord dataRecord = new DataRecord();
                    dataRecord.Read(record);
                    serverContext["Record"] = dataRecord;
                    string ydernr = ComUtil.FieldValue(record, "Ydernr", "");
                    if (!ydernr.Equals(lastYdernr))
                    {
                        reduceret = sdb.YdernrIsUsingReduceretLokalDatabase(ydernr);
                        lastYdernr = ydernr;
                    }
                    string initialer = ComUtil.FieldValue(record, "Initialer", "");
                    string egenLaegeYdernr = ComUtil.FieldValue(record, "EgenLaegeYdernr", "");
                    string egenLaegeInitialer = ComUtil.FieldValue(record, "EgenLaegeInitialer", "");
                    string cpr = ComUtil.FieldValue(record, "Cpr", "");
                    if (abonnementService != null)
                    {
                        abonnementService.PatientChanged(ydernr, cpr);
                    }
                    ExamineTriggers(sdb, sender, client, "SoftDelete", tableName, reduceret, ydernr, initialer, egenLaegeYdernr, egenLaegeInitialer, cpr, false, "", -1, serverContext);
                }
            }
            return changed;
        }

        /// <summary>
        /// Works on a copy whose primary-key values become the where clause, and S_Id is read from
        /// there (0 if absent). Project tables go through UpdateProjectAnswer: Besvaret above 0
        /// fires ProjectCompleted and FinishProjectsChanged, otherwise WaitingProjectsChanged.
        /// Every update then stamps the patient's last-updated time, notifies the subscription
        /// service and fires RecordUpdated. Returns 0 whenever nothing throws.
        /// </summary>
        private int DoUpdateRecord(SentinelLokalDatabase sdb, AsyncReply sender, AsyncReply client, XmlElement record, Context serverContext)
        {
            string tableName = XmlUtil.Value(record, "TableName", "");
            // The caller's record is left untouched, because key fields are moved only in
            // updateRecord.
            XmlElement updateRecord = XmlUtil.Copy(record);
            foreach (string primaryKey in sdb.GetPrimaryKeyColumnNames(tableName))
            {
                ComUtil.MoveDataElementToWhereElements(updateRecord, primaryKey);
            }
            SubContext context = new SubContext(serverContext, new object[] { "Record" });
            DataRecord dataRecord = new DataRecord();
            dataRecord.Read(updateRecord);
            context["Record"] = dataRecord;
            int s_id = ComUtil.WhereValue(updateRecord, "S_Id", 0);
            string ydernr = ComUtil.FieldValue(updateRecord, "Ydernr", "");
            string initialer = ComUtil.FieldValue(updateRecord, "Initialer", "");
            string egenLaegeYdernr = ComUtil.FieldValue(updateRecord, "EgenLaegeYdernr", "");
            string egenLaegeInitialer = ComUtil.FieldValue(updateRecord, "EgenLaegeInitialer", "");
            string cpr = ComUtil.FieldValue(updateRecord, "Cpr", "");
            DateTime opdateret = DateTime.Now;
            ComUtil.setOrCreateRecordValue(updateRecord, "Opdateret", opdateret);
            bool reduceret = sdb.YdernrIsUsingReduceretLokalDatabase(ydernr);
            if (sdb.IsProjectTable(tableName))
            {
                int besvaret = ComUtil.FieldValue(updateRecord, "Besvaret", 0);
                sdb.UpdateProjectAnswer(updateRecord, context);
                if (besvaret > 0)
                {
                    ExamineTriggers(sdb, sender, client, "ProjectCompleted", tableName, reduceret, ydernr, initialer, egenLaegeYdernr, egenLaegeInitialer, cpr, false, "", s_id, context);
                    connections.userAndConnectionMessage(ydernr, initialer, sender, "<FinishProjectsChanged/>");
                }
                else
                {
                    connections.userAndConnectionMessage(ydernr, initialer, sender, "<WaitingProjectsChanged/>");
                }
            }
            else
            {
                sdb.UpdateDataRecord(updateRecord);
            }
            // Runs for project and plain tables alike, with the same timestamp written into
            // Opdateret above.
            sdb.InsertOrUpdatePatientSidstOpdateret(ydernr, cpr, opdateret);
            if (abonnementService != null)
            {
                abonnementService.PatientChanged(ydernr, cpr);
            }
            ExamineTriggers(sdb, sender, client, "RecordUpdated", tableName, reduceret, ydernr, initialer, egenLaegeYdernr, egenLaegeInitialer, cpr, false, "", s_id, context);
            return 0;
        }

        /// <summary>
        /// With frafil and paaserver, postEllerFilNavn is a path on this machine and is replaced by
        /// the file's text. In every case the text is then zipped to base64 and written back into
        /// the ref argument. The insert runs through the same-database doXmlCommand overload with
        /// client as sender, and any exception gives 1.
        /// </summary>
        private int DoInsertPost(SentinelLokalDatabase sdb, AsyncReply client, string lokalid, string ydernr, string initialer, bool udgaaende, bool fraFil, bool paaServer, bool sletEfterImport, ref string postEllerFilNavn)
        {
            int res = 0;
            try
            {
                string fileName = postEllerFilNavn;
                if (fraFil && paaServer)
                {
                    using (StreamReader reader = new StreamReader(fileName))
                    {
                        postEllerFilNavn = reader.ReadToEnd();
                    }
                }
                postEllerFilNavn = Zip.ToZippedBase64Str(postEllerFilNavn);
                XmlDocument insert = ComUtil.makeinsert("ElektroniskPost",
                    new string[] { "opdateret", "lokalid", "ydernr", "initialer", "udgaaende", "post" },
                    new object[] { DateTime.Now, lokalid, ydernr, initialer, udgaaende, postEllerFilNavn }, false);
                res = doXmlCommand(sdb, client, insert);
                // the file goes only once its text is stored (not for a ydernr whose data is ignored)
                if (fraFil && paaServer && sletEfterImport && res == 0 && sdb.YdernrIsUsingSentinel(ydernr))
                {
                    File.Delete(fileName);
                }
            }
            catch (Exception e)
            {
                Logs.doTryLog("Server - rti_postCommand - indsaetPost: " + e.ToString(), LogSeverity.Error);
                res = 1;
            }
            return res;
        }

        /// <summary>
        /// The main insert path. For a ydernr that does not use Sentinel, it only marks the
        /// connection DataIgnored and returns 0. Haendelse codes may be virtual or unique, and
        /// Ydelse records are always virtual; virtual records are never stored but still run
        /// triggers. A non-virtual record whose ydernr may not be saved locally fires
        /// RecordNotInserted instead. A negative s_id from the insert gives result 1.
        /// </summary>
        private int DoInsertRecord(SentinelLokalDatabase sdb, AsyncReply sender, AsyncReply client, XmlElement record, IDictionary serverContext)
        {
            int res = 0;
            string tableName = ComUtil.TableName(record);
            sdb.FixCaseOfFieldnames(record);
            SubContext context = new SubContext(serverContext, new object[] { "Record" });
            DataRecord dataRecord = new DataRecord();
            dataRecord.Read(record);
            context["Record"] = dataRecord;
            string ydernr = ComUtil.ReadAndFixYdernrFieldValue(record, "Ydernr", "");
            if (!sdb.YdernrIsUsingSentinel(ydernr))
            {
                connections.getConnection(client).DataIgnored = true;
                return 0;
            }
            bool reduceret = sdb.YdernrIsUsingReduceretLokalDatabase(ydernr);
            connections.getConnection(client).DataIgnored = false;
            string initialer = ComUtil.ReadAndFixTrimmedFieldValue(record, "Initialer", "");
            string egenLaegeYdernr = ComUtil.ReadAndFixYdernrFieldValue(record, "EgenLaegeYdernr", "");
            string egenLaegeInitialer = ComUtil.ReadAndFixTrimmedFieldValue(record, "EgenLaegeInitialer", "");
            string cpr = ComUtil.FieldValue(record, "Cpr", "");
            DateTime opdateret = DateTime.Now;
            ComUtil.setOrCreateRecordValue(record, "Opdateret", opdateret);
            bool exists = false;
            bool virt = false;
            string kode = "";
            int s_id = 0;
            if (tableName.Equals("Haendelse"))
            {
                // A unique Haendelse is matched on its code, plus Cpr and Ydernr for
                // patient-unique types or Ydernr alone for ydernr-unique types. When a match
                // exists, its S_Id is taken and that row is updated, so a second patient-unique
                // event with the same code for the same patient updates the first instead of
                // adding a row.
                kode = ComUtil.FieldValue(record, "HaendelsesKode", "").Trim();
                HaendelsesType haendelsesType = HaendelsesType.GetHaendelsesType(kode);
                virt = haendelsesType.IsVirtual;
                if (haendelsesType.IsUnique)
                {
                    ComUtil.GetOrCreateWhereElements(record);
                    ComUtil.AddWhereValue(record, "HaendelsesKode", kode, false);
                    if (haendelsesType.IsPatientUnique)
                    {
                        ComUtil.AddWhereValue(record, "Cpr", cpr, false);
                        ComUtil.AddWhereValue(record, "Ydernr", ydernr, false);
                    }
                    else if (haendelsesType.IsYdernrUnique)
                    {
                        ComUtil.AddWhereValue(record, "Ydernr", ydernr, false);
                    }
                    // The XPath takes the IntValue of the S_Id field in the first returned record,
                    // or 0 when there is none.
                    s_id = XmlUtil.Value(sdb.ReadDataRecords(record), "DataRecord[1]/DataElements/DataElement/IntValue[../FieldName='S_Id']", 0);
                    exists = s_id > 0;
                    if (exists)
                    {
                        sdb.UpdateDataRecord(record, true);
                    }
                }
            }
            else if (tableName.Equals("Ydelse"))
            {
                virt = true;
            }
            if (!virt)
            {
                // An empty ydernr skips the permission check and always goes on to insert.
                if (!(string.IsNullOrEmpty(ydernr) || sdb.IsAllowedToSaveRecordLocal(reduceret, ydernr, context)))
                {
                    ExamineTriggers(sdb, sender, client, "RecordNotInserted", tableName, reduceret, ydernr, initialer, egenLaegeYdernr, egenLaegeInitialer, cpr, virt, kode, s_id, context);
                    return 0;
                }
            }
            if (!(virt || exists))
            {
                s_id = sdb.InsertDataRecord(record);
            }
            // For virtual records s_id is still the 0 set above, so they reach the success branch.
            if (s_id < 0)
            {
                res = 1;
                Logs.doTryLog("Lokal Server::rti_postCommand --> insert " + tableName + " s_id=" + s_id.ToString(), LogSeverity.Error);
            }
            else
            {
                sdb.InsertOrUpdatePatientSidstOpdateret(ydernr, cpr, opdateret);
                if (abonnementService != null)
                {
                    abonnementService.PatientChanged(ydernr, cpr);
                }
                if (tableName.Equals("Haendelse"))
                {
                    string haendelsesKode = ComUtil.FieldValue(record, "HaendelsesKode", "");
                    // Opening or closing a journal (codes compared case-insensitively) sends the
                    // client a per-patient count of waiting projects, first for the whole ydernr
                    // with empty initials and then, if any exist, for the user.
                    // journalaabenchanged follows, with aaben true only for aabnerJournal.
                    if ("aabnerJournal".Equals(haendelsesKode, StringComparison.OrdinalIgnoreCase) || "lukkerJournal".Equals(haendelsesKode, StringComparison.OrdinalIgnoreCase))
                    {
                        if (client != null)
                        {
                            int countYdernr = sdb.CountWaitingProjects(ydernr, "", cpr, false, false);
                            if (countYdernr > 0)
                            {
                                int countInitialer = sdb.CountWaitingProjects(ydernr, initialer, cpr, false, false);
                                XmlDocument advis = ComUtil.makeSimpleCommand("advis_ventende_projekter_for_cpr",
                                    new string[] { "ydernr", "initialer", "cpr", "countYdernr", "countInitialer" },
                                    new object[] { ydernr, initialer, cpr, countYdernr, countInitialer });
                                connections.connectionMessage(client, advis.OuterXml);
                            }
                            XmlDocument journalChanged = ComUtil.makeSimpleCommand("journalaabenchanged",
                                new string[] { "ydernr", "initialer", "cpr", "aaben" },
                                new object[] { ydernr, initialer, cpr, "aabnerJournal".Equals(haendelsesKode, StringComparison.OrdinalIgnoreCase) });
                            connections.connectionMessage(client, journalChanged.OuterXml);
                        }
                    }
                }
                if (tableName.Equals("ElektroniskPost"))
                {
                    // Each stored ElektroniskPost gets an Oversaettelse row with status 0 pointing
                    // at the new S_Id. That nested insert returns through DoInsertRecord, whose
                    // Oversaettelse branch passes the database id and the new S_Id to
                    // converterService.
                    XmlDocument oversaettelse = ComUtil.makeinsert("Oversaettelse",
                        new string[] { "Opdateret", "Ydernr", "Initialer", "Post_Id", "Status", "ForsoegtMedVersion", "OversatMedVersion", "Oversat", "Format", "SubFormat", "Type", "SubType" },
                        new object[] { DateTime.Now, ydernr, initialer, s_id, 0, 0, 0, null, null, null, null, null }, false);
                    doXmlCommand(sdb, client, oversaettelse);
                }
                if (tableName.Equals("Oversaettelse"))
                {
                    converterService.ConvertNewOrChangedPost(sdb.GetDB_Id(), s_id, true);
                }
                ExamineTriggers(sdb, sender, client, null, tableName, reduceret, ydernr, initialer, egenLaegeYdernr, egenLaegeInitialer, cpr, virt, kode, s_id, context);
            }
            // With LogInserts on, every insert that reaches this point is logged at Warn, virtual
            // ones included. Records that return early, because the ydernr is ignored or local
            // saving is not allowed, are not logged.
            if (logInserts.GetValue())
            {
                Logs.doTryLog(string.Format("INSERT tabelnavn={0},kode={1}, ydernr={2}, initialer={3}, egenLaegeYdernr={4},egenLaegeInitialser={5},cpr={6}, s_id={7},virt={8}",
                    new object[] { tableName, kode, ydernr, initialer, egenLaegeYdernr, egenLaegeInitialer, cpr, s_id, virt }), LogSeverity.Warn);
            }
            return res;
        }

        /// <summary>
        /// Asks the database which projects this event triggers, then delivers each one. If the
        /// user is logged in on client, the project goes there directly as TriggedProject;
        /// otherwise a generic notice goes to the user's connections. With LogTriggetUserWarnings
        /// on, undelivered projects and deliveries to another connection are logged at Warn. A user
        /// with three triggered projects and no login on client gets three notices.
        /// </summary>
        private void ExamineTriggers(SentinelLokalDatabase sdb, AsyncReply sender, AsyncReply client, string TriggerName, string tabelnavn, bool BenytterReduceretLokaldatabase, string ydernr, string initialer, string egenLaegeYdernr, string egenLaegeInitialer, string cpr, bool virt, string kode, int s_id, IDictionary serverContext)
        {
            XmlNode triggedProjects = sdb.TrigSentinelProject(TriggerName, BenytterReduceretLokaldatabase, ydernr, initialer, egenLaegeYdernr, egenLaegeInitialer, cpr, tabelnavn, s_id, virt, kode, serverContext);
            if (triggedProjects.ChildNodes != null)
            {
                foreach (XmlNode project in triggedProjects.ChildNodes)
                {
                    if (client != null && connections.userIsOnConnection(ydernr, initialer, client))
                    {
                        // When the identifier is "???", the log line leaves it out.
                        if (client.getSenderIdentifier() != "???")
                        {
                            Logs.doTryLog("Lokal Server sender trigget projekt til klient " + client.getSenderIdentifier(), LogSeverity.Log);
                        }
                        else
                        {
                            Logs.doTryLog("Lokal Server sender trigget projekt ", LogSeverity.Log);
                        }
                        XmlDocument message = ComUtil.makeSimpleCommand("TriggedProject");
                        message.DocumentElement.AppendChild(message.ImportNode(project, true));
                        if (!connections.connectionMessage(client, message.OuterXml) && logTriggetUserWarnings.GetValue())
                        {
                            Logs.doTryLog(string.Format("Brugeren {0} {1} blev trigget, men der findes ingen forbindelse til {2}", ydernr, initialer, client.getSenderIdentifier()), LogSeverity.Warn);
                        }
                    }
                    else if (!connections.notifyUser(ydernr, initialer, "Information", "Der ligger nye ubesvarede projekter"))
                    {
                        if (logTriggetUserWarnings.GetValue())
                        {
                            Logs.doTryLog(string.Format("Brugeren {0} {1} blev trigget, uden at være logget ind på nogen forbindelse", ydernr, initialer), LogSeverity.Warn);
                        }
                    }
                    else if (logTriggetUserWarnings.GetValue())
                    {
                        Logs.doTryLog(string.Format("Brugeren {0} {1} blev trigget fra forbindelsen {2}, uden at være logget ind på svar forbindelsen {3}",
                            new object[] { ydernr, initialer, sender.getSenderIdentifier(), client == null ? "NULL" : client.getSenderIdentifier() }), LogSeverity.Warn);
                    }
                }
            }
        }

        /// <summary>
        /// Backed by a registry property, read with DateTime.MinValue as default and written to the
        /// second. Every set broadcasts LastSuccessfullUpdateChanged, so each assignment in
        /// initialize or settransfermode notifies all connections.
        /// </summary>
        private DateTime lastSuccessFullUpdate
        {
            get
            {
                return Props.GetDateTime(Constants.lastSuccessFullUpdatePropName, DateTime.MinValue);
            }
            set
            {
                Props.Add(Constants.lastSuccessFullUpdatePropName, value.ToString("yyyy-MM-dd HH':'mm':'ss"));
                connections.broadcastMessage("<LastSuccessfullUpdateChanged/>");
            }
        }

        /// <summary>
        /// Service object created once per command and handed to code running with the server
        /// context. It looks up Server and the database from that context on each call and acts on
        /// the sender and client captured when it was created.
        /// </summary>
        private class SentinelServerService : ISentinelServerService, ISentinelCommonService, dk.dalvilix.Script.XmlScript.ISentinelSqlService
        {
            private Context serverContext;
            private Connections connections;
            private AsyncReply sender;
            private AsyncReply client;

            public SentinelServerService(Connections connections, AsyncReply sender, AsyncReply client, Context serverContext)
            {
                this.connections = connections;
                this.sender = sender;
                this.client = client;
                this.serverContext = serverContext;
            }

            private Server GetServer()
            {
                return serverContext.GetService<Server>();
            }
            private SentinelLokalDatabase GetDatabase()
            {
                return serverContext.GetService<SentinelLokalDatabase>();
            }

            public bool IsSignedUp(string ydernr, string initialer, string projectname)
            { // query called on client
                return GetDatabase().IsSignedUpForProject(ydernr, initialer, projectname);
            }

            /// <summary>
            /// Routes through the same helpers as setproject and subproject, so triggers and
            /// ProjectsChanged messages fire the same way.
            /// </summary>
            public bool ChangeSignUp(string ydernr, string initialer, string projectName, bool tilmeld)
            { // action called on client
                if (tilmeld)
                {
                    return GetServer().DoSignUpUserForProject(GetDatabase(), sender, client, projectName, ydernr, initialer, serverContext);
                }
                else
                {
                    return GetServer().DoSignOffUserForProject(GetDatabase(), sender, client, projectName, ydernr, initialer, serverContext);
                }
            }
            public object RunOnClient(System.Collections.IDictionary initialClientContext, XmlNode script)
            {
                // Sends the script to this command's client, not to the sender, and returns
                // whether the message was handed over.
                return GetServer().DoRunOnClient(initialClientContext, script as XmlElement, client);
            }
            public System.Version GetVersion()
            {
                Assembly assembly = Assembly.GetExecutingAssembly();
                return assembly.GetName().Version;
            }
            #region Sql
            /// <summary>
            /// Executes the statement on the context database, passing 3000 as the timeout
            /// argument, and returns its result count.
            /// </summary>
            public int SqlExecuteNonQuery(string statement)
            {
                return GetDatabase().DoExecuteNonQuery(statement, 3000);
            }
            public DataRecords SqlQuery(string tablename, string query)
            {
                var resultNode = GetDatabase().ReadDataRecords(tablename, query);
                DataRecords results = new DataRecords();
                results.Read(resultNode);
                return results;
            }
            /// <summary>
            /// Returns the first match or, when none exists, a fresh record from SqlCreate.
            /// </summary>
            public DataRecord SqlGetOrCreate(string tablename, string query)
            {
                var record = SqlQuerySingle(tablename, query);
                if (record == null)
                {
                    record = SqlCreate(tablename);
                }
                return record;
            }
            public bool SqlInsertOrUpdate(DataRecord dataRecord)
            {
                dataRecord.write();
                // write is called before the record's Node is passed on, and any result of zero or
                // more counts as success.
                int result = GetServer().DoInsertOrUpdate(GetDatabase(), sender, client, dataRecord.Node as XmlElement, serverContext);
                return (0 <= result);
            }
            public DataRecord SqlQuerySingle(string tablename, string query)
            {
                DataRecords records = SqlQuery(tablename, query);
                // Returns the first record, or null when the query finds none.
                if (records.Count == 0) return null;
                return records.getDataRecord(0);
            }
            public DataRecord SqlCreate(string tablename)
            {
                var record = GetDatabase().CreateDataRecord(tablename, false);
                DataRecord datarecord = new DataRecord();
                datarecord.Read(record);
                return datarecord;
            }
            public bool SqlInsert(DataRecord dataRecord)
            {
                dataRecord.write();
                // Success only when DoInsertRecord returns 0. A record ignored because its ydernr
                // does not use Sentinel also returns 0.
                int result = GetServer().DoInsertRecord(GetDatabase(), sender, client, dataRecord.Node as XmlElement, serverContext);
                return (0 == result);
            }
            public bool SqlUpdate(DataRecord dataRecord)
            {
                dataRecord.write();
                // DoUpdateRecord returns 0 unless it throws, so this reports true whenever no
                // exception occurs.
                int result = GetServer().DoUpdateRecord(GetDatabase(), sender, client, dataRecord.Node as XmlElement, serverContext);
                return (0 == result);
            }
            #endregion

            public Version GetClientVersion()
            {
                // Reports the version the client sent when it registered on this connection.
                return connections.GetClientVersion(client);
            }

            public void SynchronizeWithCentralServer(bool onlydata)
            {
                GetServer().SynchronizeWithCentralServer(onlydata);
            }
        }
        /// <summary>
        /// Synchronous counterpart of rti_postCommand for registration and client-update requests.
        /// After decrypting, unzipping and parsing, it handles the command on a pooled database,
        /// and other command types do nothing and give 0. Update requests answer with a Result XML
        /// whose value element holds the code, while the others return the bare integer.
        /// </summary>
        private object rti_sendCommand(AsyncReply sender, string command)
        {
            Logs.doTryLogState(GetType(), "rti_sendCommand", "Start", "");
            Stopwatch watch = Stopwatch.StartNew();
            int res = 0;
            bool replyCmdSent = false;
            XmlDocument result = ComUtil.makeSimpleCommand("Result");
            try
            {
                XmlNode cmd = null;
                String comtype = null;

                command = CryptUtils.Decrypt(command);
                command = Zip.FromZippedBase64Command(command);

                XmlDocument document = new XmlDocument();
                document.LoadXml(command);
                cmd = document.DocumentElement;

                comtype = cmd.Name.ToLower();
                Logs.doTryLogState(GetType(), "rti_sendCommand", "calling databasePool.Get for", comtype);
                using (var databaseRef = databasePool.Get())
                {
                    Logs.doTryLogState(GetType(), "rti_sendCommand", "database received", "");
                    var sdb = databaseRef.Resource;

                    switch (comtype)
                    {
                        case "register":
                            Logs.doTryLog("Lokal Server kontaktes af klient " + sender.getSenderIdentifier() + " for registrering", LogSeverity.Log);
                            bool acceptsZippedBase64 = XmlUtil.Value(cmd, "AcceptsZippedBase64", false);
                            Version clientVersion = new Version(XmlUtil.Value(cmd, "version", "0.0.0.0"));
                            Version serverVersion = DivUtil.getAssemblyVersion(GetType());
                            bool approveConnection = (clientVersion.CompareTo(serverVersion) >= 0);
                            {
                                sdb.SetStatus("KlientRegistrering", sender.getSenderIdentifier(), "", approveConnection ? 0 : 1, 0, DateTime.MinValue, clientVersion.ToString(), approveConnection ? StatusFieldUpdateType.AlwaysSet : StatusFieldUpdateType.UpdateOnly, StatusFieldUpdateType.UpdateOnly);
                            }

                            TestClientConnection tc = new TestClientConnection(sender);
                            int to = Props.GetInt(Constants.clientTestConnectTimeoutPropName, Constants.defaultClientTestConnectTimeout);
                            // Registration depends on a test connection back to the client within
                            // the configured timeout. If that fails, the result is 2 and the
                            // client stays unregistered.
                            if (tc.testConnection(to))
                            {
                                connections.registerConnection(sender, acceptsZippedBase64, clientVersion);
                            }
                            else
                            {
                                Logs.doTryLog("Lokal Server kan ikke kontakte klient " + sender.getSenderIdentifier(), LogSeverity.Warn);
                                res = 2;
                            }
                            break;
                        case "unregister":
                            connections.unregisterConnection(sender);
                            break;
                        case "getnewsentinelversionnumber":
                            {
                                string clientOS = XmlUtil.Value(cmd, "clientOS", "");
                                string clientVersionStr = XmlUtil.Value(cmd, "clientVersion", "");
                                string svid = update.getNewSentinelVersionNumber(clientVersionStr);
                                // A null version from Update means the client is current: the
                                // result becomes 1 and version is empty. Otherwise version names
                                // the newer release. The client OS is recorded in both cases.
                                bool currClientVersion = (svid == null);
                                {
                                    sdb.SetStatus("Klientversion", sender.getSenderIdentifier(), "", currClientVersion ? 0 : 1, 0, DateTime.MinValue, clientVersionStr, currClientVersion ? StatusFieldUpdateType.AlwaysSet : StatusFieldUpdateType.UpdateOnly, StatusFieldUpdateType.AlwaysSet);
                                }
                                if (currClientVersion)
                                {
                                    res = 1;
                                    svid = "";
                                }
                                XmlUtil.SetValue(result.DocumentElement, "version", svid);
                                {
                                    sdb.SetStatus("KlientOperativsystem", sender.getSenderIdentifier(), "", 0, 0, DateTime.MinValue, clientOS);
                                }
                                replyCmdSent = true;
                            }
                            break;
                        case "getclientpacket":
                            {
                                string clientVersionStr = XmlUtil.Value(cmd, "clientVersion", "");
                                int from = XmlUtil.Value(cmd, "from", -1);
                                int maxLen = XmlUtil.Value(cmd, "maxLen", 0);
                                byte[] packet = update.getClientPacket(clientVersionStr, from, maxLen);
                                // from and maxLen are passed to getClientPacket unchanged. A null
                                // packet gives result 1 and an empty base64 string.
                                if (packet == null)
                                {
                                    res = 1;
                                    packet = new byte[] { };
                                }
                                XmlUtil.SetValue(result.DocumentElement, "packet", Convert.ToBase64String(packet));
                                replyCmdSent = true;
                            }
                            break;
                    }
                }
                watch.Stop();
                long totalTime = watch.ElapsedMilliseconds;
                PerformanceValues.GetInstance().GetPerformanceValue("rtiSendCommand count (#)").SetValue(1);
                PerformanceValues.GetInstance().GetPerformanceValue("rtiSendCommand " + comtype + " (ms)").SetValue(totalTime);
                PerformanceValues.GetInstance().GetPerformanceValue("rtiSendCommand totalTime (ms)").SetValue(totalTime);
            }
            catch (Exception e)
            {
                long totalTime = watch.ElapsedMilliseconds;
                PerformanceValues.GetInstance().GetPerformanceValue("rtiSendCommand failure count (#)").SetValue(1);
                PerformanceValues.GetInstance().GetPerformanceValue("rtiSendCommand failure totalTime (ms)").SetValue(totalTime);
                Logs.doTryLog("Lokal Server::rti_sendCommand --> " + e.ToString(), LogSeverity.Error);
                res = 1;
            }
            Logs.doTryLogState(GetType(), "rti_sendCommand", "End", "");
            // value is written last so it reflects failures caught above. If setting it throws,
            // the Result is still returned without it.
            if (replyCmdSent)
            {
                try
                {
                    XmlUtil.SetValue(result.DocumentElement, "value", res);
                }
                catch (Exception e)
                {
                    Logs.doTryLog("Lokal Server::rti_sendCommand: " + e.ToString(), LogSeverity.Error);
                }
                return result.OuterXml;
            }
            return res;
        }

        /// <summary>
        /// Identifier of the exchange connection that receives central-server requests and
        /// givestatus reports.
        /// </summary>
        internal const string exchangeIdentifier = "__exchange";

        /// <summary>
        /// Records the request on the sender's connection and queues it, returning 0 at once
        /// whatever happens. A refused or failing enqueue therefore shows only in the log, and the
        /// command itself runs later on a job-queue worker.
        /// </summary>
        public object postCommand(AsyncReply sender, string command)
        {
            try
            {
                connections.RequestArrived(sender);
                EnqueuePostCommand(new CommandObject(sender, command));
            }
            catch (QueueAbortException)
            {
                Logs.doTryLog("Modtog forespørgsel fra klient, men kan ikke behandle den.", LogSeverity.Error);
            }
            catch (Exception e)
            {
                Logs.doTryLog("Lokal Server postCommand exception: " + e.ToString(), LogSeverity.Error);
            }
            return 0;
        }

        /// <summary>
        /// Runs on the caller's thread and returns the reply directly.
        /// </summary>
        public object sendCommand(AsyncReply sender, string command)
        {
            connections.RequestArrived(sender);
            return rti_sendCommand(sender, command);
        }

        public ILog getLog()
        {
            return Logs.getLog("Client");
        }
        public IProperties getProperties()
        {
            return Props.GetProps("Client");
        }
        #region AutomaticUpdate
        /// <summary>
        /// Enabled by "1" or "true" in any case after trimming. Uses the same next-occurrence rule
        /// as the backup schedule: 23:00 configured at 23:30 first runs tomorrow at 23:00 and then
        /// daily.
        /// </summary>
        public void refreshAutoUpdSchedule()
        {
            dk.dalvilix.Util.Schedule.@remove("AutoUpd");
            string updTidspunktBruges = Props.GetStr(Constants.UpdTidspunktBrugesPropName, Constants.defaultUpdTidspunktBruges).Trim();
            bool updatedIsUsed = updTidspunktBruges == "1" || updTidspunktBruges.Equals("true", StringComparison.OrdinalIgnoreCase);
            if (updatedIsUsed)
            {
                int updTidspunktHH = Props.GetInt(Constants.UpdTidspunktHHPropName, Constants.defaultUpdTidspunktHH);
                int updTidspunktMM = Props.GetInt(Constants.UpdTidspunktMMPropName, Constants.defaultUpdTidspunktMM);

                DateTime now = DateTime.Now;
                DateTime firstRun = new DateTime(now.Year, now.Month, now.Day, updTidspunktHH, updTidspunktMM, 0, 0);
                if (firstRun.CompareTo(now) < 0)
                    firstRun = firstRun.AddDays(1);
                RepeatingTask task = new RepeatingTask(firstRun, 24 * 3600, new TaskCallback(doNewVersionProc));
                dk.dalvilix.Util.Schedule.@add("AutoUpd", task);
            }
        }

        /// <summary>
        /// The daily check passes 0 as the client-count argument.
        /// </summary>
        private void doNewVersionProc(dk.dalvilix.Util.Task sender)
        {
            Logs.doTryLog("doNewVersionProc", LogSeverity.Log);
            update.updateVersionIfNewVersionIsAvailable(false, 0);
        }
        #endregion
        /// <summary>
        /// These callbacks from the remoting servers only log their event names, and only while
        /// LogSocketRemoting is on.
        /// </summary>
        public void Created(BaseTlgClient client)
        {
            if (this.LogSocketRemoting.GetValue() == true)
                Logs.doTryLog("Created", LogSeverity.Info);
        }
        public void Connected(BaseTlgClient client)
        {
            if (this.LogSocketRemoting.GetValue() == true)
                Logs.doTryLog("Connected", LogSeverity.Info);
        }
        public void TlgTransfered(BaseTlgClient client, dk.welvelio.Sockets.Remoting.Tlgs.Tlg tlg)
        {
            if (this.LogSocketRemoting.GetValue() == true)
                Logs.doTryLog("TlgTransfered", LogSeverity.Info);
        }

        public void TlgReceived(BaseTlgClient client, dk.welvelio.Sockets.Remoting.Tlgs.Tlg tlg)
        {
            if (this.LogSocketRemoting.GetValue() == true)
                Logs.doTryLog("TlgReceived", LogSeverity.Info);
            return;
        }

        public void Disconnected(BaseTlgClient client)
        {
            if (this.LogSocketRemoting.GetValue() == true)
                Logs.doTryLog("Disconnected", LogSeverity.Info);
            return;
        }
        public void Closed(BaseTlgClient client)
        {
            if (this.LogSocketRemoting.GetValue() == true)
                Logs.doTryLog("Closed", LogSeverity.Info);
            return;
        }


        /// <summary>
        /// Adds inbound and outbound allow rules for the running executable through the Windows
        /// firewall API. Any failure is logged as a warning and startup continues.
        /// </summary>
        private static void SetFirewallRules()
        {
            try
            {
                var executingFile = Assembly.GetExecutingAssembly().Location;
                dk.Sentinel.Firewall.Firewall.FWRule(
                    executingFile,
                    NetFwTypeLib.NET_FW_RULE_DIRECTION_.NET_FW_RULE_DIR_IN,
                    NetFwTypeLib.NET_FW_ACTION_.NET_FW_ACTION_ALLOW, true);
                dk.Sentinel.Firewall.Firewall.FWRule(
                    executingFile,
                    NetFwTypeLib.NET_FW_RULE_DIRECTION_.NET_FW_RULE_DIR_OUT,
                    NetFwTypeLib.NET_FW_ACTION_.NET_FW_ACTION_ALLOW, true);
            }
            catch (Exception e)
            {
                Logs.doLog("kan ikke opdatere firewall regler " + e.Message, LogSeverity.Warn);
            }
        }
    }
}
