/*
 * Keeps the registry of client connections and logged-in users and routes messages to a user, a
 * connection, a registered identifier or all connections. getOrCreateConnection creates each
 * Connection with connectionClosed as its closed callback, so a connection judged dead comes back
 * through removeConnection, which logs its users out, deletes its registrations, marks it closed
 * and publishes the new real-client count. Registration files a connection under its identifier
 * and unique id, and lastRegisteredConnections holds the newest one per identifier for
 * identifier-based sends. Logins keeps the user-to-connection pairs used for delivery and checks.
 */
using dk.welvelio.Communication;
using dk.welvelio.Log;
using dk.welvelio.Property;
using SentinelLib;
using System.Collections.Generic;
using System;

namespace Sentinel
{
	/// <summary>
	/// Tracks connections by AsyncReply, registrations by identifier and unique id, and users by
	/// the id from User.getUserId. Lock order is connectionsLock, then registeredConnections.
	/// </summary>
	public class Connections : IConnectionUsers, IUserConnections
	{
		/// <summary>
		/// After getOrCreateConnection replaces a client, several keys can map to one Connection
		/// until removeConnection rebuilds the dictionary keyed by each connection's current
		/// Client.
		/// </summary>
		private Dictionary<AsyncReply, Connection> connections = new Dictionary<AsyncReply, Connection>();
		/// <summary>Guards connections, which removeConnection replaces by a new dictionary.</summary>
		private readonly object connectionsLock = new object();
		/// <summary>
		/// Identifier, then unique id, to connection, so several clients with the same identifier
		/// can be registered at once.
		/// </summary>
		private Dictionary<String, Dictionary<String, Connection>> registeredConnections = new Dictionary<String, Dictionary<String, Connection>>();
		/// <summary>
		/// The newest registration per identifier; identifier-based sends go only to this one.
		/// </summary>
		private Dictionary<String, Connection> lastRegisteredConnections = new Dictionary<String, Connection>();
		/// <summary>
		/// Keyed by User.getUserId; entries are added here and never removed.
		/// </summary>
		private Dictionary<string, User> users = new Dictionary<string, User>();
		private Logins logins = new Logins();
		private static CachedProperty<bool> logConnectionWarnings = new CachedProperty<bool>("LogConnectionWarnings", false, 10000);

		public Connection getConnection(AsyncReply client)
		{
			lock (connectionsLock)
			{
				try
				{
					if (client == null)
					{
						return null;
					}
					if (!connections.ContainsKey(client))
					{
						return null;
					}
					return connections[client];
				}
				catch (Exception e)
				{
					// Any exception is logged and the lookup yields null.
					Logs.doTryLog("Connections.getConnection exception:" + e.ToString(), LogSeverity.ERROR);
				}

				return null;
			}
		}

		public AsyncReply getRegisteredClient(string identifier)
		{
			lock (registeredConnections)
			{
				// Calls the string overload, which takes the same lock again; the lock is
				// reentrant.
				Connection c = getConnection(identifier);

				if (c != null)
				{
					return c.Client;
				}
				return null;
			}
		}

		public void registerConnection(AsyncReply client, bool acceptsZippedBase64, Version clientVersion)
		{
			Logs.doTryLogState(this.GetType(), "registerConnection", "Start", string.Format("{0}", client.getUniqueId()));

			// Passing true replaces the reply target of an existing connection with this client.
			Connection c = getOrCreateConnection(client, true);
			c.AcceptsZippedBase64 = acceptsZippedBase64;
			c.ClientVersion = clientVersion;
			// Marks a fresh request and response, which clears the failure count, and reopens the
			// connection, so a client that registers again is not at once judged quarantined, dead
			// or closed.
			c.requestArrived();
			c.responseSent();
			c.EnsureNotClosed();
			Logs.doTryLog("Registrerer Sentinel klient " + c.Identifier, LogSeverity.INFORMATION);
			lock (registeredConnections)
			{
				if (!registeredConnections.ContainsKey(c.Identifier))
				{
					registeredConnections[c.Identifier] = new Dictionary<string, Connection>();
				}
				// A later registration with the same identifier becomes the target of
				// identifier-based sends.
				registeredConnections[c.Identifier][client.getUniqueId()] = c;
				lastRegisteredConnections[c.Identifier] = c;
			}

			Logs.doTryLogState(this.GetType(), "registerConnection", "End", string.Format("{0}", client.getUniqueId()));

		}
		public void unregisterConnection(AsyncReply client)
		{
			Logs.doTryLogState(this.GetType(), "unregisterConnection", "Start", string.Format("{0}", client.getUniqueId()));

			// An unknown client gets a connection that is created and removed at once.
			Connection c = getOrCreateConnection(client);
			Logs.doTryLog("Afregistrerer Sentinel klient " + c.Identifier, LogSeverity.INFORMATION);
			removeConnection(c);

			Logs.doTryLogState(this.GetType(), "unregisterConnection", "End", string.Format("{0}", client.getUniqueId()));
		}

		private void removeConnection(Connection c)
		{
			lock (connectionsLock)
			{
				// Rebuilds the dictionary instead of removing keys, which drops every key that
				// maps to c.
				Dictionary<AsyncReply, Connection> activeConnections = new Dictionary<AsyncReply, Connection>();
				foreach (Connection cc in connections.Values)
				{
					if (cc.Equals(c))
					{
						// Logs out all users on the connection before its registrations go.
						logins.LogoutAll(cc);
						lock (registeredConnections)
						{
							if (registeredConnections.ContainsKey(cc.Identifier))
							{
								if (registeredConnections[cc.Identifier].ContainsKey(cc.Client.getUniqueId()))
								{
									registeredConnections[cc.Identifier].Remove(cc.Client.getUniqueId());
									// Cleared only when it still points to this connection, so a
									// newer registration under the same identifier survives.
									if (lastRegisteredConnections.ContainsKey(cc.Identifier) && lastRegisteredConnections[cc.Identifier] == cc)
									{
										lastRegisteredConnections.Remove(cc.Identifier);
									}
								}
								// Empty inner maps are dropped, so IsClientRegistered sees no
								// stale identifier.
								if (registeredConnections[cc.Identifier].Count == 0)
								{
									registeredConnections.Remove(cc.Identifier);
								}
							}
						}
						Logs.doTryLog("Fjerner Sentinel klient " + cc.Identifier, LogSeverity.INFORMATION);
						cc.MarkAsClosed();
					}
					else
					{
						activeConnections[cc.Client] = cc;
					}
				}
				connections = activeConnections;
				numOfRealClientsChanged();
			}
		}
		private void connectionClosed(Object sender, EventArgs args)
		{
			// Raised by Connection.CheckDead; the sender is the dead connection.
			removeConnection((Connection)sender);
		}

		private Connection getConnection(string Identifier)
		{
			lock (registeredConnections)
			{
				if (!lastRegisteredConnections.ContainsKey(Identifier))
				{
					return null;
				}

				return lastRegisteredConnections[Identifier];
			}
		}
		private Connection getOrCreateConnection(AsyncReply client)
		{
			return getOrCreateConnection(client, false);
		}

		private Connection getOrCreateConnection(AsyncReply client, bool UpdateClient)
		{
			lock (connectionsLock)
			{
				Connection c = getConnection(client);

				if (c == null)
				{
					// The callback ties the connection's death to removeConnection.
					c = new Connection(client, this, new System.EventHandler(this.connectionClosed));
					connections[client] = c;
					this.numOfRealClientsChanged();
				}
				else if (UpdateClient)
				{
					c.UpdateClient(client); // so we have the latest client for impersonation
					// The key of the previous client stays alongside the new one until
					// removeConnection rebuilds the dictionary.
					connections[client] = c;
				}
				return c;
			}
		}
		private User getUser(string ydernr, string initialer)
		{
			lock (users)
			{
				string id = User.getUserId(ydernr, initialer);
				if (!users.ContainsKey(id))
				{
					return null;
				}
				return users[id];
			}
		}
		private User getOrCreateUser(string ydernr, string initialer)
		{
			lock (users)
			{
				// getUser takes the users lock again; reentrant locking lets the lookup and the
				// insert happen atomically.
				User user = getUser(ydernr, initialer);
				if (user == null)
				{
					user = new User(ydernr, initialer, this);
					users[user.getId()] = user;
				}
				return user;
			}
		}
		public void loginUser(string ydernr, string initialer, string loginId, AsyncReply client)
		{
			Logs.doTryLogState(this.GetType(), "loginUser", "Start", string.Format("{0} {1}_{2}", client.getUniqueId(), ydernr, initialer));

			Connection con = getOrCreateConnection(client);
			User user = getOrCreateUser(ydernr, initialer);
			// Recorded only for the connection's log entries.
			con.SetLastKnownUser(user);
			logins.LoginUser(con, user, loginId);

			Logs.doTryLogState(this.GetType(), "loginUser", "End", "");
		}
		public void logoutUser(string ydernr, string initialer, string loginId, AsyncReply client)
		{
			Logs.doTryLogState(this.GetType(), "logoutUser", "Start", string.Format("{0} {1}_{2}", client.getUniqueId(), ydernr, initialer));

			Connection con = getOrCreateConnection(client);
			User user = getOrCreateUser(ydernr, initialer);

			logins.LogoutUser(con, user, loginId);
			Logs.doTryLogState(this.GetType(), "logoutUser", "End", "");

		}

		public bool userIsOnConnection(string ydernr, string initialer, AsyncReply client)
		{
			// Looks up only, so unknown clients or users give false without creating anything.
			Connection con = getConnection(client);
			User user = getUser(ydernr, initialer);
			if (con == null || user == null)
			{
				return false;
			}
			return this.logins.UserLoggedIn(user, con);
		}

		public bool notifyUser(String ydernr, String initialer, String header, String text)
		{
			Logs.doTryLogState(this.GetType(), "notifyUser", "Start", "");
			User u = getUser(ydernr, initialer);
			if (u != null)
			{
				// True means only that the user is known, not that anything was delivered.
				u.notify(header, text);
				Logs.doTryLogState(this.GetType(), "notifyUser", "End", "true");
				return true;
			}

			if (logConnectionWarnings.GetValue())
			{
				Logs.doTryLog(string.Format("NotifyUser fejlede for brugeren {0} {1}", ydernr, initialer), LogSeverity.WARNING);
			}
			Logs.doTryLogState(this.GetType(), "notifyUser", "End", "false");
			return false;
		}
		public bool notifyConnection(AsyncReply client, String header, String text)
		{
			Logs.doTryLogState(this.GetType(), "notifyConnection", "Start", "");
			Connection c = getConnection(client);
			if (c != null)
			{
				c.notify(header, text);
				Logs.doTryLogState(this.GetType(), "notifyConnection", "End", "true");
				return true;
			}
				if (logConnectionWarnings.GetValue())
			{
				Logs.doTryLog(string.Format("NotifyConnection fejlede for forbindelsen {0}", client == null ? "NULL" : client.getSenderIdentifier()), LogSeverity.WARNING);
			}


			Logs.doTryLogState(this.GetType(), "notifyConnection", "End", "false");
			return false;
		}
		public bool userMessage(String ydernr, String initialer, String xml)
		{
			Logs.doTryLogState(this.GetType(), "userMessage", "Start", "");
			User u = getUser(ydernr, initialer);
			if (u != null)
			{
				u.message(xml);
				Logs.doTryLogState(this.GetType(), "userMessage", "End", "true");
				return true;
			}
			if (logConnectionWarnings.GetValue())
			{
				Logs.doTryLog(string.Format("UserMessage fejlede for brugeren {0} {1}", ydernr, initialer), LogSeverity.WARNING);
			}
			Logs.doTryLogState(this.GetType(), "userMessage", "End", "false");
			return false;
		}
		public bool userAndConnectionMessage(String ydernr, String initialer, AsyncReply client, String xml)
		{
			bool result = userMessage(ydernr, initialer, xml);
			// When the user is not logged in on this client, the client also gets the message
			// directly; the result is true when either target was found.
			if (!userIsOnConnection(ydernr, initialer, client))
			{
				result |= connectionMessage(client, xml);
			}
			if (!result && logConnectionWarnings.GetValue())
			{
				Logs.doTryLog(string.Format("UserAndConnectionMessage fejlede for brugeren {0} {1} og forbindelsen {2}", ydernr, initialer, client == null ? "NULL" : client.getSenderIdentifier()), LogSeverity.WARNING);
			}
			return result;
		}
		public bool connectionMessage(AsyncReply client, String xml)
		{
			Connection c = getConnection(client);
			if (c != null)
			{
				c.message(xml);
				return true;
			}
				if (logConnectionWarnings.GetValue())
			{
				Logs.doTryLog(string.Format("ConnectionMessage fejlede for forbindelsen {0}", client == null ? "NULL" : client.getSenderIdentifier()), LogSeverity.WARNING);
			}
			return false;
		}

		public void broadcastMessage(string xml)
		{
			// Copies the connections first, because message can end in removeConnection, which
			// takes connectionsLock and replaces the dictionary.
			List<Connection> clientConnections = new List<Connection>();
			// The copy is taken under connectionsLock and sent after the lock is released.
			lock (connectionsLock)
			{
				clientConnections.AddRange(connections.Values);
			}
			foreach (Connection c in clientConnections)
			{
				c.message(xml);
			}
		}
		public bool connectionMessage(string identifier, String xml)
		{
			bool result = false;

			// Resolves the identifier to the client of its newest registration.
			AsyncReply c = getRegisteredClient(identifier);

			if (c != null)
			{
				result = connectionMessage(c, xml);
			}
			
			if (!result && logConnectionWarnings.GetValue())
			{
				Logs.doTryLog(string.Format("ConnectionMessage2 fejlede for forbindelsen {0}", identifier), LogSeverity.WARNING);
			}
			return result;
		}
		public int numOfRealClients()
		{
			Logs.doTryLogState(this.GetType(), "numOfRealClients", "Start", "");

			int result = 0;
			lock (connectionsLock)
			{
				foreach (Connection connection in connections.Values)
				{
					// Uses the same "__" rule as Connection.IsRealClient.
					if (!connection.Identifier.StartsWith("__"))
					{
						result++;
					}
				}
			}

			Logs.doTryLogState(this.GetType(), "numOfRealClients", "End", "");
			return result;
		}
		public void numOfRealClientsChanged()
		{
			// Publishes the count as a property; called after every add or removal.
			Props.Add(SentinelLib.Constants.numOfRealClientsPropName, numOfRealClients());
		}


		public IEnumerable<Connection> getConnections(User user)
		{
			return logins.User2Connections(user);
		}



		public bool hasUsers(Connection connection)
		{
			return logins.HasUsers(connection);
		}

		public IEnumerable<User> getUsers(Connection connection)
		{
			return logins.Connection2User(connection);
		}

		internal void RequestArrived(AsyncReply client)
		{
			Logs.doTryLogState(this.GetType(), "RequestArrived", "Start", "");
			// Passing true also records the latest client for an existing connection, and an
			// unknown client gets a new connection.
			Connection con = getOrCreateConnection(client, true);
			if (con != null)
			{
				con.requestArrived();
			}

			Logs.doTryLogState(this.GetType(), "RequestArrived", "End", "");
		}

		internal bool IsClientRegistered(AsyncReply sender)
		{
			Logs.doTryLogState(this.GetType(), "IsClientRegistered", "", "");
			lock (registeredConnections)
			{
				// Registered only when both the identifier and this client's unique id are
				// present.
				return registeredConnections.ContainsKey(sender.getSenderIdentifier())
					&& registeredConnections[sender.getSenderIdentifier()].ContainsKey(sender.getUniqueId());
			}
		}

		internal System.Version GetClientVersion(AsyncReply client)
		{
			Connection con = getConnection(client);
			if (con == null)
			{
				// Matches the default that Connection gives when no version is set.
				return new System.Version(0, 0, 0, 0);
			}
			return con.ClientVersion;
		}
	}
}
