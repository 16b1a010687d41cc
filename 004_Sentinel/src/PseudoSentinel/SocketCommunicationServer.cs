using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using dk.welvelio.Log;

namespace PseudoSentinel
{
	/// <summary>
	/// The pseudo socket server: listens on socketPort of ipAddr and relays each socket client, byte for byte both
	/// ways, to the server's HTTP port on the same address, so what a client writes reaches the server as over
	/// HTTP and the answers come back on the socket. A port it can't take is reported by hasError/getError.
	/// </summary>
	public class SocketCommunicationServer
	{
		private readonly string ipAddr;
		private readonly int httpServerPort;
		private readonly List<TcpClient> open = new List<TcpClient>();
		private TcpListener listener;
		private string error;

		public SocketCommunicationServer(string ipAddr, int httpServerPort, int socketPort)
		{
			this.ipAddr = ipAddr;
			this.httpServerPort = httpServerPort;
			try
			{
				listener = new TcpListener(IPAddress.Parse(ipAddr), socketPort);
				listener.Start();
				new Thread(AcceptLoop) { IsBackground = true, Name = "SocketCommunicationServer " + socketPort }.Start();
			}
			catch (Exception e)
			{
				listener = null;
				error = String.Format("Lokal Server SocketCommunicationServer kan ikke lytte på port {0} for ipAdresse {1}: {2}", socketPort, ipAddr, e.Message);
			}
		}

		public bool hasError()
		{
			return error != null;
		}

		public string getError()
		{
			return error;
		}

		private void AcceptLoop()
		{
			TcpListener listening = listener;
			while (true)
			{
				TcpClient client;
				try
				{
					client = listening.AcceptTcpClient();
				}
				catch (Exception)
				{
					return;
				}
				TcpClient server = new TcpClient(AddressFamily.InterNetwork);
				try
				{
					server.Connect(IPAddress.Parse(ipAddr), httpServerPort);
				}
				catch (Exception e)
				{
					Logs.doTryLog("SocketCommunicationServer: kan ikke forbinde til port " + httpServerPort + ": " + e.Message, LogSeverity.Error);
					client.Close();
					continue;
				}
				lock (open)
				{
					open.Add(client);
					open.Add(server);
				}
				int[] running = { 2 };
				Relay(client, server, running);
				Relay(server, client, running);
			}
		}

		/// <summary>
		/// Copies from one socket to the other; at the end of input it ends the output's sending side, and when both
		/// directions are done (or one fails) it closes both.
		/// </summary>
		private void Relay(TcpClient from, TcpClient to, int[] running)
		{
			new Thread(() =>
			{
				byte[] buffer = new byte[8192];
				bool failed = false;
				try
				{
					NetworkStream input = from.GetStream();
					NetworkStream output = to.GetStream();
					int n;
					while ((n = input.Read(buffer, 0, buffer.Length)) > 0)
						output.Write(buffer, 0, n);
					to.Client.Shutdown(SocketShutdown.Send);
				}
				catch (Exception)
				{
					failed = true;
				}
				if (Interlocked.Decrement(ref running[0]) == 0 || failed)
				{
					Close(from);
					Close(to);
				}
			}) { IsBackground = true, Name = "SocketCommunicationServer relay" }.Start();
		}

		private void Close(TcpClient client)
		{
			lock (open)
				open.Remove(client);
			client.Close();
		}

		/// <summary>Stops listening and closes every relayed connection.</summary>
		public void Stop()
		{
			if (listener != null)
				listener.Stop();
			TcpClient[] clients;
			lock (open)
			{
				clients = open.ToArray();
				open.Clear();
			}
			foreach (TcpClient client in clients)
				client.Close();
		}
	}
}
