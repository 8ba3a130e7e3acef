using System;
using System.Buffers.Binary;
using System.IO;
using System.Net;

namespace mDNS
{
    /// <summary>
    /// One resource record (RFC 1035 section 4.1.3). The data of PTR, SRV (RFC 2782) and A records
    /// is read out into its fields; that of any other type is kept in Data as it stands.
    /// </summary>
    public class Answer
    {
        public string Name { get; set; }

        public DNSType Type { get; set; }

        /// <summary>
        /// Multicast DNS replies may set the top bit (cache flush, RFC 6762 section 10.2); it is kept.
        /// </summary>
        public Class Class { get; set; }

        /// <summary>
        /// Time to live, in seconds
        /// </summary>
        public uint TTL { get; set; }

        /// <summary>
        /// PTR: the name pointed to, such as a service instance
        /// </summary>
        public string DomainName { get; set; }

        /// <summary>
        /// SRV: the host that offers the service, its port, and the rank among several hosts
        /// </summary>
        public string Target { get; set; }

        public ushort Port { get; set; }

        public ushort Priority { get; set; }

        public ushort Weight { get; set; }

        /// <summary>
        /// A: the host's IPv4 address
        /// </summary>
        public IPAddress Address { get; set; }

        /// <summary>
        /// Any other type: the record's data
        /// </summary>
        public byte[] Data { get; set; }

        internal void WriteTo(BinaryWriter writer)
        {
            Message.WriteName(writer, Name);
            writer.Write(BinaryPrimitives.ReverseEndianness((ushort)Type));
            writer.Write(BinaryPrimitives.ReverseEndianness((ushort)Class));
            writer.Write(BinaryPrimitives.ReverseEndianness(TTL));
            MemoryStream data = new MemoryStream();
            BinaryWriter dataWriter = new BinaryWriter(data);
            switch (Type)
            {
                case DNSType.PTR:
                    Message.WriteName(dataWriter, DomainName);
                    break;
                case DNSType.SRV:
                    foreach (ushort value in new[] { Priority, Weight, Port })
                    {
                        dataWriter.Write(BinaryPrimitives.ReverseEndianness(value));
                    }
                    Message.WriteName(dataWriter, Target);
                    break;
                case DNSType.A:
                    dataWriter.Write(Address.GetAddressBytes());
                    break;
                default:
                    dataWriter.Write(Data);
                    break;
            }
            writer.Write(BinaryPrimitives.ReverseEndianness((ushort)data.Length));
            writer.Write(data.ToArray());
        }

        internal static Answer Read(byte[] bytes, ref int offset)
        {
            Answer answer = new Answer();
            answer.Name = Message.ReadName(bytes, ref offset);
            answer.Type = (DNSType)Message.ReadUInt16(bytes, ref offset);
            answer.Class = (Class)Message.ReadUInt16(bytes, ref offset);
            answer.TTL = BinaryPrimitives.ReadUInt32BigEndian(bytes.AsSpan(offset));
            offset += 4;
            int length = Message.ReadUInt16(bytes, ref offset);
            int position = offset;
            offset += length;
            switch (answer.Type)
            {
                case DNSType.PTR:
                    answer.DomainName = Message.ReadName(bytes, ref position);
                    break;
                case DNSType.SRV:
                    answer.Priority = Message.ReadUInt16(bytes, ref position);
                    answer.Weight = Message.ReadUInt16(bytes, ref position);
                    answer.Port = Message.ReadUInt16(bytes, ref position);
                    answer.Target = Message.ReadName(bytes, ref position);
                    break;
                case DNSType.A:
                    answer.Address = new IPAddress(bytes.AsSpan(position, 4));
                    break;
                default:
                    answer.Data = bytes.AsSpan(position, length).ToArray();
                    break;
            }
            return answer;
        }
    }
}
