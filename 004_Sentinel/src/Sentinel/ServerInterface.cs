/*
 * Exposes the server to remote callers as a MarshalByRefObject and forwards each call unchanged to
 * the Server singleton.
 */
using System;
using dk.welvelio.Communication;
using dk.welvelio.Log;
using dk.welvelio.Property;

namespace Sentinel
{
	public class ServerInterface : MarshalByRefObject, IServerInterface
	{
		public ServerInterface()
		{
		}
		/// <summary>
		/// Server.getInstance is looked up on every call, so this object holds no state.
		/// </summary>
		public object postCommand(AsyncReply sender, String xml)
		{
			return Server.getInstance().postCommand(sender, xml);
		}
		
		public ILog getLog()
		{
			return Server.getInstance().getLog();
		}
		public IProperties getProperties()
		{
			return Server.getInstance().getProperties();
		}
		public object sendCommand(AsyncReply sender, string xml)
		{
			return Server.getInstance().sendCommand(sender, xml);
		}
	}
}
