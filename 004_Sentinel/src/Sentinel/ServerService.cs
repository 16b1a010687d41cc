using System;
using System.Diagnostics;
using System.Threading;
using System.ServiceProcess;
using System.Linq;
using System.Reflection;
using System.ComponentModel;
using System.Configuration.Install;

namespace Sentinel
{
	/// <summary>
	/// Windows service host for the singleton Server. It runs Server.start on its own thread so
	/// that OnStart can return.
	/// </summary>
	public class ServerService : System.ServiceProcess.ServiceBase
	{
		private System.Diagnostics.EventLog eventLog;
		private System.ComponentModel.Container components = null;
		private Thread serverThread = null;

		public ServerService()
		{
			InitializeComponent();
		}

		// The main entry point for the process
		static void Main()
		{
			System.ServiceProcess.ServiceBase[] ServicesToRun;
			ServicesToRun = new System.ServiceProcess.ServiceBase[] { new ServerService() };
			// A console run has no service control manager, so OnStart and OnStop are invoked
			// directly instead.
			if (Environment.UserInteractive)
			{
					RunInteractive(ServicesToRun);
					return;
			}
			System.ServiceProcess.ServiceBase.Run(ServicesToRun);
		}


		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.eventLog = new System.Diagnostics.EventLog();
			((System.ComponentModel.ISupportInitialize)(this.eventLog)).BeginInit();

			this.eventLog.Log = "Application";
			// 
			// eventLog
			// 
			this.eventLog.Source = "SentinelServer";
			// 
			// SentinelServerService
			// 
			this.CanShutdown = true;
			this.ServiceName = "LocalSentinelServerService";
			((System.ComponentModel.ISupportInitialize)(this.eventLog)).EndInit();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
				components.Dispose();

			base.Dispose( disposing );
		}

		/// <summary>
		/// Set things in motion so your service can do its work.
		/// </summary>
		protected override void OnStart(string[] args)
		{
			Server server = Server.getInstance();

			// Throwing here makes the service fail to start instead of running with a server in
			// error.
			if (server.hasError())
				throw new Exception(server.getError());

			serverThread = new System.Threading.Thread(new ThreadStart(server.start));
			serverThread.Start();
		}

		/// <summary>
		/// Stop this service.
		/// </summary>
		protected override void OnStop()
		{
			try
			{
				if (serverThread != null)
				{
					// Ask the server to stop, wait for its thread to return, and only then shut it
					// down, so shutdown never runs while start is still executing.
					Server.getInstance().requestStop();
					serverThread.Join();
					Server.getInstance().shutdown();
				}
			}
			catch (Exception exc)
			{
				// Exceptions are written to the Application event log and not rethrown.
				eventLog.WriteEntry("Sentinel Server OnStop exception: " + exc.ToString());
			}
		}

		#region Console mode

		/// <summary>
		/// Runs the services from the console until a key is pressed
		/// </summary>
		/// <param name="servicesToRun">services</param>
		private static void RunInteractive(ServiceBase[] servicesToRun)
		{
			Console.WriteLine("Services running in interactive mode.");
			Console.WriteLine();

			foreach (ServiceBase service in servicesToRun)
			{
				try
				{
					// OnStart and OnStop are protected, so they are found by reflection with
					// NonPublic.
					MethodInfo onStartMethod = service.GetType().GetMethod("OnStart", BindingFlags.Instance | BindingFlags.NonPublic);

					Console.WriteLine("Starting {0}...", service.ServiceName);

					onStartMethod.Invoke(service, new object[] { new string[] { } });

					Console.WriteLine("Service Started");
				}
				catch (Exception ex)
				{
					Console.Write("Starting {0} Error: \n{1}", service.ServiceName, ex.Message);
				}
			}

			Console.WriteLine();
			Console.WriteLine();

			Console.WriteLine("Press any key to stop the services and end the process...");

			Console.Read();

			Console.WriteLine();

			foreach (ServiceBase service in servicesToRun)
			{
				try
				{
					MethodInfo onStopMethod = service.GetType().GetMethod("OnStop", BindingFlags.Instance | BindingFlags.NonPublic);

					Console.Write("Stopping {0}...", service.ServiceName);

					onStopMethod.Invoke(service, null);

					Console.WriteLine("Stopped");
				}
				catch (Exception ex)
				{
					Console.Write("Stopping {0} Error: \n{1}", service.ServiceName, ex.Message);
				}
			}

			Console.WriteLine("All services stopped.");

			// Wait to make sure the user sees the message
			Thread.Sleep(1000);
		}
		#endregion

	}
}
