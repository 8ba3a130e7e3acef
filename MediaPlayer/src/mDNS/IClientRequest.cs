using System.IO;

namespace mDNS
{
    /// <summary>
    /// A request built on the client side; WriteTo and GetBytes must produce the same bytes.
    /// </summary>
    public interface IClientRequest : IRequest
    {
        /// <summary>
        /// Writes the request to the output stream
        /// </summary>
        /// <param name="stream">
        /// Output stream to write to
        /// </param>
        void WriteTo(BinaryWriter stream);

        /// <summary>
        /// Returns bytes representing the request
        /// </summary>
        byte[] GetBytes();
    }
}
