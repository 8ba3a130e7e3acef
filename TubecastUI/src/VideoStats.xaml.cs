/*
 * A user control that shows one video's statistics and its channel, and lets a signed-in user
 * subscribe to or unsubscribe from that channel and like or dislike the video. The host sets
 * IDVideo, ChannelId, m_Video and m_MySubscription, then calls UpdateRatingState to load the
 * user's current rating and UpdateRating to paint the vote buttons. Each click handler checks the
 * login, asks the helper for the user's channel, and then does its network call on a new Thread.
 * Results come back to the UI thread through the dispatcher, and ShowProgress and ShowSubscribe
 * marshal themselves there too. Votes also change the like and dislike counts on m_Video locally,
 * so the statistics panel changes without a reload.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Google.Apis.YouTube.v3.Data;
using Microsoft.Phone.Controls;
using Google.Apis.YouTube.v3;
using HttpHelperLib;
using TubeCastCore;
using TubecastUI.Strings;
using System.Windows.Media;
using Microsoft.Phone.Tasks;
using System.IO.IsolatedStorage;
using System.Xml.Serialization;
using System.Threading;
using Microsoft.Phone.Shell;
using System.Windows.Threading;
namespace TubecastUI
{
    public partial class VideoStats : MediaPlayer.myUserControl
    {
        /// <summary>
        /// Backing field for MyYoutubeHelper; it stays null until that property is first read.
        /// </summary>
        YoutubeHelper _YoutubeHelper =null;
        /// <summary>
        /// Key for both the rating lookups and the rate request; when it is null or empty,
        /// UpdateRatingState does nothing.
        /// </summary>
        public string IDVideo { get; set; }
        /// <summary>
        /// btnSubscribe_Click does nothing while this is null.
        /// </summary>
        public string ChannelId { get; set; }
        /// <summary>
        /// Its Statistics counts are changed in place after a successful vote and rebound to
        /// ctlStatistics, so it must be set before voting.
        /// </summary>
        public Video m_Video { get; set; }
        /// <summary>
        /// Needed by btnUnsubscribe_Click, which reads Subscription.Id from it; after a successful
        /// subscribe it is reloaded from the subscription cache.
        /// </summary>
        public SubscriptionCacheHelper.MySubscription m_MySubscription { get; set; }
        //maybe null
        public VideoRating m_VideoRating { get; set; }

        public VideoStats(Boolean bNoCache)
            : base()
        {

        }
        /// <summary>
        /// InitializeComponent creates the named controls, so it has to run before the handler is
        /// wired and the buttons are disabled. The subscribe and vote buttons stay disabled until
        /// ShowSubscribe or UpdateRating enables them.
        /// </summary>
        public VideoStats()
        {
            InitializeComponent();
            this.btnChannel.Click += vBtnChannel_Click;
            this.btnSubscribe.IsEnabled = false;
            this.ctlVoteUp.IsEnabled = false;
            this.ctlVoteDown.IsEnabled = false;
        }
        
        protected override void DisposeUserControl()
        {
        }

        /// <summary>
        /// Creates the helper on first read and reuses it afterwards; the worker threads below read
        /// it as well.
        /// </summary>
        protected YoutubeHelper MyYoutubeHelper
        {
            get
            {
                if (_YoutubeHelper == null)
                {
                    _YoutubeHelper = new YoutubeHelper();
                }
                return _YoutubeHelper;
                
            }
        }
        /// <summary>
        /// These getters expose named XAML elements so that outside code can fill or bind them.
        /// </summary>
        public Grid GetCtlChannel
        {
            get
            {
                return ctlChannel;
            }
        }
        public myImage GetCtlImageChannel
        {
            get
            {
                return ctlImageChannel;
            }
        }
        public Grid GetCtlStatistics
        {
            get
            {
                return this.ctlStatistics;
            }
        }
        public Grid GetCtlVideoInfos
        {
            get
            {
                return ctlVideoInfos;
            }
        }
        public RichTextBox GetCtlRichTextBlock
        {
            get
            {
                return ctlRichDescription;
            }
        }
        /// <summary>
        /// Enables both vote buttons and colours them from application resources. Like gives the up
        /// button VOTE_UP and the down button VOTE_DOWN. Dislike gives the up button VOTE_NORMAL
        /// and the down button the VOTE_UP brush, which marks it as chosen. Any other value, such
        /// as None, gives VOTE_NORMAL and VOTE_DOWN. It touches controls, so it has to run on the
        /// UI thread.
        /// </summary>
        public void UpdateRating(VideosResource.RateRequest.RatingEnum pRate)
    {
            this.ctlVoteUp.IsEnabled = this.ctlVoteDown.IsEnabled = true;
            if (pRate == VideosResource.RateRequest.RatingEnum.Like)//thumb up
            {
                this.ctlVoteUp.Background = (Brush)Application.Current.Resources[Strings.LocalizedResources.VOTE_UP_COLOR_BRUSH];
                this.ctlVoteDown.Background = (Brush)Application.Current.Resources[Strings.LocalizedResources.VOTE_DOWN_COLOR_BRUSH];
            }
            else if (pRate == VideosResource.RateRequest.RatingEnum.Dislike)//thumb down
            {
                this.ctlVoteUp.Background = (Brush)Application.Current.Resources[Strings.LocalizedResources.VOTE_NORMAL_COLOR_BRUSH];
                this.ctlVoteDown.Background = (Brush)Application.Current.Resources[Strings.LocalizedResources.VOTE_UP_COLOR_BRUSH];
            }
            else//none
            {
                this.ctlVoteUp.Background = (Brush)Application.Current.Resources[Strings.LocalizedResources.VOTE_NORMAL_COLOR_BRUSH];
                this.ctlVoteDown.Background = (Brush)Application.Current.Resources[Strings.LocalizedResources.VOTE_DOWN_COLOR_BRUSH];
            }    
        }
        /// <summary>
        /// Loads the user's rating for IDVideo into m_VideoRating, first from the cache under
        /// CST_PART_RATE_DEFAULT and then from the network. A network result is cached only when it
        /// is not null. Nothing happens when no user is logged in. The call is synchronous, and it
        /// does not repaint the buttons; UpdateRating does that.
        /// </summary>
        public void UpdateRatingState()
        {
            if (!String.IsNullOrEmpty(this.IDVideo))
            {
                if (OAuthTokenHelper.IsUserLogged())//only if user connected
                {
                    // Look in the cache first, so that no network call is made when a rating was
                    // already stored.
                    this.m_VideoRating = YoutubeCacheHelper.GetOneObjectByID<VideoRating>(YoutubeHelper.CST_PART_RATE_DEFAULT,this.IDVideo);
                    if (this.m_VideoRating == null)//from network
                    {
                        this.m_VideoRating =MyYoutubeHelper.GetRateOneVideo(this.IDVideo);
                        if (this.m_VideoRating != null)//could be null
                        {
                            YoutubeCacheHelper.Add(YoutubeHelper.CST_PART_RATE_DEFAULT, this.m_VideoRating);
                        }
                    }
                }
            }
        }
        private void btnSubscribe_Click(object sender, RoutedEventArgs e)
        {
            if (this.ChannelId != null)
            {
                // Stops here when HandleLogin(true) returns false, before any progress is shown.
                if (OAuthPage.HandleLogin(true))
                {
                    // The progress is turned on here and turned off on every later path: a null
                    // channel, a failed call, an exception and success.
                    this.ShowProgress(true);
                    MyYoutubeHelper.GetChannelAndAction(this, true, (vChannel) =>
                    {
                        if (vChannel != null)
                        {
                            // SubscribeToChannel is a blocking network call, so it runs off the UI
                            // thread. Message boxes are sent back through MyBeginInvoke.
                            new Thread(() =>
                            {
                                Subscription subscriptionPush = null;
                                try
                                {
                                    // A null result means the subscribe did not happen. The user
                                    // gets a retry message, and the cache and the buttons stay as
                                    // they were.
                                    if ((subscriptionPush = MyYoutubeHelper.SubscribeToChannel(this.ChannelId)) == null)
                                    {
                                        Extended.MyBeginInvoke(this.Dispatcher, () =>
                                        {
                                            MyMessageBox.Show(LocalizedResources.ERROR_RETRY);
                                        });
                                    }
                                    else
                                    {
                                        // The new subscription goes into the cache first and is
                                        // then read back by ChannelId, so m_MySubscription holds
                                        // the cache entry that btnUnsubscribe_Click will use.
                                        SubscriptionCacheHelper.Add(subscriptionPush);
                                        this.m_MySubscription = SubscriptionCacheHelper.Get(this.ChannelId);
                                        // Called from the worker thread; ShowSubscribe dispatches
                                        // to the UI thread itself.
                                        this.ShowSubscribe(false);
                                    }
                                }
                                catch (Exception)
                                {
                                    Extended.MyBeginInvoke(this.Dispatcher, () =>
                                    {
                                        MyMessageBox.Show(LocalizedResources.ERROR_RETRY);
                                    });
                                }
                                // Runs after both success and failure. ShowProgress marshals
                                // itself, so it can be called from this thread.
                                this.ShowProgress(false);
                            }).Start();
                        }
                        else
                        {
                            this.ShowProgress(false);
                        }
                    });
                }
            }
        }

        /// <summary>
        /// Handles both vote buttons, chosen by sender. Clicking the rating that is already set
        /// clears it. For example, a current Like plus a click on ctlVoteUp sends None, while a
        /// current Dislike plus a click on ctlVoteUp sends Like.
        /// </summary>
        private void ctlVote_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (OAuthPage.HandleLogin(true))
                {
                    this.MyYoutubeHelper.GetChannelAndAction(this, true, (vChannel) =>
                    {
                        try
                        {
                            if (vChannel != null)
                            {
                                // Starts as None, so a sender that is neither vote button sends
                                // None.
                                VideosResource.RateRequest.RatingEnum vRating = VideosResource.RateRequest.RatingEnum.None;
                                if (sender == ctlVoteUp)
                                {
                                    if (this.m_VideoRating != null && this.m_VideoRating.GetRating() == VideosResource.RateRequest.RatingEnum.Like)
                                    {
                                        vRating = VideosResource.RateRequest.RatingEnum.None;
                                    }
                                    else
                                    {
                                        vRating = VideosResource.RateRequest.RatingEnum.Like;

                                    }
                                }
                                else if (sender == ctlVoteDown)
                                {
                                    if (this.m_VideoRating != null && this.m_VideoRating.GetRating() == VideosResource.RateRequest.RatingEnum.Dislike)
                                    {
                                        vRating = VideosResource.RateRequest.RatingEnum.None;
                                    }
                                    else
                                    {
                                        vRating = VideosResource.RateRequest.RatingEnum.Dislike;

                                    }
                                }
                                // Both buttons are disabled while the request is in flight, so a
                                // second vote cannot overlap it. They come back through
                                // UpdateRating on success, or directly on failure.
                                this.ctlVoteUp.IsEnabled = this.ctlVoteDown.IsEnabled = false;
                                this.ShowProgress(true);

                                new Thread(() =>
                                {
                                   
                                    String pRate;
                                    try
                                    {
                                        // When RateOneVideo returns false, the counts and
                                        // m_VideoRating are left alone and only the buttons are
                                        // re-enabled.
                                        if (!this.MyYoutubeHelper.RateOneVideo(IDVideo, vRating ))
                                        {
                                            Extended.MyBeginInvoke(this.Dispatcher, () =>
                                            {
                                                 MyMessageBox.Show(LocalizedResources.ERROR_RETRY);
                                                 this.ctlVoteUp.IsEnabled = this.ctlVoteDown.IsEnabled = true;
                                            });
                                        }
                                        else
                                        {
                                            //Update statistics Counters:local object
                                            //because  RateIdVideo cannot return Like/Dislike count
                                            //must update VideoStatistics count
                                            if (this.m_VideoRating != null)
                                            {
                                                // Adjusts the counts from the old rating to the new
                                                // one, and changes nothing when they are equal. For
                                                // example, with LikeCount 10 and DislikeCount 3,
                                                // going from Like to Dislike gives 9 and 4. Going
                                                // from Like to None gives 9 and 3. Going from None
                                                // to Dislike gives 10 and 4.
                                                if (this.m_VideoRating.GetRating() != vRating)
                                                {
                                                    if (this.m_VideoRating.GetRating() == VideosResource.RateRequest.RatingEnum.None)
                                                    {
                                                        if (vRating == VideosResource.RateRequest.RatingEnum.Like)
                                                        {
                                                            this.m_Video.Statistics.LikeCount = this.m_Video.Statistics.LikeCount + 1;
                                                        }
                                                        else if (vRating == VideosResource.RateRequest.RatingEnum.Dislike)
                                                        {
                                                            this.m_Video.Statistics.DislikeCount = this.m_Video.Statistics.DislikeCount + 1;
                                                        }

                                                    }
                                                    else if (this.m_VideoRating.GetRating() == VideosResource.RateRequest.RatingEnum.Like)
                                                    {
                                                      
                                                        if (vRating == VideosResource.RateRequest.RatingEnum.Dislike)
                                                        {
                                                            this.m_Video.Statistics.LikeCount = this.m_Video.Statistics.LikeCount - 1;
                                                            this.m_Video.Statistics.DislikeCount = this.m_Video.Statistics.DislikeCount + 1;
                                                        }
                                                        else if (vRating == VideosResource.RateRequest.RatingEnum.None)
                                                        {
                                                            this.m_Video.Statistics.LikeCount = this.m_Video.Statistics.LikeCount - 1;
                                                        }
                                                    }
                                                    else if (this.m_VideoRating.GetRating() == VideosResource.RateRequest.RatingEnum.Dislike)
                                                    {
                                                      
                                                        if (vRating == VideosResource.RateRequest.RatingEnum.Like)
                                                        {
                                                            this.m_Video.Statistics.LikeCount = this.m_Video.Statistics.LikeCount + 1;
                                                            this.m_Video.Statistics.DislikeCount = this.m_Video.Statistics.DislikeCount - 1;
                                                        }
                                                        else if (vRating == VideosResource.RateRequest.RatingEnum.None)
                                                        {
                                                            this.m_Video.Statistics.DislikeCount = this.m_Video.Statistics.DislikeCount - 1;
                                                        }  
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                // With no known previous rating, the old state is
                                                // treated as None, so the count can only go up. For
                                                // example, Like takes LikeCount from 10 to 11, and
                                                // None changes nothing.
                                                if (vRating == VideosResource.RateRequest.RatingEnum.Like)
                                                {
                                                    this.m_Video.Statistics.LikeCount = this.m_Video.Statistics.LikeCount + 1;
                                                }
                                                else if (vRating == VideosResource.RateRequest.RatingEnum.Dislike)
                                                {
                                                    this.m_Video.Statistics.DislikeCount = this.m_Video.Statistics.DislikeCount + 1;
                                                }
                                            }
                                            //update the VideoRating Object
                                            pRate = vRating.ToString().ToLower();
                                            // The first rating for this video becomes a new
                                            // VideoRating, which is added to the cache. Otherwise
                                            // the existing object's Rating string is overwritten.
                                            if (this.m_VideoRating == null)
                                            {//add rate object
                                                this.m_VideoRating = new VideoRating();
                                                this.m_VideoRating.VideoId = this.IDVideo;
                                                this.m_VideoRating.Rating = pRate;
                                                YoutubeCacheHelper.Add(YoutubeHelper.CST_PART_RATE_DEFAULT, this.m_VideoRating);
                                            }
                                            else
                                            {
                                                this.m_VideoRating.Rating = pRate;
                                            }
                                            // Pending UI work goes to the UI thread. DataContext
                                            // is cleared before it is set again, because assigning
                                            // the same m_Video instance would not make the
                                            // bindings re-read the changed counts.
                                            this.Dispatcher.BeginInvoke(() =>
                                            {
                                                this.ctlStatistics.DataContext = null;
                                                this.ctlStatistics.DataContext = this.m_Video;
                                                // Repaints the buttons for the new rating and
                                                // enables them again.
                                                this.UpdateRating(vRating);
                                            });
                                        }
                                    }
                                    catch (Exception)
                                    {
                                        // After an exception the buttons are enabled again with no
                                        // message, and the counts stay as they were before the
                                        // failing step.
                                        Extended.MyBeginInvoke(this.Dispatcher, () =>
                                        {
                                            this.ctlVoteUp.IsEnabled = this.ctlVoteDown.IsEnabled = true;
                                        });
                                    }
                                    // Runs on the worker thread after every outcome to hide the
                                    // progress.
                                    ShowProgress(false);
                                }).Start();
                            }
                            else
                            {
                                // When no channel comes back, the buttons were never disabled, so
                                // only the progress needs to be hidden.
                                this.ShowProgress(false);
                            }
                        }
                        catch (Exception)
                        {
                        }
                    });
                }

            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// Queues the work to the UI thread. On first use it creates the system tray's
        /// ProgressIndicator and then reuses it. true shows an indeterminate indicator and false
        /// hides it. Exceptions inside are ignored.
        /// </summary>
        public void ShowProgress(bool bIsShow)
        {
            Extended.MyBeginInvoke(this.Dispatcher, () =>
            {
                try
                {
                    ProgressIndicator ip = null;
                    if ((ip = SystemTray.ProgressIndicator) == null)
                    {
                        ip = new Microsoft.Phone.Shell.ProgressIndicator();
                        SystemTray.ProgressIndicator = ip;
                    }
                    ip.IsIndeterminate = bIsShow;
                    ip.IsVisible = bIsShow;

                }
                catch (Exception)
                {
                }
            });
        }
        /// <summary>
        /// Reads the Channel bound to ctlChannel and does nothing while it is null.
        /// </summary>
        public void vBtnChannel_Click(object sender, EventArgs e)
        {
            Google.Apis.YouTube.v3.Data.Channel _myChannel = (Google.Apis.YouTube.v3.Data.Channel)this.ctlChannel.DataContext;
            if (_myChannel != null)
            {
                // A new GUID plus the NAVIGATE_BY_STRING_CHANNEL suffix makes a key under which
                // the channel is stored in TombstoneState. NavigateToYoutube is then given the
                // GUID, so the page it opens can find the channel.
                String strIDTombstone = System.Guid.NewGuid().ToString();
                TombstoneState.AddTombstoneObject(null,
                    strIDTombstone + Strings.LocalizedResources.NAVIGATE_BY_STRING_CHANNEL,
                    _myChannel, false, true);
                this.MyYoutubeHelper.NavigateToYoutube(Extended.Page(this), Kind.Channel, strIDTombstone);
            }
        }
        /// <summary>
        /// true shows an enabled subscribe button and hides unsubscribe; false shows an enabled
        /// unsubscribe button and hides subscribe. It marshals to the UI thread, so the worker
        /// threads call it directly.
        /// </summary>
        public void ShowSubscribe(bool bMustSubscribe)
        {
            Extended.MyBeginInvoke(this.Dispatcher, () =>
            {
                if (bMustSubscribe)
                {
                    this.btnUnsubscribe.Visibility = Visibility.Collapsed;
                    this.btnSubscribe.Visibility = Visibility.Visible;
                    this.btnSubscribe.IsEnabled = true;

                }
                else
                {
                    this.btnUnsubscribe.Visibility = Visibility.Visible;

                    this.btnUnsubscribe.IsEnabled = true;
                    this.btnSubscribe.Visibility = Visibility.Collapsed;
                }
            });
       }

        /// <summary>
        /// Works only when m_MySubscription is set and the login check passes. It follows the same
        /// progress and threading pattern as btnSubscribe_Click.
        /// </summary>
        private void btnUnsubscribe_Click(object sender, RoutedEventArgs e)
        {
            if (this.m_MySubscription != null)
            {
                if (OAuthPage.HandleLogin(true))
                {
                    this.ShowProgress(true);
                    MyYoutubeHelper.GetChannelAndAction(this, true, (vChannel) =>
                    {
                        if (vChannel != null)
                        {
                            new Thread(() =>
                            {
                                try
                                {
                                    // Removes the subscription by the Id held in m_MySubscription.
                                    // A false result shows a retry message and leaves the cache
                                    // and the buttons as they were.
                                    if (!this.MyYoutubeHelper.UnsubscribeToChannel(this.m_MySubscription.Subscription.Id, null))
                                    {
                                        Extended.MyBeginInvoke(this.Dispatcher, () =>
                                        {
                                            MyMessageBox.Show(LocalizedResources.ERROR_RETRY);
                                        });
                                    }
                                    else
                                    {
                                        // Only after the server call succeeds is the subscription
                                        // removed from the cache and the subscribe button shown
                                        // again.
                                        SubscriptionCacheHelper.Delete(this.m_MySubscription.Subscription);
                                        this.ShowSubscribe(true);
                                    }
                                }
                                catch (Exception)
                                {
                                    Extended.MyBeginInvoke(this.Dispatcher, () =>
                                    {
                                        MyMessageBox.Show(LocalizedResources.ERROR_RETRY);
                                    });
                                }
                                this.ShowProgress(false);
                            }).Start();
                        }
                        else
                        {
                            this.ShowProgress(false);
                        }

                    });
                }
            }
        }
    }
}
