/*
 * Declares the public events, bindable properties and per-instance and shared state of the
 * myMediaElement player control. Five of its six events keep their handlers in private delegate
 * fields and update them with lock-free compare-and-swap loops, so subscribers on different
 * threads cannot overwrite each other's changes; the sixth passes subscriptions straight to the
 * annotations control. Stream URLs for each quality and frame rate, plus preloaded video and audio
 * variants, are string dependency properties, so XAML can bind them and the property system can
 * observe them. Static fields hold state shared by every instance, such as an HttpServer and a
 * PlayerAudioBackground, while instance fields track restore, obscured and quality-change state.
 */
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
using MediaPlayer.Annotations;

namespace MediaPlayer
{
    public partial class myMediaElement : myUserControl
    {
        /// <summary>
        /// Static, so every myMediaElement on every page shares this single server reference;
        /// sIsHttpServerStarted is the matching shared flag.
        /// </summary>
        private static HttpServer s_WebServer;
        /// <summary>
        /// Public, static and writable, so any code in the app can replace this value and every
        /// instance sees the same string.
        /// </summary>
        public static string ROMHDProblems;
        #region delegates

        /// <summary>
        /// Subscriptions are stored on ctlAnnotations.OpenLink rather than in a field of this
        /// class, so that control raises the handlers and this class keeps no copy of them.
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
        /// <summary>
        /// Stays null while nobody is subscribed, and returns to null when the last handler is
        /// removed, because Delegate.Remove then yields null.
        /// </summary>
        private EventHandler _LoadingNewVideoForPlaying;

        public event EventHandler LoadingNewVideoForPlaying
        {
            // Lock-free add: take a snapshot of the field, build the combined delegate, and
            // publish it only if the field still holds the snapshot; otherwise repeat with the
            // newer value.
            add
            {
                EventHandler loadingNewVideoForPlaying;
                EventHandler comparand;
                do
                {
                    // Delegates are immutable, so this snapshot cannot change under us even if
                    // another thread replaces the field.
                    loadingNewVideoForPlaying = this._LoadingNewVideoForPlaying;
                    comparand = loadingNewVideoForPlaying;
                    // Combine returns a new delegate and leaves comparand untouched, which keeps
                    // the later equality check meaningful; combining with a null value returns
                    // comparand itself.
                    EventHandler newValue = (EventHandler)Delegate.Combine(comparand, value);
                    // CompareExchange writes newValue only when the field still equals comparand,
                    // and it returns whatever value it found. A different result means another
                    // thread won the race, so the loop runs again on fresh data.
                    loadingNewVideoForPlaying = Interlocked.CompareExchange<EventHandler>(ref this._LoadingNewVideoForPlaying, newValue, comparand);
                }
                while (loadingNewVideoForPlaying != comparand);
            }
            // Lock-free remove with the same retry loop. Delegate.Remove drops the last occurrence
            // of value; if value was never added, the list comes back unchanged and the swap
            // writes the same value back, so the loop still ends.
            remove
            {
                EventHandler loadingNewVideoForPlaying;
                EventHandler comparand;
                do
                {
                    loadingNewVideoForPlaying = this._LoadingNewVideoForPlaying;
                    comparand = loadingNewVideoForPlaying;
                    EventHandler newValue = (EventHandler)Delegate.Remove(comparand, value);
                    loadingNewVideoForPlaying = Interlocked.CompareExchange<EventHandler>(ref this._LoadingNewVideoForPlaying, newValue, comparand);
                }
                while (loadingNewVideoForPlaying != comparand);
            }
        }
        #endregion

        #region  event CheckAuthorizedToTVCast
        /// <summary>
        /// CancelEventArgs carries a Cancel flag that any handler can set and the code raising the
        /// event can read after invoking all handlers.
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
                    // With two handlers subscribed, both get the same CancelEventArgs instance in
                    // turn, so a later handler can see or reset a Cancel value set by an earlier
                    // one.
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
        /// <summary>
        /// Uses the same compare-and-swap pattern as the other events;
        /// EventHandler&lt;EventArgs&gt; here works the same as plain EventHandler.
        /// </summary>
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
                    EventHandler<EventArgs> newValue = (EventHandler<EventArgs>)Delegate.Combine(comparand, value);
                    onPIPClick = Interlocked.CompareExchange<EventHandler<EventArgs>>(ref this._OnPIPClick, newValue, comparand);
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
                    EventHandler<EventArgs> newValue = (EventHandler<EventArgs>)Delegate.Remove(comparand, value);
                    onPIPClick = Interlocked.CompareExchange<EventHandler<EventArgs>>(ref this._OnPIPClick, newValue, comparand);
                }
                while (onPIPClick != comparand);
            }
        }
        #endregion

        #region  event PlayClick
        /// <summary>
        /// BoolEventHandler&lt;EventArgs&gt; is a delegate type of this program; the pattern works
        /// for it because Combine and Remove accept any delegate type.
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
                    // The cast is required because Delegate.Combine returns the base Delegate
                    // type; mixing delegate types would throw at this point.
                    BoolEventHandler<EventArgs> newValue = (BoolEventHandler<EventArgs>)Delegate.Combine(comparand, value);
                    playClick = Interlocked.CompareExchange<BoolEventHandler<EventArgs>>(ref this._PlayClick, newValue, comparand);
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
                    BoolEventHandler<EventArgs> newValue = (BoolEventHandler<EventArgs>)Delegate.Remove(comparand, value);
                    playClick = Interlocked.CompareExchange<BoolEventHandler<EventArgs>>(ref this._PlayClick, newValue, comparand);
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
        /// Worked race: threads adding A and B both snapshot null. Thread 2 swaps in B first.
        /// Thread 1's CompareExchange then returns B, not null, so it loops, takes the snapshot B,
        /// builds B+A and swaps that in. Both handlers survive.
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
                    EventHandler newValue = (EventHandler)Delegate.Combine(comparand, value);
                    mediaOpened = Interlocked.CompareExchange<EventHandler>(ref this._MediaOpened, newValue, comparand);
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
                    EventHandler newValue = (EventHandler)Delegate.Remove(comparand, value);
                    mediaOpened = Interlocked.CompareExchange<EventHandler>(ref this._MediaOpened, newValue, comparand);
                }
                while (mediaOpened != comparand);
            }
        }
        #endregion

        private IMultimediaSink _m_PlayerSink;
        /// <summary>
        /// A private pass-through property: both get and set go straight to _m_PlayerSink with no
        /// checks or notifications.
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

        private MyWeakReference<PhoneApplicationPage> m_Page;

        #endregion

        #region properties

        /// <summary>
        /// Dependency property identifiers are static readonly, so they are assigned once when the
        /// type is initialised and then serve as the keys for GetValue and SetValue.
        /// </summary>
        public static readonly DependencyProperty ImageUriBackgroundProperty;
        /// <summary>
        /// Bindings, styles and animations call SetValue with the identifier directly, not through
        /// this setter, so logic added to the wrapper would not run for values set that way.
        /// </summary>
        public string ImageUriBackground { 

            // The cast means the stored value must be a string or null; any other type throws
            // InvalidCastException when read.
            get { return (string)GetValue(ImageUriBackgroundProperty); }
            set { SetValue(ImageUriBackgroundProperty, value); }
        }

        /// <summary>
        /// Change callback with the signature the property system expects: d is the instance whose
        /// value changed, and e holds the old and new values.
        /// </summary>
        private static void OnImageUriBackgroundChange(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The hard cast throws if the callback is ever attached to a property on a different
            // owner type.
            var ctl = (myMediaElement)d;
        }
        /// <summary>
        /// Each stream source but StreamSourceMUXAudio runs OnStreamChange, which rebuilds the
        /// quality list; assigning a URL does not start playback by itself.
        /// </summary>
        public static readonly DependencyProperty StreamSourceLQProperty;
        public string StreamSourceLQ
        {
            get { return (string)GetValue(StreamSourceLQProperty); }
            set { SetValue(StreamSourceLQProperty, value); }
        }
        public static readonly DependencyProperty StreamSourceSQProperty;
        /// <summary>
        /// Like every wrapper in this region, SetValue with an equal string does not raise a
        /// property change, so assigning the same URL again does not trigger the change handler.
        /// </summary>
        public string StreamSourceSQ
        {
            get { return (string)GetValue(StreamSourceSQProperty); }
            set { SetValue(StreamSourceSQProperty, value); }
        }

        public static readonly DependencyProperty StreamSourceHQProperty;
        public string StreamSourceHQ
        {
            get { return (string)GetValue(StreamSourceHQProperty); }
            set { SetValue(StreamSourceHQProperty, value); }
        }

        public static readonly DependencyProperty StreamSourceSDProperty;
        public string StreamSourceSD
        {
            get { return (string)GetValue(StreamSourceSDProperty); }
            set { SetValue(StreamSourceSDProperty, value); }
        }

        public static readonly DependencyProperty StreamSourceHDProperty;
        public string StreamSourceHD
        {
            get { return (string)GetValue(StreamSourceHDProperty); }
            set { SetValue(StreamSourceHDProperty, value); }
        }

        /// <summary>
        /// Declared next to the video sources but kept apart from them by the existing rule above,
        /// so assigning it leaves the quality list as it was.
        /// </summary>
        public static readonly DependencyProperty StreamSourceMUXAudioProperty;
        public string StreamSourceMUXAudio
        {
            get { return (string)GetValue(StreamSourceMUXAudioProperty); }
            set { SetValue(StreamSourceMUXAudioProperty, value); }
        }

        public static readonly DependencyProperty StreamSourceFullHDProperty;
        public string StreamSourceFullHD
        {
            get { return (string)GetValue(StreamSourceFullHDProperty); }
            set { SetValue(StreamSourceFullHDProperty, value); }
        }

        public static readonly DependencyProperty StreamSourceHD60FPSProperty;
        public string StreamSourceHD_60FPS
        {
            get { return (string)GetValue(StreamSourceHD60FPSProperty); }
            set { SetValue(StreamSourceHD60FPSProperty, value); }
        }

        public static readonly DependencyProperty StreamSourceFullHD60FPSProperty;
        public string StreamSourceFullHD_60FPS
        {
            get { return (string)GetValue(StreamSourceFullHD60FPSProperty); }
            set { SetValue(StreamSourceFullHD60FPSProperty, value); }
        }

        public static readonly DependencyProperty StreamSourceQHD60FPSProperty;
        public string StreamSourceQHD_60FPS
        {
            get { return (string)GetValue(StreamSourceQHD60FPSProperty); }
            set { SetValue(StreamSourceQHD60FPSProperty, value); }
        }

        public static readonly DependencyProperty StreamSource4K60FPSProperty;
        public string StreamSource4K_60FPS
        {
            get { return (string)GetValue(StreamSource4K60FPSProperty); }
            set { SetValue(StreamSource4K60FPSProperty, value); }
        }

        /// <summary>
        /// One preloaded property for each of the ten video quality names used by the live stream
        /// sources above, from LQ up to 4K_60FPS, with no MUX audio entry.
        /// </summary>
        public static readonly DependencyProperty StreamSourcePreloadedLQProperty;
        public string StreamSourcePreloadedLQ
        {
            get { return (string)GetValue(StreamSourcePreloadedLQProperty); }
            set { SetValue(StreamSourcePreloadedLQProperty, value); }
        }
        public static readonly DependencyProperty StreamSourcePreloadedSQProperty;
        public string StreamSourcePreloadedSQ
        {
            get { return (string)GetValue(StreamSourcePreloadedSQProperty); }
            set { SetValue(StreamSourcePreloadedSQProperty, value); }
        }

        public static readonly DependencyProperty StreamSourcePreloadedHQProperty;
        public string StreamSourcePreloadedHQ
        {
            get { return (string)GetValue(StreamSourcePreloadedHQProperty); }
            set { SetValue(StreamSourcePreloadedHQProperty, value); }
        }

        public static readonly DependencyProperty StreamSourcePreloadedSDProperty;
        public string StreamSourcePreloadedSD
        {
            get { return (string)GetValue(StreamSourcePreloadedSDProperty); }
            set { SetValue(StreamSourcePreloadedSDProperty, value); }
        }

        public static readonly DependencyProperty StreamSourcePreloadedHDProperty;
        public string StreamSourcePreloadedHD
        {
            get { return (string)GetValue(StreamSourcePreloadedHDProperty); }
            set { SetValue(StreamSourcePreloadedHDProperty, value); }
        }

        public static readonly DependencyProperty StreamSourcePreloadedFullHDProperty;
        public string StreamSourcePreloadedFullHD
        {
            get { return (string)GetValue(StreamSourcePreloadedFullHDProperty); }
            set { SetValue(StreamSourcePreloadedFullHDProperty, value); }
        }
        public static readonly DependencyProperty StreamSourcePreloadedHD60FPSProperty;
        public string StreamSourcePreloadedHD_60FPS
        {
            get { return (string)GetValue(StreamSourcePreloadedHD60FPSProperty); }
            set { SetValue(StreamSourcePreloadedHD60FPSProperty, value); }
        }

        public static readonly DependencyProperty StreamSourcePreloadedFullHD60FPSProperty;
        public string StreamSourcePreloadedFullHD_60FPS
        {
            get { return (string)GetValue(StreamSourcePreloadedFullHD60FPSProperty); }
            set { SetValue(StreamSourcePreloadedFullHD60FPSProperty, value); }
        }

        public static readonly DependencyProperty StreamSourcePreloadedQHD60FPSProperty;
        public string StreamSourcePreloadedQHD_60FPS
        {
            get { return (string)GetValue(StreamSourcePreloadedQHD60FPSProperty); }
            set { SetValue(StreamSourcePreloadedQHD60FPSProperty, value); }
        }

        public static readonly DependencyProperty StreamSourcePreloaded4K60FPSProperty;
        public string StreamSourcePreloaded4K_60FPS
        {
            get { return (string)GetValue(StreamSourcePreloaded4K60FPSProperty); }
            set { SetValue(StreamSourcePreloaded4K60FPSProperty, value); }
        }
        /// <summary>
        /// A second set of ten preloaded properties with the same quality names as the preloaded
        /// video ones, this time holding audio URLs.
        /// </summary>
        public static readonly DependencyProperty StreamSourcePreloadedAudioLQProperty;
        public string StreamSourcePreloadedAudioLQ
        {
            get { return (string)GetValue(StreamSourcePreloadedAudioLQProperty); }
            set { SetValue(StreamSourcePreloadedAudioLQProperty, value); }
        }
        public static readonly DependencyProperty StreamSourcePreloadedAudioSQProperty;
        public string StreamSourcePreloadedAudioSQ
        {
            get { return (string)GetValue(StreamSourcePreloadedAudioSQProperty); }
            set { SetValue(StreamSourcePreloadedAudioSQProperty, value); }
        }

        public static readonly DependencyProperty StreamSourcePreloadedAudioHQProperty;
        public string StreamSourcePreloadedAudioHQ
        {
            get { return (string)GetValue(StreamSourcePreloadedAudioHQProperty); }
            set { SetValue(StreamSourcePreloadedAudioHQProperty, value); }
        }

        public static readonly DependencyProperty StreamSourcePreloadedAudioSDProperty;
        public string StreamSourcePreloadedAudioSD
        {
            get { return (string)GetValue(StreamSourcePreloadedAudioSDProperty); }
            set { SetValue(StreamSourcePreloadedAudioSDProperty, value); }
        }
        public static readonly DependencyProperty StreamSourcePreloadedAudioHDProperty;
        public string StreamSourcePreloadedAudioHD
        {
            get { return (string)GetValue(StreamSourcePreloadedAudioHDProperty); }
            set { SetValue(StreamSourcePreloadedAudioHDProperty, value); }
        }
        public static readonly DependencyProperty StreamSourcePreloadedAudioHD60FPSProperty;
        public string StreamSourcePreloadedAudioHD_60FPS
        {
            get { return (string)GetValue(StreamSourcePreloadedAudioHD60FPSProperty); }
            set { SetValue(StreamSourcePreloadedAudioHD60FPSProperty, value); }
        }

        public static readonly DependencyProperty StreamSourcePreloadedAudioFullHDProperty;
        public string StreamSourcePreloadedAudioFullHD
        {
            get { return (string)GetValue(StreamSourcePreloadedAudioFullHDProperty); }
            set { SetValue(StreamSourcePreloadedAudioFullHDProperty, value); }
        }

        public static readonly DependencyProperty StreamSourcePreloadedAudioFullHD60FPSProperty;
        public string StreamSourcePreloadedAudioFullHD_60FPS
        {
            get { return (string)GetValue(StreamSourcePreloadedAudioFullHD60FPSProperty); }
            set { SetValue(StreamSourcePreloadedAudioFullHD60FPSProperty, value); }
        }

        public static readonly DependencyProperty StreamSourcePreloadedAudioQHD60FPSProperty;
        public string StreamSourcePreloadedAudioQHD_60FPS
        {
            get { return (string)GetValue(StreamSourcePreloadedAudioQHD60FPSProperty); }
            set { SetValue(StreamSourcePreloadedAudioQHD60FPSProperty, value); }
        }

        public static readonly DependencyProperty StreamSourcePreloadedAudio4K60FPSProperty;
        public string StreamSourcePreloadedAudio4K_60FPS
        {
            get { return (string)GetValue(StreamSourcePreloadedAudio4K60FPSProperty); }
            set { SetValue(StreamSourcePreloadedAudio4K60FPSProperty, value); }
        }
        /// <summary>
        /// These identifiers have no CLR wrapper here, so callers must reach them through GetValue
        /// and SetValue with these fields.
        /// </summary>
        public static readonly DependencyProperty IsAutoPlayWhenChangeSettingsProperty;
        public static readonly DependencyProperty IsPIPProperty;
        public static readonly DependencyProperty YoutubeVideoIDProperty;

        #region  QualityProperty

        /// <summary>
        /// The quality value is stored through the property system, so bindings on it follow each
        /// change.
        /// </summary>
        public static readonly DependencyProperty QualityProperty;
        #endregion

        public static readonly DependencyProperty SubtitleProperty;

        #region  SeekImageProperty
        public static readonly DependencyProperty SeekImageProperty;
        #endregion
        
        #region  AnnotationsURLProperty

        public static readonly DependencyProperty AnnotationsURLProperty;
        #endregion

        public static readonly DependencyProperty TextInsteadOfBtnPlayProperty;
        public static readonly DependencyProperty TextCastProperty;

        /// <summary>
        /// Static readonly settings keys: they are set once at type initialisation and cannot be
        /// reassigned by instance code afterwards.
        /// </summary>
        private static readonly string m_KEYSETTINGS_QUALITY;
        private static readonly string m_KEYSETTINGS_SUBTITLE;
        private static readonly string m_KEYSETTINGS_ANNOTATIONS;

        private bool m_bIsMustNotUpdateSettings;
        /// <summary>
        /// Public mutable field, so code outside the class can switch this flag with no
        /// notification or validation.
        /// </summary>
        public bool m_bIsDoNotAutoChangeQuality;
        #region  TransportColorProperty
        public static readonly DependencyProperty TransportColorProperty;
        #endregion

        #region  VolumeColorProperty
        public static readonly DependencyProperty VolumeColorProperty;
        #endregion

        /// <summary>
        /// Static and starting false, so a value set through one instance is seen by every instance
        /// for the life of the process.
        /// </summary>
        private static bool _IsSwitchAppPlaybackContinue = false;
        /// <summary>
        /// A TimeSpan field starts at TimeSpan.Zero until something assigns it.
        /// </summary>
        private TimeSpan _GoToTimespanAfterChangingQuality;
        private bool m_isNotLaunchVideoWhenChangeQuality;

        /// <summary>
        /// Public static readonly, so other classes can read this key but cannot change it after
        /// type initialisation.
        /// </summary>
        public static readonly string SETTINGS_SWITCHPLAYBACK_KEY;
        private static readonly StaticDestructor Finalise;
        private MyDispatcherTimer m_DispatcherTimer_FPS;
        /// <summary>
        /// Shared by all instances, like s_WebServer, so one instance's change is visible to every
        /// other instance.
        /// </summary>
        private static bool sIsHttpServerStarted;
        /// <summary>
        /// Nullable, so this holds three states: null is a separate state from both true and false
        /// and has to be tested with HasValue or compared directly.
        /// </summary>
        private bool? bAntiBugSamsungAtivSOrLumia925OnHD;
#endregion

        public bool m_bIsMirror;
        /// <summary>
        /// Static, so a single PlayerAudioBackground reference is shared by every control instance.
        /// </summary>
        private static PlayerAudioBackground s_PlayerAudioBackground;

        /// <summary>
        /// Public, static and starting false, so any class can read or reset it, and the value
        /// lasts across instances.
        /// </summary>
        public static bool s_bIsAppHibernationAlreadyChanged = false;
        private bool IsObscuredEventAlreadyBounds = false;
        private bool m_bIsObscured;
        /// <summary>
        /// Static, unlike the instance timers below, so all instances share this single transport
        /// timer.
        /// </summary>
        private static MyDispatcherTimer _timerTransport;
        private TimeSpan m_CustomDuration;


        private MyDispatcherTimer _timerDeactivatingSlowly;
        /// <summary>
        /// A plain DispatcherTimer raises Tick on the dispatcher thread it was created on, so its
        /// handlers can touch UI elements directly.
        /// </summary>
        private DispatcherTimer mDispatcher;
        /// <summary>
        /// Store subtitle
        /// </summary>
        private ObservableCollection<SubtitleForUI> m_Subtitles;


        /// <summary>
        /// Static and starting at zero, so every instance reads and writes the same value.
        /// </summary>
        private static double sDivisor = 0;

    }
}
