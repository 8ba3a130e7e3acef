using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;

namespace HttpHelperLib
{
    public static class UIHelper
    {
        /// <summary>
        /// What HandleDispose puts in an element's Tag: the dispose action, and in Tag what the
        /// element's Tag held before (myPopup keeps a panel's owner there).
        /// </summary>
        public class DisposeTransport
        {
            public Action Dispose { get; set; }
            public Object Tag { get; set; }
        }

        /// <summary>
        /// Runs pDispose once, when pElement is unloaded after a back navigation away from the page
        /// that shows it: such a page never comes back. An element outside any page, such as one
        /// in the root frame's template, is not disposed this way.
        /// </summary>
        public static void HandleDispose(FrameworkElement pElement, Action pDispose)
        {
            DisposeTransport vTransport = new DisposeTransport() { Dispose = pDispose, Tag = pElement.Tag };
            pElement.Tag = vTransport;
            Boolean bIsPageLeft = false;
            NavigatingCancelEventHandler vNavigating = (sender, e) =>
            {
                PhoneApplicationPage vPage = PageOf(pElement);
                PhoneApplicationFrame vFrame = Application.Current.RootVisual as PhoneApplicationFrame;
                bIsPageLeft = e.NavigationMode == NavigationMode.Back && vPage != null && vFrame != null && vFrame.Content == vPage;
            };
            pElement.Loaded += (sender, e) =>
            {
                PhoneApplicationFrame vFrame = Application.Current.RootVisual as PhoneApplicationFrame;
                if (vFrame != null)
                {
                    vFrame.Navigating -= vNavigating;
                    vFrame.Navigating += vNavigating;
                }
            };
            pElement.Unloaded += (sender, e) =>
            {
                PhoneApplicationFrame vFrame = Application.Current.RootVisual as PhoneApplicationFrame;
                if (vFrame != null)
                    vFrame.Navigating -= vNavigating;
                Action vDispose = vTransport.Dispose;
                if (bIsPageLeft && vDispose != null)
                {
                    vTransport.Dispose = null;
                    vDispose();
                }
            };
        }

        /// <summary>
        /// The page that holds pElement in the visual tree, or null outside any page
        /// </summary>
        internal static PhoneApplicationPage PageOf(DependencyObject pElement)
        {
            for (DependencyObject vParent = pElement; vParent != null; vParent = VisualTreeHelper.GetParent(vParent))
            {
                if (vParent is PhoneApplicationPage)
                    return (PhoneApplicationPage)vParent;
            }
            return null;
        }
    }
}
