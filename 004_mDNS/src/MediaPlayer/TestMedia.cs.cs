using System.ComponentModel;
using System.IO.IsolatedStorage;
using System.Net.Sockets;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using System.Windows.Resources;
using System.Windows.Automation.Peers;
using System.Windows.Automation;
using System.Collections.ObjectModel;
using System.Windows.Media.Animation;
using System;
using System.Collections.Generic;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using Microsoft.Phone.Info;
using HttpHelperLib;
using PhoneClassLibrary1;

namespace MediaPlayer
{
    public partial class myMediaElement : myUserControl
    {
        private static HttpServer s_WebServer;
        public static string ROMHDProblems;
        #region delegates

        /// <summary>
        /// This event has no field of its own. Subscriptions go straight through to ctlAnnotations,
        /// so the control must be created before anyone adds or removes a handler, or the accessor
        /// throws on a null reference.
        /// </summary>
        public event AnnotationsControl.EventOpenLink AnnotationOpenLink
        {
            add
            {
                ctlAnnotations.OpenLink += value;
            }

            remove
            {
                ctlAnnotations.OpenLink -= value;
            }
        }

        #region  event LoadingNewVideoForPlaying
        private EventHandler _LoadingNewVideoForPlaying;

        public event EventHandler LoadingNewVideoForPlaying
        {
            add
            {
                EventHandler LoadingNewVideoForPlaying;
                EventHandler comparand;
                do
                {
                    LoadingNewVideoForPlaying = this._LoadingNewVideoForPlaying;
                    comparand = LoadingNewVideoForPlaying;
                    // Delegate.Combine builds a new delegate instead of changing the stored one,
                    // so this loop publishes it only if the field still holds the value read on
                    // this pass. If another thread added or removed a handler in the meantime, the
                    // exchange fails and the loop retries with the fresh value, so no subscription
                    // is lost.
                    EventHandler value2 = (EventHandler)Delegate.Combine(comparand, value);
                    // CompareExchange returns the value it found in the field. The loop ends only
                    // when that equals the comparand, meaning the swap took effect.
                    LoadingNewVideoForPlaying = Interlocked.CompareExchange<EventHandler>(ref this._LoadingNewVideoForPlaying, value2, comparand);
                }
                while (LoadingNewVideoForPlaying != comparand);
            }
            remove
            {
                EventHandler LoadingNewVideoForPlaying;
                EventHandler comparand;
                do
                {
                    LoadingNewVideoForPlaying = this._LoadingNewVideoForPlaying;
                    comparand = LoadingNewVideoForPlaying;
                    // Delegate.Remove returns null once the last handler goes, which leaves the
                    // field null. Anything that raises this event must check for null first.
                    // Removing a handler that was never added returns the same list, so the
                    // exchange succeeds and the loop ends at once.
                    EventHandler value2 = (EventHandler)Delegate.Remove(comparand, value);
                    LoadingNewVideoForPlaying = Interlocked.CompareExchange<EventHandler>(ref this._LoadingNewVideoForPlaying, value2, comparand);
                }
                while (LoadingNewVideoForPlaying != comparand);
            }
        }
        #endregion

        #region  event CheckAuthorizedToTVCast
        /// <summary>
        /// A subscriber can set Cancel on the CancelEventArgs to veto casting to a TV. All handlers
        /// in the list share the one args object, so a later handler can clear a cancel set by an
        /// earlier one.
        /// </summary>
        private EventHandler<CancelEventArgs> _CheckAuthorizedToTVCast;

        public event EventHandler<CancelEventArgs> CheckAuthorizedToTVCast
        {
            add
            {
                EventHandler<CancelEventArgs> checkAuthorizedToTVCast;
                EventHandler<CancelEventArgs> comparand;
                do
                {
                    checkAuthorizedToTVCast = this._CheckAuthorizedToTVCast;
                    comparand = checkAuthorizedToTVCast;
                    // This uses the same lock-free add as LoadingNewVideoForPlaying. The swap only
                    // succeeds against the exact delegate read at the top of this pass.
                    EventHandler<CancelEventArgs> value2 = (EventHandler<CancelEventArgs>)Delegate.Combine(comparand, value);
                    checkAuthorizedToTVCast = Interlocked.CompareExchange<EventHandler<CancelEventArgs>>(ref this._CheckAuthorizedToTVCast, value2, comparand);
                }
                while (checkAuthorizedToTVCast != comparand);
            }
            remove
            {
                EventHandler<CancelEventArgs> checkAuthorizedToTVCast;
                EventHandler<CancelEventArgs> comparand;
                do
                {
                    checkAuthorizedToTVCast = this._CheckAuthorizedToTVCast;
                    comparand = checkAuthorizedToTVCast;
                    EventHandler<CancelEventArgs> value2 = (EventHandler<CancelEventArgs>)Delegate.Remove(comparand, value);
                    checkAuthorizedToTVCast = Interlocked.CompareExchange<EventHandler<CancelEventArgs>>(ref this._CheckAuthorizedToTVCast, value2, comparand);
                }
                while (checkAuthorizedToTVCast != comparand);
            }
        }
        #endregion

        #region  event OnPIPClick
        private EventHandler<EventArgs> _OnPIPClick;

        public event EventHandler<EventArgs> OnPIPClick
        {
            add
            {
                EventHandler<EventArgs> onPIPClick;
                EventHandler<EventArgs> comparand;
                do
                {
                    onPIPClick = this._OnPIPClick;
                    comparand = onPIPClick;
                    EventHandler<EventArgs> value2 = (EventHandler<EventArgs>)Delegate.Combine(comparand, value);
                    onPIPClick = Interlocked.CompareExchange<EventHandler<EventArgs>>(ref this._OnPIPClick, value2, comparand);
                }
                while (onPIPClick != comparand);
            }
            remove
            {
                EventHandler<EventArgs> onPIPClick;
                EventHandler<EventArgs> comparand;
                do
                {
                    onPIPClick = this._OnPIPClick;
                    comparand = onPIPClick;
                    EventHandler<EventArgs> value2 = (EventHandler<EventArgs>)Delegate.Remove(comparand, value);
                    onPIPClick = Interlocked.CompareExchange<EventHandler<EventArgs>>(ref this._OnPIPClick, value2, comparand);
                }
                while (onPIPClick != comparand);
            }
        }
        #endregion

        #region  event PlayClick
        /// <summary>
        /// BoolEventHandler is a custom delegate type. If it returns a value, a multicast invoke
        /// yields only the last handler's result.
        /// </summary>
        private BoolEventHandler<EventArgs> _PlayClick;

        public event BoolEventHandler<EventArgs> PlayClick
        {
            add
            {
                BoolEventHandler<EventArgs> playClick;
                BoolEventHandler<EventArgs> comparand;
                do
                {
                    playClick = this._PlayClick;
                    comparand = playClick;
                    // The cast is needed because Delegate.Combine returns the base Delegate type.
                    // It only holds while every subscriber is a BoolEventHandler<EventArgs>, which
                    // the event's type enforces.
                    BoolEventHandler<EventArgs> value2 = (BoolEventHandler<EventArgs>)Delegate.Combine(comparand, value);
                    playClick = Interlocked.CompareExchange<BoolEventHandler<EventArgs>>(ref this._PlayClick, value2, comparand);
                }
                while (playClick != comparand);
            }
            remove
            {
                BoolEventHandler<EventArgs> playClick;
                BoolEventHandler<EventArgs> comparand;
                do
                {
                    playClick = this._PlayClick;
                    comparand = playClick;
                    BoolEventHandler<EventArgs> value2 = (BoolEventHandler<EventArgs>)Delegate.Remove(comparand, value);
                    playClick = Interlocked.CompareExchange<BoolEventHandler<EventArgs>>(ref this._PlayClick, value2, comparand);
                }
                while (playClick != comparand);
            }
        }
        #endregion

        #endregion

        #region local members

        private bool bIsRestoring;

        #region  event MediaOpened
        /// <summary>
        /// This is a separate event from the media pipeline's own opened notification. Only code in
        /// this class can raise it, through this field.
        /// </summary>
        private EventHandler _MediaOpened;

        public event EventHandler MediaOpened
        {
            add
            {
                EventHandler mediaOpened;
                EventHandler comparand;
                do
                {
                    mediaOpened = this._MediaOpened;
                    comparand = mediaOpened;
                    EventHandler value2 = (EventHandler)Delegate.Combine(comparand, value);
                    mediaOpened = Interlocked.CompareExchange<EventHandler>(ref this._MediaOpened, value2, comparand);
                }
                while (mediaOpened != comparand);
            }
            remove
            {
                EventHandler mediaOpened;
                EventHandler comparand;
                do
                {
                    mediaOpened = this._MediaOpened;
                    comparand = mediaOpened;
                    EventHandler value2 = (EventHandler)Delegate.Remove(comparand, value);
                    mediaOpened = Interlocked.CompareExchange<EventHandler>(ref this._MediaOpened, value2, comparand);
                }
                while (mediaOpened != comparand);
            }
        }
        #endregion

        private IMultimediaSink _m_PlayerSink;
        /// <summary>
        /// Every read and write of the sink goes through this private property. Adding checks or
        /// logging here therefore covers all uses of the sink.
        /// </summary>
        private IMultimediaSink m_PlayerSink
        {
            get
            {
                return _m_PlayerSink;
            }
            set
            {
                _m_PlayerSink = value;
            }
        }
        private bool m_bIsInitControl;
        private bool _isPlayerActivated;

        /// <summary>
        /// The page is held through a weak reference so this control does not keep a page alive
        /// after navigation. Callers must handle the target having been collected.
        /// </summary>
        private MyWeakReference<PhoneApplicationPage> m_Page;

        #endregion

        #region properties

        /// <summary>
        /// The change callback registered here only casts the sender. Setting this property updates
        /// the stored value but does nothing visible through this handler.
        /// </summary>
        public static readonly DependencyProperty ImageUriBackgroundProperty =
            DependencyProperty.Register("ImageUriBackground", typeof(string), typeof(myMediaElement), new PropertyMetadata(OnImageUriBackgroundChange));
        public string ImageUriBackground { 

            get { return (string)GetValue(ImageUriBackgroundProperty); }
            set { SetValue(ImageUriBackgroundProperty, value); }
        }

        private static void OnImageUriBackgroundChange(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The cast throws if the property is attached to anything other than a myMediaElement.
            // Registration limits the owner to this type, so normal use never hits that.
            var ctl = (myMediaElement)d;
        }
        /// <summary>
        /// The stream source properties have no metadata and no change callback. Assigning a URL
        /// here does not start or switch playback by itself; some other code path has to read the
        /// value.
        /// </summary>
        public static readonly DependencyProperty StreamSourceLQProperty =
            DependencyProperty.Register("StreamSourceLQ", typeof(string), typeof(myMediaElement), null);
        public string StreamSourceLQ
        {
            get { return (string)GetValue(StreamSourceLQProperty); }
            set { SetValue(StreamSourceLQProperty, value); }
        }
        public static readonly DependencyProperty StreamSourceSQProperty =
            DependencyProperty.Register("StreamSourceSQ", typeof(string), typeof(myMediaElement), null);
        public string StreamSourceSQ
        {
            get { return (string)GetValue(StreamSourceSQProperty); }
            set { SetValue(StreamSourceSQProperty, value); }
        }

        public static readonly DependencyProperty StreamSourceHQProperty =
            DependencyProperty.Register("StreamSourceHQ", typeof(string), typeof(myMediaElement), null);
        public string StreamSourceHQ
        {
            get { return (string)GetValue(StreamSourceHQProperty); }
            set { SetValue(StreamSourceHQProperty, value); }
        }

        public static readonly DependencyProperty StreamSourceSDProperty =
            DependencyProperty.Register("StreamSourceSD", typeof(string), typeof(myMediaElement), null);
        public string StreamSourceSD
        {
            get { return (string)GetValue(StreamSourceSDProperty); }
            set { SetValue(StreamSourceSDProperty, value); }
        }

        public static readonly DependencyProperty StreamSourceHDProperty =
            DependencyProperty.Register("StreamSourceHD", typeof(string), typeof(myMediaElement), null);
        public string StreamSourceHD
        {
            get { return (string)GetValue(StreamSourceHDProperty); }
            set { SetValue(StreamSourceHDProperty, value); }
        }

        public static readonly DependencyProperty StreamSourceMUXAudioProperty =
            DependencyProperty.Register("StreamSourceMUXAudio", typeof(string), typeof(myMediaElement), null);
        public string StreamSourceMUXAudio
        {
            get { return (string)GetValue(StreamSourceMUXAudioProperty); }
            set { SetValue(StreamSourceMUXAudioProperty, value); }
        }

        public static readonly DependencyProperty StreamSourceFullHDProperty =
            DependencyProperty.Register("StreamSourceFullHD", typeof(string), typeof(myMediaElement), null);
        public string StreamSourceFullHD
        {
            get { return (string)GetValue(StreamSourceFullHDProperty); }
            set { SetValue(StreamSourceFullHDProperty, value); }
        }

        /// <summary>
        /// The registered name "StreamSourceHD_60FPS" differs from the field name
        /// StreamSourceHD60FPSProperty. XAML bindings must use the registered name that carries the
        /// underscore.
        /// </summary>
        public static readonly DependencyProperty StreamSourceHD60FPSProperty =
            DependencyProperty.Register("StreamSourceHD_60FPS", typeof(string), typeof(myMediaElement), null);
        public string StreamSourceHD_60FPS
        {
            get { return (string)GetValue(StreamSourceHD60FPSProperty); }
            set { SetValue(StreamSourceHD60FPSProperty, value); }
        }

        public static readonly DependencyProperty StreamSourceFullHD60FPSProperty =
            DependencyProperty.Register("StreamSourceFullHD_60FPS", typeof(string), typeof(myMediaElement), null);
        public string StreamSourceFullHD_60FPS
        {
            get { return (string)GetValue(StreamSourceFullHD60FPSProperty); }
            set { SetValue(StreamSourceFullHD60FPSProperty, value); }
        }

        public static readonly DependencyProperty StreamSourceQHD60FPSProperty =
            DependencyProperty.Register("StreamSourceQHD_60FPS", typeof(string), typeof(myMediaElement), null);
        public string StreamSourceQHD_60FPS
        {
            get { return (string)GetValue(StreamSourceQHD60FPSProperty); }
            set { SetValue(StreamSourceQHD60FPSProperty, value); }
        }

        public static readonly DependencyProperty StreamSource4K60FPSProperty =
            DependencyProperty.Register("StreamSource4K_60FPS", typeof(string), typeof(myMediaElement), null);
        public string StreamSource4K_60FPS
        {
            get { return (string)GetValue(StreamSource4K60FPSProperty); }
            set { SetValue(StreamSource4K60FPSProperty, value); }
        }

        /// <summary>
        /// The Preloaded properties mirror the stream set quality for quality, with HD_60FPS,
        /// FullHD_60FPS, QHD_60FPS and 4K_60FPS following the same underscore naming. Adding a
        /// quality means adding a matching stream property, preloaded property and audio property.
        /// </summary>
        public static readonly DependencyProperty StreamSourcePreloadedLQProperty =
            DependencyProperty.Register("StreamSourcePreloadedLQ", typeof(string), typeof(myMediaElement), null);
        public string StreamSourcePreloadedLQ
        {
            get { return (string)GetValue(StreamSourcePreloadedLQProperty); }
            set { SetValue(StreamSourcePreloadedLQProperty, value); }
        }
        public static readonly DependencyProperty StreamSourcePreloadedSQProperty =
            DependencyProperty.Register("StreamSourcePreloadedSQ", typeof(string), typeof(myMediaElement), null);
        public string StreamSourcePreloadedSQ
        {
            get { return (string)GetValue(StreamSourcePreloadedSQProperty); }
            set { SetValue(StreamSourcePreloadedSQProperty, value); }
        }

        public static readonly DependencyProperty StreamSourcePreloadedHQProperty =
            DependencyProperty.Register("StreamSourcePreloadedHQ", typeof(string), typeof(myMediaElement), null);
        public string StreamSourcePreloadedHQ
        {
            get { return (string)GetValue(StreamSourcePreloadedHQProperty); }
            set { SetValue(StreamSourcePreloadedHQProperty, value); }
        }

        public static readonly DependencyProperty StreamSourcePreloadedSDProperty =
            DependencyProperty.Register("StreamSourcePreloadedSD", typeof(string), typeof(myMediaElement), null);
        public string StreamSourcePreloadedSD
        {
            get { return (string)GetValue(StreamSourcePreloadedSDProperty); }
            set { SetValue(StreamSourcePreloadedSDProperty, value); }
        }

        public static readonly DependencyProperty StreamSourcePreloadedHDProperty =
            DependencyProperty.Register("StreamSourcePreloadedHD", typeof(string), typeof(myMediaElement), null);
        public string StreamSourcePreloadedHD
        {
            get { return (string)GetValue(StreamSourcePreloadedHDProperty); }
            set { SetValue(StreamSourcePreloadedHDProperty, value); }
        }

        public static readonly DependencyProperty StreamSourcePreloadedFullHDProperty =
            DependencyProperty.Register("StreamSourcePreloadedFullHD", typeof(string), typeof(myMediaElement), null);
        public string StreamSourcePreloadedFullHD
        {
            get { return (string)GetValue(StreamSourcePreloadedFullHDProperty); }
            set { SetValue(StreamSourcePreloadedFullHDProperty, value); }
        }
        public static readonly DependencyProperty StreamSourcePreloadedHD60FPSProperty =
            DependencyProperty.Register("StreamSourcePreloadedHD_60FPS", typeof(string), typeof(myMediaElement), null);
        public string StreamSourcePreloadedHD_60FPS
        {
            get { return (string)GetValue(StreamSourcePreloadedHD60FPSProperty); }
            set { SetValue(StreamSourcePreloadedHD60FPSProperty, value); }
        }

        public static readonly DependencyProperty StreamSourcePreloadedFullHD60FPSProperty =
            DependencyProperty.Register("StreamSourcePreloadedFullHD_60FPS", typeof(string), typeof(myMediaElement), null);
        public string StreamSourcePreloadedFullHD_60FPS
        {
            get { return (string)GetValue(StreamSourcePreloadedFullHD60FPSProperty); }
            set { SetValue(StreamSourcePreloadedFullHD60FPSProperty, value); }
        }

        public static readonly DependencyProperty StreamSourcePreloadedQHD60FPSProperty =
            DependencyProperty.Register("StreamSourcePreloadedQHD_60FPS", typeof(string), typeof(myMediaElement), null);
        public string StreamSourcePreloadedQHD_60FPS
        {
            get { return (string)GetValue(StreamSourcePreloadedQHD60FPSProperty); }
            set { SetValue(StreamSourcePreloadedQHD60FPSProperty, value); }
        }

        public static readonly DependencyProperty StreamSourcePreloaded4K60FPSProperty =
            DependencyProperty.Register("StreamSourcePreloaded4K_60FPS", typeof(string), typeof(myMediaElement), null);
        public string StreamSourcePreloaded4K_60FPS
        {
            get { return (string)GetValue(StreamSourcePreloaded4K60FPSProperty); }
            set { SetValue(StreamSourcePreloaded4K60FPSProperty, value); }
        }
        /// <summary>
        /// The preloaded audio properties come one per video quality, in the same set and spelled
        /// the same way. A new quality level needs its audio entry too.
        /// </summary>
        public static readonly DependencyProperty StreamSourcePreloadedAudioLQProperty =
            DependencyProperty.Register("StreamSourcePreloadedAudioLQ", typeof(string), typeof(myMediaElement), null);
        public string StreamSourcePreloadedAudioLQ
        {
            get { return (string)GetValue(StreamSourcePreloadedAudioLQProperty); }
            set { SetValue(StreamSourcePreloadedAudioLQProperty, value); }
        }
        public static readonly DependencyProperty StreamSourcePreloadedAudioSQProperty =
            DependencyProperty.Register("StreamSourcePreloadedAudioSQ", typeof(string), typeof(myMediaElement), null);
        public string StreamSourcePreloadedAudioSQ
        {
            get { return (string)GetValue(StreamSourcePreloadedAudioSQProperty); }
            set { SetValue(StreamSourcePreloadedAudioSQProperty, value); }
        }

        public static readonly DependencyProperty StreamSourcePreloadedAudioHQProperty =
            DependencyProperty.Register("StreamSourcePreloadedAudioHQ", typeof(string), typeof(myMediaElement), null);
        public string StreamSourcePreloadedAudioHQ
        {
            get { return (string)GetValue(StreamSourcePreloadedAudioHQProperty); }
            set { SetValue(StreamSourcePreloadedAudioHQProperty, value); }
        }

        public static readonly DependencyProperty StreamSourcePreloadedAudioSDProperty =
            DependencyProperty.Register("StreamSourcePreloadedAudioSD", typeof(string), typeof(myMediaElement), null);
        public string StreamSourcePreloadedAudioSD
        {
            get { return (string)GetValue(StreamSourcePreloadedAudioSDProperty); }
            set { SetValue(StreamSourcePreloadedAudioSDProperty, value); }
        }
        public static readonly DependencyProperty StreamSourcePreloadedAudioHDProperty =
            DependencyProperty.Register("StreamSourcePreloadedAudioHD", typeof(string), typeof(myMediaElement), null);
        public string StreamSourcePreloadedAudioHD
        {
            get { return (string)GetValue(StreamSourcePreloadedAudioHDProperty); }
            set { SetValue(StreamSourcePreloadedAudioHDProperty, value); }
        }
        public static readonly DependencyProperty StreamSourcePreloadedAudioHD60FPSProperty =
            DependencyProperty.Register("StreamSourcePreloadedAudioHD_60FPS", typeof(string), typeof(myMediaElement), null);
        public string StreamSourcePreloadedAudioHD_60FPS
        {
            get { return (string)GetValue(StreamSourcePreloadedAudioHD60FPSProperty); }
            set { SetValue(StreamSourcePreloadedAudioHD60FPSProperty, value); }
        }

        public static readonly DependencyProperty StreamSourcePreloadedAudioFullHDProperty =
            DependencyProperty.Register("StreamSourcePreloadedAudioFullHD", typeof(string), typeof(myMediaElement), null);
        public string StreamSourcePreloadedAudioFullHD
        {
            get { return (string)GetValue(StreamSourcePreloadedAudioFullHDProperty); }
            set { SetValue(StreamSourcePreloadedAudioFullHDProperty, value); }
        }

        public static readonly DependencyProperty StreamSourcePreloadedAudioFullHD60FPSProperty =
            DependencyProperty.Register("StreamSourcePreloadedAudioFullHD_60FPS", typeof(string), typeof(myMediaElement), null);
        public string StreamSourcePreloadedAudioFullHD_60FPS
        {
            get { return (string)GetValue(StreamSourcePreloadedAudioFullHD60FPSProperty); }
            set { SetValue(StreamSourcePreloadedAudioFullHD60FPSProperty, value); }
        }

        public static readonly DependencyProperty StreamSourcePreloadedAudioQHD60FPSProperty =
            DependencyProperty.Register("StreamSourcePreloadedAudioQHD_60FPS", typeof(string), typeof(myMediaElement), null);
        public string StreamSourcePreloadedAudioQHD_60FPS
        {
            get { return (string)GetValue(StreamSourcePreloadedAudioQHD60FPSProperty); }
            set { SetValue(StreamSourcePreloadedAudioQHD60FPSProperty, value); }
        }

        public static readonly DependencyProperty StreamSourcePreloadedAudio4K60FPSProperty =
            DependencyProperty.Register("StreamSourcePreloadedAudio4K_60FPS", typeof(string), typeof(myMediaElement), null);
        public string StreamSourcePreloadedAudio4K_60FPS
        {
            get { return (string)GetValue(StreamSourcePreloadedAudio4K60FPSProperty); }
            set { SetValue(StreamSourcePreloadedAudio4K60FPSProperty, value); }
        }
        /// <summary>
        /// Registered with null metadata, so the default is false. No callback runs when it
        /// changes.
        /// </summary>
        public static readonly DependencyProperty IsAutoPlayWhenChangeSettingsProperty =
            DependencyProperty.Register("IsAutoPlayWhenChangeSettings", typeof(bool), typeof(myMediaElement), null);
        public static readonly DependencyProperty IsPIPProperty =
            DependencyProperty.Register("IsPIP", typeof(bool), typeof(myMediaElement), new PropertyMetadata(OnIsPIPChange));
        public static readonly DependencyProperty YoutubeVideoIDProperty =
            DependencyProperty.Register("YoutubeVideoID", typeof(string), typeof(myMediaElement), null);

        #region  QualityProperty

        /// <summary>
        /// Changing Quality runs OnQualityChange. Setting the same value again does not raise the
        /// callback, since dependency properties ignore unchanged values.
        /// </summary>
        public static readonly DependencyProperty QualityProperty = System.Windows.DependencyProperty.Register("Quality", typeof(string), typeof(myMediaElement), new PropertyMetadata(OnQualityChange));
        #endregion

        public static readonly DependencyProperty SubtitleProperty =
            DependencyProperty.Register("Subtitle", typeof(string), typeof(myMediaElement), new PropertyMetadata(OnSubtitleChange));

        #region  SeekImageProperty

        /// <summary>
        /// SeekImage is a bool property. Its default is false until the app sets it.
        /// </summary>
        public static readonly DependencyProperty SeekImageProperty = System.Windows.DependencyProperty.Register("SeekImage", typeof(bool), typeof(myMediaElement), new PropertyMetadata(OnSeekImageChange));
        #endregion
        
        #region  AnnotationsURLProperty

        public static readonly DependencyProperty AnnotationsURLProperty = System.Windows.DependencyProperty.Register("AnnotationsURL", typeof(string), typeof(myMediaElement), new PropertyMetadata(OnAnnotationsURLChange));
        #endregion

        public static readonly DependencyProperty TextInsteadOfBtnPlayProperty =
            DependencyProperty.Register("TextInsteadOfBtnPlay", typeof(string), typeof(myMediaElement), null);
        public static readonly DependencyProperty TextCastProperty =
            DependencyProperty.Register("TextCast", typeof(string), typeof(myMediaElement), null);

        /// <summary>
        /// These settings keys are static readonly but have no initializer here. They stay null
        /// unless a static constructor assigns them, and a null key makes settings lookups fail.
        /// </summary>
        private static readonly string m_KEYSETTINGS_QUALITY;
        private static readonly string m_KEYSETTINGS_SUBTITLE;
        private static readonly string m_KEYSETTINGS_ANNOTATIONS;

        /// <summary>
        /// This appears to stop the settings store from being written back while the control itself
        /// is changing values.
        /// </summary>
        private bool m_bIsMustNotUpdateSettings;
        public bool m_bIsDoNotAutoChangeQuality;
        #region  TransportColorProperty
        public static readonly DependencyProperty TransportColorProperty = System.Windows.DependencyProperty.Register("TransportColor", typeof(SolidColorBrush), typeof(myMediaElement), new PropertyMetadata(OnTransportColorChange));
        #endregion

        #region  VolumeColorProperty
        public static readonly DependencyProperty VolumeColorProperty = System.Windows.DependencyProperty.Register("VolumeColor", typeof(SolidColorBrush), typeof(myMediaElement), new PropertyMetadata(OnVolumeColorChange));
        #endregion

        /// <summary>
        /// This is static, so the switch-app playback choice is shared by every player instance in
        /// the process.
        /// </summary>
        private static bool _IsSwitchAppPlaybackContinue = false;
        /// <summary>
        /// This holds the position to seek to once the stream for the new quality has opened, so a
        /// quality change resumes where playback was.
        /// </summary>
        private TimeSpan _GoToTimespanAfterChangingQuality;
        private bool m_isNotLaunchVideoWhenChangeQuality;

        public static readonly string SETTINGS_SWITCHPLAYBACK_KEY;
        /// <summary>
        /// This static field keeps its object alive for the lifetime of the type.
        /// </summary>
        private static readonly StaticDestructor Finalise;
        private MyDispatcherTimer m_DispatcherTimer_FPS;
        /// <summary>
        /// This static flag means the HTTP server in s_WebServer is started once per process and
        /// shared by all instances.
        /// </summary>
        private static bool sIsHttpServerStarted;
        /// <summary>
        /// This nullable bool distinguishes "not yet determined" (null) from a device check that
        /// has been answered.
        /// </summary>
        private bool? bAntiBugSamsungAtivSOrLumia925OnHD;
#endregion

        public bool m_bIsMirror;
        private static PlayerAudioBackground s_PlayerAudioBackground;

        /// <summary>
        /// This is a public static field, so every instance and outside code share it. It is not
        /// tied to one player.
        /// </summary>
        public static bool s_bIsAppHibernationAlreadyChanged = false;
        /// <summary>
        /// This guards against attaching the obscured handlers more than once. Without it,
        /// duplicate subscriptions would make each handler fire several times.
        /// </summary>
        private bool IsObscuredEventAlreadyBounds = false;
        private bool m_bIsObscured;
        /// <summary>
        /// This transport timer is static, so one timer serves every instance. Stopping it from one
        /// player affects all of them.
        /// </summary>
        private static MyDispatcherTimer _timerTransport;
        private TimeSpan m_CustomDuration;


        private MyDispatcherTimer _timerDeactivatingSlowly;
        private DispatcherTimer mDispatcher;
        /// <summary>
        /// Store subtitle
        /// </summary>
        private ObservableCollection<SubtitleForUI> m_Subtitles;


        /// <summary>
        /// This starts at zero. Any division by it must first make sure it has been given a nonzero
        /// value.
        /// </summary>
        private static double sDivisor = 0;

    }
}
