// Stand-in for System.IO.IsolatedStorage.IsolatedStorageSettings of the Windows Phone SDK: the application's
// key/value settings, saved to a file in the application's isolated storage, so they persist across runs.
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace System.IO.IsolatedStorage
{
    public sealed class IsolatedStorageSettings
    {
        const string FileName = "ApplicationSettings.xml";

        static readonly DataContractSerializer serializer = new DataContractSerializer(typeof(Dictionary<string, object>));

        readonly Dictionary<string, object> values;

        IsolatedStorageSettings()
        {
            using (var store = IsolatedStorageFile.GetUserStoreForApplication())
            {
                if (!store.FileExists(FileName))
                {
                    values = new Dictionary<string, object>();
                    return;
                }
                using (var stream = store.OpenFile(FileName, FileMode.Open))
                {
                    values = (Dictionary<string, object>)serializer.ReadObject(stream);
                }
            }
        }

        public static IsolatedStorageSettings ApplicationSettings { get; } = new IsolatedStorageSettings();

        public object this[string key]
        {
            get { return values[key]; }
            set { values[key] = value; }
        }

        public bool Contains(string key)
        {
            return values.ContainsKey(key);
        }

        public void Add(string key, object value)
        {
            values.Add(key, value);
        }

        public void Save()
        {
            lock (values)
            {
                using (var store = IsolatedStorageFile.GetUserStoreForApplication())
                using (var stream = store.CreateFile(FileName))
                {
                    serializer.WriteObject(stream, values);
                }
            }
        }
    }
}
