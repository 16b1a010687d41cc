/*
 * Lookups between connections and users, one each way, and a status enum holding only FAILED.
 */
using System.Collections.Generic;

namespace Sentinel
{
	public interface IConnectionUsers
	{
		bool hasUsers(Connection connection);
	}

	public interface IUserConnections
	{
		IEnumerable<Connection> getConnections(User user);
	}

	public enum eStatus
	{
		FAILED = 1
	}
}
