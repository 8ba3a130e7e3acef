/*
 * Converts text to and from gzip-compressed bytes, encoding it as UTF-8 both ways, so
 * Decompress(Compress(s)) returns s for any non-empty s. Both methods work wholly in memory, with
 * MemoryStream buffers wrapped by SharpZipLib gzip streams.
 */
using System;
using System.IO;
using System.Text;
using ICSharpCode.SharpZipLib.GZip;

namespace BackgroundUpdateLiveTile
{
    public sealed class GZIPHelper
    {
        /// <summary>
        /// Takes a string and compresses it uisng the byte array
        /// </summary>
        public static byte[] Compress(string pText)
        {

            byte[] lReturn = null;

            using (MemoryStream lInMemoryStream = new MemoryStream())
            {
                using (GZipOutputStream zs = new GZipOutputStream(lInMemoryStream))
                {
                    byte[] lBytes = System.Text.Encoding.UTF8.GetBytes(pText);
                    zs.Write(lBytes, 0, lBytes.Length);
                    zs.Flush();
                    // Closing the gzip stream writes its trailer, so the buffer is copied only
                    // after this point and the returned array holds a complete gzip stream.
                    zs.Close();
                }

                lReturn = lInMemoryStream.ToArray();
            }

            return lReturn;
        }

        /// <summary>
        /// Decompress a passed byte array
        /// </summary>
        public static string Decompress(byte[] pArray)
        {
            string lReturn = null;

            const Int32 kLargeBufferSize = 4096;

            using (MemoryStream lWriteMemoryStream = new MemoryStream())
            {
                Int32 lReadBytes = 0;
                using (MemoryStream decompressionMemoryStream = new MemoryStream(pArray))
                {
                    using (GZipInputStream uncompressedInputStream = new GZipInputStream(decompressionMemoryStream))
                    {
                        Byte[] lLargeBuffer = new Byte[kLargeBufferSize];
                        Int32 lReadCount = 0;
                        // Reads in chunks of up to 4096 bytes until Read returns 0, appending each
                        // chunk to the output buffer, so lReadBytes ends equal to the decompressed
                        // length.
                        do
                        {
                            lReadCount = uncompressedInputStream.Read(lLargeBuffer, 0, kLargeBufferSize);

                            lReadBytes += lReadCount;
                            if (lReadCount > 0)
                            {
                                lWriteMemoryStream.Write(lLargeBuffer, 0, lReadCount);
                            }
                        } while (lReadCount > 0);
                    }
                }
                // When nothing was decompressed, for example from the output of Compress(""), the
                // result stays null rather than an empty string.
                if (lReadBytes > 0)
                {
                    lReturn = Encoding.UTF8.GetString(lWriteMemoryStream.ToArray(), 0, lReadBytes);
                }
            }

            return lReturn;
        }
    }
}
