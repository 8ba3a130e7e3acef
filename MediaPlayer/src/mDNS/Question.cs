using System.Buffers.Binary;
using System.IO;

namespace mDNS
{
    /// <summary>
    /// One entry of a message's question section: the name asked about and the type and class of
    /// the records wanted
    /// </summary>
    public class Question
    {
        public Question(string name)
        {
            Name = name;
        }

        public string Name { get; set; }

        public QType Type { get; set; }

        public QClass Class { get; set; }

        internal void WriteTo(BinaryWriter writer)
        {
            Message.WriteName(writer, Name);
            writer.Write(BinaryPrimitives.ReverseEndianness((ushort)Type));
            writer.Write(BinaryPrimitives.ReverseEndianness((ushort)Class));
        }

        internal static Question Read(byte[] bytes, ref int offset)
        {
            Question question = new Question(Message.ReadName(bytes, ref offset));
            question.Type = (QType)Message.ReadUInt16(bytes, ref offset);
            question.Class = (QClass)Message.ReadUInt16(bytes, ref offset);
            return question;
        }
    }
}
