/*
 * A named service that starts, stops and signals when it has stopped.
 */
using System.Threading;

namespace SentinelServer.Services
{
	public interface IService
	{
		string ServiceName { get; }

		void start();

		void stop(bool terminate);

		WaitHandle IsStopped { get; }
	}
}
