using System;

namespace dk.welvelio.Communication
{
    /// <summary>
    /// Travels by value with every call a client makes: who the client is (its sender identifier), a unique id of this
    /// client instance, and the client's own IAsyncReply (a remoting proxy) for the server's replies. Two AsyncReply
    /// are the same client when their unique ids are equal.
    /// </summary>
    [Serializable]
    public class AsyncReply
    {
        private readonly IAsyncReply reply;
        private readonly string uniqueId = Guid.NewGuid().ToString();
        private string senderIdentifier = "";

        public AsyncReply(IAsyncReply reply)
        {
            this.reply = reply;
        }

        public IAsyncReply getReply()
        {
            // The cast makes Mono check the remoting proxy of a client type it can't load against IAsyncReply;
            // without it, calling reply on that proxy crashes the runtime (SIGSEGV).
            return (IAsyncReply)(object)reply;
        }

        public string getSenderIdentifier()
        {
            return senderIdentifier;
        }

        public void setSenderIdentifier(string identifier)
        {
            senderIdentifier = identifier;
        }

        public string getUniqueId()
        {
            return uniqueId;
        }

        public override bool Equals(object obj)
        {
            return obj is AsyncReply other && other.uniqueId == uniqueId;
        }

        public override int GetHashCode()
        {
            return uniqueId.GetHashCode();
        }
    }
}
