namespace Analytics
{
    /// <summary>
    /// A named counter, written as its name string followed by its count as an int.
    /// </summary>
    class CountedItem : ISessionSink
    {
        private string _name;
        private int _count;

        public CountedItem()
        {
        }

        #region Properties

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public int Count
        {
            get { return _count; }
            set { _count = value; }
        }
        #endregion

        /// <summary>
        /// Read order must match WriteTo, or every record after this one is read from the
        /// wrong position.
        /// </summary>
        public void ReadFrom(ErrorReport binaryReader)
        {
            Name = binaryReader.ReadString();
            Count = binaryReader.ReadInt();
        }

        public void WriteTo(PayloadWriter binaryWriter)
        {
            binaryWriter.Write(Name);
            binaryWriter.Write(Count);
        }
    }
}
