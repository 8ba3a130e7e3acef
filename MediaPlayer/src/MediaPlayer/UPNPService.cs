using System.Collections.ObjectModel;
using System.Windows.Controls;

namespace MediaPlayer
{
    /// <summary>
    /// The renderers a video can play on: the phone's own player first, then the UPnP renderers
    /// and cast devices found on the network (see RendererControl).
    /// </summary>
    public static class UPNPService
    {
        public static readonly ObservableCollection<UPNPDevice> m_UPNPDeviceList = new ObservableCollection<UPNPDevice>() { new UPNPDevice() { IsCurrentDevice = true } };

        /// <summary>
        /// The sink that drives pDevice: pLocalElement for the phone's own player, else the
        /// renderer's control.
        /// </summary>
        public static IMultimediaSink GetSink(UPNPDevice pDevice, MediaElement pLocalElement)
        {
            IMultimediaSink vSink = pDevice.IsCurrentDevice ? (IMultimediaSink)new PlayerMediaElement(pLocalElement) : new RendererControl();
            vSink.Device = pDevice;
            return vSink;
        }
    }
}
