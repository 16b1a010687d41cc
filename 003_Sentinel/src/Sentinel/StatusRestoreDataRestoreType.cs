namespace Sentinel
{
	/// <summary>
	/// The steps of a restore of data from the central server, in the order RestoreDataJob takes them; the value is
	/// the status kept in the "Restore" property and sent to the central server.
	/// </summary>
	public enum StatusRestoreDataRestoreType
	{
		RestoreDataRequest = 1,
		AfterRefreshProjectDef = 2,
		BuildDataToRestoreStart = 3,
		DownloadDataStart = 4,
		UnzipDataStart = 5,
		InstallDownloadedRestoreData = 6,
		RebuildProjektPatientTrigget = 7,
		RebuildUbesvaretProject = 8,
		FinishAfterRestore = 9,
		FinishAtError = 10
	}
}
