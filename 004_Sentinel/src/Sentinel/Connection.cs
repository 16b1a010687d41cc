/*
 * Buffers outgoing XML for one client connection and delivers it through a shared pool of
 * background threads. notify and message drop the text when the connection is closed, dead or
 * quarantined; otherwise EnqueueMessage adds it to the connection's own queue and puts the
 * connection once on the static connectionQueue. CheckQueueThreads tops the pool up to the
 * configured size, and each worker waits on queueEvent, takes one connection and drains it in
 * SendMessages. Successful sends clear the failure count, while failures and silence from the
 * client lead to quarantine or death, and death raises the closed callback.
 */
using dk.welvelio.Communication;
using dk.dalvilix.Job;
using dk.welvelio.Log;
using dk.welvelio.Property;
using SentinelLib;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace Sentinel
{
	public class Connection
	{
		/// <summary>
		/// Reset by each enqueue of a connection and set by a worker that finds connectionQueue
		/// empty after its round, so waiters learn that no connection is left waiting for a worker.
		/// </summary>
		public static WaitHandle AllDone { get { return allDone; } }

		/// <summary>
		/// Gates the quarantine, closed and close log entries; IsDead logs at ERROR whether or not
		/// this is on.
		/// </summary>
		private static CachedProperty<bool> logConnectionWarnings = new CachedProperty<bool>("LogConnectionWarnings", false, 10000);
		/// <summary>
		/// Target pool size. It is reread from properties at most once per 60 seconds in
		/// CheckQueueThreads, so 10 applies only until the first read.
		/// </summary>
		private static int numberOfReplyThreads = 10;
		private IConnectionUsers users;
		private ThreadSafeBool acceptsZippedBase64 = new ThreadSafeBool(false);
		private DateTime lastRequest = DateTime.MinValue;
		private DateTime lastResponse = DateTime.MinValue;
		/// <summary>
		/// Pending messages for this connection, oldest first, guarded by lock(messages).
		/// </summary>
		private Queue<string> messages = new Queue<string>();
		/// <summary>
		/// Connections waiting for a worker, shared by all instances; the Contains check and
		/// connectionQueued keep each connection in it at most once.
		/// </summary>
		private static Queue<Connection> connectionQueue = new Queue<Connection>();
		/// <summary>
		/// True from a successful EnsureConnectionQueued until a worker starts SendMessages, so a
		/// burst of messages queues the connection only once.
		/// </summary>
		private ThreadSafeBool connectionQueued = new ThreadSafeBool(false);
		/// <summary>
		/// Lets only one worker at a time drain this connection's messages.
		/// </summary>
		private ThreadSafeBool isSending = new ThreadSafeBool(false);
		/// <summary>
		/// Set on every enqueue and reset by DequeueConnection when it finds the queue empty, so
		/// idle workers block in WaitOne instead of spinning.
		/// </summary>
		private static ManualResetEvent queueEvent = new ManualResetEvent(false);
		private static List<Thread> threads = new List<Thread>();
		private AsyncReply client;
		public User lastKnownUser;
		private static ManualResetEvent allDone = new ManualResetEvent(true);
		private System.EventHandler closed;
		private Version version;
		/// <summary>
		/// Failures since the last successful send; responseSent resets it, and a value of 2 or
		/// more makes IsDead true.
		/// </summary>
		private int NoOfFailedResponses;
		private bool isClosed;
		/// <summary>
		/// Null until the first CheckQueueThreads, which forces the first property read.
		/// </summary>
		private static Stopwatch sinceReplyThreadsRead;
		/// <summary>
		/// Sum of pending messages over all connections, changed only through Interlocked.
		/// </summary>
		private static long totalMessagesInQueues = 0;

		/// <summary>
		/// Can the client accept messages compressed as base64
		/// </summary>
		public bool AcceptsZippedBase64 { get { return acceptsZippedBase64.Value; } set { acceptsZippedBase64.Value = value; } }
		public bool DataIgnored { get; set; }

		public Version ClientVersion { get { return version != null ? version : new Version(0,0,0,0); } set { version = value; } }

		/// <summary>
		/// Returns the unique id that idetifies this client 
		/// </summary>
		public dk.welvelio.Communication.AsyncReply Client { get { return client; } }

		/// <summary>
		/// Read from the current client, so it follows any replacement made by UpdateClient.
		/// </summary>
		public string Identifier { get { return client.getSenderIdentifier(); } }

		public Connection(AsyncReply client, IConnectionUsers users, System.EventHandler closed)
		{
			this.client = client;
			this.users = users;
			this.closed = closed;
		}
		/// <summary>
		/// Passes this connection as sender; Connections registers connectionClosed here, which
		/// removes the connection from its registry.
		/// </summary>
		protected void OnClosed()
		{
			if (this.closed != null)
			{
				this.closed(this, null);
			}
		}

		/// <summary>
		/// Updatere den tid hvor der senest kom en request fra klienten
		/// Requests er kald fra klienten til serveren
		/// </summary>
		public void requestArrived()
		{
			lastRequest = DateTime.Now;
		}
		/// <summary>
		/// Updaterer den tid hvor der senest blev sendt et svar til klienten
		/// </summary>
		public void responseSent()
		{
			NoOfFailedResponses = 0;
			lastResponse = DateTime.Now;
		}
		public void responseFailed()
		{
			// Two failures in a row with no successful send between them bring the count to 2, so
			// CheckDead finds the connection dead and raises closed.
			NoOfFailedResponses++;
			CheckDead();
		}
		public void EnsureNotClosed()
		{
			// Clears the flag MarkAsClosed sets, so a client that registers again can receive
			// messages on the same object.
			isClosed = false;
		}
		/// <summary>
		/// Er det en rigtig klient, eller en "falsk" klient der bruges til at modtage meddelelser til brugere
		/// </summary>
		/// <returns></returns>
		public bool IsRealClient()
		{
			// Identifiers starting with "__" are pseudo clients used for user delivery; they are
			// never quarantined or judged dead.
			return !Identifier.StartsWith("__");
		}
		/// <summary>
		/// Er forbindelsen i karrantæne. Det vil som udgangspunkt være hvis der er gået for lang tid siden hvor
		/// der kom en request i forbindelsen
		/// </summary>
		/// <returns></returns>
		public bool IsQuarantined()
		{
			bool quarantined;
			// A real client becomes quarantined once five minutes pass after its last request:
			// with the last request six minutes ago, messages are dropped but the connection is
			// kept.
			quarantined = IsRealClient() && lastRequest.AddMinutes(5) < DateTime.Now;
			if (quarantined && logConnectionWarnings.GetValue())
			{
				Logs.doTryLog("Connection: Forbindelse er sat i karrantæne " + Identifier +
					", sidst kendte bruger " + (lastKnownUser == null ? "" : lastKnownUser.getId()), LogSeverity.WARNING);
			}
			return quarantined;
		}
		/// <summary>
		/// Er forbindelsen lukket?
		/// </summary>
		/// <returns></returns>
		public bool IsClosed()
		{
			bool closed;
			closed = isClosed;
			if (closed && logConnectionWarnings.GetValue())
			{
				Logs.doTryLog("Connection: Forbindelsen er lukket " + Identifier + ", sidst kendte bruger " +
					(lastKnownUser == null ? "" : lastKnownUser.getId()), LogSeverity.WARNING);
			}
			return closed;
		}
		/// <summary>
		/// Forbindelsen betragtes som tabt hvis der er gået længere tid siden sidste request
		/// eller som det kan ses nedenfor.
		/// Når forbindelsen betragtes som død bliver abonnementerne slettet og den fjernet
		/// </summary>
		/// <returns></returns>
		public bool IsDead()
		{
			bool dead;
			// Dead after 60 minutes without a request, or after two or more failures in a row;
			// pseudo clients are never dead.
			dead = IsRealClient() && ( lastRequest.AddMinutes(60) < DateTime.Now || !(NoOfFailedResponses < 2) );
			if (dead)
			{
				Logs.doTryLog("Connection: Forbindelse antages at være død " + Identifier + ", sidst kendte bruger " +
					(lastKnownUser == null ? "" : lastKnownUser.getId()), LogSeverity.ERROR);
			}
			return dead;
		}
		/// <summary>
		/// Checker om forbindelsen er død
		/// Hvis det er tilfældet bliver Closed eventet kaldt
		/// </summary>
		/// <returns></returns>
		public bool CheckDead()
		{
			// Every call that finds the connection dead raises closed again.
			bool dead = IsDead();
			if (dead)
			{
				OnClosed();
			}
			return dead;
		}
		/// <summary>
		/// Er der logget nogle brugere ind på denne forbindelse
		/// </summary>
		/// <returns></returns>
		public bool hasUsers()
		{
			return this.users.hasUsers(this);
		}

		public void notify(String header, String text)
		{
			Logs.doTryLogState(GetType(), "notify", "Start", "");
			try
			{
				// Order matters: a closed connection returns before CheckDead can raise closed,
				// and quarantine is checked last; in each case the text is dropped silently.
				if (IsClosed())
				{
					return;
				}
				if (CheckDead())
				{
					return;
				}
				if (IsQuarantined())
				{
					return;
				}

				try
				{
					// The notification is wrapped in a notification element and goes through the
					// same queue and send path as message.
					EnqueueMessage(string.Format("<notification><header>{0}</header><text>{1}</text></notification>", header, text));
				}
				catch (Exception ex)
				{
					// Here a failure is only logged, whereas message also counts it as a failed
					// response.
					Logs.doTryLog("Fejl i Connection.notify: " + ex.Message, LogSeverity.ERROR);

				}
			}
			finally
			{
				Logs.doTryLogState(GetType(), "notify", "End", "");
			}
		}
		public void message(String xml)
		{
			Logs.doTryLogState(GetType(), "message", "Start", "");
			try
			{
				if (IsClosed())
				{
					return;
				}
				if (CheckDead())
				{
					return;
				}
				if (IsQuarantined())
				{
					return;
				}

				try
				{
					EnqueueMessage(xml);
				}
				catch (Exception ex)
				{
					Logs.doTryLog(string.Format("Fejl i Connection.message for forbindelse {0}, {1}", Identifier, ex.Message), LogSeverity.ERROR);
					// Counts toward the two failures that make the connection dead.
					responseFailed();
				}
			}
			finally
			{
				Logs.doTryLogState(GetType(), "message", "End", "");
			}
		}

		private static void CheckQueueThreads()
		{
			Logs.doTryLogState(typeof(Connection), "CheckQueueThreads", "Start", "");
			try
			{
				lock (threads)
				{
					Logs.doTryLogState(typeof(Connection), "CheckQueueThreads", "Locked threads", "");

					if (sinceReplyThreadsRead == null || sinceReplyThreadsRead.ElapsedMilliseconds > 60000)
					{
						sinceReplyThreadsRead = Stopwatch.StartNew();
						numberOfReplyThreads = Props.GetInt(SentinelLib.Constants.NumOfReplyThreadsPropName, Constants.defaultNumOfReplyThreads);
					}
					// Only adds threads: with 10 running and a target of 12 it starts 2, and a
					// lower target stops none.
					for (int i = threads.Count; i < numberOfReplyThreads; i++)
					{
						// Background threads do not keep the process alive at shutdown.
						Thread T = new Thread(new ThreadStart(SendThreadProc)) { IsBackground = true };
						threads.Add(T);
						T.Start();
					}
				}

				Logs.doTryLogState(typeof(Connection), "CheckQueueThreads", "Unlocking threads", "");

			}
			finally
			{
				Logs.doTryLogState(typeof(Connection), "CheckQueueThreads", "End", "");

			}
		}
		private static void SendThreadProc()
		{
			Logs.doTryLogState(typeof(Connection), "SendThreadProc", "Start", "");
			try
			{
				while (true)
				{
					queueEvent.WaitOne();
					Logs.doTryLogState(typeof(Connection), "SendThreadProc", "Calling DequeueConnection()", "");
					// Can return null when another worker took the last connection; the loop then
					// blocks again because DequeueConnection reset queueEvent.
					Connection C = DequeueConnection();

					if (C != null)
					{
						C.SendMessages();
					}
					lock (connectionQueue)
					{
						Logs.doTryLogState(typeof(Connection), "SendThreadProc", "Locked connectionQueue", "");

						if (connectionQueue.Count == 0)
						{
							allDone.Set();
						}
					}
				}
			}
			finally
			{
				// Reached only when the loop ends through an exception, such as the abort from
				// StopResponses; removing the thread lets a later CheckQueueThreads start a
				// replacement.
				Logs.doTryLogState(typeof(Connection), "SendThreadProc", "Ending", "");

				lock (threads)
				{
					Logs.doTryLogState(typeof(Connection), "SendThreadProc", "Locked threads 2", "");

					threads.Remove(Thread.CurrentThread);
				}
				Logs.doTryLogState(typeof(Connection), "SendThreadProc", "End", "");

			}
		}

		private static void EnqueueConnection(Connection connection)
		{
			Logs.doTryLogState(typeof(Connection), "EnqueConnection", "Start", "");
			lock (connectionQueue)
			{
				Logs.doTryLogState(typeof(Connection), "EnqueConnection", "Locked connectionQueue", "");

				// Takes the threads lock while holding connectionQueue, so that lock order must be
				// kept elsewhere.
				CheckQueueThreads();
				if (connection != null && !connectionQueue.Contains(connection))
				{
					connectionQueue.Enqueue(connection);
					// allDone is reset before queueEvent is set, so the queued connection is never
					// reported as done before a worker has taken it.
					allDone.Reset();
					queueEvent.Set();
				}
			}
			Logs.doTryLogState(typeof(Connection), "EnqueConnection", "End", "");
		}
		private static Connection DequeueConnection()
		{
			Logs.doTryLogState(typeof(Connection), "DequeueConnection", "Start", "");
			try
			{
				lock (connectionQueue)
				{
					Logs.doTryLogState(typeof(Connection), "DequeueConnection", "Locked connectionQueue", "");
					Connection connection = null;
					if (connectionQueue.Count > 0)
					{
						connection = connectionQueue.Dequeue();
					}
					else
					{
						queueEvent.Reset();
					}
					return connection;
				}
			}
			finally
			{
				Logs.doTryLogState(typeof(Connection), "DequeueConnection", "End", "");
			}
		}


		private void EnqueueMessage(string message)
		{
			Logs.doTryLogState(typeof(Connection), "EnqueueMessage", "Start", "");
			try
			{
				lock (messages)
				{
					Logs.doTryLogState(typeof(Connection), "EnqueueMessage", "Locked messages", "");

					messages.Enqueue(message);
					// Enqueueing and queuing the connection under the same lock keeps
					// SendMessages' final recheck consistent with this message.
					Interlocked.Increment(ref totalMessagesInQueues);

					EnsureConnectionQueued();
				}
			}
			finally
			{
				Logs.doTryLogState(typeof(Connection), "EnqueueMessage", "End", "");
			}
		}

		private void EnsureConnectionQueued()
		{
			if (connectionQueued.TrySet(true))
			{
				try
				{
					EnqueueConnection(this);
				}
				catch (Exception)
				{
					Logs.doTryLog("Can't put connection on queue", LogSeverity.ERROR);
					// On failure the flag is cleared, so the next message tries to queue the
					// connection again.
					connectionQueued.Value = false;
				}
			}
		}
		private string DequeueMessage()
		{

			Logs.doTryLogState(typeof(Connection), "DequeueMessage", "Start", "");
			try
			{
				lock (messages)
				{
					Logs.doTryLogState(typeof(Connection), "DequeueMessage", "Locked messages", "");

					string message = null;
					if (messages.Count > 0)
					{
						message = messages.Dequeue();
						Interlocked.Decrement(ref totalMessagesInQueues);
					}
					return message;
				}
			}
			finally
			{
				Logs.doTryLogState(typeof(Connection), "DequeueMessage", "End", "");
			}
		}
		private void SendMessages()
		{
			// Cleared first, so a message that arrives while sending queues the connection again.
			connectionQueued.Value = false;

			Logs.doTryLogState(typeof(Connection), "SendMessages", "Start", "");
			try
			{
				// When another worker is already sending, this one returns at once; that worker's
				// loop or its final recheck covers the messages.
				if (isSending.TrySet(true))
				{
					try
					{
						// Drains until empty; messages taken while the connection is closed, dead
						// or quarantined are discarded by the continue statements.
						for (string s = DequeueMessage(); s != null; s = DequeueMessage())
						{
							if (IsClosed())
							{
								continue;
							}
							if (CheckDead())
							{
								continue;
							}
							if (IsQuarantined())
							{
								continue;
							}
							try
							{
								if (AcceptsZippedBase64)
								{
									s = dk.dalvilix.Util.Zip.ToZippedBase64Command(s, 9000);
								}
								// Sends on the current client; success resets the failure count,
								// and an exception counts one failure.
								InterfaceUtil.cryptReply(client, s);
								responseSent();
							}
							catch (Exception ex)
							{
								Logs.doTryLog(string.Format("Fejl i Connection.SendMessages på forbindelse {0}, {1} ", Identifier, ex.Message), LogSeverity.ERROR);
								responseFailed();
							}
						}
					}
					finally
					{
						// After isSending is released, pending messages are checked once more: one
						// queued during the loop may have been taken by a worker whose TrySet
						// failed, and it would otherwise wait for the next message.
						isSending.Value = false;
						lock (messages)
						{
							if (messages.Count > 0)
							{
								EnsureConnectionQueued();
							}
						}
					}
				}
			}
			finally
			{
				Logs.doTryLogState(typeof(Connection), "SendMessages", "End", "");
			}
		}
		internal void MarkAsClosed()
		{
			Logs.doTryLogState(typeof(Connection), "MarkAsClosed", "Start", "");
			try
			{
				// notify, message and SendMessages drop messages from now on until EnsureNotClosed
				// is called.
				isClosed = true;
				if (logConnectionWarnings.GetValue())
				{
					Logs.doTryLog("Connection: Forbindelse til klient lukket " + Identifier +
						", sidst kendte bruger " + (lastKnownUser == null ? "" : lastKnownUser.getId()), LogSeverity.NOTICE);
				}
			}
			finally
			{
				Logs.doTryLogState(typeof(Connection), "MarkAsClosed", "End", "");
			}
		}

		internal static void StopResponses()
		{
			Logs.doTryLogState(typeof(Connection), "StopResponses", "Start", "");
			try
			{
				lock (threads)
				{
					Logs.doTryLogState(typeof(Connection), "StopResponses", "Locked threads", "");

					// Each aborted worker's finally waits for this lock, so the list is not
					// changed during the loop; a later enqueue starts new threads.
					foreach (Thread t in threads)
					{
						t.Abort();
					}
				}
			}
			finally
			{
				Logs.doTryLogState(typeof(Connection), "StopResponses", "End", "");
			}
		}

		internal void SetLastKnownUser(User u)
		{
			lastKnownUser = u;
		}

		internal static long NumOfReplyThreads()
		{
			lock (threads)
			{
				Logs.doTryLogState(typeof(Connection), "NumOfReplyThreads", "Locked threads", "");

				return threads.Count;
			}
		}

		internal static long NumOfConnectionsInQueue()
		{
			lock (connectionQueue)
			{
				Logs.doTryLogState(typeof(Connection), "NumOfConnectionsInQueue", "Locked connectionQueue", "");
				return connectionQueue.Count;
			}
		}

		internal static long NumOfMessagesInQueues()
		{
			// Interlocked.Read keeps the 64-bit read atomic on 32-bit platforms.
			return Interlocked.Read(ref totalMessagesInQueues);
		}

		internal void UpdateClient(AsyncReply client)
		{
			// Identifier and later sends follow the new client.
			this.client = client;
		}
	}
}
