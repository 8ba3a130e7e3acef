/*
 * Shows one content element at a time as a modal popup inside popup-host grids looked up by name
 * in the application's visual tree, with a dimming layer and a 200 ms storyboard. Setting IsOpen
 * to true first closes every other open popup and waits until each reports, through OnPopupOpened,
 * that its closing animation has finished; only then does it place its Content into the host grid
 * and animate it in. Children after the host grid's first child are mapped back to their popup
 * through the element's Tag, either directly or through a UIHelper.DisposeTransport. A left-button
 * release on the root visual outside the shown popup closes all popups.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Input;
using HttpHelperLib;
using SL2RT;

using System.ComponentModel;
namespace MediaPlayer
{
    /// <summary>
    /// Acts as a declaration holder and controller: the control itself stays collapsed, and its
    /// Content is moved into the popup-host grid while it is open.
    /// </summary>
    public class myPopup : ContentControl
    {
        /// <summary>
        /// Starts collapsed and stretched; the click-outside handler is attached only once the
        /// control is loaded, when the root visual is known.
        /// </summary>
        public myPopup() : base()
        {
            this.Loaded += myPopup_Loaded;
            this.Unloaded += myPopup_Unloaded;
            this.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
            this.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;
            this.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Subscribes to releases anywhere on the root frame. Because GetRootFrameInCharmBar always
        /// returns null, a popup with IsInCharmBar set subscribes to nothing.
        /// </summary>
        private void myPopup_Loaded(object sender, RoutedEventArgs e)
        {
            UIElement vRootFrame = (this.IsInCharmBar) ? this.GetRootFrameInCharmBar : GetRootFrame;
            if (vRootFrame != null)
            {
                vRootFrame.MouseLeftButtonUp += vGridVoile_MouseLeftButtonUp;
            }
        }

        /// <summary>
        /// Detaches the same handler chosen in myPopup_Loaded, so reloading the control does not
        /// leave duplicate subscriptions on the root frame.
        /// </summary>
        private void myPopup_Unloaded(object sender, RoutedEventArgs e)
        {
            UIElement vRootFrame = (this.IsInCharmBar) ? this.GetRootFrameInCharmBar : GetRootFrame;
            if (vRootFrame != null)
            {
                vRootFrame.MouseLeftButtonUp -= vGridVoile_MouseLeftButtonUp;
            }
        }


        /// <summary>
        /// Closes all popups when the button is released outside the popup currently shown in the
        /// host grid; a release inside it, or while no popup is open, does nothing.
        /// </summary>
        void vGridVoile_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            bool IsDisposeNeeded = false;

            if (IsAnyOpenedPopup(this))
            {
                Grid vRootPopup = (this.IsInCharmBar) ? this.GetGridPopupRootInCharmBar : GetGridPopupRoot;

                // IsAnyOpenedPopup returned true only after finding a child past index 0, so index
                // 1 exists here; OnIsOpenChange keeps the shown popup at that index.
                FrameworkElement vPopupToDismiss = vRootPopup.Children[1] as FrameworkElement;
                if (vPopupToDismiss != null)
                {
                    Point pointTouched = e.GetPosition(this);
                    // The popup's position from its Point extension and its RenderSize form the
                    // hit rectangle, tested against the release position taken relative to this
                    // control.
                    Point pop = vPopupToDismiss.Point(this);
                    Size size = vPopupToDismiss.RenderSize;
                    Rect rectPopup = new Rect(pop, size);

                    if (!rectPopup.Contains(pointTouched))
                    {
                        // touche en dehors du popup
                        IsDisposeNeeded = true;
                    }
                }
            }

            if (IsDisposeNeeded)
            {
                // Every open popup is closed, this one too when it is the open one.
                myPopup.CloseOpenedPopups(null, null);
            }

        }


        #region IsInCharmBar

        /// <summary>
        /// Dependency Property Setting
        /// </summary>
        public static readonly DependencyProperty IsInCharmBarProperty =
                DependencyProperty.Register(StringX._(new ushort[] { 73, 87, 73, 110, 71, 232, 97, 114, 249, 66, 97, 114 }), typeof(bool), typeof(myPopup),
                new PropertyMetadata(false, null));
        /// <summary>
        /// Chooses whether lookups go through the InCharmBar members or the static members that
        /// search from Application.Current.RootVisual.
        /// </summary>
        public bool IsInCharmBar
        {
            get { return (bool)GetValue(IsInCharmBarProperty); }
            set { SetValue(IsInCharmBarProperty, value); }
        }
        #endregion
        #region IsOpen
        /// <summary>
        /// Dependency Property Setting
        /// </summary>
        public static readonly DependencyProperty IsOpenProperty = DependencyProperty.Register(StringX._(new ushort[] { 73, 87, 79, 112, 97, 238 }), typeof(bool),
            typeof(myPopup), new PropertyMetadata(false, OnIsOpenChange));
        /// <summary>
        /// Drives opening and closing; as a dependency property, OnIsOpenChange runs only when the
        /// value actually changes, so setting true twice does not reopen.
        /// </summary>
        public bool IsOpen
        {
            get { return (bool)GetValue(IsOpenProperty); }
            set { SetValue(IsOpenProperty, value); }
        }
        /// <summary>
        /// Every exception raised synchronously here is swallowed, including a missing host grid.
        /// The host grid is resolved once, before any asynchronous step, and captured by the
        /// callbacks.
        /// </summary>
        private static void OnIsOpenChange(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                myPopup vPopup = (myPopup)d;

                bool bIsOpen = (bool)e.NewValue;

                Grid vRootPopup = (!vPopup.IsInCharmBar) ? myPopup.GetGridPopupRoot : vPopup.GetGridPopupRootInCharmBar;

                if (bIsOpen)
                {
                    // The lambda runs only after every other open popup has finished closing,
                    // immediately if none was open, so the host grid is changed only when no other
                    // animation is running.
                    CloseOpenedPopups(vPopup, () =>
                    {
                        // supprimer les popus retournés 
                        while (vRootPopup.Children.Count > 2)
                        {
                            // Leaves at most two children: index 0 and the last one. For example,
                            // with 4 children index 1 is removed twice, keeping the old children 0
                            // and 3.
                            vRootPopup.Children.RemoveAt(1);
                        }
                        // Set when Content must be added: the host holds no popup, or holds a
                        // different element.
                        bool bIsIn = false;
                        if (vRootPopup.Children.Count > 1)
                        {
                            // verifier si le popup retourné est la meme chose que vPopup.Content
                            if (vRootPopup.Children[1] != vPopup.Content)
                            {
                                // When Children[1] is already this Content it stays in place and
                                // is not added a second time.
                                vRootPopup.Children.RemoveAt(1);
                                bIsIn = true;
                            }
                        }
                        else
                        {
                            bIsIn = true;
                        }

                        if (bIsIn)
                        {
                            FrameworkElement vPopupFrameworkElement = vPopup.Content as FrameworkElement;
                            // Content must be a FrameworkElement. The popup is stored in its Tag,
                            // or in the DisposeTransport's Tag when one is there, which is how
                            // IsAnyOpenedPopup and CloseOpenedPopups find the owning popup.
                            if (vPopupFrameworkElement.Tag is UIHelper.DisposeTransport)
                            {
                                ((UIHelper.DisposeTransport)vPopupFrameworkElement.Tag).Tag = vPopup;
                            }
                            else
                            {
                                vPopupFrameworkElement.Tag = vPopup;
                            }
                            // Appended after the trimming, so the content lands at index 1, the
                            // child ShowPopup animates and the click handler hit-tests.
                            vRootPopup.Children.Add(vPopupFrameworkElement);

                        }
                        vRootPopup.Visibility = System.Windows.Visibility.Visible;


                        // Subscribers of OnPopupOpened learn that the popup is visible only after
                        // the opening storyboard completes.
                        ShowPopup(true, vPopup, aAfter: (bool bRes) =>
                        {
                            if (vPopup.OnPopupOpened != null)
                            {
                                vPopup.OnPopupOpened(null, bRes);
                            }
                        });
                    });
                }
                else
                {
                    // Raising OnPopupOpened with false when the animation ends is what lets
                    // CloseOpenedPopups count this popup as closed.
                    ShowPopup(false, vPopup, (bool bRes) =>
                    {
                        if (vPopup.OnPopupOpened != null)
                        {
                            vPopup.OnPopupOpened(null, bRes);
                        }
                    });

                    // Runs right after the storyboard starts, not when it completes.
                    vRootPopup.Visibility = System.Windows.Visibility.Collapsed;
                }
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// The flag is the visibility state passed to ShowPopup: true after opening, false after
        /// closing.
        /// </summary>
        public delegate void EventHandlerBool(object sender, bool pIsVisible);
        /// <summary>
        /// Raised with a null sender at the end of each open or close animation.
        /// </summary>
        public event myPopup.EventHandlerBool OnPopupOpened;


        #endregion

        /// <summary>
        /// The application root visual, the base of every lookup by name.
        /// </summary>
        public static UIElement GetRootFrame
        {
            get { return Application.Current.RootVisual; }
        }

        /// <summary>
        /// First visual child of the root frame, or null when there is none or when reading it
        /// throws.
        /// </summary>
        public static FrameworkElement GetRootUI
        {
            get
            {
                FrameworkElement vRootUI = null;
                UIElement vRootFrame = GetRootFrame;
                if (vRootFrame != null)
                {
                    try
                    {
                        if (VisualTreeHelper.GetChildrenCount(vRootFrame) > 0)
                            vRootUI = VisualTreeHelper.GetChild(vRootFrame, 0) as FrameworkElement;
                    }
                    catch (Exception exc)
                    { }
                }
                return vRootUI;
            }
        }

        /// <summary>
        /// Searches names from GetRootUI; a missing root, a name that does not resolve to a T, or
        /// any other exception yields default(T).
        /// </summary>
        private static T FindRootElement<T>(string ElementName)
        {
            T vElement = default(T);

            FrameworkElement vRootUI = GetRootUI;
            try
            {
                vElement = (vRootUI == null) ? default(T) : (T)vRootUI.FindName(ElementName);
            }
            catch (Exception exc)
            { }
            return vElement;
        }

        /// <summary>
        /// GetGridRoot, GetGridPopupRoot and GridPopupRootVoile each resolve one named grid through
        /// FindRootElement and return null when it is absent.
        /// </summary>
        public static Grid GetGridRoot
        {
            get
            {
                return FindRootElement<Grid>(StringX._(new ushort[] { 71, 86, 105, 100, 86, 239, 111, 116 }));
            }
        }

        public static Grid GetGridPopupRoot
        {
            get
            {
                return FindRootElement<Grid>(StringX._(new ushort[] { 71, 86, 105, 100, 84, 239, 112, 117, 228, 82, 111, 111, 114 }));
            }
        }

        public static Grid GridPopupRootVoile
        {
            get
            {
                return FindRootElement<Grid>(StringX._(new ushort[] { 71, 86, 105, 100, 84, 239, 112, 117, 228, 82, 111, 111, 114, 84, 111, 105, 108, 65 }));
            }
        }


        public Grid GetGridRootInCharmBar
        {
            get
            {
                return this.FindRootElementInCharmBar<Grid>(StringX._(new ushort[] { 71, 86, 105, 100, 86, 239, 111, 116 }));
            }
        }
        /// <summary>
        /// Always null, so GetRootUIInCharmBar and every InCharmBar grid lookup built on it return
        /// null.
        /// </summary>
        public UIElement GetRootFrameInCharmBar
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Mirrors GetRootUI, but without the child-count check; an exception from GetChild also
        /// yields null.
        /// </summary>
        public FrameworkElement GetRootUIInCharmBar
        {
            get
            {
                FrameworkElement vRootUI = null;
                UIElement vRootFrame = GetRootFrameInCharmBar;
                if (vRootFrame != null)
                {
                    try
                    {
                        vRootUI = VisualTreeHelper.GetChild(vRootFrame, 0) as FrameworkElement;
                    }
                    catch (Exception exc)
                    { }
                }
                return vRootUI;
            }
        }

        /// <summary>
        /// Same contract as FindRootElement, rooted at GetRootUIInCharmBar.
        /// </summary>
        private T FindRootElementInCharmBar<T>(string ElementName)
        {
            T vElement = default(T);

            FrameworkElement vRootUI = GetRootUIInCharmBar;
            try
            {
                vElement = (vRootUI == null) ? default(T) : (T)vRootUI.FindName(ElementName);
            }
            catch (Exception exc)
            { }
            return vElement;
        }

        public Grid GetGridPopupRootInCharmBar
        {
            get
            {
                return this.FindRootElementInCharmBar<Grid>(StringX._(new ushort[] { 71, 86, 105, 100, 84, 239, 112, 117, 228, 82, 111, 111, 114 }));
            }
        }
        public Grid GridPopupRootVoileInCharmBar
        {
            get
            {
                return this.FindRootElementInCharmBar<Grid>(StringX._(new ushort[] { 71, 86, 105, 100, 84, 239, 112, 117, 228, 82, 111, 111, 114, 84, 111, 105, 108, 65 }));
            }
        }

        /// <summary>
        /// Shows a message box through the dispatcher, and only at run time, not inside a design
        /// tool.
        /// </summary>
        static void ShowErrorMessageStyle()
        {
            if (!DesignerProperties.IsInDesignTool)
            {
                Deployment.Current.Dispatcher.BeginInvoke(() =>
                {
                    MessageBox.Show(StringX._(new ushort[] { 82, 75, 111, 116, 36, 243, 116, 121, 248, 101, 32, 100, 105, 103, 115, 32, 110, 75, 116, 32, 32, 54, 50, 65, 101, 103, 116, 32, 117, 104, 100, 32, 146, 4, 54, 146, 237, 227, 104, 140, 252, 34, 97, 24, 145, 10, 238, 177, 91, 210, 41, 195, 229, 48, 58, 101, 56, 53, 114, 96, 192, 57, 129, 188, 124, 242, 200, 193, 199, 207, 216, 217, 70, 124, 226, 247, 210, 170, 8, 115, 172, 80, 192, 144, 66, 164, 83, 109, 214, 81, 136, 35, 69 }));
                });
            }
        }

        /// <summary>
        /// Returns true as soon as one child after the first maps to a popup whose IsOpen is true.
        /// A missing grid gives false, and so does any exception, such as a Tag that is not a
        /// myPopup.
        /// </summary>
        public static bool IsAnyOpenedPopup(myPopup vPopupInCharmBar = null)
        {
            Grid GridRootPopup;
            myPopup vPopup;
            bool IsPopupOpened = false;
            try
            {
                GridRootPopup = (vPopupInCharmBar != null && vPopupInCharmBar.IsInCharmBar) ? vPopupInCharmBar.GetGridPopupRootInCharmBar : GetGridPopupRoot;
                if (GridRootPopup != null && GridRootPopup.Children != null)
                {
                    // Index 0 of the host grid is never treated as a popup.
                    foreach (FrameworkElement vPopupUIElement in GridRootPopup.Children.Skip(1))
                    {
                        vPopup = null;
                        if (vPopupUIElement.Tag is UIHelper.DisposeTransport)
                            vPopup = (myPopup)((UIHelper.DisposeTransport)vPopupUIElement.Tag).Tag;
                        else
                            vPopup = (myPopup)vPopupUIElement.Tag;
                        if (vPopup != null && vPopup.IsOpen)
                        {
                            IsPopupOpened = true;
                            break;
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                IsPopupOpened = false;
            }
            return IsPopupOpened;
        }

        /// <summary>
        /// Closes every open popup except vPopupToLetAlive, then calls pAfter once, after the last
        /// one has reported its closing animation done, or at once if none was open. There is no
        /// try block here, so a bad Tag or child throws to the caller.
        /// </summary>
        public static void CloseOpenedPopups(myPopup vPopupToLetAlive = null, Action pAfter = null)
        {
            // The host grid follows the kept popup's IsInCharmBar; with no kept popup the static
            // host is used.
            Grid GridRootPopup = (vPopupToLetAlive != null && vPopupToLetAlive.IsInCharmBar) ? vPopupToLetAlive.GetGridPopupRootInCharmBar : GetGridPopupRoot;
            List<myPopup> vListPopupsToDepile = new List<myPopup>();
            if (GridRootPopup != null)
            {
                foreach (FrameworkElement vPopupUIElement in GridRootPopup.Children.Skip(1))
                {
                    myPopup vPopup = null;
                    object oTag = vPopupUIElement.Tag;
                    if (oTag != null && oTag is UIHelper.DisposeTransport)
                        vPopup = (myPopup)((UIHelper.DisposeTransport)oTag).Tag;
                    else if (oTag != null)
                        vPopup = (myPopup)oTag;
                    // Popups that are already closed are skipped, so they do not hold pAfter back.
                    if (vPopup != null && vPopup != vPopupToLetAlive && vPopup.IsOpen)
                    {
                        myPopup.EventHandlerBool vPopup_OnPopupOpened = null;
                        // One-shot handler per popup: on the closing report it unsubscribes,
                        // removes the popup from the pending list and fires pAfter when the list
                        // becomes empty.
                        vPopup_OnPopupOpened = (object sender, bool IsVisible) =>
                        {
                            if (!IsVisible)
                            {
                                vPopup.OnPopupOpened -= vPopup_OnPopupOpened;
                                lock (vListPopupsToDepile)
                                {
                                    vListPopupsToDepile.Remove(vPopup);
                                    if (vListPopupsToDepile.Count == 0)
                                    {
                                        if (pAfter != null)
                                            pAfter();
                                    }
                                }
                            }
                        };
                        lock (vListPopupsToDepile)
                        {
                            vListPopupsToDepile.Add(vPopup);
                        }
                        // The handler is subscribed and the popup listed before IsOpen changes, so
                        // the asynchronous completion always finds its entry. For example, two
                        // open popups give a list of 2, and pAfter runs after the second
                        // completion.
                        vPopup.OnPopupOpened += vPopup_OnPopupOpened;
                        vPopup.IsOpen = false;
                    }
                }
            }

            // cas par defaut 
            if (vListPopupsToDepile.Count == 0)
            {
                // No popup needed closing, so the continuation runs synchronously.
                if (pAfter != null)
                    pAfter();
            }
        }



        /// <summary>
        /// Needs a non-null popup to choose between host sets; with a null popup, or any of the
        /// three grids missing, nothing animates and aAfter is never called. The host grid must
        /// also have a child at index 1.
        /// </summary>
        public static void ShowPopup(bool bIsVisible, myPopup vPopupInCharmBar = null, Action<bool> aAfter = null)
        {
            Grid GridRoot = null;
            Grid GridRootPopup = null;
            Grid GridVoile = null;
            if (vPopupInCharmBar != null && !vPopupInCharmBar.IsInCharmBar)
            {
                GridRoot = myPopup.GetGridRoot;
                GridRootPopup = myPopup.GetGridPopupRoot;
                GridVoile = myPopup.GridPopupRootVoile;
            }
            else if (vPopupInCharmBar != null)
            {
                GridRoot = vPopupInCharmBar.GetGridRootInCharmBar;
                GridRootPopup = vPopupInCharmBar.GetGridPopupRootInCharmBar;
                GridVoile = vPopupInCharmBar.GridPopupRootVoileInCharmBar;
            }

            if (GridRoot != null && GridRootPopup != null && GridVoile != null)
            {
                // Ensures a PlaneProjection on both grids and a ScaleTransform centred at (0.5,
                // 0.5) on the popup host before any animation is built.
                if (GridRoot.Projection == null)
                    GridRoot.Projection = new PlaneProjection();
                if (GridRootPopup.Projection == null)
                    GridRootPopup.Projection = new PlaneProjection();
                if (!(GridRootPopup.RenderTransform is ScaleTransform))
                {
                    GridRootPopup.RenderTransform = new ScaleTransform();
                    GridRootPopup.RenderTransformOrigin = new Point(0.5, 0.5);
                }
                Storyboard sb = new Storyboard();
                // All animations share this 200 ms duration, and the closing visibility keyframes
                // start at its end.
                Duration duration = new Duration(TimeSpan.FromMilliseconds(200));
                DoubleAnimation opacityAnimation = new DoubleAnimation();
                Storyboard.SetTarget(opacityAnimation, GridVoile);
                opacityAnimation.Duration = duration;
                // Dimming grid: from 0 to 0.7 on open, the reverse on close, on the property path
                // given by StringX.
                opacityAnimation.From = bIsVisible ? 0.0 : 0.7;
                opacityAnimation.To = bIsVisible ? 0.7 : 0.0;
                Extended.SetTargetProperty(opacityAnimation, StringX._(new ushort[] { 40, 99, 114, 105, 96, 174, 79, 112, 245, 99, 105, 116, 127, 43 }));
                sb.Children.Add(opacityAnimation);
                DoubleAnimation transfOpacityAnimation = new DoubleAnimation();
                Storyboard.SetTarget(transfOpacityAnimation, GridRootPopup);
                transfOpacityAnimation.Duration = duration;
                // Popup host goes from 0 to 1 on open and from 1 to 0 on close.
                transfOpacityAnimation.From = bIsVisible ? 0.0 : 1.0;
                transfOpacityAnimation.To = bIsVisible ? 1.0 : 0.0;
                Extended.SetTargetProperty(transfOpacityAnimation, StringX._(new ushort[] { 40, 99, 114, 105, 96, 174, 79, 112, 245, 99, 105, 116, 127, 43 }));
                sb.Children.Add(transfOpacityAnimation);
                DoubleAnimation transfScaleXAnimation = new DoubleAnimation();
                Storyboard.SetTarget(transfScaleXAnimation, GridRoot);
                transfScaleXAnimation.Duration = duration;
                // The root grid moves from 0.001 to -250 on open and from -250 to 0 on close.
                transfScaleXAnimation.From = bIsVisible ? 0.001 : -250;
                transfScaleXAnimation.To = bIsVisible ? -250 : 0;
                Extended.SetTargetProperty(transfScaleXAnimation, StringX._(new ushort[] { 40, 113, 73, 69, 104, 229, 109, 101, 250, 116, 46, 80, 116, 109, 106, 101, 99, 80, 105, 111, 60, 122, 111, 25, 80, 104, 97, 110, 100, 80, 115, 111, 155, 20, 38, 146, 235, 225, 38, 213, 218, 55, 46, 91, 208, 37, 201, 182, 83, 198, 41, 151, 237, 118 }));
                sb.Children.Add(transfScaleXAnimation);
                DoubleAnimation transfTranslateXAnimation = new DoubleAnimation();
                Storyboard.SetTarget(transfTranslateXAnimation, GridRootPopup);
                transfTranslateXAnimation.Duration = duration;
                // The popup host moves from -500 to -250 on open and back to -500 on close, on the
                // same path as the root grid's animation.
                transfTranslateXAnimation.From = bIsVisible ? -500 : -250;
                transfTranslateXAnimation.To = bIsVisible ? -250 : -500;
                Extended.SetTargetProperty(transfTranslateXAnimation, StringX._(new ushort[] { 40, 113, 73, 69, 104, 229, 109, 101, 250, 116, 46, 80, 116, 109, 106, 101, 99, 80, 105, 111, 60, 122, 111, 25, 80, 104, 97, 110, 100, 80, 115, 111, 155, 20, 38, 146, 235, 225, 38, 213, 218, 55, 46, 91, 208, 37, 201, 182, 83, 198, 41, 151, 237, 118 }));
                sb.Children.Add(transfTranslateXAnimation);
                ObjectAnimationUsingKeyFrames rootPopupVisibilityAnimation = new ObjectAnimationUsingKeyFrames();
                Storyboard.SetTarget(rootPopupVisibilityAnimation, GridRootPopup);
                // On open the host becomes visible at time zero; on close it collapses only at 200
                // ms, after the fades have run.
                rootPopupVisibilityAnimation.BeginTime = bIsVisible ? TimeSpan.Zero : duration.TimeSpan;
                var rootPopupKeyFrame = new DiscreteObjectKeyFrame();
                rootPopupKeyFrame.KeyTime = KeyTime.FromTimeSpan(TimeSpan.Zero);
                rootPopupKeyFrame.Value = bIsVisible ? Visibility.Visible : Visibility.Collapsed;
                rootPopupVisibilityAnimation.KeyFrames.Add(rootPopupKeyFrame);
                Extended.SetTargetProperty(rootPopupVisibilityAnimation, StringX._(new ushort[] { 40, 113, 73, 69, 104, 229, 109, 101, 250, 116, 46, 86, 111, 113, 105, 98, 105, 72, 105, 116, 43, 122 }));
                sb.Children.Add(rootPopupVisibilityAnimation);
                ObjectAnimationUsingKeyFrames popupVisibilityAnimation = new ObjectAnimationUsingKeyFrames();
                // The same visibility timing is applied to the popup at index 1 itself.
                Storyboard.SetTarget(popupVisibilityAnimation, GridRootPopup.Children[1]);
                popupVisibilityAnimation.BeginTime = bIsVisible ? TimeSpan.Zero : duration.TimeSpan;
                var popupKeyFrame = new DiscreteObjectKeyFrame();
                popupKeyFrame.KeyTime = KeyTime.FromTimeSpan(TimeSpan.Zero);
                popupKeyFrame.Value = bIsVisible ? Visibility.Visible : Visibility.Collapsed;
                popupVisibilityAnimation.KeyFrames.Add(popupKeyFrame);
                Extended.SetTargetProperty(popupVisibilityAnimation, StringX._(new ushort[] { 40, 113, 73, 69, 104, 229, 109, 101, 250, 116, 46, 86, 111, 113, 105, 98, 105, 72, 105, 116, 43, 122 }));
                sb.Children.Add(popupVisibilityAnimation);
                if (!bIsVisible)
                {
                    EventHandler vCompleted = null;
                    vCompleted = (object sender1, EventArgs e1) =>
                    {
                        sb.Completed -= vCompleted;
                    };
                    sb.Completed += vCompleted;
                }
                // Detaches itself on completion and then passes the requested visibility to
                // aAfter, which lets OnIsOpenChange raise OnPopupOpened.
                EventHandler vCompleted2 = null;
                vCompleted2 = (object sender1, EventArgs e1) =>
                {
                    sb.Completed -= vCompleted2;
                    if (aAfter != null)
                        aAfter(bIsVisible);
                };
                sb.Completed += vCompleted2;
                // Begin returns at once; completion arrives later through the Completed event.
                sb.Begin();
            }
        }
    }




}
