namespace mDNS
{
    /// <summary>
    /// Type of the records asked for in a question (RFC 1035 and RFC 2782 numbers)
    /// </summary>
    public enum QType
    {
        /// <summary>
        /// IPv4 host address
        /// </summary>
        A = 1,

        /// <summary>
        /// Domain name pointer, as used to list the instances of a service
        /// </summary>
        PTR = 12,

        /// <summary>
        /// Service location (host and port)
        /// </summary>
        SRV = 33
    }
}
