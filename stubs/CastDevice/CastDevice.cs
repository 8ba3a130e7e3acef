// Stand-in for a cast device on the local network (a TV or a dongle that announces its cast service
// by multicast DNS). It listens on 127.0.0.1 UDP, on a free port, and answers a PTR query for its
// service with a PTR record (service -> instance), an SRV record (instance -> host and port) and, when
// it has an address, an A record (host -> address). Makaretu.Dns reads the queries and writes the
// replies, with compressed names.
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Makaretu.Dns;

namespace Stubs
{
    public sealed class CastDevice : IDisposable
    {
        readonly UdpClient m_udpClient = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));

        /// <summary>
        /// Starts answering at once. instance is the device's own label, put before the service name;
        /// a null address leaves the A record out.
        /// </summary>
        public CastDevice(string service, string instance, string host, ushort port, IPAddress address)
        {
            Service = service;
            Instance = instance + "." + service;
            Host = host;
            Port = port;
            Address = address;
            Task.Run(AnswerAsync);
        }

        public string Service { get; }

        /// <summary>
        /// The instance's full name: the name of its SRV record
        /// </summary>
        public string Instance { get; }

        public string Host { get; }

        public ushort Port { get; }

        public IPAddress Address { get; }

        /// <summary>
        /// Where the device listens: send queries here
        /// </summary>
        public IPEndPoint EndPoint
        {
            get { return (IPEndPoint)m_udpClient.Client.LocalEndPoint; }
        }

        async Task AnswerAsync()
        {
            while (true)
            {
                UdpReceiveResult received;
                try
                {
                    received = await m_udpClient.ReceiveAsync();
                }
                catch (Exception)
                {
                    return; // disposed
                }
                Message query = new Message();
                try
                {
                    query.Read(received.Buffer);
                }
                catch (Exception)
                {
                    continue;
                }
                if (!query.Questions.Any(q => q.Type == DnsType.PTR && q.Name == Service))
                {
                    continue;
                }
                Message reply = query.CreateResponse();
                reply.AA = true;
                reply.Answers.Add(new PTRRecord { Name = Service, DomainName = Instance });
                reply.AdditionalRecords.Add(new SRVRecord { Name = Instance, Target = Host, Port = Port });
                if (Address != null)
                {
                    reply.AdditionalRecords.Add(AddressRecord.Create(Host, Address));
                }
                byte[] bytes = reply.ToByteArray();
                await m_udpClient.SendAsync(bytes, bytes.Length, received.RemoteEndPoint);
            }
        }

        public void Dispose()
        {
            m_udpClient.Dispose();
        }
    }
}
