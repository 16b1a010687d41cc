/*
 * Carries request and reply telegrams both ways over one TCP connection. Send writes each Tlg as a
 * frame with a 4-byte little-endian length. A background reader, started by Start, parses frames
 * in Receive. It queues each Call telegram to the thread pool for Dispatch, and it wakes the
 * blocked Call whose Id matches a reply through the pending table. Objects passed by reference are
 * kept in exported under "ref:n" names that Dispatch looks up. Close only shuts the socket; the
 * reader's finally then reports the end and releases every waiting caller.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using dk.welvelio.Log;
using dk.welvelio.Sockets.Remoting.Tlgs;

namespace dk.welvelio.Sockets.Remoting
{
	/// <summary>
	/// One end of a telegram connection (see Tlg for the protocol): on the server one per accepted client, on the
	/// client side the base of RemotingClient. Reads telegrams on its own thread, runs incoming calls on the
	/// thread pool and hands back replies to the waiting callers.
	/// </summary>
	public class BaseTlgClient : IDisposable
	{
		/// <summary>
		/// Receive refuses a length of zero or less, or one above 64 MB (67,108,864 bytes), with an
		/// IOException; that ends the read loop and the connection.
		/// </summary>
		private const int MaxTlgLength = 64 * 1024 * 1024;

		private readonly TcpClient tcpClient;
		private readonly NetworkStream stream;
		private readonly IClientService clientService;
		private readonly Func<string, WellKnownObject> findWellKnown;
		private readonly object writeLock = new object();
		/// <summary>
		/// Maps a call Id to the caller blocked on it, and is guarded by locking the dictionary
		/// itself. Call checks closed under the same lock, so no call is added after the reader's
		/// finally has released all waiters.
		/// </summary>
		private readonly Dictionary<int, PendingCall> pending = new Dictionary<int, PendingCall>();
		/// <summary>
		/// Objects handed to the other end by reference, keyed "ref:n"; entries are never removed,
		/// so they live as long as this connection object.
		/// </summary>
		private readonly Dictionary<string, object> exported = new Dictionary<string, object>();
		private readonly ObjectIDGenerator exportIds = new ObjectIDGenerator();
		private readonly Thread reader;
		/// <summary>
		/// Interlocked.Increment yields 1, 2, 3 and so on, so concurrent callers get distinct Ids
		/// on this connection.
		/// </summary>
		private int nextId;
		/// <summary>
		/// 0 while open, 1 after the first Close; Interlocked.Exchange lets only the first Close
		/// shut the socket.
		/// </summary>
		private int closed;

		private class PendingCall
		{
			public readonly ManualResetEvent Done = new ManualResetEvent(false);
			public Tlg Reply;
		}

		internal BaseTlgClient(TcpClient tcpClient, IClientService clientService, Func<string, WellKnownObject> findWellKnown)
		{
			this.tcpClient = tcpClient;
			this.stream = tcpClient.GetStream();
			this.clientService = clientService;
			this.findWellKnown = findWellKnown;
			// Default binder; RemotingServer replaces it with its own, if it has one, before
			// calling Start.
			Binder = new RemotingBaseSerializationBinder();
			reader = new Thread(ReadLoop) { IsBackground = true, Name = "BaseTlgClient" };
			// Created is reported on the constructing thread, before the reader thread runs.
			if (clientService != null)
				clientService.Created(this);
		}

		/// <summary>Binds the type names of the telegrams this end reads.</summary>
		public SerializationBinder Binder { get; set; }

		internal void Start()
		{
			reader.Start();
		}

		/// <summary>Calls methodName on the other end's object and waits for its reply.</summary>
		internal object Call(string objectName, string methodName, object[] args)
		{
			PendingCall call = new PendingCall();
			int id = Interlocked.Increment(ref nextId);
			lock (pending)
			{
				// Checked inside the lock so a call can never be registered after the reader's
				// finally has released the waiters; otherwise it would wait forever.
				if (closed != 0)
					throw new RemotingException("Forbindelsen er lukket");
				pending.Add(id, call);
			}
			try
			{
				Send(new Tlg { Kind = Tlg.CALL, Id = id, ObjectName = objectName, MethodName = methodName, Args = args });
				// Woken by the reader with the reply, or by the reader's finally on disconnect,
				// which leaves Reply null.
				call.Done.WaitOne();
			}
			finally
			{
				// Removed in finally so a failed Send leaves no stale entry.
				lock (pending)
					pending.Remove(id);
			}
			if (call.Reply == null)
				throw new RemotingException("Forbindelsen blev lukket under kaldet " + objectName + "." + methodName);
			// The other end's exception object is rethrown as is, on the caller's thread.
			if (call.Reply.Exception != null)
				throw call.Reply.Exception;
			return call.Reply.Result;
		}

		private void Send(Tlg tlg)
		{
			MemoryStream buffer = new MemoryStream();
			// Reserves four bytes for the length, filled in after serializing, so the whole frame
			// goes out in one Write.
			buffer.Write(new byte[4], 0, 4);
			// The selector writes each MarshalByRefObject as a TlgObjectRef, and the context
			// carries this connection so Export keeps the object here.
			new BinaryFormatter(new MarshalByRefSelector(), new StreamingContext(StreamingContextStates.Remoting, this)).Serialize(buffer, tlg);
			byte[] bytes = buffer.GetBuffer();
			// Example: a 300-byte body gives length 0x012C, sent as bytes 2C 01 00 00.
			int length = (int)buffer.Length - 4;
			bytes[0] = (byte)length;
			bytes[1] = (byte)(length >> 8);
			bytes[2] = (byte)(length >> 16);
			bytes[3] = (byte)(length >> 24);
			// Whole frames are written under writeLock so replies from pool threads and calls from
			// callers never interleave on the stream.
			lock (writeLock)
				stream.Write(bytes, 0, (int)buffer.Length);
			if (clientService != null)
				clientService.TlgTransfered(this, tlg);
		}

		private Tlg Receive()
		{
			byte[] head = ReadExactly(4);
			// Null means the stream ended cleanly between frames, which ends ReadLoop without a
			// log entry.
			if (head == null)
				return null;
			int length = head[0] | head[1] << 8 | head[2] << 16 | head[3] << 24;
			if (length <= 0 || length > MaxTlgLength)
				throw new IOException("Ugyldig telegramlaengde " + length);
			byte[] body = ReadExactly(length);
			if (body == null)
				throw new IOException("Forbindelsen lukket midt i et telegram");
			// No surrogate is used when reading; TlgObjectRef.GetRealObject takes this connection
			// from the context to build its proxies.
			BinaryFormatter formatter = new BinaryFormatter(null, new StreamingContext(StreamingContextStates.Remoting, this));
			formatter.Binder = Binder;
			return (Tlg)formatter.Deserialize(new MemoryStream(body));
		}

		private byte[] ReadExactly(int count)
		{
			byte[] bytes = new byte[count];
			int read = 0;
			while (read < count)
			{
				// Read may return fewer bytes than asked, so it loops until count bytes arrive; 0
				// means the peer closed the connection.
				int n = stream.Read(bytes, read, count - read);
				if (n <= 0)
					return null;
				read += n;
			}
			return bytes;
		}

		private void ReadLoop()
		{
			if (clientService != null)
				clientService.Connected(this);
			try
			{
				Tlg tlg;
				while ((tlg = Receive()) != null)
				{
					if (clientService != null)
						clientService.TlgReceived(this, tlg);
					if (tlg.Kind == Tlg.CALL)
					{
						Tlg call = tlg;
						// Copied to a fresh local because tlg is reassigned by the loop. Running
						// calls on the pool keeps reading going, so a called method can itself
						// call back and still receive its reply.
						ThreadPool.QueueUserWorkItem(state => Dispatch(call));
					}
					else
					{
						PendingCall waiting;
						// A reply whose Id has no waiter is dropped.
						lock (pending)
							pending.TryGetValue(tlg.Id, out waiting);
						if (waiting != null)
						{
							waiting.Reply = tlg;
							waiting.Done.Set();
						}
					}
				}
			}
			catch (Exception e)
			{
				// Failures after this side's own Close are expected and are not logged.
				if (closed == 0)
					Logs.doTryLog("Socket remoting: forbindelsen afbrudt: " + e.Message, LogSeverity.Info);
			}
			finally
			{
				// Order matters. Close marks the connection closed so no new Call registers.
				// Disconnected is reported next, then every waiter is woken with a null Reply,
				// then Closed.
				Close();
				if (clientService != null)
					clientService.Disconnected(this);
				lock (pending)
				{
					foreach (PendingCall waiting in pending.Values)
						waiting.Done.Set();
				}
				if (clientService != null)
					clientService.Closed(this);
			}
		}

		private void Dispatch(Tlg call)
		{
			Tlg reply = new Tlg { Kind = Tlg.REPLY, Id = call.Id, ObjectName = call.ObjectName, MethodName = call.MethodName };
			try
			{
				object target;
				Type[] interfaces;
				// Well-known objects expose their declared interface and its base interfaces;
				// exported objects expose every interface of their runtime type.
				WellKnownObject wellKnown = findWellKnown == null ? null : findWellKnown(call.ObjectName);
				if (wellKnown != null)
				{
					target = wellKnown.Instance;
					interfaces = new[] { wellKnown.InterfaceType }.Concat(wellKnown.InterfaceType.GetInterfaces()).ToArray();
				}
				else
				{
					lock (exported)
						exported.TryGetValue(call.ObjectName ?? "", out target);
					if (target == null)
						throw new RemotingException("Ukendt objekt " + call.ObjectName);
					interfaces = target.GetType().GetInterfaces();
				}
				int argCount = call.Args == null ? 0 : call.Args.Length;
				// The method is chosen by name and argument count only, so the first overload with
				// that count wins.
				MethodInfo method = interfaces.SelectMany(i => i.GetMethods())
					.FirstOrDefault(m => m.Name == call.MethodName && m.GetParameters().Length == argCount);
				if (method == null)
					throw new RemotingException("Ukendt metode " + call.ObjectName + "." + call.MethodName);
				try
				{
					reply.Result = method.Invoke(target, call.Args);
				}
				catch (TargetInvocationException e)
				{
					// Unwrapped so the caller receives the method's own exception.
					throw e.InnerException;
				}
			}
			catch (Exception e)
			{
				reply.Exception = e;
			}
			// If the reply cannot be serialized, a second reply carrying a RemotingException keeps
			// the caller from waiting forever; any send failure is only logged.
			try
			{
				try
				{
					Send(reply);
				}
				catch (SerializationException e)
				{
					Send(new Tlg { Kind = Tlg.REPLY, Id = call.Id, Exception = new RemotingException("Svaret kan ikke serialiseres: " + e.Message) });
				}
			}
			catch (Exception e)
			{
				Logs.doTryLog("Socket remoting: svar kan ikke sendes: " + e.Message, LogSeverity.Info);
			}
		}

		/// <summary>Keeps obj for calls from the other end and returns the name they use.</summary>
		internal string Export(object obj)
		{
			lock (exported)
			{
				bool first;
				// ObjectIDGenerator returns the same id for the same object, so exporting an
				// object again reuses its name, for example "ref:1".
				string name = "ref:" + exportIds.GetId(obj, out first);
				exported[name] = obj;
				return name;
			}
		}

		/// <summary>A proxy for an object of the other end, implementing the first of interfaces the binder finds.</summary>
		internal object MakeProxy(string name, string assemblyName, string typeName, string[] interfaceNames)
		{
			List<Type> interfaces = new List<Type>();
			Type type = Bind(assemblyName, typeName);
			// The concrete type counts only when it is itself an interface; otherwise the
			// interfaces come from the listed names.
			if (type != null && type.IsInterface)
				interfaces.Add(type);
			foreach (string interfaceName in interfaceNames)
			{
				// Names take the form "Type, Assembly", as MarshalByRefSelector writes them. The
				// part before the first ", " is the type and the rest is the assembly.
				int comma = interfaceName.IndexOf(", ");
				Type found = Bind(interfaceName.Substring(comma + 2), interfaceName.Substring(0, comma));
				if (found != null && found.IsInterface && !interfaces.Contains(found))
					interfaces.Add(found);
			}
			// Without any interface the proxy cannot be typed, so deserializing the telegram
			// fails.
			if (interfaces.Count == 0)
				throw new SerializationException("Ingen kendt interface for " + typeName);
			return new TlgProxy(this, name, interfaces.ToArray()).GetTransparentProxy();
		}

		private Type Bind(string assemblyName, string typeName)
		{
			try
			{
				return Binder.BindToType(assemblyName, typeName);
			}
			catch (Exception)
			{
				// A name that cannot be bound becomes null and is skipped.
				return null;
			}
		}

		/// <summary>Ends the connection; the reading thread then reports Disconnected and Closed.</summary>
		public void Close()
		{
			if (Interlocked.Exchange(ref closed, 1) != 0)
				return;
			try
			{
				tcpClient.Close();
			}
			catch (Exception)
			{
			}
		}

		internal void WaitClosed(int millis)
		{
			// Joining from the reader thread itself would never return, so that case, like an
			// ended reader, returns at once.
			if (reader.IsAlive && Thread.CurrentThread != reader)
				reader.Join(millis);
		}

		public void Dispose()
		{
			Close();
		}
	}
}
