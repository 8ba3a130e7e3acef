namespace mDNS
{
    /// <summary>
    /// Type of a resource record (RFC 1035 and RFC 2782 numbers)
    /// </summary>
    public enum DNSType
    {
        /// <summary>
        /// IPv4 host address
        /// </summary>
        A = 1,

        /// <summary>
        /// Domain name pointer
        /// </summary>
        PTR = 12,

        /// <summary>
        /// Service location (host and port)
        /// </summary>
        SRV = 33
    }
}
