/*
 * Holds registry value names and default values as constants, plus one shared set of central
 * web-service addresses. Nothing here reads the registry, so the code that reads a setting must
 * pair the name with its default itself. The Sentinel.Constants type in the second namespace
 * derives from this class and adds nothing, so every constant and Address can be reached under
 * either namespace. The defaults mix ints with text such as "1", "Nej" or "False", and each must
 * be read back in its own type.
 */
namespace SentinelLib
{
    /// <summary>
    /// Registry value names under HKLM\Software\Sentinel (the *PropName and *Name members) and their defaults.
    /// The defaults fit a single machine: the server binds the loopback address unless MinIpAddr/MaxIpAddr say otherwise.
    /// </summary>
    public class Constants
    {
        /// <summary>
        /// The AutoBackup settings use four names. Only AutoBackup, AutoBackupAllowedOnNetwork and
        /// AutoBackupMM have defaults below, all 0, and no AutoBackupHH default exists.
        /// </summary>
        public const string AutoBackupAllowedOnNetworkPropName = "AutoBackupAllowedOnNetwork";
        public const string AutoBackupHHPropName = "AutoBackupHH";
        public const string AutoBackupMMPropName = "AutoBackupMM";
        public const string AutoBackupPropName = "AutoBackup";
        public const string BackupFilenamePatternPropName = "BackupFilenamePattern";
        public const string DefaultTransferModePropName = "DefaultTransferMode";
        public const string ExtendedLogPropName = "ExtendedLog";
        public const string MinLogSeverityPropName = "MinLogSeverity";
        public const string NumOfReplyThreadsPropName = "NumOfReplyThreads";
        public const string NumOfServerQueueThreadsPropName = "NumOfServerQueueThreads";
        /// <summary>
        /// The defaults 3 and 10 repeat for the Upd and RestoreData retry pairs as well, so
        /// changing one set leaves the other two unchanged.
        /// </summary>
        public const string RetryCommunicatePropName = "RetryCommunicate";
        public const string RetryWaitCommunicatePropName = "RetryWaitCommunicate";
        public const string ShowEditTransferModesPropName = "ShowEditTransferModes";
        public const string SizeOfServerDBPoolPropName = "SizeOfServerDBPool";
        public const string UpdAutoUpdatePropName = "UpdAutoUpdate";
        /// <summary>
        /// UpdBufSize and RestoreDataBufSize both default to 100000.
        /// </summary>
        public const string UpdBufSizePropName = "UpdBufSize";
        public const string UpdIndberetStatusPropName = "UpdIndberetStatus";
        public const string UpdLastWasOkPropName = "UpdLastWasOk";
        public const string UpdMaxBackupsPropName = "UpdMaxBackups";
        public const string UpdNewZipDirPropName = "UpdNewZipDir";
        public const string UpdRetryCommunicatePropName = "UpdRetryCommunicate";
        public const string UpdRetryWaitCommunicatePropName = "UpdRetryWaitCommunicate";
        public const string UpdServerURLPropName = "UpdServerURL";
        /// <summary>
        /// UpdTidspunktBruges, UpdTidspunktHH and UpdTidspunktMM belong together; their defaults
        /// are the text "False" and the ints 3 and 0.
        /// </summary>
        public const string UpdTidspunktBrugesPropName = "UpdTidspunktBruges";
        public const string UpdTidspunktHHPropName = "UpdTidspunktHH";
        public const string UpdTidspunktMMPropName = "UpdTidspunktMM";
        /// <summary>
        /// Each of the seven day names below has three values (the bare name, a Timer value and a
        /// Minut value), 21 names in all, and none of them has a default in this class.
        /// </summary>
        public const string UploadFredagMinutPropName = "UploadFredagMinut";
        public const string UploadFredagPropName = "UploadFredag";
        public const string UploadFredagTimerPropName = "UploadFredagTimer";
        public const string UploadIntervalMinPropName = "UploadIntervalMin";
        public const string UploadLoerdagMinutPropName = "UploadLoerdagMinut";
        public const string UploadLoerdagPropName = "UploadLoerdag";
        public const string UploadLoerdagTimerPropName = "UploadLoerdagTimer";
        public const string UploadMandagMinutPropName = "UploadMandagMinut";
        public const string UploadMandagPropName = "UploadMandag";
        public const string UploadMandagTimerPropName = "UploadMandagTimer";
        /// <summary>
        /// UploadNumOfDays defaults to 1 and UploadIntervalMin defaults to 60.
        /// </summary>
        public const string UploadNumOfDaysPropName = "UploadNumOfDays";
        public const string UploadOnsdagMinutPropName = "UploadOnsdagMinut";
        public const string UploadOnsdagPropName = "UploadOnsdag";
        public const string UploadOnsdagTimerPropName = "UploadOnsdagTimer";
        public const string UploadSoendagMinutPropName = "UploadSoendagMinut";
        public const string UploadSoendagPropName = "UploadSoendag";
        public const string UploadSoendagTimerPropName = "UploadSoendagTimer";
        public const string UploadTirsdagMinutPropName = "UploadTirsdagMinut";
        public const string UploadTirsdagPropName = "UploadTirsdag";
        public const string UploadTirsdagTimerPropName = "UploadTirsdagTimer";
        public const string UploadTorsdagMinutPropName = "UploadTorsdagMinut";
        public const string UploadTorsdagPropName = "UploadTorsdag";
        public const string UploadTorsdagTimerPropName = "UploadTorsdagTimer";
        /// <summary>
        /// From here the member names start in lower case while most stored strings start in upper
        /// case. The string, not the member name, is what the registry holds.
        /// </summary>
        public const string buildProjectPatientTriggetPropName = "BuildProjectPatientTrigget";
        public const string clientTestConnectTimeoutPropName = "ClientTestConnectTimeout";
        public const string createActuelTransferModesPropName = "CreateActuelTransferModes";
        public const string databaseFilepathPropName = "DatabaseFilepath";
        public const string databaseInitTimeoutPropName = "DatabaseInitTimeout";
        public const string databasePasswordPropName = "DatabasePassword";
        public const string databaseServerNamePropName = "DatabaseServerName";
        public const string databaseUserPropName = "DatabaseUser";
        public const string exchangeVersionPropName = "ExchangeVersion";
        public const string exchangeAlivePropName = "ExchangeAlive";
        /// <summary>
        /// The three lastSuccessFull strings keep a lower-case first letter. Windows registry value
        /// names are matched without regard to case, so this does not change the lookup.
        /// </summary>
        public const string lastSuccessFullBackupPropName = "lastSuccessFullBackup";
        public const string lastSuccessFullDownloadPropName = "lastSuccessFullDownload";
        public const string lastSuccessFullUpdatePropName = "lastSuccessFullUpdate";
        public const string localServerLogFilePropName = "LocalServerLogFile";
        public const string localServerNewSocketPortPropName = "LocalServerNewSocketPort";
        public const string localServerPortPropName = "LocalServerPort";
        public const string localServerSocketPortPropName = "LocalServerSocketPort";
        public const string maxIpAddrPropName = "MaxIpAddr";
        public const string minIpAddrPropName = "MinIpAddr";
        public const string numOfRealClientsPropName = "NumOfRealClients";
        public const string restoreDataBufSizePropName = "RestoreDataBufSize";
        /// <summary>
        /// The member name says DirName but the stored string is RestoreDataDir; the default folder
        /// name is defaultRestoreDataDir.
        /// </summary>
        public const string restoreDataDirNamePropName = "RestoreDataDir";
        public const string restoreDataRetryCommunicatePropName = "RestoreDataRetryCommunicate";
        public const string restoreDataRetryWaitCommunicatePropName = "RestoreDataRetryWaitCommunicate";
        public const string restoreDataServerURLPropName = "restoreDataServerURL";
        public const string sentinelAlivePropName = "SentinelAlive";
        public const string sentinelLastVerUpdPropName = "SentinelLastVerUpd";
        public const string sentinelVersionPropName = "SentinelVersion";
        public const string serverURLPropName = "serverURL";
        public const string updateVersionServiceNamePropName = "UpdateVersionServiceName";
        public const string versionPropName = "Version";
        public const string ydernumrePropName = "Ydernumre";
        /// <summary>
        /// Unlike the others, this name ends in Name, not PropName. Its default is the text "Nej",
        /// which differs from selectYes ("Ja").
        /// </summary>
        public const string UseSocketConnectionName = "UseSocketConnection";
        public const int defaultAutoBackup = 0;
        public const int defaultAutoBackupAllowedOnNetwork = 0;
        public const int defaultAutoBackupMM = 0;
        /// <summary>
        /// The timeout defaults are 5 for ClientTestConnectTimeout and 60 for DatabaseInitTimeout;
        /// the ints carry no unit, so the code that reads them decides it.
        /// </summary>
        public const int defaultClientTestConnectTimeout = 5;
        public const int defaultDatabaseInitTimeout = 60;
        public const int defaultExtendedLog = 0;
        /// <summary>
        /// This default has no Upd prefix, though the value name in the list above is
        /// UpdIndberetStatus.
        /// </summary>
        public const int defaultIndberetStatus = 1;
        /// <summary>
        /// The two local port defaults are 9050 and 9051, and the central addresses below use port
        /// 9060; localServerNewSocketPortPropName has no default here.
        /// </summary>
        public const int defaultLocalServerPort = 9050;
        public const int defaultLocalServerSocketPort = 9051;
        /// <summary>
        /// Reply threads, server queue threads and the server DB pool all default to 4.
        /// </summary>
        public const int defaultNumOfReplyThreads = 4;
        public const int defaultNumOfServerQueueThreads = 4;
        public const int defaultSizeOfServerDBPool = 4;
        public const int defaultRestoreDataBufSize = 100000;
        public const int defaultRestoreDataRetryCommunicate = 3;
        public const int defaultRestoreDataRetryWaitCommunicate = 10;
        public const int defaultRetryCommunicate = 3;
        public const int defaultRetryWaitCommunicate = 10;
        /// <summary>
        /// Settings that act as switches are ints here: UpdAutoUpdate, UpdLastWasOk and
        /// IndberetStatus default to 1, while ExtendedLog and the AutoBackup pair default to 0.
        /// </summary>
        public const int defaultUpdAutoUpdate = 1;
        public const int defaultUpdBufSize = 100000;
        public const int defaultUpdLastWasOk = 1;
        public const int defaultUpdMaxBackups = 3;
        public const int defaultUpdRetryCommunicate = 3;
        public const int defaultUpdRetryWaitCommunicate = 10;
        public const int defaultUpdTidspunktHH = 3;
        public const int defaultUpdTidspunktMM = 0;
        public const int defaultUploadIntervalMin = 60;
        public const int defaultUploadNumOfDays = 1;
        /// <summary>
        /// The minimum log severity default is the text "Log", so readers must compare or parse it
        /// as a string.
        /// </summary>
        public const string DefaultMinLogSeverity = "Log";
        /// <summary>
        /// defaultBuildData and defaultNotBuildData are the texts "1" and "0", not ints.
        /// </summary>
        public const string defaultBuildData = "1";
        public const string defaultNotBuildData = "0";
        public const string defaultDatabaseFilepath = "";
        public const string defaultDatabasePassword = "";
        public const string defaultDatabaseServerName = "localhost";
        public const string defaultDatabaseUser = "sentinel";
        public const string defaultExchangeVersion = "0.0.0.0";
        /// <summary>
        /// There is no defaultMinIpAddr. defaultIpAddr, defaultMaxIpAddr and defaultLocalServerHost
        /// each hold the loopback address separately, so changing one leaves the others as they
        /// are.
        /// </summary>
        public const string defaultIpAddr = "127.0.0.1";
        public const string defaultMaxIpAddr = "127.0.0.1";
        public const string defaultLocalServerHost = "127.0.0.1";
        public const string defaultRestoreDataDir = "RestoreData";
        /// <summary>
        /// A timestamp kept as text in year-month-day hour:minute:second order, so any code that
        /// parses it must accept that layout.
        /// </summary>
        public const string defaultSentinelLastVerUpd = "2005-01-01 00:00:00";
        public const string defaultSentinelVersion = "0.0.0.0";
        public const string defaultUpdNewZipDir = "NewVersions";
        /// <summary>
        /// This default is the text "False", which bool.Parse reads as false because it ignores
        /// case.
        /// </summary>
        public const string defaultUpdTidspunktBruges = "False";
        /// <summary>
        /// Two distinct service names; the first pairs by name with
        /// updateVersionServiceNamePropName, and the second is a separate name with no PropName of
        /// its own.
        /// </summary>
        public const string defaultUpdateVersionServiceName = "SentinelUpdateVersion";
        public const string defaultUpdateVersionServiceOldName = "SentinelUpdate";
        public const string defaultUseSocketConnection = "Nej";
        public const string selectYes = "Ja";
        public const string sentinelUpdateVersionMutexName = "SentinelUpdateVersionMutex";
        /// <summary>
        /// The two privilege-type values are the texts Sentinel and Service.
        /// </summary>
        public const string versionUserPrivilegeTypeSentinel = "Sentinel";
        public const string versionUserPrivilegeTypeService = "Service";

        /// <summary>The central server's web services, used when the registry (serverURL, restoreDataServerURL, UpdServerURL) has none.</summary>
        public class CentralServerAddresses
        {
            /// <summary>
            /// All three defaults point at the loopback host on port 9060 and differ only in the
            /// .asmx path.
            /// </summary>
            public string DefaultServerUrl = "http://127.0.0.1:9060/SentinelServices.asmx";
            public string DefaultRestoreDataServerUrl = "http://127.0.0.1:9060/SentinelRestoreServices.asmx";
            public string DefaultUpdServerURL = "http://127.0.0.1:9060/SentinelUpdateService.asmx";
        }

        /// <summary>
        /// One instance shared by every reader. Its members are plain, non-readonly fields, so a
        /// value assigned at runtime is seen by every later reader.
        /// </summary>
        public static readonly CentralServerAddresses Address = new CentralServerAddresses();
    }
}

namespace Sentinel
{
    /// <summary>The same constants, as the Sentinel programs name them.</summary>
    public class Constants : SentinelLib.Constants
    {
    }
}
