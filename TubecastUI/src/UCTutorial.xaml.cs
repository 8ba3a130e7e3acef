/*
 * Tutorial panel. UpdateState shows the trial section only while the app is locked and fills in
 * the cast limit from the server values. Both buttons first close any open popups. The video
 * button stores a tombstone entry under a new GUID key, then passes that same key to the YouTube
 * navigation.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Microsoft.Phone.Controls;
using MediaPlayer;
using TubeCastCore;
using HttpHelperLib;
using System.Runtime.Serialization.Json;
using Microsoft.Phone.BackgroundAudio;
using Google.Apis.Services;

namespace TubecastUI
{
    public partial class UCTutorial : myUserControl
    {
        /// <summary>
        /// Unlike the parameterless constructor, this one does not call InitializeComponent, so its
        /// named controls are never created.
        /// </summary>
        public UCTutorial(bool bCache)
        {
        }

        public UCTutorial()
        {
            InitializeComponent();
        }

        protected override void DisposeUserControl()
        {
        }

        public void UpdateState()
        {
            ctlTutorialTrial.Visibility = LicenceManager.IsAppUnlocked ? Visibility.Collapsed : Visibility.Visible;
            // Replacing "_(" with "{" turns the localized text into a .NET format string, e.g.
            // "_(0} casts" becomes "{0} casts", and MaxCasts fills the placeholder.
            ctlTrialCasts.Text = String.Format(TubecastUI.Strings.LocalizedResources.TUTORIAL_INFO_LIMIT.Replace("_(", "{"), LicenceManager.CServerValues.Instance.Values.MaxCasts);
        }

        private void btnCloseTutorial_Click(object sender, RoutedEventArgs e)
        {
            myPopup.CloseOpenedPopups(null, null);
        }

        private void btnVideoTutorial_Click(object sender, RoutedEventArgs e)
        {
            myPopup.CloseOpenedPopups(null, null);
            // The GUID links the tombstone entry added below to the YouTube navigation, which
            // receives the same string.
            String sTombStone = Guid.NewGuid().ToString();
            TombstoneState.AddTombstoneObject(null, sTombStone + SL2RT.StringX._(new ushort[] { 67, 81, 114, 114, 97, 238, 116, 79, 246, 106, 101, 99, 114 }), Settings.IDVIDEO_TUTORIAL, false, true);
            YoutubeHelper helper = new YoutubeHelper();
            helper.NavigateToYoutube(Extended.Page(this), Kind.Video, sTombStone);
        }

     }

}
