namespace dk.welvelio.Communication
{
    /// <summary>The callback a client gives the server: reply gets an encrypted XML message.</summary>
    public interface IAsyncReply
    {
        int reply(string command);
    }
}
