using System;
using System.Collections.Generic;
using System.IO;

namespace Analytics
{
    /// <summary>
    /// Reads the binary format that PayloadWriter writes.
    /// </summary>
    class ErrorReport : BinaryReader
    {
        public ErrorReport(Stream stream)
            : base(stream)
        {
        }

        public override string ReadString()
        {
            return ReadBoolean() ? base.ReadString() : null;
        }

        public int ReadInt()
        {
            return ReadInt32();
        }

        public long ReadLong()
        {
            return ReadInt64();
        }

        public float ReadFloat()
        {
            return ReadSingle();
        }

        public DateTime ReadDateTime()
        {
            return DateTime.FromBinary(ReadInt64());
        }

        public List<T> ReadList<T>() where T : ISessionSink, new()
        {
            int count = ReadInt32();
            if (count < 0)
                return null;
            var list = new List<T>(count);
            for (int i = 0; i < count; i++)
            {
                var item = new T();
                item.ReadFrom(this);
                list.Add(item);
            }
            return list;
        }
    }
}
