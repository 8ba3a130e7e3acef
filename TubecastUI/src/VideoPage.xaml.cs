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
            Loaded += VideoPage_Loaded;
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
        /// Only the id is handed: the counts stay unknown (null) until the video, the user's
        /// subscription to its channel and the user's rating have been read off the UI thread; the
        /// rating then enables the vote buttons, the subscription the right one of subscribe and
        /// unsubscribe. The root player shows above the page, out of PIP.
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
                    vmyMediaElement.Visibility = Visibility.Visible;
                }
                ctlVideoStats.IDVideo = sIDVideo;
                ctlVideoStats.m_Video = new Video { Id = sIDVideo, Statistics = new VideoStatistics() };
                ctlVideoStats.GetCtlStatistics.DataContext = ctlVideoStats.m_Video;
                new Thread(() =>
                {
                    ctlVideoStats.UpdateRatingState();
                    Video vVideo = MyYoutubeHelper.GetOneVideo(sIDVideo);
                    Subscription vSubscription = (vVideo != null) ? MyYoutubeHelper.GetMySubscription(vVideo.Snippet.ChannelId) : null;
                    if (vSubscription != null)
                        SubscriptionCacheHelper.Add(vSubscription);
                    Dispatcher.BeginInvoke(() =>
                    {
                        ctlVideoStats.UpdateRating(ctlVideoStats.m_VideoRating != null ? ctlVideoStats.m_VideoRating.GetRating() : VideosResource.RateRequest.RatingEnum.None);
                        if (vVideo != null)
                        {
                            ctlVideoStats.m_Video = vVideo;
                            ctlVideoStats.GetCtlStatistics.DataContext = vVideo;
                            ctlVideoStats.ChannelId = vVideo.Snippet.ChannelId;
                            ctlVideoStats.GetCtlChannel.DataContext = new Channel { Id = vVideo.Snippet.ChannelId, Snippet = new ChannelSnippet { Title = vVideo.Snippet.ChannelTitle } };
                            ctlVideoStats.m_MySubscription = SubscriptionCacheHelper.Get(vVideo.Snippet.ChannelId);
                            ctlVideoStats.ShowSubscribe(ctlVideoStats.m_MySubscription == null);
                        }
                    });
                }).Start();
            }
        }

        /// <summary>
        /// A launch with no video handed opens the tutorial, with its trial text.
        /// </summary>
        private void VideoPage_Loaded(object sender, RoutedEventArgs e)
        {
            if (mKey == null)
            {
                UCTutorial vTutorial = new UCTutorial();
                vTutorial.UpdateState();
                ctlPopupTutorial.Content = vTutorial;
                ctlPopupTutorial.IsOpen = true;
            }
        }
    }
}
