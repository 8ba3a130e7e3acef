using System;
using System.Threading;
using System.Windows;
using System.Windows.Navigation;
using Google.Apis.YouTube.v3;
using Google.Apis.YouTube.v3.Data;
using MediaPlayer;
using SL2RT;
using TubeCastCore;

namespace TubecastUI
{
    /// <summary>
    /// Plays the video whose id it is handed (stored in the tombstone state under the key of its
    /// query) in the root player, and shows its rating and vote buttons.
    /// </summary>
    public partial class VideoPage : myPhoneApplicationPage
    {
        private String mKey;

        private String TombstoneKey
        {
            get { return mKey + StringX._(new ushort[] { 67, 81, 114, 114, 97, 238, 116, 79, 246, 106, 101, 99, 114 }); }
        }

        protected override void CreatePage(NavigationMode pNavigationMode)
        {
            InitializeComponent();
        }

        protected override void DisposePage()
        {
        }

        protected override Thickness UpdateMediaPIP()
        {
            return new Thickness();
        }

        /// <summary>
        /// The id stays stored while the page is in the back stack, and goes when the page is left
        /// by going back.
        /// </summary>
        public override void PageBackupClearTombstone(NavigationMode NavigationMode)
        {
            if (NavigationMode == NavigationMode.Back && mKey != null)
                TombstoneState.Clear(null, TombstoneKey);
        }

        /// <summary>
        /// Only the id is handed, so the counts stay unknown (null). The user's rating is read off
        /// the UI thread, and then enables the vote buttons.
        /// </summary>
        protected override void MyOnNavigatedTo(NavigationEventArgs e)
        {
            if (GetNavigateParameterString(null, out mKey))
            {
                String sIDVideo = TombstoneState.GetTombstoneObject(null, TombstoneKey) as String;
                myMediaElement vmyMediaElement = GetMediaPlayerRoot;
                if (vmyMediaElement != null)
                {
                    vmyMediaElement.YoutubeVideoID = sIDVideo;
                    vmyMediaElement.IsPIP = false;
                }
                ctlVideoStats.IDVideo = sIDVideo;
                ctlVideoStats.m_Video = new Video { Id = sIDVideo, Statistics = new VideoStatistics() };
                ctlVideoStats.GetCtlStatistics.DataContext = ctlVideoStats.m_Video;
                new Thread(() =>
                {
                    ctlVideoStats.UpdateRatingState();
                    Dispatcher.BeginInvoke(() => ctlVideoStats.UpdateRating(ctlVideoStats.m_VideoRating != null ? ctlVideoStats.m_VideoRating.GetRating() : VideosResource.RateRequest.RatingEnum.None));
                }).Start();
            }
        }
    }
}
