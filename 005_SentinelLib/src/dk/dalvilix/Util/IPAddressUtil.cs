/*
 * Gathers the IPv4 unicast addresses of every network interface, adding loopback when none is
 * listed, and keeps those whose numeric value lies between two bounds; getLocalIPAddressStr
 * returns the first or last of them as text, or an empty string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace dk.dalvilix.Util
{
    public static class IPAddressUtil
    {
        /// <summary>This machine's IPv4 addresses from minIp to maxIp, both included.</summary>
        public static IPAddress[] getLocalMULTIIpAddresses(string minIp, string maxIp)
        {
            // The bounds become 32-bit numbers so range checks compare whole addresses;
            // IPAddress.Parse throws on malformed text.
            uint min = ToNumber(IPAddress.Parse(minIp)), max = ToNumber(IPAddress.Parse(maxIp));
            List<IPAddress> local = NetworkInterface.GetAllNetworkInterfaces()
                .SelectMany(n => n.GetIPProperties().UnicastAddresses.Select(u => u.Address))
                .Where(a => a.AddressFamily == AddressFamily.InterNetwork).ToList();
            if (!local.Any(IPAddress.IsLoopback))
                local.Add(IPAddress.Loopback);
            return local.Distinct().Where(a => ToNumber(a) >= min && ToNumber(a) <= max).ToArray();
        }

        /// <summary>The first of those addresses as text, or "" when there is none.</summary>
        public static string getLocalIPAddressStr(string minIp, string maxIp, bool preferLast)
        {
            IPAddress[] addresses = getLocalMULTIIpAddresses(minIp, maxIp);
            if (addresses.Length == 0)
                return "";
            return (preferLast ? addresses.Last() : addresses.First()).ToString();
        }

        private static uint ToNumber(IPAddress address)
        {
            byte[] b = address.GetAddressBytes();
            return ((uint)b[0] << 24) | ((uint)b[1] << 16) | ((uint)b[2] << 8) | b[3];
        }
    }
}
