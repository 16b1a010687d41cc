using System;

namespace dk.dalvilix.Service
{
	/// <summary>
	/// Installs, starts and asks about Windows services. There is no service control manager here (services run under
	/// mono-service, one process each), so no service is ever installed, and installing or starting one is not done yet.
	/// </summary>
	public static class WindowService
	{
		public static bool ServiceIsInstalled(string name)
		{
			return false;
		}

		public static void InstallAndStart(string name, string displayName, string exePath)
		{
			throw new NotSupportedException("Installation af servicen " + name + " er endnu ikke understoettet (ingen servicestyring her)"); // not yet: issue 13
		}

		public static ServiceState GetServiceStatus(string name)
		{
			return ServiceState.NOTFOUND;
		}

		public static void StartService(string name)
		{
			throw new NotSupportedException("Start af servicen " + name + " er endnu ikke understoettet (ingen servicestyring her)"); // not yet: issue 13
		}
	}
}
