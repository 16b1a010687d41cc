using System;

namespace dk.dalvilix.Service
{
	/// <summary>
	/// Installs, starts and asks about Windows services. There is no service control manager here (services run under
	/// mono-service, one process each, started by whoever runs them), so no service is ever installed and installing or
	/// starting one throws NotSupportedException; Update.updateVersionService logs that after unpacking the package.
	/// </summary>
	public static class WindowService
	{
		public static bool ServiceIsInstalled(string name)
		{
			return false;
		}

		public static void InstallAndStart(string name, string displayName, string exePath)
		{
			throw new NotSupportedException("Installation af servicen " + name + " er ikke understoettet her (ingen servicestyring)");
		}

		public static ServiceState GetServiceStatus(string name)
		{
			return ServiceState.NOTFOUND;
		}

		public static void StartService(string name)
		{
			throw new NotSupportedException("Start af servicen " + name + " er ikke understoettet her (ingen servicestyring)");
		}
	}
}
