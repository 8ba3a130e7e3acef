// Stand-in for Microsoft.Phone.Info.DeviceExtendedProperties of the Windows Phone SDK: it answers the
// network properties that its callers ask for from this machine's network interfaces, and finds no others.
using System.Linq;
using System.Net.NetworkInformation;

namespace Microsoft.Phone.Info
{
    public static class DeviceExtendedProperties
    {
        public static bool TryGetValue(string propertyName, out object propertyValue)
        {
            var up = NetworkInterface.GetAllNetworkInterfaces()
                .Where(n => n.OperationalStatus == OperationalStatus.Up)
                .Select(n => n.NetworkInterfaceType).ToList();
            switch (propertyName)
            {
                case "NetworkType":
                    propertyValue = up.Contains(NetworkInterfaceType.Wireless80211) ? "wifi" : up.Contains(NetworkInterfaceType.Ethernet) ? "ethernet" : "none";
                    return true;
                case "CellularNetworkType":
                    propertyValue = up.Contains(NetworkInterfaceType.Wwanpp) || up.Contains(NetworkInterfaceType.Wwanpp2) ? "wwan" : "none";
                    return true;
            }
            propertyValue = null;
            return false;
        }
    }
}
