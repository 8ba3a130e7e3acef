namespace mDNS
{
    /// <summary>
    /// Used to specify what types of questions to respond to in a question record
    /// </summary>
    public enum QClass
    {
        /// <summary>
        /// Answer only with internet records
        /// </summary>
        IN = 0x01,

        /// <summary>
        /// Answer with CSNET Class records
        /// </summary>
        CS = 0x02,

        /// <summary>
        /// Answer with Chaos Class records
        /// </summary>
        CH = 0x03,

        /// <summary>
        /// Answer with Hesiod Class records
        /// </summary>
        HS = 0x04,

        /// <summary>
        /// Answer to any questions regardless of record class
        /// </summary>
        ALL = 0xFF
    }
}
