/*
 * Copies a Parameter's name/value pair into the analytics binary stream, writing Name then Value
 * as two strings and reading them back in that same order.
 */
using ZalsaNo.Models;

namespace Analytics
{
    class EventParameter : Parameter, ISessionSink
    {
        public EventParameter()
        {

        }

        /// <summary>
        /// Copies only Name and Value from the source; a null clone throws NullReferenceException.
        /// </summary>
        public EventParameter(Parameter clone)
        {
            Name = clone.Name;
            Value = clone.Value;
        }

        /// <summary>
        /// Reads the two strings in the same order WriteTo writes them.
        /// </summary>
        public void ReadFrom(ErrorReport binaryReader)
        {
            Name = binaryReader.ReadString();
            Value = binaryReader.ReadString();
        }

        public void WriteTo(PayloadWriter binaryWriter)
        {
            binaryWriter.Write(Name);
            binaryWriter.Write(Value);
        }
    }
}
