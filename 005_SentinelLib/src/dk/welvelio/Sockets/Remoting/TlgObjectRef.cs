/*
 * Passes MarshalByRefObjects through a telegram by reference. When sending, MarshalByRefSelector
 * writes a TlgObjectRef in place of any MarshalByRefObject. It records the name the connection in
 * the StreamingContext exported it under, together with its assembly, type and interface names.
 * When reading, the TlgObjectRef is rebuilt from those values and, as an IObjectReference, is
 * replaced by the proxy that the receiving connection's MakeProxy returns.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;

namespace dk.welvelio.Sockets.Remoting
{
	/// <summary>
	/// Writes a MarshalByRefObject into a telegram as a reference (see Tlg): the sending BaseTlgClient (the
	/// StreamingContext's Context) keeps the object and the reader gets a TlgProxy in its place.
	/// </summary>
	internal class MarshalByRefSelector : ISurrogateSelector, ISerializationSurrogate
	{
		public ISerializationSurrogate GetSurrogate(Type type, StreamingContext context, out ISurrogateSelector selector)
		{
			// Only types derived from MarshalByRefObject get this surrogate; everything else
			// serializes normally.
			selector = typeof(MarshalByRefObject).IsAssignableFrom(type) ? this : null;
			return selector == null ? null : this;
		}

		public void ChainSelector(ISurrogateSelector selector)
		{
			throw new NotSupportedException();
		}

		public ISurrogateSelector GetNextSelector()
		{
			return null;
		}

		public void GetObjectData(object obj, SerializationInfo info, StreamingContext context)
		{
			Type type = obj.GetType();
			// SetType makes the reader construct a TlgObjectRef instead of the original type.
			info.SetType(typeof(TlgObjectRef));
			info.AddValue("name", ((BaseTlgClient)context.Context).Export(obj));
			info.AddValue("assembly", type.Assembly.FullName);
			info.AddValue("type", type.FullName);
			// Each interface is written as "FullName, AssemblyFullName", the form MakeProxy
			// splits.
			info.AddValue("interfaces", type.GetInterfaces().Select(i => i.FullName + ", " + i.Assembly.FullName).ToArray());
		}

		public object SetObjectData(object obj, SerializationInfo info, StreamingContext context, ISurrogateSelector selector)
		{
			throw new NotSupportedException();
		}
	}

	[Serializable]
	internal class TlgObjectRef : ISerializable, IObjectReference
	{
		private readonly string name;
		private readonly string assemblyName;
		private readonly string typeName;
		private readonly string[] interfaceNames;

		private TlgObjectRef(SerializationInfo info, StreamingContext context)
		{
			name = info.GetString("name");
			assemblyName = info.GetString("assembly");
			typeName = info.GetString("type");
			interfaceNames = (string[])info.GetValue("interfaces", typeof(string[]));
		}

		public object GetRealObject(StreamingContext context)
		{
			return ((BaseTlgClient)context.Context).MakeProxy(name, assemblyName, typeName, interfaceNames);
		}

		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			throw new NotSupportedException();
		}
	}
}
