using System.IO;

namespace mDNS
{
    /// <summary>
    /// A response built on the server side; WriteTo and GetBytes must produce the same bytes.
    /// </summary>
    public interface IServerResponse : IResponse
    {
        /// <summary>
        /// Writes the response to the output stream
        /// </summary>
        /// <param name="writer">
        /// Stream to write to
        /// </param>
        void WriteTo(BinaryWriter writer);

        /// <summary>
        /// Returns bytes representing the response
        /// </summary>
        byte[] GetBytes();
    }
}
