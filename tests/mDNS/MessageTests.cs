using System.Net;
using mDNS;
using Xunit;

namespace Tests.mDNS
{
    public class MessageTests
    {
        [Fact]
        public void MessageReadsBackWhatItWrites()
        {
            Message message = new Message { ID = 0xBEEF };
            message.Questions.Add(new Question("_cast._tcp.local") { Type = QType.PTR, Class = QClass.IN });
            message.Answers.Add(new Answer { Name = "_cast._tcp.local", Type = DNSType.PTR, Class = Class.IN, TTL = 120, DomainName = "tv._cast._tcp.local" });
            message.Answers.Add(new Answer { Name = "tv._cast._tcp.local", Type = DNSType.SRV, Class = Class.IN, TTL = 120, Priority = 1, Weight = 2, Port = 8009, Target = "tv.local" });
            message.Additionals.Add(new Answer { Name = "tv.local", Type = DNSType.A, Class = Class.IN, TTL = 120, Address = IPAddress.Parse("10.1.2.3") });
            message.Additionals.Add(new Answer { Name = "tv._cast._tcp.local", Type = (DNSType)16, Class = Class.IN, TTL = 120, Data = new byte[] { 3, 97, 61, 98 } });
            byte[] bytes = message.GetBytes();

            Message read = new Message().GetResponse(bytes);

            Assert.Equal(bytes, read.GetBytes());
            Assert.Equal(0xBEEF, read.ID);
            Assert.Equal(QType.PTR, read.Questions[0].Type);
            Assert.Equal("tv._cast._tcp.local", read.Answers[0].DomainName);
            Assert.Equal(8009, read.Answers[1].Port);
            Assert.Equal("tv.local", read.Answers[1].Target);
            Assert.Equal(IPAddress.Parse("10.1.2.3"), read.Additionals[0].Address);
            Assert.Equal(new byte[] { 3, 97, 61, 98 }, read.Additionals[1].Data);
        }

        [Fact]
        public void MessageReadsAReplyWithCompressedNames()
        {
            byte[] reply =
            {
                0x12, 0x34, 0x84, 0x00, 0, 0, 0, 2, 0, 0, 0, 1,
                // 12: PTR _cast._tcp.local -> tv1 + pointer to 12
                5, (byte)'_', (byte)'c', (byte)'a', (byte)'s', (byte)'t', 4, (byte)'_', (byte)'t', (byte)'c', (byte)'p',
                5, (byte)'l', (byte)'o', (byte)'c', (byte)'a', (byte)'l', 0,
                0, 12, 0, 1, 0, 0, 0, 120, 0, 6,
                3, (byte)'t', (byte)'v', (byte)'1', 0xC0, 12,
                // 46: SRV, named by a pointer to 40 (itself ending in a pointer), target tv + pointer to "local" at 23
                0xC0, 40, 0, 33, 0x80, 1, 0, 0, 0, 120, 0, 11,
                0, 0, 0, 0, 0x1F, 0x49, 2, (byte)'t', (byte)'v', 0xC0, 23,
                // 69: A, named by a pointer to the SRV target at 64
                0xC0, 64, 0, 1, 0x80, 1, 0, 0, 0, 120, 0, 4, 127, 0, 0, 1
            };

            Message read = new Message().GetResponse(reply);

            Assert.Equal(0x1234, read.ID);
            Assert.Equal("_cast._tcp.local", read.Answers[0].Name);
            Assert.Equal("tv1._cast._tcp.local", read.Answers[0].DomainName);
            Assert.Equal("tv1._cast._tcp.local", read.Answers[1].Name);
            Assert.Equal("tv.local", read.Answers[1].Target);
            Assert.Equal(8009, read.Answers[1].Port);
            Assert.Equal("tv.local", read.Additionals[0].Name);
            Assert.Equal(IPAddress.Loopback, read.Additionals[0].Address);
        }
    }
}
