/*
 * Holds a user identified by an upper-cased ydernr and initialer. It passes notifications and XML
 * messages to every connection that the supplied IUserConnections returns for this user.
 */
using System;

namespace Sentinel
{
	public class User
	{
		public IUserConnections connections;
        public String ydernr;
        public String initialer;

        public User(String ydernr, String initialer, IUserConnections connections)
        {
			// Both strings are upper-cased here, so a null argument throws.
			this.ydernr = ydernr.ToUpperInvariant();
			this.initialer = initialer.ToUpperInvariant();
			this.connections = connections;
        }
        /// <summary>
        /// For example, "ab12" and "xy" give "AB12_XY". It matches getId for a user built from the
        /// same values.
        /// </summary>
        public static String getUserId(String ydernr, String initialer)
        {
            return (ydernr + "_" + initialer).ToUpperInvariant();
        }
        public String getId()
        {
            return User.getUserId(ydernr, initialer);
        }
        public void notify(String header, String text)
        {
			foreach (Connection connection in this.connections.getConnections(this))
			{
				connection.notify(header, text);
			}
        }
        public void message(String xml)
        {
			foreach (Connection connection in this.connections.getConnections(this))
			{
				connection.message(xml);
			}
        }
	}
}
