using System.Linq;
using SL2RT;
using Xunit;

namespace Tests.SL2RT
{
    public class StringXTests
    {
        [Fact]
        public void EncodingTwiceGivesTheOriginalBack()
        {
            // Longer than the 160-byte key, so the key's repetition is crossed.
            ushort[] original = Enumerable.Range(0, 200).Select(i => (ushort)(i * 37 % 1000)).ToArray();
            string once = StringX._(original);
            string twice = StringX._(once.Select(c => (ushort)c).ToArray());
            Assert.Equal(new string(original.Select(u => (char)u).ToArray()), twice);
        }

        [Fact]
        public void NullAndEmptyGiveEmptyString()
        {
            Assert.Equal(string.Empty, StringX._(null));
            Assert.Equal(string.Empty, StringX._(new ushort[0]));
        }
    }
}
