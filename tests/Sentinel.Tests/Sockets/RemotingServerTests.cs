using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;
using dk.welvelio.Communication;
using dk.welvelio.Log;
using dk.welvelio.Sockets.Remoting;
using dk.welvelio.Sockets.Remoting.Tlgs;
using Xunit;

namespace Sentinel.Tests.Sockets
{
    public interface IEchoService
    {
        string Echo(AsyncReply sender, string text);
        ILog GetLog();
        int Fail();
    }

    public class RemotingServerTests
    {
        private class EchoService : IEchoService
        {
            public readonly List<string> Logged = new List<string>();

            // Answers at once and also replies through the sender's callback, as postCommand does.
            public string Echo(AsyncReply sender, string text)
            {
                int answer = sender.getReply().reply("reply:" + text);
                return "echo:" + text + ":" + answer;
            }

            public ILog GetLog()
            {
                return new RemoteLog(new ListLog(Logged));
            }

            public int Fail()
            {
                throw new InvalidOperationException("fejl");
            }
        }

        private class ListLog : ILog
        {
            private readonly List<string> lines;
            public ListLog(List<string> lines) { this.lines = lines; }
            public void log(string message, LogSeverity severity) { lock (lines) lines.Add(message); }
        }

        private class Replies : MarshalByRefObject, IAsyncReply
        {
            public readonly List<string> Received = new List<string>();
            public int reply(string command) { lock (Received) Received.Add(command); return 7; }
        }

        private class Events : IClientService
        {
            public readonly List<string> Seen = new List<string>();
            private void Add(string e) { lock (Seen) Seen.Add(e); }
            public void Created(BaseTlgClient client) { Add("Created"); }
            public void Connected(BaseTlgClient client) { Add("Connected"); }
            public void TlgTransfered(BaseTlgClient client, Tlg tlg) { Add("TlgTransfered"); }
            public void TlgReceived(BaseTlgClient client, Tlg tlg) { Add("TlgReceived"); }
            public void Disconnected(BaseTlgClient client) { Add("Disconnected"); }
            public void Closed(BaseTlgClient client) { Add("Closed"); }
        }

        [Fact]
        public void CallAndCallbackOverSocket()
        {
            var service = new EchoService();
            var events = new Events();
            var server = new RemotingServer(new IPEndPoint(IPAddress.Loopback, 0), events);
            server.Binder = new RemotingBaseSeializationBinder();
            var id = Guid.NewGuid();
            server.RegisterWellKnowObject(new WellKnownObject("Echo", typeof(IEchoService), service, id));
            server.Start();
            try
            {
                var replies = new Replies();
                var sender = new AsyncReply(replies);
                using (var client = new RemotingClient(server.LocalEndPoint))
                {
                    var echo = (IEchoService)client.GetObject(typeof(IEchoService), "Echo");
                    Assert.Equal("echo:hej:7", echo.Echo(sender, "hej"));
                    Assert.Equal(new[] { "reply:hej" }, replies.Received);

                    var byId = (IEchoService)client.GetObject(typeof(IEchoService), id.ToString());
                    byId.GetLog().log("linje", LogSeverity.Info);
                    Assert.Equal(new[] { "linje" }, service.Logged);

                    var e = Assert.Throws<InvalidOperationException>(() => echo.Fail());
                    Assert.Equal("fejl", e.Message);
                }
            }
            finally
            {
                server.Stop();
            }
            for (int i = 0; i < 50 && !events.Seen.Contains("Closed"); i++)
                Thread.Sleep(100);
            lock (events.Seen)
            {
                Assert.Equal("Created", events.Seen[0]);
                Assert.Contains("Connected", events.Seen);
                Assert.Contains("TlgReceived", events.Seen);
                Assert.Contains("TlgTransfered", events.Seen);
                Assert.Contains("Disconnected", events.Seen);
                Assert.Equal("Closed", events.Seen[events.Seen.Count - 1]);
            }
        }
    }
}
