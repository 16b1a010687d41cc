using System;
using System.Reflection;
using System.Runtime.Serialization;

namespace dk.welvelio.Sockets.Remoting
{
	/// <summary>
	/// Finds the types named in a telegram: by the full assembly name, else by the simple assembly name among the
	/// loaded assemblies; null when not found. Subclasses map further names (e.g. onto interfaces).
	/// </summary>
	public class RemotingBaseSerializationBinder : SerializationBinder
	{
		public override Type BindToType(string assemblyName, string typeName)
		{
			Type type = Type.GetType(typeName + ", " + assemblyName, false);
			if (type != null)
				return type;
			string simpleName = new AssemblyName(assemblyName).Name;
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				if (assembly.GetName().Name == simpleName)
					return assembly.GetType(typeName, false);
			}
			return null;
		}
	}
}
