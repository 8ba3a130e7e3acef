using BackgroundUpdateLiveTile;
using Xunit;

namespace Tests.BackgroundUpdateLiveTile
{
    public class GZIPHelperTests
    {
        [Fact]
        public void CompressedTextComesBackUnchanged()
        {
            string text = "Première ligne\nzweite Zeile: äöü ß\n第三行 — ✓";
            Assert.Equal(text, GZIPHelper.Decompress(GZIPHelper.Compress(text)));
        }

        [Fact]
        public void EmptyTextDecompressesToNull()
        {
            byte[] packed = GZIPHelper.Compress(string.Empty);
            Assert.NotEmpty(packed);
            Assert.Null(GZIPHelper.Decompress(packed));
        }
    }
}
