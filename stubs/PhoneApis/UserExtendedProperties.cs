// Stand-in for Microsoft.Phone.Info.UserExtendedProperties of the Windows Phone SDK: the signed-in user's
// identity, which this machine does not have, so no property is found.
namespace Microsoft.Phone.Info
{
    public static class UserExtendedProperties
    {
        public static bool TryGetValue(string propertyName, out object propertyValue)
        {
            propertyValue = null;
            return false;
        }
    }
}
