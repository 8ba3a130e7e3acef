/*
 * Network connection kinds a session records, with Unknown set to -1.
 */
namespace Analytics
{
	internal enum ConnectionState
	{
		Unknown = -1,
		Offline,
		Wifi,
		Cellular,
		Ethernet,
		Bluetooth,
		Roaming,
		Satellite
	}
}
