using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Serialization;
using System.Threading;
using dk.welvelio.Log;

namespace dk.welvelio.Sockets.Remoting
{
	/// <summary>
	/// Serves its well-known objects to telegram clients (see Tlg) on one address and port; tells the
	/// IClientService of each client's life.
	/// </summary>
	public class RemotingServer : IDisposable
	{
		private readonly IPEndPoint endPoint;
		private readonly IClientService clientService;
		private readonly Dictionary<string, WellKnownObject> wellKnownObjects = new Dictionary<string, WellKnownObject>();
		private readonly List<BaseTlgClient> clients = new List<BaseTlgClient>();
		private TcpListener listener;
		private Thread acceptThread;

		public RemotingServer(IPEndPoint endPoint, IClientService clientService)
		{
			this.endPoint = endPoint;
			this.clientService = clientService;
		}

		/// <summary>Binds the type names of the telegrams the server reads.</summary>
		public SerializationBinder Binder { get; set; }

		/// <summary>Where the server listens once started (the port given, or the one chosen for port 0).</summary>
		public IPEndPoint LocalEndPoint
		{
			get { return (IPEndPoint)listener.LocalEndpoint; }
		}

		public void RegisterWellKnownObject(WellKnownObject wellKnownObject)
		{
			lock (wellKnownObjects)
			{
				wellKnownObjects[wellKnownObject.Name] = wellKnownObject;
				wellKnownObjects[wellKnownObject.Id.ToString()] = wellKnownObject;
			}
		}

		private WellKnownObject Find(string name)
		{
			WellKnownObject found;
			lock (wellKnownObjects)
				wellKnownObjects.TryGetValue(name ?? "", out found);
			return found;
		}

		public void Start()
		{
			listener = new TcpListener(endPoint);
			listener.Start();
			acceptThread = new Thread(AcceptLoop) { IsBackground = true, Name = "RemotingServer " + endPoint };
			acceptThread.Start();
		}

		private void AcceptLoop()
		{
			TcpListener listening = listener;
			while (true)
			{
				TcpClient tcpClient;
				try
				{
					tcpClient = listening.AcceptTcpClient();
				}
				catch (Exception)
				{
					return;
				}
				try
				{
					BaseTlgClient client = new BaseTlgClient(tcpClient, clientService, Find);
					if (Binder != null)
						client.Binder = Binder;
					lock (clients)
						clients.Add(client);
					client.Start();
				}
				catch (Exception e)
				{
					Logs.doTryLog("Socket remoting: klient kan ikke startes: " + e.Message, LogSeverity.Error);
					tcpClient.Close();
				}
			}
		}

		/// <summary>Stops listening and closes every client.</summary>
		public void Stop()
		{
			if (listener != null)
				listener.Stop();
			BaseTlgClient[] open;
			lock (clients)
			{
				open = clients.ToArray();
				clients.Clear();
			}
			foreach (BaseTlgClient client in open)
			{
				client.Close();
				client.WaitClosed(2000);
			}
		}

		public void Dispose()
		{
			Stop();
		}
	}
}
