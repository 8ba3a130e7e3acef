using System.IO;
using System.Linq;

namespace mDNS
{
    /// <summary>
    /// A response parsed on the client side; both overloads should give the same result for the
    /// same bytes.
    /// </summary>
    public interface IClientResponse<TResponse> : IResponse where TResponse : IResponse
    {
        /// <summary>
        /// Reads a response from the input stream
        /// </summary>
        /// <param name="stream">
        /// Stream to read from
        /// </param>
        TResponse GetResponse(BinaryReader stream);

        /// <summary>
        /// Reads a response from tbe provided bytes
        /// </summary>
        TResponse GetResponse(byte[] responseBytes);
    }
}
