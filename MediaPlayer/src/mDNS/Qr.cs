namespace mDNS
{
    /// <summary>
    /// Specifies weather a Dns message is either a query or an
    /// reponse
    /// </summary>
    public enum Qr
    {
        /// <summary>
        /// Query is 0 and Answer is 1, matching the values of the DNS header QR bit.
        /// </summary>
        Query,
        Answer
    }
}
