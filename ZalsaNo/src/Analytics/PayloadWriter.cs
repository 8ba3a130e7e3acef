using System;
using System.Collections.Generic;
using System.IO;

namespace Analytics
{
    /// <summary>
    /// Writes the binary format that ErrorReport reads: little-endian numbers, a string as a
    /// present flag then its length-prefixed UTF-8 text, a date as DateTime.ToBinary, and a list
    /// as its count (-1 for null) then each item.
    /// </summary>
    class PayloadWriter : BinaryWriter
    {
        public PayloadWriter(Stream stream)
            : base(stream)
        {
        }

        public override void Write(string value)
        {
            Write(value != null);
            if (value != null)
                base.Write(value);
        }

        public void WriteDateTime(DateTime value)
        {
            Write(value.ToBinary());
        }

        public void WriteList<T>(List<T> list) where T : ISessionSink
        {
            Write(list == null ? -1 : list.Count);
            if (list == null)
                return;
            foreach (var item in list)
                item.WriteTo(this);
        }
    }
}
