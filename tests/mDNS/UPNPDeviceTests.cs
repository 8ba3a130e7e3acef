using MediaPlayer;
using Xunit;

namespace Tests.mDNS
{
    public class UPNPDeviceTests
    {
        [Fact]
        public void IsEqualToMatchesTheSameRendererFromAnotherScan()
        {
            UPNPDevice remembered = new UPNPDevice { UDN = "tv1._cast._tcp.local", IsChromeCast = true };
            Assert.True(new UPNPDevice { UDN = "tv1._cast._tcp.local", IsChromeCast = true }.IsEqualTo(remembered));
            Assert.False(new UPNPDevice { UDN = "tv2._cast._tcp.local", IsChromeCast = true }.IsEqualTo(remembered));
            Assert.False(new UPNPDevice { IsCurrentDevice = true }.IsEqualTo(remembered));
        }
    }
}
