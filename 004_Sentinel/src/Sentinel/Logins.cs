/*
 * Tracks which users are logged in on which connections. It keeps a master set of Login values
 * plus four indexes: by connection, by user, user to connection to logins, and connection to user
 * to logins. Every operation locks on the instance, and AddLogin and RemoveLogin update all
 * indexes together, pruning any key whose set becomes empty. That pruning lets queries treat a
 * key's presence as "has at least one login". Queries return copied lists, so callers can
 * enumerate them outside the lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Sentinel
{
    class Logins
    {
        /// <summary>
        /// Membership in this set gates every add and remove: adding an existing login does
        /// nothing, and removing an unknown login does nothing.
        /// </summary>
        HashSet<Login> logins = new HashSet<Login>();

        /// <summary>
        /// A connection appears here only while it has at least one login, and HasUsers and
        /// LogoutAll rely on that.
        /// </summary>
        Dictionary<Connection, HashSet<Login>> connection2Logins =
            new Dictionary<Connection, HashSet<Login>>();

        Dictionary<User, HashSet<Login>> user2Logins =
            new Dictionary<User, HashSet<Login>>();

        /// <summary>
        /// The nested index behind UserLoggedIn and User2Connections; an inner entry is removed
        /// once its login set empties.
        /// </summary>
        Dictionary<User, Dictionary<Connection, HashSet<Login>>> u2c2ls =
            new Dictionary<User, Dictionary<Connection, HashSet<Login>>>();

        /// <summary>
        /// The mirror of u2c2ls, used by Connection2User.
        /// </summary>
        Dictionary<Connection, Dictionary<User, HashSet<Login>>> c2u2ls =
            new Dictionary<Connection, Dictionary<User, HashSet<Login>>>();

        /// <summary>
        /// The association becomes the Login's loginId, so one user can hold several logins on the
        /// same connection under different association strings. A null argument throws from the
        /// Login constructor before any lock is taken.
        /// </summary>
        public void LoginUser(Connection connection, User user, string association)
        {
            Login login = new Login(connection, user, association);

            AddLogin(login);
        }

        /// <summary>
        /// The fresh Login is equal to the stored one through value equality, so RemoveLogin finds
        /// it; logging out a pair that was never logged in does nothing.
        /// </summary>
        public void LogoutUser(Connection connection, User user, string association)
        {
            Login login = new Login(connection, user, association);

            RemoveLogin(login);
        }

        public void LogoutAll(Connection connection)
        {
            lock (this)
            {
                if (connection2Logins.ContainsKey(connection))
                {
                    // Iterates over a copy because RemoveLogin changes, and may delete, the live
                    // set, and enumerating that set would then throw. The nested lock in
                    // RemoveLogin is taken again by the same thread, which Monitor allows.
                    foreach (Login login in new HashSet<Login>(connection2Logins[connection]))
                    {
                        RemoveLogin(login);
                    }
                }
            }
        }

        /// <summary>
        /// Returns true if any login exists for the pair, whatever its login id, because empty
        /// inner entries are always pruned.
        /// </summary>
        internal bool UserLoggedIn(User user, Connection connection)
        {
            lock (this)
            {
                return u2c2ls.ContainsKey(user) &&
                    u2c2ls[user].ContainsKey(connection);
            }
        }

        public bool HasUsers(Connection connection)
        {
            lock (this)
            {
                return connection2Logins.ContainsKey(connection);
            }
        }

        /// <summary>
        /// Returns an empty list for an unknown user; the copy is taken under the lock so later
        /// logins do not affect it.
        /// </summary>
        public IEnumerable<Connection> User2Connections(User user)
        {
            List<Connection> connections = new List<Connection>();

            lock (this)
            {
                if (u2c2ls.ContainsKey(user))
                {
                    connections.AddRange(u2c2ls[user].Keys);
                }
            }

            return connections;
        }

        public IEnumerable<User> Connection2User(Connection connection)
        {
            List<User> list = new List<User>();

            lock (this)
            {
                if (c2u2ls.ContainsKey(connection))
                {
                    list.AddRange(c2u2ls[connection].Keys);
                }
            }

            return list;
        }

        /// <summary>
        /// The master-set check makes a duplicate add a no-op, so none of the four indexes ever
        /// receives a second copy.
        /// </summary>
        private void AddLogin(Login login)
        {
            lock (this)
            {
                if (!logins.Contains(login))
                {
                    logins.Add(login);

                    //
                    // Insert into login dict indexed by users
                    //
                    if (!user2Logins.ContainsKey(login.user))
                    {
                        user2Logins.Add(login.user, new HashSet<Login>());
                    }

                    if (!user2Logins[login.user].Contains(login))
                    {
                        user2Logins[login.user].Add(login);
                    }

                    //
                    // Insert into login dict indexed by connection
                    //
                    if (!connection2Logins.ContainsKey(login.connection))
                    {
                        connection2Logins.Add(login.connection, new HashSet<Login>());
                    }

                    if (!connection2Logins[login.connection].Contains(login))
                    {
                        connection2Logins[login.connection].Add(login);
                    }

                    //
                    // Insert into u2c2ls
                    //
                    if (!u2c2ls.ContainsKey(login.user))
                    {
                        u2c2ls.Add(login.user, new Dictionary<Connection, HashSet<Login>>());
                    }

                    if (!u2c2ls[login.user].ContainsKey(login.connection))
                    {
                        u2c2ls[login.user].Add(login.connection, new HashSet<Login>());
                    }

                    if (!u2c2ls[login.user][login.connection].Contains(login))
                    {
                        u2c2ls[login.user][login.connection].Add(login);
                    }

                    //
                    // Insert into c2u2ls
                    //
                    if (!c2u2ls.ContainsKey(login.connection))
                    {
                        c2u2ls.Add(login.connection, new Dictionary<User, HashSet<Login>>());
                    }

                    if (!c2u2ls[login.connection].ContainsKey(login.user))
                    {
                        c2u2ls[login.connection].Add(login.user, new HashSet<Login>());
                    }

                    if (!c2u2ls[login.connection][login.user].Contains(login))
                    {
                        c2u2ls[login.connection][login.user].Add(login);
                    }
                }
            }
        }

        /// <summary>
        /// Removal prunes from the inside out. For example, if user U has logins (C1,"a") and
        /// (C1,"b"), removing "a" leaves one entry under u2c2ls[U][C1]. Removing "b" then empties
        /// that set, drops C1, finds U's dictionary empty and drops U, so UserLoggedIn(U, C1)
        /// becomes false.
        /// </summary>
        private void RemoveLogin(Login login)
        {
            lock (this)
            {
                if (logins.Contains(login))
                {
                    logins.Remove(login);

                    //
                    // Remove from login dict indexed by users
                    //
                    if (user2Logins.ContainsKey(login.user) &&
                        user2Logins[login.user].Contains(login))
                    {
                        user2Logins[login.user].Remove(login);

                        if (user2Logins[login.user].Count() == 0)
                        {
                            user2Logins.Remove(login.user);
                        }
                    }

                    //
                    // Remove from login dict indexed by connection
                    //
                    if (connection2Logins.ContainsKey(login.connection) &&
                        connection2Logins[login.connection].Contains(login))
                    {
                        connection2Logins[login.connection].Remove(login);

                        if (connection2Logins[login.connection].Count() == 0)
                        {
                            connection2Logins.Remove(login.connection);
                        }
                    }

                    //
                    // Remove from u2c2ls
                    //
                    if (u2c2ls.ContainsKey(login.user) &&
                        u2c2ls[login.user].ContainsKey(login.connection) &&
                        u2c2ls[login.user][login.connection].Contains(login))
                    {
                        u2c2ls[login.user][login.connection].Remove(login);

                        if (u2c2ls[login.user][login.connection].Count() == 0)
                        {
                            u2c2ls[login.user].Remove(login.connection);

                            // Only checked after the inner set was removed, since a user with
                            // other connections still keeps its entry.
                            if (u2c2ls[login.user].Count == 0)
                            {
                                u2c2ls.Remove(login.user);
                            }
                        }
                    }

                    //
                    // Remove from c2u2ls
                    //
                    if (c2u2ls.ContainsKey(login.connection) &&
                        c2u2ls[login.connection].ContainsKey(login.user) &&
                        c2u2ls[login.connection][login.user].Contains(login))
                    {
                        c2u2ls[login.connection][login.user].Remove(login);

                        if (c2u2ls[login.connection][login.user].Count() == 0)
                        {
                            c2u2ls[login.connection].Remove(login.user);

                            // This mirrors the user-side pruning, so a connection with no users
                            // left disappears from c2u2ls as well as from connection2Logins.
                            if (c2u2ls[login.connection].Count == 0)
                            {
                                c2u2ls.Remove(login.connection);
                            }
                        }
                    }
                }
            }
        }
    }
}
