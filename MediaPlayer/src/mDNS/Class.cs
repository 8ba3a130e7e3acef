namespace mDNS
{
    /// <summary>
    /// Class of a resource record
    /// </summary>
    public enum Class
    {
        /// <summary>
        /// Internet records
        /// </summary>
        IN = 0x01,

        /// <summary>
        /// CSNET Class records
        /// </summary>
        CS = 0x02,

        /// <summary>
        /// Chaos Class records
        /// </summary>
        CH = 0x03,

        /// <summary>
        /// Hesiod Class records
        /// </summary>
        HS = 0x04
    }
}
