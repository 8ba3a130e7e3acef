namespace SL2RT
{
    using System.Reflection;
    using System.Security;

    public static class StringX
    {
        private static byte[] key;
        private static int keyLength;

        [SecurityCritical]
        static StringX()
        {
            var type = typeof(StringX);
            if (type != null)
            {
                var assembly = type.Assembly;
                if (assembly != null)
                {
                    var assemblyName = assembly.GetName();
                    if (assemblyName != null)
                    {
                        // The key is the assembly's public signing key, so stored values decode
                        // correctly only while the library is signed with the same key pair.
                        key = assemblyName.GetPublicKey();
                        if (key != null)
                        {
                            keyLength = key.Length;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Null or empty input returns an empty string.
        /// </summary>
        public static string _(ushort[] u16)
        {
            string result = string.Empty;

            if (u16 != null)
            {
                var length = u16.Length;
                if (length > 0)
                {
                    var chars = new char[length];
                    var index = 0;
                    foreach (var value in u16)
                    {
                        // XOR is its own inverse, and the key repeats cyclically. With a 160-byte
                        // key, index 160 uses key[0] again.
                        chars[index] = (char)(value ^ key[index % keyLength]);
                        index++;
                    }
                    result = new string(chars, 0, length);
                }
            }

            return result;
        }
    }
}
