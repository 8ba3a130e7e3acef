using System;
using System.Threading;
using System.Windows;
using Microsoft.Phone.Controls;
using Google.Apis.YouTube.v3.Data;

namespace TubeCastCore
{
    /// <summary>
    /// YoutubeHelper's Windows Phone members: only the phone build compiles this file.
    /// </summary>
    public partial class YoutubeHelper
    {
        /// <summary>
        /// Opens the channel page for Kind.Channel, else the video page; the page reads the object
        /// stored in the tombstone state under pKey, which it gets from its query.
        /// </summary>
        public void NavigateToYoutube(PhoneApplicationPage pPage, Kind pKind, string pKey)
        {
            string sPage = (pKind == Kind.Channel) ? "/TubecastUI;component/ChannelPage.xaml" : "/TubecastUI;component/VideoPage.xaml";
            pPage.NavigationService.Navigate(new Uri(string.Format("{0}?{1}={2}", sPage, SL2RT.StringX._(new ushort[] { 105, 64 }), pKey), UriKind.Relative));
        }

        /// <summary>
        /// Reads the signed-in user's channel off the UI thread (with bUseCache, the channel id
        /// already known is used), then runs pAction with it, or with null when it cannot be read,
        /// on pOwner's UI thread.
        /// </summary>
        public void GetChannelAndAction(DependencyObject pOwner, bool bUseCache, Action<Channel> pAction)
        {
            new Thread(() =>
            {
                Channel vChannel = null;
                if (bUseCache && UserNameChannelId != null)
                    vChannel = new Channel() { Id = UserNameChannelId };
                else if ((vChannel = GetMyChannel()) != null)
                    UserNameChannelId = vChannel.Id;
                pOwner.Dispatcher.BeginInvoke(() => pAction(vChannel));
            }).Start();
        }
    }
}
