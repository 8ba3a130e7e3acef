using System;
using System.Collections;
using System.Windows;
using System.Windows.Threading;
using Microsoft.Phone.Controls;

namespace HttpHelperLib
{
    /// <summary>
    /// The helpers that part 006's screens call (Windows Phone 8 only).
    /// </summary>
    public static partial class Extended
    {
        /// <summary>
        /// The page that holds the element in the visual tree; for an element outside any page,
        /// such as the content of a popup in the root frame, the page the frame shows (or null).
        /// </summary>
        public static PhoneApplicationPage Page(this DependencyObject pElement)
        {
            PhoneApplicationPage vPage = UIHelper.PageOf(pElement);
            if (vPage != null)
                return vPage;
            PhoneApplicationFrame vFrame = Application.Current.RootVisual as PhoneApplicationFrame;
            return (vFrame != null) ? vFrame.Content as PhoneApplicationPage : null;
        }

        /// <summary>
        /// Runs the action at once on the dispatcher's thread, else queues it there.
        /// </summary>
        public static void MyBeginInvoke(this Dispatcher pDispatcher, Action pAction)
        {
            if (pDispatcher.CheckAccess())
                pAction();
            else
                pDispatcher.BeginInvoke(pAction);
        }

        public static Boolean IsZero(Size pSize)
        {
            return pSize.Width == 0 && pSize.Height == 0;
        }

        public static Boolean IsEmpty(this Thickness pThickness)
        {
            return pThickness.Left == 0 && pThickness.Top == 0 && pThickness.Right == 0 && pThickness.Bottom == 0;
        }

        /// <summary>
        /// Number of items of any sequence.
        /// </summary>
        public static Int32 Count(IEnumerable pSource)
        {
            Int32 iCount = 0;
            foreach (Object vItem in pSource)
                iCount++;
            return iCount;
        }
    }
}
