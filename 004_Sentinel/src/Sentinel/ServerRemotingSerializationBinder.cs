/*
 * Redirects three concrete remoting types found in a serialized stream to their interface types
 * during deserialization. Every other type is left to the base binder.
 */
using System;
using dk.welvelio.Sockets.Remoting;
using dk.welvelio.Communication;
using dk.welvelio.Property;
using dk.welvelio.Log;
using System.Reflection;
using Sentinel;

namespace Sentinel
{
	public class ServerRemotingSerializationBinder : RemotingBaseSerializationBinder 
	{
		public override Type BindToType(string assemblyName, string typeName) 
		{ 
			// Only the simple assembly name is compared below, so the version, culture and key
			// parts of the incoming name do not affect the match.
			AssemblyName tmpAssemblyname = new AssemblyName(assemblyName);

			if (tmpAssemblyname.Name.Equals(
				typeof(RemoteLog).Assembly.GetName().Name) && 
				typeName.Equals(typeof(RemoteLog).FullName)) 
			{
				return typeof(ILog);
			}

			if (tmpAssemblyname.Name.Equals
                (typeof(RemoteProperties).Assembly.GetName().Name) && 
				typeName.Equals(typeof(RemoteProperties).FullName)) 
			{
				return typeof(IProperties);
			}

			if (tmpAssemblyname.Name.Equals
				(typeof(ServerInterface).Assembly.GetName().Name) && 
				typeName.Equals(typeof(ServerInterface).FullName)) 
			{
				return typeof(IServerInterface);
			}

			// Reached when none of the three pairs match on both assembly and type name.
			return base.BindToType(assemblyName, typeName);
		}

	}

}
