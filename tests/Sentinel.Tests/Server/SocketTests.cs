/*
 * Runs the server with socket connections switched on and checks both socket paths: remoting over
 * a port ten above the configured one, and the pseudo socket server on the configured port, which
 * carries HTTP calls on to the server's regular endpoint. SocketServer picks the port pair and
 * passes it to LocalServer as registry values. SocketTests shares one such server, and the
 * shutdown test starts its own.
 */
using System.Linq;
using System.Net;
using System.Net.Sockets;
using dk.welvelio.Log;
using dk.welvelio.Sockets.Remoting;
using PseudoSentinel;
using Xunit;

namespace Sentinel.Tests.Server
{
    /// <summary>
    /// The server with UseSocketConnection = Ja and LogSocketRemoting: socket remoting on LocalServerNewSocketPort (left
    /// at its default, LocalServerSocketPort + 10) and the pseudo socket server on LocalServerSocketPort.
    /// </summary>
    public class SocketServer : LocalServer
    {
        /// <summary>
        /// The configured pseudo socket port; socket remoting listens on SocketPort + 10.
        /// </summary>
        public readonly int SocketPort;

        public SocketServer() : this(FreePortPair()) { }

        /// <summary>
        /// Registry entries are passed as triples of name, type and value.
        /// </summary>
        private SocketServer(int socketPort) : base("UseSocketConnection", "string", "Ja", "LocalServerSocketPort", "int", socketPort.ToString(),
            "LogSocketRemoting", "string", "true")
        {
            SocketPort = socketPort;
        }

        /// <summary>A free port p whose p + 10 is free too.</summary>
        private static int FreePortPair()
        {
            // Binding to port 0 lets the system choose a free port p, which stays bound while p +
            // 10 is probed. Both are released before returning so the server can bind them, and if
            // p + 10 is taken the loop tries again.
            while (true)
            {
                var first = new TcpListener(IPAddress.Loopback, 0);
                first.Start();
                int port = ((IPEndPoint)first.LocalEndpoint).Port;
                try
                {
                    var second = new TcpListener(IPAddress.Loopback, port + 10);
                    second.Start();
                    second.Stop();
                    return port;
                }
                catch (SocketException) { }
                finally { first.Stop(); }
            }
        }
    }

    [Collection("Server")]
    public class SocketTests : IClassFixture<SocketServer>
    {
        private readonly SocketServer server;
        public SocketTests(SocketServer server) { this.server = server; }

        [Fact]
        public void ClientOverSocketRemotingGetsTheSameRepliesAsOverHttp()
        {
            using (var connection = new RemotingClient(new IPEndPoint(IPAddress.Loopback, server.SocketPort + 10)))
            {
                // The same Client helper as over HTTP, here built on the socket connection, so it
                // runs through the same register, keepalive, echo, log and property steps.
                var client = new Client(connection, "sokkelklient");
                Assert.Equal(0, client.Register(zipped: true));
                Assert.Equal("<HelloClient/>", client.All().First());
                Assert.Equal("31", client.KeepAlive());
                client.Post("<echo><tekst>hej</tekst></echo>");
                Assert.Equal("<echo><tekst>hej</tekst></echo>", client.Next("echo"));
                client.Server.getLog().log("fjernlog over sokkel", LogSeverity.Info);
                Assert.Equal(server.Port.ToString(), client.Server.getProperties()["LocalServerPort"].ToString());
                Assert.Equal(0, client.Send("<Unregister/>"));
            }
            // After the connection is disposed, the log must show the socket life cycle; the
            // Closed line is checked first, through LogHas.
            Assert.True(server.LogHas("] Closed"));
            string log = server.Log();
            Assert.Contains("Registrerer Sentinel klient sokkelklient", log);
            Assert.Contains("fjernlog over sokkel", log);
            foreach (string life in new[] { "Created", "Connected", "TlgReceived", "TlgTransfered", "Disconnected" })
                Assert.Contains("] " + life, log);
        }

        [Fact]
        public void PseudoSocketServerCarriesAClientToTheHttpPortAndReportsAPortItCannotTake()
        {
            // The URL points at the pseudo socket port, so the call is carried on to the HTTP
            // port.
            var client = new Client("http://127.0.0.1:" + server.SocketPort + "/SentinelLocalServer/ServerInterface", "relaeklient");
            Assert.Equal(0, client.Register());
            Assert.Equal("<HelloClient/>", client.All().First());
            client.Post("<echo><tekst>via sokkel</tekst></echo>");
            Assert.Equal("<echo><tekst>via sokkel</tekst></echo>", client.Next("echo"));
            Assert.Equal(0, client.Send("<Unregister/>"));

            // A second SocketCommunicationServer can't bind the port the server already holds, and
            // its error names the port and address.
            var taken = new SocketCommunicationServer("127.0.0.1", server.Port, server.SocketPort);
            Assert.True(taken.hasError());
            Assert.Contains("port " + server.SocketPort + " for ipAdresse 127.0.0.1", taken.getError());
        }

        [Fact]
        public void SigtermClosesBothSocketPorts()
        {
            using (var own = new SocketServer())
            {
                Assert.True(own.Stop());
                Assert.Contains("Stopper Socket Communication Sever", own.Log());
                // After Stop, connecting to either port must fail, which shows both listeners are
                // closed.
                foreach (int port in new[] { own.SocketPort, own.SocketPort + 10 })
                    Assert.Throws<SocketException>(() => new TcpClient().Connect(IPAddress.Loopback, port));
            }
        }
    }
}
