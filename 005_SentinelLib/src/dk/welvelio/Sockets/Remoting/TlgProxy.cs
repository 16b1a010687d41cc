/*
 * Turns calls on a transparent proxy into telegram calls. Invoke sends each interface method
 * through BaseTlgClient.Call under the object name, then returns the result or the thrown
 * exception as the return message. The first interface is the proxy's type, and CanCastTo also
 * allows casts to the others and to their base interfaces.
 */
using System;
using System.Linq;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;

namespace dk.welvelio.Sockets.Remoting
{
	/// <summary>Stands for an object of the other end of a connection: each call becomes a Call telegram.</summary>
	internal class TlgProxy : RealProxy, IRemotingTypeInfo
	{
		private readonly BaseTlgClient connection;
		private readonly string objectName;
		private readonly Type[] interfaces;

		public TlgProxy(BaseTlgClient connection, string objectName, Type[] interfaces) : base(interfaces[0])
		{
			this.connection = connection;
			this.objectName = objectName;
			this.interfaces = interfaces;
		}

		public string TypeName
		{
			get { return interfaces[0].FullName; }
			set { }
		}

		public bool CanCastTo(Type fromType, object o)
		{
			return fromType == typeof(object) || interfaces.Any(i => fromType.IsAssignableFrom(i));
		}

		public override IMessage Invoke(IMessage msg)
		{
			IMethodCallMessage call = (IMethodCallMessage)msg;
			try
			{
				object result;
				// Methods declared on object run locally on the proxy, and GetType answers with
				// the first interface, so no telegram is sent for them.
				if (call.MethodBase.DeclaringType == typeof(object))
					result = call.MethodName == "GetType" ? interfaces[0] : call.MethodBase.Invoke(this, call.Args);
				else
					result = connection.Call(objectName, call.MethodName, call.Args);
				return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
			}
			catch (Exception e)
			{
				// Exceptions, including the RemotingException for a closed connection, reach the
				// caller as if the proxied method had thrown them.
				return new ReturnMessage(e, call);
			}
		}
	}
}
