/*
 * Unlock panel. Its shop button closes any open popups, then navigates the hosting page to a
 * relative URI built by String.Format with a new GUID. Any exception from the cast or the
 * navigation is swallowed, so the user stays on the current page.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Microsoft.Phone.Controls;
using MediaPlayer;
using HttpHelperLib;
using System.Runtime.Serialization.Json;
using Microsoft.Phone.BackgroundAudio;

namespace TubecastUI
{
    public partial class UCUnlock : myUserControl
    {
        public UCUnlock(bool bCache)
        {
        }

        public UCUnlock()
        {
            InitializeComponent();
        }

        protected override void DisposeUserControl()
        {
        }

        private void btnShop_Click(object sender, RoutedEventArgs e)
        {
            myPopup.CloseOpenedPopups(null, null);
            try
            {
                // The cast throws when the hosting page is not a myPhoneApplicationPage, and the
                // catch below absorbs that.
                Page page = (myPhoneApplicationPage)Extended.Page(this);
                page.NavigationService.Navigate(new Uri(String.Format("/pubbaás£EI}emmphIenfμe7~ot.x|`mm?s=x{²ó", System.Guid.NewGuid().ToString()),UriKind.Relative));
            }
            catch (Exception)
            {

            }

        }

    }

}
