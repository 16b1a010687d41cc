/*
 * Bundles a connection, a user and a login id string into one value with value equality. The
 * constructor rejects any null part, so Equals and GetHashCode can use all three without null
 * checks. Two Logins built separately from equal parts are equal and hash alike, which lets Logins
 * find a stored entry by building a fresh one.
 */
using System;

namespace Sentinel
{
    class Login
    {
        public static string defaultLoginId = "__DEFAULT__";

        public Connection connection { get; private set; }
        public User user { get; private set; }
        public string loginId { get; private set; }

        /// <summary>
        /// Throws ArgumentException, not ArgumentNullException, for each null argument, checking
        /// connection, then user, then loginId.
        /// </summary>
        public Login(Connection connection, User user, string loginId)
        {
            if (connection == null)
            {
                throw new ArgumentException("Login: connection can't be null", "connection");
            }

            if (user == null)
            {
                throw new ArgumentException("Login: user can't be null", "user");
            }

            if (loginId == null)
            {
                throw new ArgumentException("Login: loginId can't be null", "loginId");
            }

            this.connection = connection;
            this.user = user;
            this.loginId = loginId;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (!(obj is Login))
            {
                return false;
            }

            // This is a shortcut: objects that are equal must have equal hashes, so a hash
            // mismatch proves inequality before the field-by-field comparison runs.
            if (this.GetHashCode() != obj.GetHashCode())
            {
                return false;
            }

            Login login = (Login)obj;

            if (!this.connection.Equals(login.connection))
            {
                return false;
            }

            if (!this.user.Equals(login.user))
            {
                return false;
            }

            if (!this.loginId.Equals(login.loginId))
            {
                return false;
            }

            return true;
        }

        public override int GetHashCode()
        {
            // The three hashes are combined with XOR, which ignores their order; if two of them
            // are equal they cancel out, for example 5 ^ 5 ^ 9 gives 9.
            return connection.GetHashCode() ^ user.GetHashCode() ^ loginId.GetHashCode();
        }
    }
}
