/*
 * Builds and maintains the player's UI state around its media sources. It exposes
 * dependency-property wrappers, and their change handlers cast the sender to myMediaElement and
 * update named template parts directly. OnStreamChange rebuilds the quality list from every
 * non-empty stream-source string, restores a saved quality from isolated storage, and shows either
 * the loading animation or the transport controls. It brackets that work with the instance flags
 * m_isNotLaunchVideoWhenChangeQuality and m_bIsMustNotUpdateSettings. For the root player, it also
 * hooks the phone service's Deactivated and Activated events: on deactivation it stops the sink
 * and hands playback to background audio, and on activation it returns from it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Microsoft.Phone.Shell;
using System.IO.IsolatedStorage;

namespace MediaPlayer
{
    public partial class myMediaElement
    {
        /// <summary>
        /// CLR wrapper over IsAutoPlayWhenChangeSettingsProperty; the getter unboxes straight to
        /// bool, so the property value must not be null.
        /// </summary>
        public bool IsAutoPlayWhenChangeSettings
        {
            get { return (bool)GetValue(IsAutoPlayWhenChangeSettingsProperty); }
            set { SetValue(IsAutoPlayWhenChangeSettingsProperty, value); }
        }

        /// <summary>
        /// CLR wrapper over IsPIPProperty; OnIsPIPChange reacts to the new value.
        /// </summary>
        public bool IsPIP
        {
            get { return (bool)GetValue(IsPIPProperty); }
            set { SetValue(IsPIPProperty, value); }
        }
        /// <summary>
        /// When the new value is true, stops the loading animation and jumps to the "PIP" visual
        /// state with no transition. When it is false, VisualStateActivate(false) chooses the state
        /// to return to.
        /// </summary>
        static void OnIsPIPChange(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The sender must be a myMediaElement; any other owner makes this cast throw
            // InvalidCastException.
            myMediaElement vmyMediaElement = (myMediaElement)d;
            if ((bool)e.NewValue == true)
            {
                vmyMediaElement.ctlProgressDuringLoading.StopAnimation();
                VisualStateManager.GoToState(vmyMediaElement, "PIP", false);
            }
            else
            {
                vmyMediaElement.VisualStateActivate(false);
            }
        }

        public string YoutubeVideoID
        {
            get { return (string)GetValue(YoutubeVideoIDProperty); }
            set { SetValue(YoutubeVideoIDProperty, value); }
        }

        /// <summary>
        /// The current quality choice; OnStreamChange finds the list entry that Equals this value
        /// and selects it, and UpdateButtonQualityText renders it.
        /// </summary>
        public CQuality Quality
        {
            get
            {
                return (CQuality)GetValue(QualityProperty);
            }
            set
            {
                SetValue(QualityProperty, value);

            }
        }

        /// <summary>
        /// Plain wrapper over SubtitleProperty; no code-side handler reacts to it here.
        /// </summary>
        public SubtitleForUI Subtitle
        {
            get
            {
                return (SubtitleForUI)GetValue(SubtitleProperty);
            }
            set
            {
                SetValue(SubtitleProperty, value);

            }
        }

        /// <summary>
        /// Plain wrapper over SeekImageProperty.
        /// </summary>
        public SeekImage SeekImage
        {
            get
            {
                return (SeekImage)GetValue(SeekImageProperty);
            }
            set
            {
                SetValue(SeekImageProperty, value);

            }
        }

        /// <summary>
        /// Plain wrapper over AnnotationsURLProperty.
        /// </summary>
        public string AnnotationsURL
        {
            get
            {
                return (string)GetValue(AnnotationsURLProperty);
            }
            set
            {
                SetValue(AnnotationsURLProperty, value);
            }
        }

        /// <summary>
        /// When non-empty, this text replaces the big play button; OnTextInsteadOfBtnPlayChange
        /// does the swap.
        /// </summary>
        public string TextInsteadOfBtnPlay
        {
            get
            {
                return (string)GetValue(TextInsteadOfBtnPlayProperty);
            }
            set
            {
                SetValue(TextInsteadOfBtnPlayProperty, value);
            }
        }
        /// <summary>
        /// Text shown in txtNumberCast; OnTextCastChange copies each new value across.
        /// </summary>
        public string TextCast
        {
            get
            {
                return (string)GetValue(TextCastProperty);
            }
            set
            {
                SetValue(TextCastProperty, value);
            }
        }
        static void OnTextCastChange(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            myMediaElement vmyMediaElement = (myMediaElement)d;
            // A null new value is passed through unchanged, so txtNumberCast.Text becomes null.
            vmyMediaElement.txtNumberCast.Text = (string)e.NewValue;
        }

        /// <summary>
        /// Swaps the big play button and the error text. For example, a new value of "Not
        /// available" collapses ctlBigPlayPause and shows txtErrorText with that text. A null or
        /// empty value shows the button, clears the text and collapses txtErrorText.
        /// </summary>
        static void OnTextInsteadOfBtnPlayChange(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            myMediaElement vmyMediaElement = (myMediaElement)d;
            string vNewValue = (string)e.NewValue;
            // Here visible refers to the error text; the play button gets the opposite state.
            bool visible = !string.IsNullOrEmpty(vNewValue);
            vmyMediaElement.ctlBigPlayPause.Visibility = visible == true ? System.Windows.Visibility.Collapsed : Visibility.Visible;

            // Normalises null to string.Empty so the TextBlock never holds null from this path.
            vmyMediaElement.txtErrorText.Text = (string.IsNullOrEmpty(vNewValue)) ? string.Empty : vNewValue;
            vmyMediaElement.txtErrorText.Visibility = (visible == true) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
        }

        /// <summary>
        /// Plain auto-properties with no change notification; setting them updates nothing by
        /// itself.
        /// </summary>
        public string TitleSource { get; set; }
        public string ArtistSource { get; set; }

        /// <summary>
        /// Static, so the value is shared by every myMediaElement instance.
        /// </summary>
        public static bool IsEnableRunWithLockScreen { get; set; }

        /// <summary>
        /// Rebuilds the quality list. Auto always comes first. Next come the streaming entries, in
        /// the order LQ, SQ, HQ, SD, HD, FullHD, HD_60, FullHD_60, QHD_60, 4K_60. The preloaded
        /// video entries follow in the same order, then the preloaded audio entries, where HD_60
        /// comes before FullHD. A source counts as present only if its string is neither null nor
        /// empty.
        /// </summary>
        private static void OnStreamChange(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            myMediaElement vmyMediaElement = (myMediaElement)d;
            // This stays true while the list is rebuilt and items are selected. It is cleared
            // after the outer try/catch, so even a swallowed exception resets it. Code reacting to
            // a quality selection can check it to tell a rebuild from a user change.
            vmyMediaElement.m_isNotLaunchVideoWhenChangeQuality = true;
            try
            {
                List<CQuality> vlistQuality = new List<CQuality>();
                // Because Auto is always added, the list holds at least one entry. A count of
                // exactly one therefore means no stream source is set.
                vlistQuality.Add(CQuality.Auto);
                if (!string.IsNullOrEmpty(vmyMediaElement.StreamSourceLQ))
                {
                    vlistQuality.Add(new CQuality() { QualityType = QualityType.LQ, IsPreloaded = false });
                }
                if (!string.IsNullOrEmpty(vmyMediaElement.StreamSourceSQ))
                {
                    vlistQuality.Add(new CQuality() { QualityType = QualityType.SQ, IsPreloaded = false });
                }
                if (!string.IsNullOrEmpty(vmyMediaElement.StreamSourceHQ))
                {
                    vlistQuality.Add(new CQuality() { QualityType = QualityType.HQ, IsPreloaded = false });
                }
                if (!string.IsNullOrEmpty(vmyMediaElement.StreamSourceSD))
                {
                    vlistQuality.Add(new CQuality() { QualityType = QualityType.SD, IsPreloaded = false });
                }
                if (!string.IsNullOrEmpty(vmyMediaElement.StreamSourceHD))
                {
                    vlistQuality.Add(new CQuality() { QualityType = QualityType.HD, IsPreloaded = false });
                }
                if (!string.IsNullOrEmpty(vmyMediaElement.StreamSourceFullHD))
                {
                    vlistQuality.Add(new CQuality() { QualityType = QualityType.FullHD, IsPreloaded = false });
                }
                if (!string.IsNullOrEmpty(vmyMediaElement.StreamSourceHD_60FPS))
                {
                    vlistQuality.Add(new CQuality() { QualityType = QualityType.HD_60, IsPreloaded = false });
                }
                if (!string.IsNullOrEmpty(vmyMediaElement.StreamSourceFullHD_60FPS))
                {
                    vlistQuality.Add(new CQuality() { QualityType = QualityType.FullHD_60, IsPreloaded = false });
                }
                if (!string.IsNullOrEmpty(vmyMediaElement.StreamSourceQHD_60FPS))
                {
                    vlistQuality.Add(new CQuality() { QualityType = QualityType.QHD_60, IsPreloaded = false });
                }
                if (!string.IsNullOrEmpty(vmyMediaElement.StreamSource4K_60FPS))
                {
                    vlistQuality.Add(new CQuality() { QualityType = QualityType._4K_60, IsPreloaded = false });
                }
                // Preloaded variants reuse the same QualityType with IsPreloaded true. A streamed
                // LQ and a preloaded LQ therefore appear as two separate entries.
                if (!string.IsNullOrEmpty(vmyMediaElement.StreamSourcePreloadedLQ))
                {
                    vlistQuality.Add(new CQuality() { QualityType = QualityType.LQ, IsPreloaded = true });
                }
                if (!string.IsNullOrEmpty(vmyMediaElement.StreamSourcePreloadedSQ))
                {
                    vlistQuality.Add(new CQuality() { QualityType = QualityType.SQ, IsPreloaded = true });
                }
                if (!string.IsNullOrEmpty(vmyMediaElement.StreamSourcePreloadedHQ))
                {
                    vlistQuality.Add(new CQuality() { QualityType = QualityType.HQ, IsPreloaded = true });
                }
                if (!string.IsNullOrEmpty(vmyMediaElement.StreamSourcePreloadedSD))
                {
                    vlistQuality.Add(new CQuality() { QualityType = QualityType.SD, IsPreloaded = true });
                }
                if (!string.IsNullOrEmpty(vmyMediaElement.StreamSourcePreloadedHD))
                {
                    vlistQuality.Add(new CQuality() { QualityType = QualityType.HD, IsPreloaded = true });
                }
                if (!string.IsNullOrEmpty(vmyMediaElement.StreamSourcePreloadedFullHD))
                {
                    vlistQuality.Add(new CQuality() { QualityType = QualityType.FullHD, IsPreloaded = true });
                }
                if (!string.IsNullOrEmpty(vmyMediaElement.StreamSourcePreloadedHD_60FPS))
                {
                    vlistQuality.Add(new CQuality() { QualityType = QualityType.HD_60, IsPreloaded = true });
                }
                if (!string.IsNullOrEmpty(vmyMediaElement.StreamSourcePreloadedFullHD_60FPS))
                {
                    vlistQuality.Add(new CQuality() { QualityType = QualityType.FullHD_60, IsPreloaded = true });
                }
                if (!string.IsNullOrEmpty(vmyMediaElement.StreamSourcePreloadedQHD_60FPS))
                {
                    vlistQuality.Add(new CQuality() { QualityType = QualityType.QHD_60, IsPreloaded = true });
                }
                if (!string.IsNullOrEmpty(vmyMediaElement.StreamSourcePreloaded4K_60FPS))
                {
                    vlistQuality.Add(new CQuality() { QualityType = QualityType._4K_60, IsPreloaded = true });
                }
                // Audio entries set IsAudio as well as IsPreloaded. UpdateButtonQualityText uses
                // both flags to decide which logo to show.
                if (!string.IsNullOrEmpty(vmyMediaElement.StreamSourcePreloadedAudioLQ))
                {
                    vlistQuality.Add(new CQuality() { QualityType = QualityType.LQ, IsPreloaded = true, IsAudio = true });
                }
                if (!string.IsNullOrEmpty(vmyMediaElement.StreamSourcePreloadedAudioSQ))
                {
                    vlistQuality.Add(new CQuality() { QualityType = QualityType.SQ, IsPreloaded = true, IsAudio = true });
                }
                if (!string.IsNullOrEmpty(vmyMediaElement.StreamSourcePreloadedAudioHQ))
                {
                    vlistQuality.Add(new CQuality() { QualityType = QualityType.HQ, IsPreloaded = true, IsAudio = true });
                }
                if (!string.IsNullOrEmpty(vmyMediaElement.StreamSourcePreloadedAudioSD))
                {
                    vlistQuality.Add(new CQuality() { QualityType = QualityType.SD, IsPreloaded = true, IsAudio = true });
                }
                if (!string.IsNullOrEmpty(vmyMediaElement.StreamSourcePreloadedAudioHD))
                {
                    vlistQuality.Add(new CQuality() { QualityType = QualityType.HD, IsPreloaded = true, IsAudio = true });
                }
                if (!string.IsNullOrEmpty(vmyMediaElement.StreamSourcePreloadedAudioHD_60FPS))
                {
                    vlistQuality.Add(new CQuality() { QualityType = QualityType.HD_60, IsPreloaded = true, IsAudio = true });
                }
                if (!string.IsNullOrEmpty(vmyMediaElement.StreamSourcePreloadedAudioFullHD))
                {
                    vlistQuality.Add(new CQuality() { QualityType = QualityType.FullHD, IsPreloaded = true, IsAudio = true });
                }
                if (!string.IsNullOrEmpty(vmyMediaElement.StreamSourcePreloadedAudioFullHD_60FPS))
                {
                    vlistQuality.Add(new CQuality() { QualityType = QualityType.FullHD_60, IsPreloaded = true, IsAudio = true });
                }
                if (!string.IsNullOrEmpty(vmyMediaElement.StreamSourcePreloadedAudioQHD_60FPS))
                {
                    vlistQuality.Add(new CQuality() { QualityType = QualityType.QHD_60, IsPreloaded = true, IsAudio = true });
                }
                if (!string.IsNullOrEmpty(vmyMediaElement.StreamSourcePreloadedAudio4K_60FPS))
                {
                    vlistQuality.Add(new CQuality() { QualityType = QualityType._4K_60, IsPreloaded = true, IsAudio = true });
                }


                vmyMediaElement.ctlListQuality.ItemsSource = vlistQuality;

                //restaure anciens settings 
                QualityType vOldQuality = QualityType.None;
                try
                {
                    // Any failure while reading or converting the saved value is swallowed and
                    // leaves vOldQuality at None, which skips the restore pass below.
                    IsolatedStorageSettings vASettings = IsolatedStorageSettings.ApplicationSettings;
                    if (vASettings != null
                        && vASettings.Contains(m_KEYSETTINGS_QUALITY)
                        && vASettings[m_KEYSETTINGS_QUALITY] != null)
                    {
                        // Convert.ToInt32 accepts any convertible stored value, such as a boxed
                        // int or a numeric string, before the cast to QualityType.
                        vOldQuality = (QualityType)Convert.ToInt32(vASettings[m_KEYSETTINGS_QUALITY]);
                    }
                }
                catch (Exception)
                {
                }

                // First pass: select the entry equal to the current Quality.
                // m_bIsMustNotUpdateSettings is raised around the assignment so that handlers
                // fired by this selection can tell it is programmatic. If
                // m_bIsDoNotAutoChangeQuality is set, the match is found but left unselected.
                foreach (CQuality vQ in vmyMediaElement.ctlListQuality.Items)
                {
                    if (vQ.Equals(vmyMediaElement.Quality))
                    {
                        vmyMediaElement.m_bIsMustNotUpdateSettings = true;
                        if (!vmyMediaElement.m_bIsDoNotAutoChangeQuality)
                        {
                            vmyMediaElement.ctlListQuality.SelectedItem = vQ;
                        }
                        vmyMediaElement.m_bIsMustNotUpdateSettings = false;
                        break;
                    }
                }

                //restaure anciens settings 
                if (!vmyMediaElement.GetAutoQuality().IsPreloaded
                    && vOldQuality != QualityType.Auto 
                    && vOldQuality != QualityType.None )
                {
                    // Second pass: this runs only when the automatic choice is not preloaded and a
                    // concrete quality was saved, and it overrides the first pass. It takes the
                    // first entry with a matching QualityType. Streaming entries precede preloaded
                    // ones, so a saved HD selects the streamed HD, not the preloaded HD.
                    foreach (CQuality vQ in vmyMediaElement.ctlListQuality.Items)
                    {
                        if (vQ.QualityType == vOldQuality)
                        {
                            vmyMediaElement.m_bIsMustNotUpdateSettings = true;
                            if (!vmyMediaElement.m_bIsDoNotAutoChangeQuality)
                            {
                                vmyMediaElement.ctlListQuality.SelectedItem = vQ;
                            }
                            vmyMediaElement.m_bIsMustNotUpdateSettings = false;
                            break;
                        }

                    }
                }    
                

                // True when the list holds Auto alone, i.e. no stream yet; the loading animation is
                // started only if it is not already showing, so repeated calls do not restart it.
                bool visible = vlistQuality.Count <= 1;
                if (visible && vmyMediaElement.ctlProgressDuringLoading.Visibility == System.Windows.Visibility.Collapsed)
                {
                    vmyMediaElement.ctlProgressDuringLoading.BeginAnimation();
                }
                else if (!visible)
                {
                    // Once any stream exists, the animation is stopped whether or not it was
                    // running.
                    vmyMediaElement.ctlProgressDuringLoading.StopAnimation();
                }

                // Example: with no sources, the count is 1, so the spinner shows and the play
                // button and controls collapse. With LQ and HD set, the count is 3, so the spinner
                // hides and the controls show.
                vmyMediaElement.ctlProgressDuringLoading.Visibility = visible == true ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;

                vmyMediaElement.ctlBigPlayPause.Visibility = vlistQuality.Count > 1 ? Visibility.Visible : System.Windows.Visibility.Collapsed;

                // Every transport control copies the play button's visibility through btnQuality.
                // btnQuality is narrowed for Chromecast only after this cascade, so the other
                // controls are not hidden with it.
                vmyMediaElement.btnQuality.Visibility = vmyMediaElement.ctlBigPlayPause.Visibility;
                vmyMediaElement.btnCast.Visibility = vmyMediaElement.btnQuality.Visibility;

                vmyMediaElement.GridQuality.Visibility = vmyMediaElement.btnQuality.Visibility;

                vmyMediaElement.GridTransport.Visibility = vmyMediaElement.btnQuality.Visibility;
                vmyMediaElement.ctltextTimeStart.Visibility = vmyMediaElement.btnQuality.Visibility;
                vmyMediaElement.ctlSlider.Visibility = vmyMediaElement.btnQuality.Visibility;
                vmyMediaElement.ctltextTimeEnd.Visibility = vmyMediaElement.btnQuality.Visibility;
                vmyMediaElement.btnVolume.Visibility = vmyMediaElement.btnQuality.Visibility;
                vmyMediaElement.ctlToggleFullscreen.Visibility = vmyMediaElement.btnQuality.Visibility;

                // Label refresh follows the same rule as selection: it is skipped while automatic
                // quality changes are disabled.
                if (!vmyMediaElement.m_bIsDoNotAutoChangeQuality)
                {
                    vmyMediaElement.UpdateButtonQualityText();
                }

                if (vmyMediaElement.btnQuality.Visibility == Visibility.Visible)
                {
                    // The quality button hides when the selected cast target is a Chromecast. A
                    // selected item that is not a UPNPDevice throws InvalidCastException, which
                    // the outer catch swallows.
                    vmyMediaElement.btnQuality.Visibility = vmyMediaElement.ctlListCast.SelectedItem != null && ((UPNPDevice)vmyMediaElement.ctlListCast.SelectedItem).IsChromeCast ?
                        Visibility.Collapsed : Visibility.Visible;
                }
            }
            catch (System.Exception)
            { }
            // This runs after the catch, so the flag is cleared on every exit from the method.
            vmyMediaElement.m_isNotLaunchVideoWhenChangeQuality = false;
        }

        /// <summary>
        /// Brush wrapper; its change handler has an empty body, so changes cause no code-side work
        /// here.
        /// </summary>
        public System.Windows.Media.Brush TransportColor
        {
            get
            {
                return (System.Windows.Media.Brush)GetValue(TransportColorProperty);
            }
            set
            {
                SetValue(TransportColorProperty, value);
            }
        }

        /// <summary>
        /// Brush wrapper for the volume control; its change handler is also empty.
        /// </summary>
        public System.Windows.Media.Brush VolumeColor
        {
            get
            {
                return (System.Windows.Media.Brush)GetValue(VolumeColorProperty);
            }
            set
            {
                SetValue(VolumeColorProperty, value);
            }
        }

        static void OnTransportColorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }
        static void OnVolumeColorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Plain auto-property; only when it is true do the register and unregister methods below
        /// touch the phone service events.
        /// </summary>
        public bool IsRootMediaPlayer { get; set; }
      
        /// <summary>
        /// Static flag backed by _IsSwitchAppPlaybackContinue and shared by all instances. Both
        /// lifecycle handlers read it before handing playback to or back from background audio.
        /// </summary>
        public static bool IsSwitchAppPlaybackContinue
        {
            get { return _IsSwitchAppPlaybackContinue; }
            set { _IsSwitchAppPlaybackContinue = value; }
        }

        /// <summary>
        /// Subscribes to each PhoneApplicationService in ApplicationLifetimeObjects. The typed
        /// foreach casts every lifetime object, so one of another type throws. Each call adds
        /// another subscription, so calls must be paired with
        /// UnRegisterEventsForBackgroundAudioAfterDeactivating.
        /// </summary>
        private void RegisterEventsForBackgroundAudioAfterDeactivating()
        {
            //if audio background
            if (IsRootMediaPlayer)
            {
                foreach (PhoneApplicationService vPhoneApplicationService in Application.Current.ApplicationLifetimeObjects)
                {
                    vPhoneApplicationService.Deactivated += new EventHandler<Microsoft.Phone.Shell.DeactivatedEventArgs>(vPhoneApplicationService_Deactivated);
                    vPhoneApplicationService.Activated += new EventHandler<Microsoft.Phone.Shell.ActivatedEventArgs>(vPhoneApplicationService_Activated);
                }
            }
        }
        /// <summary>
        /// Removal works with freshly created delegates because delegate equality compares the
        /// target and the method, not the instance.
        /// </summary>
        private void UnRegisterEventsForBackgroundAudioAfterDeactivating()
        {
            if (IsRootMediaPlayer)
            {
                foreach (PhoneApplicationService vPhoneApplicationService in Application.Current.ApplicationLifetimeObjects)
                {
                    vPhoneApplicationService.Deactivated -= new EventHandler<Microsoft.Phone.Shell.DeactivatedEventArgs>(vPhoneApplicationService_Deactivated);
                    vPhoneApplicationService.Activated -= new EventHandler<Microsoft.Phone.Shell.ActivatedEventArgs>(vPhoneApplicationService_Activated);
                }
            }
        }

        /// <summary>
        /// The slider timer stops only when the sink is a PlayerMediaElement. The transport state
        /// is then queried asynchronously. Playback moves to background audio only if the state is
        /// PLAYING or TRANSITIONING, or PAUSED_PLAYBACK from a pause the API did not ask for.
        /// </summary>
        void vPhoneApplicationService_Deactivated(object sender, DeactivatedEventArgs e)
        {
            if (m_PlayerSink != null
                && m_PlayerSink is PlayerMediaElement)
            {
                StopTimerSlider();

                if (IsSwitchAppPlaybackContinue)
                {
                    PlayerMediaElement vPlayerMediaElement = (PlayerMediaElement)m_PlayerSink;
                    vPlayerMediaElement.GetTransportInfo(new MyActionTransportState((bool bRes, CurrentTransportState vCurrentTransportState, CurrentTransportStatus vCurrentTransportStatus) =>
                    {
                        // If bRes is false, the query failed and nothing further happens.
                        if (bRes
                            && (vCurrentTransportState == CurrentTransportState.PLAYING
                                || vCurrentTransportState == CurrentTransportState.TRANSITIONING
                                || (vCurrentTransportState == CurrentTransportState.PAUSED_PLAYBACK
                                        && !vPlayerMediaElement.IsLastPauseAskedByAPI)
                               )
                           )
                        {
                            // The sink is stopped first, and background audio is launched only
                            // when the stop reports success. m_PlayerSink is read again inside the
                            // callback.
                            m_PlayerSink.Stop(new MyAction((bool bres) =>
                            {
                                if (bres)
                                {
                                    LaunchBackgroundAudio((PlayerMediaElement)m_PlayerSink);
                                }
                            }));
                        }
                    }));
                }
            }
        }

        /// <summary>
        /// ReturnFromBackgroundAudio runs whenever the flag is set, whether or not the Deactivated
        /// path actually launched background audio.
        /// </summary>
        void vPhoneApplicationService_Activated(object sender, ActivatedEventArgs e)
        {
            if (IsSwitchAppPlaybackContinue)
            {
                ReturnFromBackgroundAudio();
            }
        }

        /// <summary>
        /// Refreshes the quality label and logos. If Quality is Auto and GetAutoQuality returns HD,
        /// txtQualityAuto shows and txtQuality shows HD's FriendlyName in parentheses. A concrete
        /// quality shows its name alone. Null controls are skipped, and any exception, such as a
        /// null Quality, is swallowed.
        /// </summary>
        public void UpdateButtonQualityText()
        {
            try
            {
                CQuality vCurrentQ = this.Quality;
                if (this.txtQualityAuto != null)
                {
                    this.txtQualityAuto.Visibility = (vCurrentQ.QualityType == QualityType.Auto) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                }
                if (vCurrentQ.QualityType == QualityType.Auto)
                {
                    // vCurrentQ is replaced by the resolved quality, so the logos below describe
                    // the stream actually chosen, not Auto.
                    vCurrentQ = GetAutoQuality();
                    if (this.txtQuality != null)
                    {
                        this.txtQuality.Text = string.Format("({0})", vCurrentQ.FriendlyName);
                    }
                }
                else
                {
                    if (this.txtQuality != null)
                    {
                        this.txtQuality.Text = vCurrentQ.FriendlyName;
                    }
                }


                if (this.ctlLogoPreloaded != null)
                {
                    this.ctlLogoPreloaded.Visibility = vCurrentQ.IsPreloaded ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed; ;
                }
                if (this.ctlLogoAudioPreloaded != null)
                {
                    // A preloaded audio entry shows both this logo and ctlLogoPreloaded, because
                    // both tests pass when IsPreloaded is true.
                    this.ctlLogoAudioPreloaded.Visibility = (vCurrentQ.IsPreloaded && vCurrentQ.IsAudio) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                }
            }
            catch (System.Exception)
            {
            }
        }
    }
}
