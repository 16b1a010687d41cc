/*
 * Values of WindowService.GetServiceStatus, which here only ever returns NOTFOUND.
 */
namespace dk.dalvilix.Service
{
	public enum ServiceState
	{
		NOTFOUND,
		STOPPED,
		PAUSED
	}
}
