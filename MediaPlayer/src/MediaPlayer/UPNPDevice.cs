namespace MediaPlayer
{
    /// <summary>
    /// Description of one renderer in the cast list: the phone's own player, a UPnP media renderer,
    /// or a cast device found by mDNS.DNSSDFinder.
    /// </summary>
    public class UPNPDevice
    {
        /// <summary>
        /// What names this renderer whatever address it has at the moment: a UPnP renderer's unique
        /// device name (UDN), a cast device's service instance name (the name of its SRV record);
        /// null for the phone's own player.
        /// </summary>
        public string UDN { get; set; }

        /// <summary>
        /// True for the entry that stands for the phone's own player
        /// </summary>
        public bool IsCurrentDevice { get; set; }

        /// <summary>
        /// True for a renderer that plays sound only, such as a speaker
        /// </summary>
        public bool IsAudioOnly { get; set; }

        /// <summary>
        /// True for a cast device rather than a UPnP renderer
        /// </summary>
        public bool IsChromeCast { get; set; }

        /// <summary>
        /// Tells whether pDevice, maybe another instance from a later scan, is the same renderer
        /// </summary>
        public bool IsEqualTo(UPNPDevice pDevice)
        {
            return pDevice != null && pDevice.IsCurrentDevice == IsCurrentDevice && pDevice.IsChromeCast == IsChromeCast && pDevice.UDN == UDN;
        }
    }
}
