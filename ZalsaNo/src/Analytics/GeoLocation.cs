/*
 * Holds a latitude, longitude and accuracy reading and serializes it as two doubles followed by a
 * float, with ReadFrom consuming the same three values in the order WriteTo emits them.
 */
namespace Analytics
{
    class GeoLocation : ISessionSink
    {
        private double _latitude;
        private double _longitude;
        private float _accuracy;

        public GeoLocation()
        {
        }

        public GeoLocation(double latitude, double longitude, float accuracy)
        {
            Latitude = latitude;
            Longitude = longitude;
            Accuracy = accuracy;
        }

        #region Properties

        public double Latitude
        {
            get { return _latitude; }
            set { _latitude = value; }
        }

        public double Longitude
        {
            get { return _longitude; }
            set { _longitude = value; }
        }

        public float Accuracy
        {
            get { return _accuracy; }
            set { _accuracy = value; }
        }
        #endregion

        /// <summary>
        /// Order must stay Latitude, Longitude, Accuracy; reading the float before a double would
        /// misalign every field that follows in the stream.
        /// </summary>
        public void ReadFrom(ErrorReport binaryReader)
        {
            Latitude = binaryReader.ReadDouble();
            Longitude = binaryReader.ReadDouble();
            Accuracy = binaryReader.ReadFloat();
        }

        public void WriteTo(PayloadWriter binaryWriter)
        {
            binaryWriter.Write(Latitude);
            binaryWriter.Write(Longitude);
            binaryWriter.Write(Accuracy);
        }
    }
}
