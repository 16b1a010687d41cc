/*
 * Starts a remoting server on loopback, registers one service under a fresh Guid, then has a
 * client fetch a proxy by that Guid and call it. The test passes only if the server-side
 * InvalidOperationException reaches the client with its type and message intact.
 */
using System;
using System.Net;
using dk.welvelio.Sockets.Remoting;
using Xunit;

namespace Sentinel.Tests.Sockets
{
    public interface IFailService
    {
        int Fail();
    }

    /// <summary>What Server/SocketTests does not reach through the server: an object found by its id, an exception carried back.</summary>
    public class RemotingServerTests
    {
        private class FailService : IFailService
        {
            public int Fail()
            {
                throw new InvalidOperationException("fejl");
            }
        }

        [Fact]
        public void AnObjectFoundByItsIdThrowsItsExceptionAtTheClient()
        {
            // Port 0 lets the system pick a free port, so the client must read the real endpoint
            // from LocalEndPoint.
            var server = new RemotingServer(new IPEndPoint(IPAddress.Loopback, 0), null);
            server.Binder = new RemotingBaseSerializationBinder();
            var id = Guid.NewGuid();
            server.RegisterWellKnownObject(new WellKnownObject("Fail", typeof(IFailService), new FailService(), id));
            server.Start();
            try
            {
                using (var client = new RemotingClient(server.LocalEndPoint))
                {
                    // The lookup key is the Guid's string form, the same id passed at
                    // registration, rather than the name "Fail".
                    var byId = (IFailService)client.GetObject(typeof(IFailService), id.ToString());
                    var e = Assert.Throws<InvalidOperationException>(() => byId.Fail());
                    Assert.Equal("fejl", e.Message);
                }
            }
            finally
            {
                // Stopping in finally releases the listener even when an assertion above fails.
                server.Stop();
            }
        }
    }
}
