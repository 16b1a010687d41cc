using dk.dalvilix.Cryptography;

namespace dk.welvelio.Communication
{
    public static class InterfaceUtil
    {
        /// <summary>Sends xml to the client, encrypted as every command and reply is.</summary>
        public static int cryptReply(AsyncReply client, string xml)
        {
            return client.getReply().reply(CryptUtils.Encrypt(xml));
        }
    }
}
