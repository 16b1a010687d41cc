using System;

namespace dk.welvelio.Sockets.Remoting
{
	/// <summary>
	/// An object a RemotingServer serves to its clients under a name (or its id); only the methods of the
	/// interface can be called.
	/// </summary>
	public class WellKnownObject
	{
		public WellKnownObject(string name, Type interfaceType, object instance, Guid id)
		{
			Name = name;
			InterfaceType = interfaceType;
			Instance = instance;
			Id = id;
		}

		public string Name { get; private set; }
		public Type InterfaceType { get; private set; }
		public object Instance { get; private set; }
		public Guid Id { get; private set; }
	}
}
