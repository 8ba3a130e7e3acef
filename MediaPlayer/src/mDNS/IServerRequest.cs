using System.IO;
using System.Linq;

namespace mDNS
{
    /// <summary>
    /// A request parsed on the server side; both overloads should decode the same bytes to the same
    /// request.
    /// </summary>
    public interface IServerRequest<RequestType> : IRequest where RequestType : IRequest
    {
        /// <summary>
        /// Reads a request from the input stream
        /// </summary>
        /// <param name="stream">
        /// Stream to read from
        /// </param>
        RequestType GetRequest(BinaryReader stream);

        /// <summary>
        /// Reads a request from tbe provided bytes
        /// </summary>
        RequestType GetRequest(byte[] requestBytes);
    }
}
