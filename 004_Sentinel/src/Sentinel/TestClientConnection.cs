/*
 * Tests whether a client still answers by sending it a hello reply on a separate thread and
 * waiting a bounded time for that send to finish.
 */
using System;
using System.Threading;
using dk.welvelio.Log;
using dk.welvelio.Communication;

namespace Sentinel
{
	class TestClientConnection
	{
		private AsyncReply testClientConnSender;
		/// <summary>
		/// 2 means no outcome yet, 0 means sent and 1 means the send threw; testConnection resets
		/// it to 2 before each test.
		/// </summary>
		private int testClientConnResult = 2;
		private ManualResetEvent isReady = new ManualResetEvent(false);

		public TestClientConnection(AsyncReply client)
		{
			testClientConnSender = client;
		}

		private void testClientConn()
		{
			try
			{
				InterfaceUtil.cryptReply(testClientConnSender, "<HelloClient/>");
				testClientConnResult = 0;
			}
			catch (Exception exp)
			{
				Logs.doTryLog("testClientConn: " + Environment.NewLine + exp.ToString(), LogSeverity.Error);
				testClientConnResult = 1;
			}

			// Signalled after both success and failure, so the waiting caller wakes as soon as the
			// outcome is known.
			isReady.Set();
		}

		public bool testConnection(int timeout)
		{
			bool result = false;

			testClientConnResult = 2;
			isReady.Reset();
			Thread testClientConnThread = new Thread(new ThreadStart(testClientConn));
			testClientConnThread.Start();

			// timeout is in seconds, so 5 waits at most 5000 ms.
			isReady.WaitOne((timeout * 1000));
			if (testClientConnResult == 0)
			{
				result = true;
			}
			else if (testClientConnResult != 1)
				// Reply has not yet been received, terminate the thread
				testClientConnThread.Abort();

			// False after a failed send and after a timeout.
			return result;
		}
	}
}
