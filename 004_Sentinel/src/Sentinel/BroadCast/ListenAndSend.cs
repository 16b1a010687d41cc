using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using dk.welvelio.Log;

namespace Sentinel.BroadCast
{
	/// <summary>
	/// Discovery of the local server: listens for UDP datagrams on udpPort and answers each sender alone with
	/// "SentinelLocalServer:&lt;serverPort&gt;", so a client learns where the server is. It never broadcasts.
	/// </summary>
	public class ListenAndSend
	{
		private UdpClient udp;

		public bool Start(int udpPort, int serverPort)
		{
			try
			{
				udp = new UdpClient(new IPEndPoint(IPAddress.Any, udpPort));
			}
			catch (SocketException e)
			{
				Logs.doTryLog("Kan ikke lytte efter forespørgsler på UDP port " + udpPort + ": " + e.Message, LogSeverity.Warn);
				return false;
			}
			byte[] answer = Encoding.ASCII.GetBytes("SentinelLocalServer:" + serverPort);
			new Thread(() =>
			{
				try
				{
					while (true)
					{
						IPEndPoint sender = new IPEndPoint(IPAddress.Any, 0);
						udp.Receive(ref sender);
						udp.Send(answer, answer.Length, sender);
					}
				}
				catch (Exception)
				{
					// the socket is closed: discovery ends
				}
			}) { IsBackground = true, Name = "ListenAndSend" }.Start();
			return true;
		}
	}
}
