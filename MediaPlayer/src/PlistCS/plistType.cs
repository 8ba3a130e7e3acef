/*
 * Declares plistType, an enum whose three values are Auto, Binary and Xml.
 */
using System.Windows;
using System.Xml;


namespace PlistCS
{
    public enum plistType { Auto, Binary, Xml }
}
