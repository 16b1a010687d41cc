using dk.welvelio.Log;
using dk.welvelio.Property;

namespace dk.welvelio.Communication
{
    /// <summary>
    /// What a client calls on the local server. The commands are encrypted XML: sendCommand answers at once,
    /// postCommand queues the command and the replies come back through the sender's AsyncReply.
    /// </summary>
    public interface IServerInterface
    {
        object postCommand(AsyncReply sender, string command);

        object sendCommand(AsyncReply sender, string command);

        ILog getLog();

        IProperties getProperties();
    }
}
