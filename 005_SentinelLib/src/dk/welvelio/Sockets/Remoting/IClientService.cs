using dk.welvelio.Sockets.Remoting.Tlgs;

namespace dk.welvelio.Sockets.Remoting
{
	/// <summary>
	/// Told by RemotingServer of each client's life: created (accepted), connected (reading), every telegram
	/// received and sent, disconnected (the connection ended) and closed (all done).
	/// </summary>
	public interface IClientService
	{
		void Created(BaseTlgClient client);
		void Connected(BaseTlgClient client);
		void TlgTransfered(BaseTlgClient client, Tlg tlg);
		void TlgReceived(BaseTlgClient client, Tlg tlg);
		void Disconnected(BaseTlgClient client);
		void Closed(BaseTlgClient client);
	}
}
