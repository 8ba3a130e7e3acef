using System.Collections.Generic;
using System.Net;
using System.Threading;
using mDNS;
using Stubs;
using Xunit;

namespace Tests.mDNS
{
    // MDnsClient.EndPoint is static: every test that sets it belongs to this collection.
    [Collection("MDnsClient.EndPoint")]
    public class DNSSDFinderTests
    {
        const string Service = "_cast._tcp.local";

        // FindAsync waits twice the seconds passed (2 s here); the finds are read after that.
        static List<Answer[]> Find(CastDevice device)
        {
            List<Answer[]> found = new List<Answer[]>();
            MDnsClient.EndPoint = device.EndPoint;
            new DNSSDFinder().FindAsync(new List<string> { Service }, 1, (srv, a) =>
            {
                lock (found)
                {
                    found.Add(new[] { srv, a });
                }
            });
            Thread.Sleep(3000);
            lock (found)
            {
                return found;
            }
        }

        [Fact]
        public void FindAsyncCallsBackWithTheDevicesHostPortAndAddress()
        {
            using (CastDevice device = new CastDevice(Service, "Living Room", "tv-1.local", 8009, IPAddress.Parse("127.0.0.5")))
            {
                Answer[] found = Assert.Single(Find(device));
                Assert.Equal("Living Room." + Service, found[0].Name);
                Assert.Equal("tv-1.local", found[0].Target);
                Assert.Equal(8009, found[0].Port);
                Assert.Equal(IPAddress.Parse("127.0.0.5"), found[1].Address);
            }
        }

        [Fact]
        public void AReplyWithoutAddressRecordMakesNoCallBack()
        {
            using (CastDevice device = new CastDevice(Service, "Kitchen", "tv-2.local", 8009, null))
            {
                Assert.Empty(Find(device));
            }
        }
    }
}
