/*
 * Stores one named version string, with Name and Value null until set, and writes them to the
 * payload as two strings, which ReadFrom reads back in the same order.
 */
namespace Analytics
{
    class VersionComponent : ISessionSink
    {
        private string _name;
        private string _value;

        public VersionComponent()
        {
            _name = null;
            _value = null;
        }

        #region Properties

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string Value
        {
            get { return _value; }
            set { _value = value; }
        }
        #endregion

        /// <summary>
        /// Reads Name then Value, matching the write order in WriteTo.
        /// </summary>
        public void ReadFrom(ErrorReport binaryReader)
        {
            Name = binaryReader.ReadString();
            Value = binaryReader.ReadString();
        }

        /// <summary>
        /// A null Name or Value is passed straight to PayloadWriter.Write, so its encoding depends
        /// on that writer.
        /// </summary>
        public void WriteTo(PayloadWriter binaryWriter)
        {
            binaryWriter.Write(Name);
            binaryWriter.Write(Value);
        }
    }
}
