namespace mDNS
{
    /// <summary>
    /// Response codes specified in response messages
    /// 6 - 15 are reserved
    /// </summary>
    public enum ResponseCode
    {
        /// <summary>
        /// No error is present in the request
        /// </summary>
        NoError,

        /// <summary>
        /// The request was not understood due to a format error
        /// </summary>
        FormatRequestError,

        /// <summary>
        /// ServerError continues the implicit numbering at 2, so these codes run 2 to 5; inserting
        /// a member would shift every code after it.
        /// </summary>
        ServerError,
        NameNotExisting,
        NotImplemented,
        Denied
    }
}
