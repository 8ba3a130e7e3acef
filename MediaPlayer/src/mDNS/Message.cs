using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace mDNS
{
    /// <summary>
    /// Same name and signature as the MediaPlayer delegate but a separate type, so the two cannot
    /// be assigned to each other.
    /// </summary>
    public delegate void ObjectEvent<T>(T item);

    /// <summary>
    /// A DNS message (RFC 1035 section 4): the header's ID and counts, then the question, answer,
    /// authority and additional sections. Names are written whole and read whole or compressed.
    /// </summary>
    public class Message : IClientRequest, IClientResponse<Message>
    {
        public ushort ID { get; set; }

        public List<Question> Questions { get; } = new List<Question>();

        public List<Answer> Answers { get; } = new List<Answer>();

        public List<Answer> Authorities { get; } = new List<Answer>();

        public List<Answer> Additionals { get; } = new List<Answer>();

        public ushort AnswerEntries
        {
            get { return (ushort)Answers.Count; }
        }

        public ushort AdditionalEntries
        {
            get { return (ushort)Additionals.Count; }
        }

        /// <summary>
        /// Writes the header (flags 0: a standard query) and every section
        /// </summary>
        public void WriteTo(BinaryWriter stream)
        {
            foreach (int value in new[] { ID, 0, Questions.Count, Answers.Count, Authorities.Count, Additionals.Count })
            {
                stream.Write(BinaryPrimitives.ReverseEndianness((ushort)value));
            }
            foreach (Question question in Questions)
            {
                question.WriteTo(stream);
            }
            foreach (Answer answer in Answers.Concat(Authorities).Concat(Additionals))
            {
                answer.WriteTo(stream);
            }
        }

        public byte[] GetBytes()
        {
            using (MemoryStream memoryStream = new MemoryStream())
            {
                WriteTo(new BinaryWriter(memoryStream));
                return memoryStream.ToArray();
            }
        }

        /// <summary>
        /// Reads a message that starts at the stream's position and runs to its end
        /// </summary>
        public Message GetResponse(BinaryReader stream)
        {
            return GetResponse(stream.ReadBytes((int)(stream.BaseStream.Length - stream.BaseStream.Position)));
        }

        /// <summary>
        /// Reads a message; bytes that end too early throw
        /// </summary>
        public Message GetResponse(byte[] responseBytes)
        {
            Message message = new Message();
            int offset = 0;
            message.ID = ReadUInt16(responseBytes, ref offset);
            offset += 2; // flags
            int questions = ReadUInt16(responseBytes, ref offset);
            int answers = ReadUInt16(responseBytes, ref offset);
            int authorities = ReadUInt16(responseBytes, ref offset);
            int additionals = ReadUInt16(responseBytes, ref offset);
            for (int i = 0; i < questions; i++)
            {
                message.Questions.Add(Question.Read(responseBytes, ref offset));
            }
            foreach ((List<Answer> section, int count) in new[] { (message.Answers, answers), (message.Authorities, authorities), (message.Additionals, additionals) })
            {
                for (int i = 0; i < count; i++)
                {
                    section.Add(Answer.Read(responseBytes, ref offset));
                }
            }
            return message;
        }

        internal static ushort ReadUInt16(byte[] bytes, ref int offset)
        {
            ushort value = BinaryPrimitives.ReadUInt16BigEndian(bytes.AsSpan(offset));
            offset += 2;
            return value;
        }

        /// <summary>
        /// Writes a name as its labels, each after its length, and an empty label
        /// </summary>
        internal static void WriteName(BinaryWriter writer, string name)
        {
            foreach (string label in name.Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries))
            {
                byte[] bytes = Encoding.UTF8.GetBytes(label);
                writer.Write((byte)bytes.Length);
                writer.Write(bytes);
            }
            writer.Write((byte)0);
        }

        /// <summary>
        /// Reads a name whose labels may end with a pointer to the rest of the name earlier in the
        /// message (RFC 1035 section 4.1.4); offset moves past the name as it stands at offset.
        /// </summary>
        internal static string ReadName(byte[] bytes, ref int offset)
        {
            List<string> labels = new List<string>();
            int position = offset;
            int limit = offset;
            bool jumped = false;
            while (bytes[position] != 0)
            {
                if ((bytes[position] & 0xC0) == 0xC0)
                {
                    int pointer = ((bytes[position] & 0x3F) << 8) | bytes[position + 1];
                    // Each pointer goes further back, so a loop of pointers cannot hang the reader.
                    if (pointer >= limit)
                    {
                        throw new InvalidDataException();
                    }
                    if (!jumped)
                    {
                        offset = position + 2;
                        jumped = true;
                    }
                    position = limit = pointer;
                }
                else
                {
                    labels.Add(Encoding.UTF8.GetString(bytes, position + 1, bytes[position]));
                    position += bytes[position] + 1;
                }
            }
            if (!jumped)
            {
                offset = position + 1;
            }
            return string.Join(".", labels);
        }
    }
}
