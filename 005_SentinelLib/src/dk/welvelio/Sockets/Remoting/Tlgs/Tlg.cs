using System;

namespace dk.welvelio.Sockets.Remoting.Tlgs
{
	/// <summary>
	/// One telegram of socket remoting. The protocol, the same both ways on one TCP connection:
	/// <list type="bullet">
	/// <item>A frame is a 4-byte little-endian length followed by that many bytes: one Tlg serialized with
	/// BinaryFormatter (at most 64 MB). The receiver deserializes it through the Binder of its side
	/// (RemotingServer.Binder / BaseTlgClient.Binder), which may map type names onto interfaces.</item>
	/// <item>Call: Id (the caller's running number), ObjectName (a well-known object's name or id, or a
	/// reference "ref:n" handed out earlier on this connection), MethodName (a method of the object's
	/// interface, chosen by name and number of arguments) and Args. Reply: the same Id and Result, or
	/// Exception when the call threw. Calls run in parallel; either side may call the other.</item>
	/// <item>An object that is a MarshalByRefObject (e.g. the IAsyncReply inside an AsyncReply, or the
	/// RemoteLog that getLog returns) is not copied: the sender keeps it under "ref:n" and writes its type and
	/// interface names; the receiver gets a proxy that sends its calls down the same connection as Call
	/// telegrams. References live as long as the connection.</item>
	/// </list>
	/// </summary>
	[Serializable]
	public class Tlg
	{
		public const int CALL = 1;
		public const int REPLY = 2;

		public int Kind { get; set; }
		public int Id { get; set; }
		public string ObjectName { get; set; }
		public string MethodName { get; set; }
		public object[] Args { get; set; }
		public object Result { get; set; }
		public Exception Exception { get; set; }

		public override string ToString()
		{
			return (Kind == CALL ? "Call " : "Reply ") + Id + " " + ObjectName + "." + MethodName;
		}
	}
}
