/*
 * Turns a named device or user extended property into a VersionComponent name/value pair. The two
 * TryGet methods look the name up in their platform store and, when found, pass the raw value to
 * CreateProperty, which renders it as text. When not found they set the out value to null and
 * return false.
 */
using System;
using Microsoft.Phone.Info;

namespace Analytics
{
    /// <summary>
    /// Wrapper for Microsoft.Phone.Info.UserExtendedProperties and Microsoft.Phone.Info.DeviceExtendedProperties.
    /// </summary>
    class DeviceProperties
    {
        public static bool TryGetDeviceProperty(string propertyName, out VersionComponent param)
        {
            object property;
            if (DeviceExtendedProperties.TryGetValue(propertyName, out property))
            {
                param = CreateProperty(propertyName, property);
                return true;
            }
            param = null;
            return false;
        }

        public static bool TryGetUserProperty(string propertyName, out VersionComponent param)
        {
            object property;
            if (UserExtendedProperties.TryGetValue(propertyName, out property))
            {
                param = CreateProperty(propertyName, property);
                return true;
            }
            param = null;
            return false;
        }

        public static VersionComponent CreateProperty(string propertyName, object attributeValue)
        {
            string value;
            // Null becomes an empty string. A value whose runtime type is exactly byte[] is Base64
            // encoded, so {1, 2, 3} yields "AQID". Anything else goes through Convert.ToString.
            if (attributeValue == null)
                value = string.Empty;
            else if (attributeValue.GetType() == typeof(byte[]))
                value = Convert.ToBase64String((byte[])attributeValue);
            else
            {
                value = Convert.ToString(attributeValue);
            }
            var p = new VersionComponent();
            p.Name = propertyName;
            p.Value = value;
            return p;
        }

    }
}
