using Microsoft.Phone.Controls;

namespace TubecastUI
{
    public static class OrientationHelper
    {
        /// <summary>
        /// Landscape for LandscapeLeft, LandscapeRight and Landscape (the Landscape bit flag),
        /// Portrait for any other orientation.
        /// </summary>
        public static PageOrientation GetOrientationBase(PageOrientation pOrientation)
        {
            return ((pOrientation & PageOrientation.Landscape) == PageOrientation.Landscape) ? PageOrientation.Landscape : PageOrientation.Portrait;
        }
    }
}
