using System.Linq;
using System.Net.NetworkInformation;

namespace Analytics
{
    static class NetworkMonitor
    {
        /// <summary>
        /// The connection state, from the kinds of network interface (other than loopback) that
        /// are up on this machine.
        /// </summary>
        public static ConnectionState GetNetworkStatus()
        {
            var up = NetworkInterface.GetAllNetworkInterfaces()
                .Where(n => n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                .Select(n => n.NetworkInterfaceType).ToList();
            if (up.Count == 0)
                return ConnectionState.Offline;
            if (up.Contains(NetworkInterfaceType.Wireless80211))
                return ConnectionState.Wifi;
            if (up.Contains(NetworkInterfaceType.Ethernet))
                return ConnectionState.Ethernet;
            if (up.Contains(NetworkInterfaceType.Wwanpp) || up.Contains(NetworkInterfaceType.Wwanpp2))
                return ConnectionState.Cellular;
            return ConnectionState.Unknown;
        }
    }
}
