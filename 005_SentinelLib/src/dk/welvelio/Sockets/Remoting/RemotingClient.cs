using System;
using System.Net;
using System.Net.Sockets;

namespace dk.welvelio.Sockets.Remoting
{
	/// <summary>
	/// The client end of socket remoting (see Tlg): connects to a RemotingServer and hands out proxies for its
	/// well-known objects. Objects the client passes (e.g. its IAsyncReply) are called back over the same connection.
	/// </summary>
	public class RemotingClient : BaseTlgClient
	{
		public RemotingClient(IPEndPoint endPoint) : base(Connect(endPoint), null, null)
		{
			Start();
		}

		private static TcpClient Connect(IPEndPoint endPoint)
		{
			TcpClient tcpClient = new TcpClient(endPoint.AddressFamily);
			tcpClient.Connect(endPoint);
			return tcpClient;
		}

		/// <summary>A proxy for the server's well-known object objectName (its name or id).</summary>
		public object GetObject(Type interfaceType, string objectName)
		{
			return new TlgProxy(this, objectName, new[] { interfaceType }).GetTransparentProxy();
		}
	}
}
