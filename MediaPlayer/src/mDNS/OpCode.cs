namespace mDNS
{
    /// <summary>
    /// Operation specified in a DNS message for a single request
    /// </summary>
    public enum OpCode
    {
        /// <summary>
        /// Standard query
        /// </summary>
        Query,

        /// <summary>
        /// Inverse query
        /// </summary>
        IQuery,

        /// <summary>
        /// Server status request
        /// </summary>
        Status
    }
}
