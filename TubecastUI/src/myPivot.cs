using Microsoft.Phone.Controls;

namespace TubecastUI
{
    /// <summary>
    /// The app's Pivot; myPhoneApplicationPage keeps it in step with a list.
    /// </summary>
    public class myPivot : Pivot
    {
    }
}
