using System;
using System.Collections.Generic;
using System.Net;
using System.Runtime.Remoting.Channels;
using System.Threading;
using dk.dalvilix.Cryptography;
using dk.dalvilix.Util;
using dk.welvelio.Communication;
using dk.welvelio.Sockets.Remoting;
using Sentinel;

namespace SentinelClient
{
    /// <summary>
    /// Example client of the local server, as real clients reach it: its own HTTP channel for the callbacks, an
    /// AsyncReply naming it, commands encrypted with CryptUtils. Registers under the identifier, sends each command
    /// (postCommand, or sendCommand with -s), prints every reply the server sends back for a few seconds after each,
    /// then unregisters. With -u it neither registers nor unregisters. With --socket the first argument is
    /// address:port of the server's socket remoting port (LocalServerNewSocketPort) instead of the URL, and the
    /// calls and replies go over that TCP connection.
    /// </summary>
    class Program : MarshalByRefObject, IAsyncReply
    {
        public int reply(string command)
        {
            Console.WriteLine("svar: " + Zip.FromZippedBase64Command(CryptUtils.Decrypt(command)));
            return 0;
        }

        public override object InitializeLifetimeService()
        {
            return null;
        }

        static int Main(string[] args)
        {
            List<string> rest = new List<string>(args);
            bool send = rest.Remove("-s"), unregistered = rest.Remove("-u"), socket = rest.Remove("--socket");
            int seconds = 2;
            int w = rest.IndexOf("-w");
            if (w >= 0 && w + 1 < rest.Count)
            {
                seconds = int.Parse(rest[w + 1]);
                rest.RemoveRange(w, 2);
            }
            if (rest.Count < 3)
            {
                Console.Error.WriteLine("brug: SentinelClient <url> | --socket <adresse:port> <identifikation> [-s] [-u] [-w sekunder] <kommando-xml>...");
                Console.Error.WriteLine("  fx: SentinelClient http://127.0.0.1:9050/SentinelLocalServer/ServerInterface klient1 \"<echo><tekst>hej</tekst></echo>\"");
                return 1;
            }

            IServerInterface server;
            if (socket)
            {
                string[] endPoint = rest[0].Split(':');
                RemotingClient client = new RemotingClient(new IPEndPoint(IPAddress.Parse(endPoint[0]), int.Parse(endPoint[1])));
                server = (IServerInterface)client.GetObject(typeof(IServerInterface), "ServerInterface");
            }
            else
            {
                ChannelServices.RegisterChannel(ChannelUtil.createHttpSoapChannel(null, 0, "127.0.0.1"), false);
                server = (IServerInterface)Activator.GetObject(typeof(IServerInterface), rest[0]);
            }
            AsyncReply sender = new AsyncReply(new Program());
            sender.setSenderIdentifier(rest[1]);
            Func<string, object> sendCommand = xml => server.sendCommand(sender, CryptUtils.Encrypt(xml));

            if (!unregistered)
            {
                string register = ComUtil.makeSimpleCommand("Register", new string[] { "ClientIdentifier", "version", "AcceptsZippedBase64" },
                    new object[] { rest[1], typeof(Program).Assembly.GetName().Version.ToString(), true }).OuterXml;
                Console.WriteLine("register: " + sendCommand(register));
            }
            foreach (string command in rest.GetRange(2, rest.Count - 2))
            {
                object result = send ? sendCommand(command) : server.postCommand(sender, CryptUtils.Encrypt(command));
                Console.WriteLine((send ? "sendCommand: " : "postCommand: ") + result);
                Thread.Sleep(seconds * 1000);
            }
            if (!unregistered)
                Console.WriteLine("unregister: " + sendCommand("<Unregister/>"));
            return 0;
        }
    }
}
