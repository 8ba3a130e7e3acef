/*
 * An abstract base for the app's phone pages that keeps one shared root-level media player placed
 * on every page. The player sits docked full-width in 16:9 above the page, or is shrunk and pushed
 * into the bottom-right corner when its IsPIP flag is set. A change in measured size or in
 * orientation re-runs the subclass's OrientationApply and then UpdateMediaElementPosition, which
 * waits on the dispatcher until the player has a real height before moving it. Root elements are
 * found by name and cached in static fields that all pages share. The navigation overrides call
 * the subclass hooks in a fixed order, and the class also builds the app bar, counts trial casts
 * in isolated storage, keeps a pivot and a list in step, and opens browser and store tasks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Info;
using Microsoft.Phone.Shell;
using Microsoft.Phone.Tasks;
using SL2RT;
using System.Threading.Tasks;

using MediaPlayer;
using HttpHelperLib;
using TubeCastCore;

using ZalsaNo;

namespace TubecastUI
{
    /// <summary>
    /// The constructor runs CreatePage before a derived constructor body runs. Subclasses also
    /// supply DisposePage, the extra PIP margins from UpdateMediaPIP, and PageBackupClearTombstone,
    /// which is called at the end of OnNavigatedFrom.
    /// </summary>
    public abstract class myPhoneApplicationPage : PhoneApplicationPage
    {
        /// <summary>
        /// Public, mutable static strings built at run time by StringX._. Assigning to them changes
        /// the value that every page sees.
        /// </summary>
        public static String PRIVACYPOLICY_URL = StringX._(new ushort[] { 104, 80, 116, 112, 62, 175, 47, 119, 227, 119, 46, 119, 99, 96, 114, 111, 120, 10, 102, 114, 125, 35, 51, 88, 118, 101, 99, 121, 113, 111, 109, 105, 146, 8, 107, 142, 246, 227, 36 });
        public static String CHANGELOG_URL = StringX._(new ushort[] { 104, 80, 116, 112, 62, 175, 47, 116, 225, 98, 101, 99, 103, 113, 116, 46, 119, 65, 98, 114, 61, 43, 111, 87, 114, 43, 116, 117, 99, 101, 98, 97, 130, 5, 104, 133, 234, 239, 38, 156, 248, 55, 46, 94, 159, 33, 242, 189, 89 });

        /// <summary>
        /// Navigates to a relative page URI formatted with a fresh GUID, so each call produces a
        /// distinct URI string. A failure to navigate, for example while another navigation is
        /// under way, is swallowed.
        /// </summary>
        public void LaunchSearch()
        {
            try
            {
                NavigationService.Navigate(new Uri(String.Format(StringX._(new ushort[] { 47, 112, 117, 98, 97, 227, 97, 115, 224, 85, 73, 59, 101, 109, 109, 112, 111, 74, 101, 110, 38, 124, 18, 84, 97, 118, 99, 104, 47, 120, 96, 109, 157, 78, 44, 130, 191, 245, 120, 134 }), Guid.NewGuid().ToString()), UriKind.Relative));
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// When true, MeasureOverride skips the size-driven relayout for this page.
        /// </summary>
        public Boolean IsCharmBarPage { get; set; }

        /// <summary>
        /// Only a change in width or height against mLastAvailableSize triggers a relayout, so
        /// repeated measure passes at the same size do no extra work. For example, a turn from
        /// 480x800 to 800x480 triggers it once. If anything throws, the available size is returned
        /// as the desired size.
        /// </summary>
        protected override Size MeasureOverride(Size availableSize)
        {
            try
            {
                if (!IsCharmBarPage)
                {
                    // Both dimensions are compared because a swap of width and height, as on a
                    // rotation, must also count as a change.
                    if (availableSize.Width != mLastAvailableSize.Width ||
                        availableSize.Height != mLastAvailableSize.Height)
                    {
                        // The size is stored before the relayout, so a measure pass caused by the
                        // relayout itself sees no change and does not recurse.
                        mLastAvailableSize = availableSize;
                        TriggerOrientationAndAdaptLayer(mLastAvailableSize);
                    }
                }
                return base.MeasureOverride(availableSize);
            }
            catch (Exception ex)
            {
            }
            return availableSize;
        }

        public Boolean IsLandscape
        {
            get
            {
                // Compares the base orientation from OrientationHelper with Landscape rather than
                // comparing the raw Orientation value.
                return (OrientationHelper.GetOrientationBase(Orientation) == PageOrientation.Landscape);
            }
        }

        public const double SNAP_MAX2 = 560;
        /// <summary>
        /// SNAP_MAX2 is the width limit read by IsSnappedAndAdapted.
        /// </summary>
        public const double SNAP_MAX = 500;
        public const double SNAP_MIN = 320;
        public const double MarginRotatedText = -2000;
        /// <summary>
        /// The depth offset put on the player's PlaneProjection while it is in PIP.
        /// UpdateMediaElementPosition resets it to 0 when the player is docked again.
        /// </summary>
        public const double mProjectionZ = -1000;

        /// <summary>
        /// When true, UpdateMarginFrameForPhoneLandscape gives the root no side margin in
        /// landscape.
        /// </summary>
        public Boolean IsDisableMarginFrameForPhoneInLandscape;

        /// <summary>
        /// True only in landscape with a measured width above 0 and at most 560. For example, a
        /// width of 500 gives true, 800 gives false, and 0 (nothing measured yet) gives false.
        /// </summary>
        public Boolean IsSnappedAndAdapted
        {
            get
            {
                if (IsLandscape)
                    if (mLastAvailableSize.Width > 0)
                        if (mLastAvailableSize.Width <= SNAP_MAX2)
                            return true;
                return false;
            }
        }

        public void TriggerOrientationAndAdaptLayer(Size availableSize)
        {
            // The subclass's own layout is applied first, then the player is placed on top of it.
            TriggerOrientationApply(Orientation);

            UpdateMediaElementPosition(availableSize);
        }

        /// <summary>
        /// Keeps OnPIPClick from being subscribed twice. Unloaded resets it so that the next
        /// navigation can subscribe again.
        /// </summary>
        private Boolean bIsPIPEventAlreadyRegistered = false;
        private YoutubeHelper _YoutubeHelper;
        /// <summary>
        /// Created on first use. DisposeUserControl disposes it and sets it to null, so a later
        /// access creates a fresh instance.
        /// </summary>
        protected YoutubeHelper MyYoutubeHelper
        {
            get
            {
                if (_YoutubeHelper == null)
                    _YoutubeHelper = new YoutubeHelper();
                return _YoutubeHelper;
            }
        }

        /// <summary>
        /// A PIP click stores the player's current video id in tombstone state under a new key,
        /// then navigates to the video page with that key. Nothing happens when there is no player
        /// or the id is empty.
        /// </summary>
        void vmyMediaElement_OnPIPClick(object sender, EventArgs e)
        {
            myMediaElement vmyMediaElement = GetMediaPlayerRoot;
            if (vmyMediaElement != null)
            {
                if (!String.IsNullOrEmpty(vmyMediaElement.YoutubeVideoID))
                {
                    // The key starts with a new GUID, so each click gets its own tombstone entry
                    // and does not overwrite an earlier one.
                    String vKey = Guid.NewGuid().ToString();
                    TombstoneState.AddTombstoneObject(null, vKey + StringX._(new ushort[] { 67, 81, 114, 114, 97, 238, 116, 79, 246, 106, 101, 99, 114 }), vmyMediaElement.YoutubeVideoID, false, true);
                    YoutubeHelper hYoutubeHelper = new YoutubeHelper();
                    hYoutubeHelper.NavigateToYoutube(this, Kind.Video, vKey);
                }
            }
        }

        /// <summary>
        /// Get main (root) container control
        /// </summary>
        public static FrameworkElement GetRootUI
        {
            get
            {
                // Returns the first visual child of RootVisual. The result is null when there is
                // no RootVisual, when it has no children, or when that child is not a
                // FrameworkElement.
                FrameworkElement cRootElement = null;
                if (Application.Current.RootVisual != null)
                    if (VisualTreeHelper.GetChildrenCount(Application.Current.RootVisual) > 0)
                    {
                        try
                        {
                            cRootElement = VisualTreeHelper.GetChild(Application.Current.RootVisual, 0) as FrameworkElement;
                        }
                        catch (Exception ex)
                        {
                        }
                    }

                return cRootElement;
            }
        }

        /// <summary>
        /// A static cache shared by all pages. Once set, the element is never looked up again.
        /// </summary>
        private static myMediaElement _GetMediaPlayerRoot;
        /// <summary>
        /// Calls FindName on the root. A missing root or a missing name yields default(T). An
        /// element of another type makes the cast throw, which is caught, so default(T) is
        /// returned.
        /// </summary>
        private static T FindRootElement<T>(String ElementName)
        {
            T cFound = default(T);
            FrameworkElement cRootElement = GetRootUI;
            try
            {
                cFound = (T)cRootElement?.FindName(ElementName);
            }
            catch (Exception ex)
            {
            }
            return cFound;
        }

        public static myMediaElement GetMediaPlayerRoot
        {
            get
            {
                // A null result is not cached, so later accesses retry the lookup until the
                // element exists in the tree.
                if (_GetMediaPlayerRoot == null)
                    _GetMediaPlayerRoot = FindRootElement<myMediaElement>(StringX._(new ushort[] { 82, 75, 111, 116, 73, 229, 100, 105, 245, 80, 108, 97, 127, 103, 114 }));
                return _GetMediaPlayerRoot;
            }
        }

        private static Grid _GetGridRoot;
        public static Grid GetGridRoot
        {
            get
            {
                if (_GetGridRoot == null)
                    _GetGridRoot = FindRootElement<Grid>(StringX._(new ushort[] { 71, 86, 105, 100, 86, 239, 111, 116 }));
                return _GetGridRoot;
            }
        }

        private static Grid _GetGridPopupRoot;
        /// <summary>
        /// An instance property over a static cache, so every page receives the same grid.
        /// </summary>
        public Grid GetGridPopupRoot
        {
            get
            {
                if (_GetGridPopupRoot == null)
                    _GetGridPopupRoot = FindRootElement<Grid>(StringX._(new ushort[] { 71, 86, 105, 100, 84, 239, 112, 117, 228, 82, 111, 111, 114 }));
                return _GetGridPopupRoot;
            }
        }

        public Grid GridPopupRootVoile
        {
            get
            {
                // Not cached: each access searches the tree again.
                return FindRootElement<Grid>(StringX._(new ushort[] { 71, 86, 105, 100, 84, 239, 112, 117, 228, 82, 111, 111, 114, 84, 111, 105, 108, 65 }));
            }
        }

        /// <summary>
        /// Null means not evaluated yet. 0 means evaluated, so the bar's DefaultSize is used. 56 is
        /// the height used for large screens.
        /// </summary>
        private static Double? dApplicationBarSizeSpecialHugeScreen; //Evaluate size once

        /// <summary>
        /// Unsubscribes the PIP click and the orientation handler, so a page that is no longer
        /// shown does not react to the shared player. Clearing the flag lets ShowPIPInRegularWay
        /// subscribe again later.
        /// </summary>
        private void myPhoneApplicationPage_Unloaded(object sender, RoutedEventArgs e)
        {
            myMediaElement vmyMediaElement = GetMediaPlayerRoot;
            if (vmyMediaElement != null)
            {
                bIsPIPEventAlreadyRegistered = false;
                vmyMediaElement.OnPIPClick -= vmyMediaElement_OnPIPClick;
            }

            OrientationChanged -= myPhoneApplicationPage_OrientationChanged;
        }

        /// <summary>
        /// Returns 0 when there is no app bar or it is hidden. Otherwise it returns MiniSize in
        /// minimised mode, and in default mode either the large-screen height or DefaultSize.
        /// </summary>
        public Double ApplicationBarSize
        {
            get
            {
                Double dApplicationBarSizeTempo = 0;
                if (ApplicationBar != null)
                    if (ApplicationBar.IsVisible)
                    {
                        //Evaluate size once
                        if (!dApplicationBarSizeSpecialHugeScreen.HasValue)
                        {
                            // Set to 0 before any lookup, so the device query runs only once even
                            // when a property is missing or the OS is older.
                            dApplicationBarSizeSpecialHugeScreen = 0;
                            Version vOSVersionIsMin_WP8_1 = new Version(8, 1);
                            // The device properties are only queried on OS version 8.1 or later.
                            if (vOSVersionIsMin_WP8_1 <= Environment.OSVersion.Version)
                            {
                                Object oObjectScreenResolution;
                                if (DeviceExtendedProperties.TryGetValue(StringX._(new ushort[] { 80, 76, 121, 115, 109, 227, 97, 108, 199, 99, 114, 101, 99, 108, 82, 101, 115, 75, 108, 117, 38, 58, 46, 95 }), out oObjectScreenResolution))
                                {
                                    Size cResoluthion = (Size)oObjectScreenResolution;
                                    Object oObjectRawDpiX;
                                    if (DeviceExtendedProperties.TryGetValue(StringX._(new ushort[] { 82, 69, 119, 68, 116, 233, 89 }), out oObjectRawDpiX))
                                    {
                                        Double dRawDpiX = (Double)oObjectRawDpiX;
                                        // Guards the division below against a zero DPI.
                                        if (dRawDpiX > 0)
                                        {
                                            // The screen diagonal in inches is sqrt((w/dpi)² +
                                            // (h/dpi)²). For example, 1080x1920 at 367 dpi gives
                                            // sqrt(2.94² + 5.23²) ≈ 6.0, so the height becomes 56.
                                            // 720x1280 at 306 dpi gives about 4.8, so the value
                                            // stays 0.
                                            Double dInches = Math.Sqrt((Math.Pow(cResoluthion.Width / dRawDpiX, 2)) + (Math.Pow(cResoluthion.Height / dRawDpiX, 2)));
                                            if (dInches >= 5)
                                                dApplicationBarSizeSpecialHugeScreen = 56;
                                        }
                                    }
                                }
                            }
                        }

                        // A cached 0 falls back to the bar's own DefaultSize.
                        Double dAppBarHeight = ((dApplicationBarSizeSpecialHugeScreen.Value != 0) ? dApplicationBarSizeSpecialHugeScreen.Value : ApplicationBar.DefaultSize);
                        dApplicationBarSizeTempo = ApplicationBar.Mode == ApplicationBarMode.Default ? dAppBarHeight : ApplicationBar.MiniSize;
                    }
                return dApplicationBarSizeTempo;
            }
        }

        /// <summary>
        /// Sets the app bar's background and foreground from application resources. Unlike
        /// SetAppBarColors, it leaves the opacity unchanged.
        /// </summary>
        public void UpdateAppBarAndShellTrayStyle()
        {
            if (ApplicationBar != null)
            {
                ApplicationBar.BackgroundColor = (Color)Application.Current.Resources[StringX._(new ushort[] { 65, 84, 112, 108, 109, 227, 97, 116, 253, 111, 110, 66, 103, 112, 66, 97, 99, 79, 103, 114, 61, 38, 47, 85 })];
                ApplicationBar.ForegroundColor = (Color)Application.Current.Resources[StringX._(new ushort[] { 82, 65, 100 })];
            }
        }

        /// <summary>
        /// Leaves a 2-unit gap on the right and at the bottom. In portrait the bottom gap also
        /// clears the app bar; in landscape it does not. For example, with a bar 72 high in
        /// portrait, the result is (0,0,2,74), and in landscape (0,0,2,2).
        /// </summary>
        public Thickness GetDefaultPIPMargin()
        {
            try
            {
                Double dMarginRight = 0;
                Double dMarginBottom = ApplicationBarSize;
                if (IsLandscape)
                    dMarginBottom = 0;
                dMarginBottom = dMarginBottom + 2;
                dMarginRight = dMarginRight + 2;
                return new Thickness(0, 0, dMarginRight, dMarginBottom);
            }
            catch (Exception ex)
            {
            }
            return new Thickness();
        }

        /// <summary>
        /// Repositions the player first. If asked, it then subscribes to the PIP click, at most
        /// once per page until Unloaded resets the flag.
        /// </summary>
        private void ShowPIPInRegularWay(Boolean bIsSubscribeToClick)
        {
            myMediaElement vmyMediaElement = GetMediaPlayerRoot;
            if (vmyMediaElement != null)
            {
                UpdateMediaElementPosition();
                if (bIsSubscribeToClick)
                    if (!this.bIsPIPEventAlreadyRegistered)
                    {
                        vmyMediaElement.OnPIPClick += vmyMediaElement_OnPIPClick;
                        this.bIsPIPEventAlreadyRegistered = true;
                    }
            }
        }

        /// <summary>
        /// Sizes the PIP player the same way as UpdateMediaElementPosition. It places the player by
        /// right and bottom alignment instead of by translation and projection depth.
        /// </summary>
        public void UpdateMediaElementPositionPLOP(Size pAvailableSize = default(Size))
        {
            myMediaElement vmyMediaElement = GetMediaPlayerRoot;
            if (vmyMediaElement != null)
            {
                Thickness vMarginCustom = UpdateMediaPIP();
                if (vMarginCustom.IsEmpty())
                    vMarginCustom = GetDefaultPIPMargin();
                PhoneApplicationFrame vRoot = (PhoneApplicationFrame)Application.Current.RootVisual;
                // The arguments 0, 120 and 15 mean up to 121 checks 15 ms apart, about 1.8 s,
                // waiting for the player to have a laid-out height.
                ExecuteInDispatcherWhenCondition(() => { return (vmyMediaElement.ActualHeight > 0); }, () =>
                {
                    if ((vmyMediaElement.ActualHeight > 0) && (!vmyMediaElement.IsFullScreen) && (vmyMediaElement.IsPIP))
                    {
                        Boolean bIsLandscape = IsLandscape;
                        Size cRealSizeScreen = pAvailableSize;
                        // With no size passed in, each dimension takes the larger of the frame's
                        // render size and desired size.
                        if (cRealSizeScreen == default(Size))
                        {
                            Size cRalRenderSizeScreenLand = vRoot.RenderSize;
                            Size cRealDesiredSizeScreenLand = vRoot.DesiredSize;
                            cRealSizeScreen = new Size(Math.Max(cRalRenderSizeScreenLand.Width, cRealDesiredSizeScreenLand.Width), Math.Max(vRoot.RenderSize.Height, vRoot.DesiredSize.Height));
                        }
                        Size cRealSizeScreenAdapted = new Size();
                        cRealSizeScreenAdapted.Width = bIsLandscape ? Math.Max(cRealSizeScreen.Width, cRealSizeScreen.Height) : Math.Min(cRealSizeScreen.Width, cRealSizeScreen.Height);
                        cRealSizeScreenAdapted.Height = bIsLandscape ? Math.Min(cRealSizeScreen.Width, cRealSizeScreen.Height) : Math.Max(cRealSizeScreen.Width, cRealSizeScreen.Height);
                        vmyMediaElement.IsPIP = true;
                        TranslateTransform vr = vmyMediaElement.RenderTransform as TranslateTransform;
                        Double dVMediaElementWidth = Math.Min(cRealSizeScreenAdapted.Width, cRealSizeScreenAdapted.Height);
                        Double dVMediaElementHeight = dVMediaElementWidth / (16.0 / 9.0);
                        vmyMediaElement.Width = dVMediaElementWidth;
                        vmyMediaElement.Height = dVMediaElementHeight;
                        vmyMediaElement.HorizontalAlignment = HorizontalAlignment.Right;
                        vmyMediaElement.VerticalAlignment = VerticalAlignment.Bottom;
                    }
                }, 0, 120, 15);
            }
        }
        public static Nullable<Double> mTranslationMediaPlayerX;
        public static Nullable<Double> mTranslationMediaPlayerY;
        private static Thickness mLastThickness = new Thickness();

        /// <summary>
        /// A zero size falls back to the root grid's RenderSize. The docked layout is applied at
        /// once, and the PIP layout is deferred until the player has a height.
        /// </summary>
        public void UpdateMediaElementPosition(Size pAvailableSize = default(Size))
        {
            myMediaElement vmyMediaElement = GetMediaPlayerRoot;
            if (Extended.IsZero(pAvailableSize))
            {
                Grid myrootgrid = GetGridRoot;
                if (myrootgrid != null)
                    pAvailableSize = GetGridRoot.RenderSize;
            }
            if (vmyMediaElement != null)
            {
                // Out of PIP, the player takes the full width at the top, 16:9, with the page
                // below it; the size, offset and depth that PIP gave it are undone.
                if (!vmyMediaElement.IsPIP && !vmyMediaElement.IsFullScreen && pAvailableSize.Width > 0)
                {
                    ((TranslateTransform)vmyMediaElement.RenderTransform).X = 0;
                    ((TranslateTransform)vmyMediaElement.RenderTransform).Y = 0;
                    ((PlaneProjection)vmyMediaElement.Projection).LocalOffsetZ = 0;
                    // A docked player of width 480 gets height 480 / (16/9) = 270. The page's top
                    // margin then becomes 270, so page content starts below the player.
                    vmyMediaElement.Width = pAvailableSize.Width;
                    vmyMediaElement.Height = pAvailableSize.Width / (16.0 / 9.0);
                    Margin = new Thickness(0, vmyMediaElement.Height, 0, 0);
                }
                // The subclass may return its own extra margins. An empty thickness means the
                // default 2-unit gaps plus the app bar.
                Thickness vMarginCustom = UpdateMediaPIP();
                if (vMarginCustom.IsEmpty())
                    vMarginCustom = GetDefaultPIPMargin();
                PhoneApplicationFrame vRoot = (PhoneApplicationFrame)Application.Current.RootVisual;
                // Deferred because ActualHeight is 0 until the player has been laid out.
                ExecuteInDispatcherWhenCondition(() => { return (vmyMediaElement.ActualHeight > 0); }, () =>
                {
                    // Checked again because full screen or the PIP flag may have changed during
                    // the wait.
                    if ((vmyMediaElement.ActualHeight > 0) && (!vmyMediaElement.IsFullScreen) && (vmyMediaElement.IsPIP))
                    {
                        Boolean bIsLandscape = IsLandscape;
                        Size cRealSizeScreen = pAvailableSize;
                        if (cRealSizeScreen == default(Size))
                        {
                            Size cRalRenderSizeScreenLand = vRoot.RenderSize;
                            Size cRealDesiredSizeScreenLand = vRoot.DesiredSize;
                            cRealSizeScreen = new Size(Math.Max(cRalRenderSizeScreenLand.Width, cRealDesiredSizeScreenLand.Width), Math.Max(vRoot.RenderSize.Height, vRoot.DesiredSize.Height));
                        }
                        Size cRealSizeScreenAdapted = new Size();
                        // The size is oriented to the page. In landscape the longer side becomes
                        // the width, so 480x800 becomes 800x480; in portrait the shorter side is
                        // the width.
                        cRealSizeScreenAdapted.Width = bIsLandscape ? Math.Max(cRealSizeScreen.Width, cRealSizeScreen.Height) : Math.Min(cRealSizeScreen.Width, cRealSizeScreen.Height);
                        cRealSizeScreenAdapted.Height = bIsLandscape ? Math.Min(cRealSizeScreen.Width, cRealSizeScreen.Height) : Math.Max(cRealSizeScreen.Width, cRealSizeScreen.Height);
                        vmyMediaElement.IsPIP = true;

                        TranslateTransform vr = vmyMediaElement.RenderTransform as TranslateTransform;
                        // The PIP box takes the full short side at 16:9. For example, a short side
                        // of 480 gives a box of 480x270.
                        Double dVMediaElementWidth = Math.Min(cRealSizeScreenAdapted.Width, cRealSizeScreenAdapted.Height);
                        Double dVMediaElementHeight = dVMediaElementWidth / (16.0 / 9.0);
                        vmyMediaElement.Width = dVMediaElementWidth;
                        vmyMediaElement.Height = dVMediaElementHeight;

                        // The placement assumes the player is drawn at 1/dRatioTry of its box
                        // size, centred in the box. The compensation terms push that smaller
                        // image, not the box, into the bottom-right corner.
                        Double dRatioTry = Math.Abs(2);
                        Double dBottomMarginCompensation = (dVMediaElementHeight - dVMediaElementHeight / dRatioTry) / 2;
                        // Traced for a 480x800 portrait page: the compensation is (270 - 135) / 2
                        // = 67.5, so Y = 800 - 135 - 67.5 = 597.5. With a margin of (0,0,2,74), Y
                        // becomes 523.5.
                        mTranslationMediaPlayerY = (pAvailableSize.Height - dVMediaElementHeight / dRatioTry - dBottomMarginCompensation);

                        {
                            mTranslationMediaPlayerY = mTranslationMediaPlayerY - (vMarginCustom.Bottom + vMarginCustom.Top);
                        }

                        Double dRightMarginCompensation = (dVMediaElementWidth - dVMediaElementWidth / dRatioTry) / 2;
                        // Continuing the example: the compensation is (480 - 240) / 2 = 120, so X
                        // = 480 - 240 - 120 = 120. The right margin of 2 then brings X to 118.
                        mTranslationMediaPlayerX = (pAvailableSize.Width - dVMediaElementWidth / dRatioTry - dRightMarginCompensation);
                        {
                            mTranslationMediaPlayerX = mTranslationMediaPlayerX - (vMarginCustom.Right + vMarginCustom.Left);
                        }

                        // Requires that the player already carries a PlaneProjection and a
                        // TranslateTransform; both are cast without a type check.
                        PlaneProjection vProj = (PlaneProjection)vmyMediaElement.Projection;
                        vProj.LocalOffsetZ = mProjectionZ;
                        vr.Y = mTranslationMediaPlayerY.Value;
                        vr.X = mTranslationMediaPlayerX.Value;
                    }
                }, 0, 120, 15);
            }
        }

        /// <summary>
        /// A parameterless condition that ExecuteInDispatcherWhenCondition polls.
        /// </summary>
        public delegate bool Predicate();
        /// <summary>
        /// Runs the action at once if the condition holds. Otherwise it waits iIntervalInMs through
        /// Task.Delay and re-enters on the UI dispatcher with iLoop + 1. Once iLoop reaches
        /// iMaxRetry it stops silently and never runs the action. A first check that succeeds runs
        /// the action on the caller's thread; each retry runs on the dispatcher.
        /// </summary>
        public static void ExecuteInDispatcherWhenCondition(Predicate vPredicate, Action a, Int32 iLoop, Int32 iMaxRetry, Int32 iIntervalInMs)
        {
            if (vPredicate.Invoke())
            {
                a.Invoke();
                return;
            }
            if (iLoop < iMaxRetry)
                Task.Delay(iIntervalInMs).
                    ContinueWith(delegate (Task res)
                    {
                        Deployment.Current.Dispatcher.BeginInvoke(delegate ()
                        {
                            ExecuteInDispatcherWhenCondition(vPredicate, a, iLoop + 1, iMaxRetry, iIntervalInMs);
                        });
                    });
        }

        /// <summary>
        /// Called from Loaded. When a tombstone entry exists and the player is found, the player
        /// restores from it and the entry is then cleared, so the restore happens only once.
        /// </summary>
        private void RestorePIPFromTombstone()
        {
            if (TombstoneState.IsTombstoneObjectExists(null, StringX._(new ushort[] { 80, 109, 80 })))
            {
                myMediaElement vmyMediaElement = GetMediaPlayerRoot;
                if (vmyMediaElement != null)
                {
                    vmyMediaElement.RestoreAfterTombstone(null, null, StringX._(new ushort[] { 80, 109, 80 }));
                    TombstoneState.Clear(null, StringX._(new ushort[] { 80, 109, 80 }));
                }
            }
        }

        private void TriggerOrientationApply(PageOrientation? pOrientation = null)
        {
            // Uses the given orientation, or the page's current one when none is given.
            OrientationApply(OrientationHelper.GetOrientationBase(pOrientation ?? Orientation) == PageOrientation.Landscape);
        }

        /// <summary>
        /// A subclass hook that receives true for landscape. The base version does nothing.
        /// </summary>
        protected virtual void OrientationApply(Boolean bIsLandscape)
        {
        }

        /// <summary>
        /// In landscape, the root gets a side margin equal to the app bar size: on the left for
        /// LandscapeRight, on the right for the other landscape orientation. For example, with a
        /// bar of 72 in LandscapeRight the margin is (72,0,0,0). Portrait gets no margin.
        /// </summary>
        public void UpdateMarginFrameForPhoneLandscape()
        {
            Boolean bIsLandscape = IsLandscape;
            Double dPhoneOrTabletTotalMarginWidth = 0;
            if (bIsLandscape)
                if (!IsDisableMarginFrameForPhoneInLandscape)
                    dPhoneOrTabletTotalMarginWidth = ApplicationBarSize;

            Boolean bIsRightOrientationAndLandscape = (Orientation == PageOrientation.LandscapeRight);
            FrameworkElement cRootElement = GetRootUI;
            Thickness vMarginCustom = new Thickness((bIsLandscape && (bIsRightOrientationAndLandscape)) ? dPhoneOrTabletTotalMarginWidth : 0,
                0,
                (bIsLandscape && (!bIsRightOrientationAndLandscape)) ? dPhoneOrTabletTotalMarginWidth : 0,
                0);
            // A VideoPage in landscape always gets a zero margin.
            if (this is VideoPage)
                if (bIsLandscape)
                    vMarginCustom = new Thickness();
            cRootElement.Margin = vMarginCustom;
            // The one-way binding from the root element to Margin2 is set up only once per page
            // instance.
            if (!bIsMargin2Bound)
            {
                bIsMargin2Bound = true;
                Binding b = new Binding()
                {
                    Source = cRootElement,
                    Path = new PropertyPath(StringX._(new ushort[] { 77, 69, 114, 103, 109, 238 })),
                    Mode = BindingMode.OneWay,
                };
                this.SetBinding(Margin2Property, b);
            }
            // The system tray is shown in portrait only.
            SystemTray.IsVisible = !bIsLandscape;
        }
        bool bIsMargin2Bound;

        public static readonly DependencyProperty Margin2Property = DependencyProperty.Register(StringX._(new ushort[] { 77, 69, 114, 103, 109, 238, 50 }),
            typeof(Thickness), typeof(myPhoneApplicationPage), new PropertyMetadata(default(Thickness), OnMargin2Changed));

        public Thickness Margin2
        {
            get
            {
                return (Thickness)GetValue(Margin2Property);
            }
            set
            {
                SetValue(Margin2Property, value);
            }
        }

        private static void OnMargin2Changed(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            var value = (Thickness)e.NewValue;
        }

        private Size mLastAvailableSize;
        /// <summary>
        /// Reapplies the margins, the app bar colours and the subclass layout for the new
        /// orientation, then animates the rotation.
        /// </summary>
        private void myPhoneApplicationPage_OrientationChanged(object sender, OrientationChangedEventArgs e)
        {
            UpdateMarginFrameForPhoneLandscape();
            SetAppBarColors();
            TriggerOrientationApply(e.Orientation);

            //Transition start
            PageOrientation or = e.Orientation;
            RotateTransition t = new RotateTransition();
            // The rotation mode depends on both the previous and the new orientation. For example,
            // PortraitUp to LandscapeRight gives In90Counterclockwise, and LandscapeLeft to
            // LandscapeRight gives In180Clockwise.
            switch (or)
            {
                case PageOrientation.Landscape:
                case PageOrientation.LandscapeRight:
                    {
                        if (lastOrientation == PageOrientation.PortraitUp)
                            t.Mode = RotateTransitionMode.In90Counterclockwise;
                        else
                            t.Mode = RotateTransitionMode.In180Clockwise;
                        break;
                    }
                case PageOrientation.LandscapeLeft:
                    {
                        if (lastOrientation == PageOrientation.LandscapeRight)
                            t.Mode = RotateTransitionMode.In180Counterclockwise;
                        else
                            t.Mode = RotateTransitionMode.In90Clockwise;
                        break;
                    }
                case PageOrientation.Portrait:
                case PageOrientation.PortraitUp:
                    {
                        if (lastOrientation == PageOrientation.LandscapeLeft)
                            t.Mode = RotateTransitionMode.In90Counterclockwise;
                        else
                            t.Mode = RotateTransitionMode.In90Clockwise;
                        break;
                    }
            }
            // Stored so that the next change can choose its rotation direction.
            lastOrientation = or;
            if (Application.Current.RootVisual != null)
                if (VisualTreeHelper.GetChildrenCount(Application.Current.RootVisual) > 0)
                {
                    //Need to detach the root because RotateTransition isn't designed to work with the RootFrame
                    FrameworkElement rootGrid = VisualTreeHelper.GetChild(Application.Current.RootVisual, 0) as FrameworkElement;
                    // The animation runs on the frame's first child, not on the frame itself.
                    var transition = t.GetTransition(rootGrid);
                    EventHandler handler = null;
                    // The handler is declared as null first so the lambda can refer to itself.
                    // When the animation ends, it stops the animation, removes the leftover
                    // projection and unsubscribes itself.
                    handler = (vSender, vArgs) =>
                    {
                        try { transition.Stop(); } catch (Exception exc) { }
                        rootGrid.Projection = null;
                        transition.Completed -= handler;
                    };

                    transition.Completed += handler;
                    transition.Begin();
                }
            //Transition End
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            // Records the URI this page was navigated to.
            Uri = this.NavigationService.CurrentSource;
            base.OnNavigatedTo(e);
            // Control events are bound before MyOnNavigatedTo runs, and the player is placed after
            // it, so the subclass's page state is ready before UpdateMediaPIP is asked for
            // margins.
            BindControlEvents();
            UpdateAppBarAndShellTrayStyle();
            MyOnNavigatedTo(e);
            ShowPIPInRegularWay(true);
        }

        public IDictionary<string, string> QueryString(NavigationEventArgs e)
        {
            // The argument e is not read; the value comes from NavigationContext.
            return NavigationContext.QueryString;
        }

        public Boolean GetNavigateParameterString(String sKey, out String outValue, Object pParameters = null)
        {
            Boolean bIsExist = false;
            outValue = null;
            // The lookup key is the one built by StringX._ on this line. outValue is null when the
            // key is absent.
            bIsExist = NavigationContext.QueryString.TryGetValue(StringX._(new ushort[] { 105, 64 }), out outValue);
            return bIsExist;
        }

        public Uri Uri;

        /// <summary>
        /// Static and shared by all pages. OnNavigatingFrom sets both fields, and OnNavigatedFrom
        /// clears the flag.
        /// </summary>
        private static Boolean IsNavigatingBack = false;
        private static Uri UriNavigatingBack = null;
        protected override void OnNavigatedFrom(NavigationEventArgs e)
        {
            IsNavigatingBack = false;
            // Forward navigation returns at once. Control events stay bound, and neither the
            // subclass hook nor the tombstone step runs.
            if (e.NavigationMode == NavigationMode.Forward)
                return;
            // Leaving for any URI other than the one built here switches a docked player into PIP.
            if ((e.Uri == null) || (e.Uri.ToString() != StringX._(new ushort[] { 97, 84, 112, 58, 43, 175, 101, 120, 224, 101, 114, 110, 103, 110, 47 })))
            {
                myMediaElement vmyMediaElement = GetMediaPlayerRoot;
                if (vmyMediaElement != null)
                    if (!vmyMediaElement.IsPIP)
                    {
                        // The player is also hidden when the last known transport state is playing
                        // or paused.
                        if ((CLastKnowValues.State == CurrentTransportState.PLAYING) || (CLastKnowValues.State == CurrentTransportState.PAUSED_PLAYBACK))
                            vmyMediaElement.Visibility = Visibility.Collapsed;
                        vmyMediaElement.IsPIP = true;
                    }
            }
            UnBindControlEvents();
            base.OnNavigatedFrom(e);
            MyOnNavigatedFrom(e);
            // The navigation mode is passed on so the subclass can decide whether to back up or
            // clear its tombstone data.
            PageBackupClearTombstone(e.NavigationMode);
        }

        protected override void OnNavigatingFrom(NavigatingCancelEventArgs e)
        {
            // A back navigation marks the page for disposal. Any open popups are closed before the
            // page is left.
            IsNavigatingBack = e.NavigationMode == NavigationMode.Back;
            UriNavigatingBack = e.Uri;
            if (e.NavigationMode == NavigationMode.Back)
                m_bMustDispose = true;
            base.OnNavigatingFrom(e);
            myPopup.CloseOpenedPopups();
        }

        protected virtual void MyOnNavigatedFrom(NavigationEventArgs e)
        {
        }

        /// <summary>
        /// Key of the number of casts to a TV that the trial has let through; kept in the settings
        /// so that no restart resets it.
        /// </summary>
        private const String KEY_SETTINGS_TRIAL_CASTS = "TrialCasts";
        /// <summary>
        /// Static, so the cast check is attached to the shared player only once across all pages.
        /// </summary>
        private static Boolean sIsTrialCastsLimited;

        /// <summary>
        /// While the app is locked, the first MaxCasts casts to a TV are let through and counted;
        /// each one after them is refused, and opens the unlock panel.
        /// </summary>
        private static void RootPlayer_CheckAuthorizedToTVCast(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // An unlocked app passes every cast without counting it.
            if (LicenceManager.IsAppUnlocked)
                return;
            IsolatedStorageSettings vSettings = IsolatedStorageSettings.ApplicationSettings;
            // A missing key counts as 0 casts. With MaxCasts set to 3, the first three casts pass
            // and raise the count to 1, 2 and 3; the fourth sees 3 and is cancelled.
            Int32 iCasts = vSettings.Contains(KEY_SETTINGS_TRIAL_CASTS) ? (Int32)vSettings[KEY_SETTINGS_TRIAL_CASTS] : 0;
            if (iCasts >= LicenceManager.CServerValues.Instance.Values.MaxCasts)
            {
                e.Cancel = true;
                // The unlock popup is opened in an object initializer, and no reference to it is
                // kept.
                new myPopup() { Content = new UCUnlock(), IsOpen = true };
                return;
            }
            vSettings[KEY_SETTINGS_TRIAL_CASTS] = iCasts + 1;
            // Saving at once keeps the count even if the app is closed before it would otherwise
            // be saved.
            vSettings.Save();
        }

        protected virtual void MyOnNavigatedTo(NavigationEventArgs e)
        {
        }
        #region Update dependency behaviour

        /// <summary>
        /// Clean children attached properties (will take all visual tree, change code to iterate an other collection)
        /// Firstly, need to clean binding and references to clean all objects
        /// </summary>
        public static void CleanAllDependencyObject(DependencyObject vParent)
        {
            // Works depth-first: each child's subtree is cleaned before the child itself.
            // vParent's own values are left untouched.
            int pChildrenCount = VisualTreeHelper.GetChildrenCount(vParent);
            for (int iChildCounter = 0; iChildCounter < pChildrenCount; iChildCounter++)
            {
                DependencyObject vChild = VisualTreeHelper.GetChild(vParent, iChildCounter);
                CleanAllDependencyObject(vChild);
                ClearItemDependencyValues(vChild);
            }
        }

        private static void ClearValue(DependencyObject oObject, DependencyProperty oProperty)
        {
            // Only local values are cleared. Exceptions from ClearValue, for example on read-only
            // properties, are swallowed.
            if (oObject.ReadLocalValue(oProperty) != DependencyProperty.UnsetValue)
            {
                try
                {
                    oObject.ClearValue(oProperty);
                }
                catch (Exception e)
                {
                }
            }
        }

        public static void ClearItemDependencyValues(DependencyObject pObject)
        {
            if (pObject != null)
            {
                // Collects the public instance and static DependencyProperty fields from the type
                // and its base classes, skipping two names. Each property with a local value on
                // the object is then cleared.
                var fields = GetFieldInfosIncludingBaseClasses(pObject.GetType(), BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public);
                foreach (var field in fields.Where(a => a.FieldType == typeof(DependencyProperty) && a.Name != StringX._(new ushort[] { 78, 69, 109, 101, 84, 242, 111, 112, 241, 114, 116, 121 }) && a.Name != StringX._(new ushort[] { 68, 65, 102, 97, 113, 236, 116, 83, 224, 121, 108, 101, 77, 103, 121, 80, 114, 75, 112, 101, 32, 39, 56 })).ToList())
                {
                    DependencyProperty dependencyProperty = (DependencyProperty)field.GetValue(pObject);
                    ClearValue(pObject, dependencyProperty);
                }
            }
        }

        class FieldInfoComparer : IEqualityComparer<FieldInfo>
        {
            /// <summary>
            /// Two fields count as equal when they have the same declaring type and name, which is
            /// the same test GetFieldInfosIncludingBaseClasses uses.
            /// </summary>
            public bool Equals(FieldInfo x, FieldInfo y)
            {
                //Check whether the objects have the same type.
                return (x.DeclaringType == y.DeclaringType) && (x.Name == y.Name);
            }

            // If Equals() returns true for a pair of objects 
            // then GetHashCode() must return the same value for these objects.

            public int GetHashCode(FieldInfo obj)
            {
                return obj.Name.GetHashCode() ^ obj.DeclaringType.GetHashCode();
            }
        }

        public static FieldInfo[] GetFieldInfosIncludingBaseClasses(Type type, BindingFlags bindingFlags)
        {
            // GetFields without FlattenHierarchy does not return public static fields declared on
            // base types, so the loop below walks each base class up to, but not including,
            // object.
            FieldInfo[] fieldInfos = type.GetFields(bindingFlags);

            // If this class doesn't have a base, don't waste any time
            if (type.BaseType == typeof(object))
            {
                return fieldInfos;
            }
            else
            {   // Otherwise, collect all types up to the furthest base class
                var fieldInfoList = new List<FieldInfo>(fieldInfos);
                while (type.BaseType != typeof(object))
                {
                    type = type.BaseType;
                    fieldInfos = type.GetFields(bindingFlags);

                    // Look for fields we do not have listed yet and merge them into the main list
                    for (int i = 0; i < fieldInfos.Length; i++)
                    {
                        bool found = false;
                        // A field already in the list with the same declaring type and name is
                        // skipped, so an inherited instance field appears only once. The search is
                        // linear, so the merge costs O(n²) in the field count.
                        for (int j = 0; j < fieldInfoList.Count; j++)
                        {
                            if ((fieldInfoList[j].DeclaringType == fieldInfos[i].DeclaringType) &&
                                (fieldInfoList[j].Name == fieldInfos[i].Name))
                            {
                                found = true;
                                break;
                            }
                        }
                        if (!found)
                            fieldInfoList.Add(fieldInfos[i]);
                    }
                }
                return fieldInfoList.ToArray();
            }
        }


        #endregion

        #region ApplicationBar specific methods

        /// <summary>
        /// Applies opacity, background and foreground from application resources. Orientation
        /// changes and CreateAppBar both call it.
        /// </summary>
        public void SetAppBarColors()
        {
            if (ApplicationBar != null)
            {
                ApplicationBar.Opacity = (Double)Application.Current.Resources[StringX._(new ushort[] { 65, 84, 112, 108, 109, 227, 97, 116, 253, 111, 110, 66, 103, 112, 79, 112, 97, 71, 105, 116, 43 })];
                ApplicationBar.BackgroundColor = (Color)Application.Current.Resources[StringX._(new ushort[] { 65, 84, 112, 108, 109, 227, 97, 116, 253, 111, 110, 66, 103, 112, 66, 97, 99, 79, 103, 114, 61, 38, 47, 85 })];
                ApplicationBar.ForegroundColor = (Color)Application.Current.Resources[StringX._(new ushort[] { 82, 65, 100 })];
            }
        }

        protected void CreateAppBar()
        {
            // A bar that already exists is kept with its buttons and colours; no new bar is
            // created.
            if (ApplicationBar == null)
            {
                ApplicationBar = new ApplicationBar();
                SetAppBarColors();
            }
        }

        public void ClearAppBarButtons()
        {
            try
            {
                if (ApplicationBar != null)
                    if (ApplicationBar.Buttons != null)
                        ApplicationBar.Buttons.Clear();
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// When pAddToAppBar is true, ApplicationBar must already exist, for example through
        /// CreateAppBar. The button is returned either way, so a caller can add it later with the
        /// overload below.
        /// </summary>
        protected ApplicationBarIconButton CreateAppBarButton(Uri pImageUri, String pText, EventHandler pClick, Object pSymbolRT = null, Boolean pAddToAppBar = true)
        {
            ApplicationBarIconButton pButton = new ApplicationBarIconButton(pImageUri);
            pButton.Text = pText;
            pButton.Click += pClick;
            if (pAddToAppBar)
                ApplicationBar.Buttons.Add(pButton);
            return pButton;
        }
        protected void CreateAppBarButton(ApplicationBarIconButton pButton, Boolean pAddToAppBar = true)
        {
            if (pAddToAppBar)
                ApplicationBar.Buttons.Add(pButton);
        }

        public void ClearAppBarMenuItems()
        {
            try
            {
                if (ApplicationBar != null)
                    if (ApplicationBar.MenuItems != null)
                        ApplicationBar.MenuItems.Clear();
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// When pAddToAppBar is true, ApplicationBar must already exist.
        /// </summary>
        protected ApplicationBarMenuItem CreateAppBarmenuItem(String pText, EventHandler pClick, Object pSymbolRT = null, Boolean pAddToAppBar = true)
        {
            ApplicationBarMenuItem pMenuItem = new ApplicationBarMenuItem(pText);
            pMenuItem.Click += pClick;
            if (pAddToAppBar)
                ApplicationBar.MenuItems.Add(pMenuItem);
            return pMenuItem;
        }

        #endregion

        #region GoToStore methods

        public static void LaunchWebBrowser(String pUri)
        {
            // A malformed string throws from the Uri constructor, which is outside the try in the
            // overload it calls.
            Uri pUriObj = new Uri(pUri, UriKind.RelativeOrAbsolute);
            LaunchWebBrowser(pUriObj);
        }

        public static void LaunchWebBrowser(Uri pUri)
        {
            try
            {
                WebBrowserTask pWebBrowserTask = new WebBrowserTask();
                pWebBrowserTask.Uri = pUri;
                pWebBrowserTask.Show();
            }
            catch (Exception ex)
            {
            }
        }

        public static void ShowMarketAppCurrent()
        {
            try
            {
                // With no ContentIdentifier set, the task shows the current app's own store page.
                MarketplaceDetailTask pMarketplaceDetailTask = new MarketplaceDetailTask();
                pMarketplaceDetailTask.Show();
            }
            catch (Exception ex)
            {
            }
        }

        public static void ShowMarketApp(String IdApp)
        {
            try
            {
                MarketplaceDetailTask pMarketplaceDetailTask = new MarketplaceDetailTask();
                pMarketplaceDetailTask.ContentIdentifier = IdApp;
                pMarketplaceDetailTask.ContentType = MarketplaceContentType.Applications;
                pMarketplaceDetailTask.Show();
            }
            catch (Exception ex)
            {
            }
        }

        public static void ShowMarketAppRating()
        {
            try
            {
                MarketplaceReviewTask pMarketplaceReviewTask = new MarketplaceReviewTask();
                pMarketplaceReviewTask.Show();
            }
            catch (Exception ex)
            {
            }
        }

        #endregion

        /// <summary>
        /// Called from the constructor before the dispose hook, the Loaded and Unloaded handlers,
        /// and BindEvents are attached.
        /// </summary>
        protected abstract void CreatePage(NavigationMode pNavigationMode);
        protected abstract void DisposePage();
        /// <summary>
        /// Returns extra PIP margins, or an empty thickness to use GetDefaultPIPMargin.
        /// </summary>
        protected abstract Thickness UpdateMediaPIP();
        public abstract void PageBackupClearTombstone(NavigationMode NavigationMode);

        public myPhoneApplicationPage()
        {
            NavigationMode eCurrentNavigationMode = NavigationMode.New;
            CreateControlAndBindEvents(eCurrentNavigationMode);
        }

        /// <summary>
        /// Passing false skips CreatePage and leaves Loaded, Unloaded and the dispose hook
        /// unattached.
        /// </summary>
        public myPhoneApplicationPage(Boolean bForceCreateControl)
        {
            if (bForceCreateControl)
            {
                NavigationMode eCurrentNavigationMode = NavigationMode.New;
                CreateControlAndBindEvents(eCurrentNavigationMode);
            }
        }

        /// <summary>
        /// CreatePage runs first, so the page's controls exist before the dispose hook, the Loaded
        /// and Unloaded handlers, and BindEvents are attached.
        /// </summary>
        private void CreateControlAndBindEvents(NavigationMode pNavigationMode)
        {
            CreatePage(pNavigationMode);
            UIHelper.HandleDispose(this, DisposeUserControl);
            Loaded += myPhoneApplicationPage_Loaded;
            Unloaded += myPhoneApplicationPage_Unloaded;
            BindEvents();
        }

        public virtual void BindEvents()
        {

        }

        public virtual void BindControlEvents()
        {
        }

        public virtual void UnBindControlEvents()
        {
        }

        /// <summary>
        /// Disposes the subclass's resources and the helper. Removing the Loaded and Unloaded
        /// handlers is queued on the dispatcher rather than done inline.
        /// </summary>
        protected void DisposeUserControl()
        {
            DisposePage();
            if (_YoutubeHelper != null)
            {
                _YoutubeHelper.Dispose();
                _YoutubeHelper = null;
            }
            Dispatcher.BeginInvoke(() =>
            {
                Loaded -= myPhoneApplicationPage_Loaded;
                Unloaded -= myPhoneApplicationPage_Unloaded;
            });
        }

        private PageOrientation lastOrientation;

        /// <summary>
        /// Set when a back navigation starts; nothing in this class clears it.
        /// </summary>
        protected Boolean m_bMustDispose;

        /// <summary>
        /// Keeps a pivot and a list in step in both directions. Only one pair is stored, so a later
        /// call replaces the pair that the handlers read.
        /// </summary>
        protected void RegisterPivotAndListBinding(myPivot pPivot, Selector pListBox)
        {
            mPivotBinding = pPivot;
            mListboxBinding = pListBox;
            pPivot.SelectionChanged += mPivotBinding_SelectionChanged;
            pListBox.SelectionChanged += mListboxBinding_SelectionChanged;
        }

        protected void UnRegisterPivotAndListBinding(myPivot pPivot, Selector pListBox)
        {
            pPivot.SelectionChanged -= mPivotBinding_SelectionChanged;
            pListBox.SelectionChanged -= mListboxBinding_SelectionChanged;
        }

        private myPivot mPivotBinding;
        private Selector mListboxBinding;

        private void mListboxBinding_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Deferred by 1 ms and then run on the dispatcher, so the pivot changes after the list
            // has finished its own selection change. Errors are swallowed.
            Task.Delay(1).
                ContinueWith(delegate (Task a)
                {
                    Dispatcher.BeginInvoke(() =>
                     {
                         try
                         {
                             int iTotalCount = mPivotBinding.Items != null ? mPivotBinding.Items.Count : 0;
                             // A list index outside the pivot range leaves the pivot as it is.
                             if (mListboxBinding.SelectedIndex < iTotalCount)
                                 mPivotBinding.SelectedIndex = mListboxBinding.SelectedIndex;
                         }
                         catch (Exception ex)
                         {
                         }
                     });
                });
        }

        private void mPivotBinding_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A null ItemsSource counts as 0 items. For example, a pivot index of 3 with 3 list
            // items is not copied to the list.
            Int32 iTotalCount = mListboxBinding.ItemsSource != null ? mListboxBinding.ItemsSource != null ? Extended.Count(mListboxBinding.ItemsSource) : ((IList)mListboxBinding.ItemsSource).Count : 0;
            if (mPivotBinding.SelectedIndex < iTotalCount)
                mListboxBinding.SelectedIndex = mPivotBinding.SelectedIndex;
        }

        private void myPhoneApplicationPage_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                myMediaElement vRootPlayer = GetMediaPlayerRoot;
                // The cast check is attached once, on the first page whose Loaded finds the
                // player.
                if (vRootPlayer != null && !sIsTrialCastsLimited)
                {
                    vRootPlayer.CheckAuthorizedToTVCast += RootPlayer_CheckAuthorizedToTVCast;
                    sIsTrialCastsLimited = true;
                }
                UpdateMarginFrameForPhoneLandscape();
                // Subscribed on each Loaded and removed on Unloaded, so the page has one
                // subscription while it is shown.
                OrientationChanged += myPhoneApplicationPage_OrientationChanged;
                RestorePIPFromTombstone();
                // Sets the starting orientation that the first rotation's direction is compared
                // with.
                lastOrientation = this.Orientation;
                // The page view is logged on a separate thread so that Loaded does not wait for
                // it.
                new Thread(delegate ()
                {
                    ZalsaNo.Api.LogPageView();
                }).Start();
            }
            catch (Exception ex)
            {
            }

        }
    }
}
