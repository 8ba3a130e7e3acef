using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

namespace mDNS
{
    /// <summary>
    /// Sends a DNS query over UDP and collects the replies that arrive within a scan time. By default
    /// the query goes to the multicast DNS group and replies are awaited on the unicast port, as a
    /// one-shot query from a port other than 5353 gets them (RFC 6762 section 5.1).
    /// </summary>
    public class MDnsClient
    {
        /// <summary>
        /// Where queries go instead of the multicast group, with replies awaited on a free local
        /// port; null (the default) sends to the multicast group.
        /// </summary>
        public static IPEndPoint EndPoint { get; set; }

        /// <summary>
        /// Sends the query sendCount times, sendDelayMilliseconds apart, raises onResponse for each
        /// reply that parses until scanTime has passed or the token is cancelled, and at the end
        /// calls onCompleted in every case.
        /// </summary>
        public async void NetworkRequestAsync(byte[] requestBytes, TimeSpan scanTime, int sendCount, int sendDelayMilliseconds,
            ObjectEvent<Message> onResponse, CancellationToken cancellationToken, Action onCompleted)
        {
            try
            {
                IPEndPoint endPoint = EndPoint;
                using (UdpClient client = endPoint != null ? new UdpClient(endPoint.AddressFamily) : new UdpClient(DNSSDFinder.unicastPort))
                using (CancellationTokenSource scan = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken))
                {
                    endPoint = endPoint ?? new IPEndPoint(IPAddress.Parse(DNSSDFinder.multicastIP), DNSSDFinder.multicastPort);
                    scan.CancelAfter(scanTime);
                    for (int i = 0; i < sendCount; i++)
                    {
                        if (i > 0)
                        {
                            await Task.Delay(sendDelayMilliseconds, scan.Token);
                        }
                        await client.SendAsync(requestBytes, requestBytes.Length, endPoint);
                    }
                    while (true)
                    {
                        UdpReceiveResult result = await client.ReceiveAsync(scan.Token);
                        if (result.Buffer.Length > DNSSDFinder.MaxResultSize)
                        {
                            continue;
                        }
                        Message message;
                        try
                        {
                            message = new Message().GetResponse(result.Buffer);
                        }
                        catch (Exception)
                        {
                            continue;
                        }
                        onResponse(message);
                    }
                }
            }
            catch (Exception)
            {
                // The end of the scan time or a cancellation lands here; so does any failure, as the
                // caller has nothing to await.
            }
            finally
            {
                if (onCompleted != null)
                {
                    onCompleted();
                }
            }
        }
    }
}
