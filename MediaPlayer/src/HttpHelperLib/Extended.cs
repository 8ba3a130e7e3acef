using System;
using System.Windows;
using System.Windows.Media.Animation;

namespace HttpHelperLib
{
    /// <summary>
    /// The helpers that part 004's controls call (Windows Phone 8 only).
    /// </summary>
    public static partial class Extended
    {
        /// <summary>
        /// Sets the property that the timeline animates, from a property path such as
        /// "(UIElement.Opacity)".
        /// </summary>
        public static void SetTargetProperty(Timeline pTimeline, String sPath)
        {
            Storyboard.SetTargetProperty(pTimeline, new PropertyPath(sPath));
        }

        /// <summary>
        /// Where the top-left corner of pElement lies, in pRelativeTo's coordinates.
        /// </summary>
        public static Point Point(this UIElement pElement, UIElement pRelativeTo)
        {
            return pElement.TransformToVisual(pRelativeTo).Transform(new Point(0, 0));
        }
    }
}
