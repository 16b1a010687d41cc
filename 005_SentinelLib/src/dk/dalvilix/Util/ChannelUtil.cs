/*
 * Builds HTTP remoting channels that use SOAP formatter sinks for both client and server.
 * Properties are assembled in a Hashtable, and the named arguments are set after the extra
 * properties.
 */
using System.Collections;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Http;
using System.Runtime.Serialization.Formatters;

namespace dk.dalvilix.Util
{
    public static class ChannelUtil
    {
        /// <summary>An HTTP remoting channel with the SOAP formatter, listening on bindIp:port.</summary>
        public static HttpChannel createHttpSoapChannel(string name, int port, string bindIp)
        {
            return createHttpSoapChannel(name, port, bindIp, false, null);
        }

        /// <summary>The same; rejectRemoteRequests refuses calls from other machines, moreProperties (may be null) are further channel properties.</summary>
        public static HttpChannel createHttpSoapChannel(string name, int port, string bindIp, bool rejectRemoteRequests, IDictionary moreProperties)
        {
            // The extra properties are copied first, so port, name, bindTo and machineName from
            // the arguments replace any entries of the same name.
            IDictionary properties = new Hashtable();
            if (moreProperties != null)
                foreach (DictionaryEntry entry in moreProperties)
                    properties[entry.Key] = entry.Value;
            if (rejectRemoteRequests)
                properties["rejectRemoteRequests"] = true;
            // With a null name the key is left out, and the channel keeps its default name.
            if (name != null)
                properties["name"] = name;
            properties["port"] = port;
            // An empty or null bindIp leaves bindTo and machineName unset, so the channel's
            // defaults apply.
            if (!string.IsNullOrEmpty(bindIp))
            {
                properties["bindTo"] = bindIp;
                properties["machineName"] = bindIp;
            }
            SoapServerFormatterSinkProvider server = new SoapServerFormatterSinkProvider();
            // The server sink uses the Full type filter level instead of the default Low.
            server.TypeFilterLevel = TypeFilterLevel.Full;
            return new HttpChannel(properties, new SoapClientFormatterSinkProvider(), server);
        }
    }
}
