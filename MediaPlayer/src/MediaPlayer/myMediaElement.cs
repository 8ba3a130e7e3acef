/*
 * A video player control that sends a stream of the chosen quality to a playback sink and keeps
 * its buttons, slider and time texts in step with that sink. The sink is the phone's own media
 * element or a UPnP renderer picked from the cast list. A one-second timer asks the sink for its
 * transport state, position and duration, and the answers come back through callbacks that are
 * posted to the Dispatcher. Settings such as quality and switch playback are kept in isolated
 * storage. Static fields (CLastKnowValues, the web server, the background-audio player) are shared
 * by every instance. UserControl_Loaded attaches the events and DisposeUserControl removes them
 * again.
 */
using System;
using System.Collections.Generic;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Xml.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.ComponentModel;
using HttpHelperLib;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Info;
using Microsoft.Phone.Net.NetworkInformation;
using Microsoft.Phone.Tasks;
using Microsoft.Phone.Shell;
using Microsoft.Phone.BackgroundAudio;
using SL2RT;
using MediaPlayer.Annotations;

namespace MediaPlayer
{
	public partial class myMediaElement : myUserControl
	{
		/// <summary>
		/// Runs once, before the first use of the class, and registers each dependency property
		/// with the callback that reacts to it. Most stream addresses share OnStreamChange, so
		/// setting any of them goes down one path. The order matters at the end:
		/// SETTINGS_SWITCHPLAYBACK_KEY must be assigned before GetCurrentSwitchPlayback runs,
		/// because that method reads the key.
		/// </summary>
		static myMediaElement()
		{
			// Each registered name is produced by SL2RT.StringX from its code array. The type, the
			// null default and the callback follow it.
			ImageUriBackgroundProperty = DependencyProperty.Register(SL2RT.StringX.@_(new ushort[] { 73, 73, 97, 103, 97, 213, 114, 105, 214, 97, 99, 107, 97, 112, 111, 117, 110, 64 }), typeof(string), typeof(myMediaElement), new PropertyMetadata(null, new PropertyChangedCallback(OnImageUriBackgroundChange)));
			StreamSourceLQProperty = DependencyProperty.Register(SL2RT.StringX.@_(new ushort[] { 83, 80, 114, 101, 101, 237, 83, 111, 225, 114, 99, 101, 74, 83 }), typeof(string), typeof(myMediaElement), new PropertyMetadata(null, new PropertyChangedCallback(OnStreamChange)));
			StreamSourceSQProperty = DependencyProperty.Register(SL2RT.StringX.@_(new ushort[] { 83, 80, 114, 101, 101, 237, 83, 111, 225, 114, 99, 101, 85, 83 }), typeof(string), typeof(myMediaElement), new PropertyMetadata(null, new PropertyChangedCallback(OnStreamChange)));
			StreamSourceHQProperty = DependencyProperty.Register(SL2RT.StringX.@_(new ushort[] { 83, 80, 114, 101, 101, 237, 83, 111, 225, 114, 99, 101, 78, 83 }), typeof(string), typeof(myMediaElement), new PropertyMetadata(null, new PropertyChangedCallback(OnStreamChange)));
			StreamSourceSDProperty = DependencyProperty.Register(SL2RT.StringX.@_(new ushort[] { 83, 80, 114, 101, 101, 237, 83, 111, 225, 114, 99, 101, 85, 70 }), typeof(string), typeof(myMediaElement), new PropertyMetadata(null, new PropertyChangedCallback(OnStreamChange)));
			StreamSourceHDProperty = DependencyProperty.Register(SL2RT.StringX.@_(new ushort[] { 83, 80, 114, 101, 101, 237, 83, 111, 225, 114, 99, 101, 78, 70 }), typeof(string), typeof(myMediaElement), new PropertyMetadata(null, new PropertyChangedCallback(OnStreamChange)));
			// This is the one stream address registered with no callback, so changing it triggers
			// nothing. It is only read when a stream is sent or the sound is handed to background
			// audio.
			StreamSourceMUXAudioProperty = DependencyProperty.Register(SL2RT.StringX.@_(new ushort[] { 83, 80, 114, 101, 101, 237, 83, 111, 225, 114, 99, 101, 75, 87, 88, 65, 117, 64, 105, 111 }), typeof(string), typeof(myMediaElement), new PropertyMetadata(null, null));
			StreamSourceFullHDProperty = DependencyProperty.Register(SL2RT.StringX.@_(new ushort[] { 83, 80, 114, 101, 101, 237, 83, 111, 225, 114, 99, 101, 64, 119, 108, 108, 72, 96 }), typeof(string), typeof(myMediaElement), new PropertyMetadata(null, new PropertyChangedCallback(OnStreamChange)));
			StreamSourceHD60FPSProperty = DependencyProperty.Register(SL2RT.StringX.@_(new ushort[] { 83, 80, 114, 101, 101, 237, 83, 111, 225, 114, 99, 101, 78, 70, 95, 54, 48, 98, 80, 83 }), typeof(string), typeof(myMediaElement), new PropertyMetadata(null, new PropertyChangedCallback(OnStreamChange)));
			StreamSourceFullHD60FPSProperty = DependencyProperty.Register(SL2RT.StringX.@_(new ushort[] { 83, 80, 114, 101, 101, 237, 83, 111, 225, 114, 99, 101, 64, 119, 108, 108, 72, 96, 95, 54, 98, 21, 17, 98 }), typeof(string), typeof(myMediaElement), new PropertyMetadata(null, new PropertyChangedCallback(OnStreamChange)));
			StreamSourceQHD60FPSProperty = DependencyProperty.Register(SL2RT.StringX.@_(new ushort[] { 83, 80, 114, 101, 101, 237, 83, 111, 225, 114, 99, 101, 87, 74, 68, 95, 54, 20, 70, 80, 1 }), typeof(string), typeof(myMediaElement), new PropertyMetadata(null, new PropertyChangedCallback(OnStreamChange)));
			StreamSource4K60FPSProperty = DependencyProperty.Register(SL2RT.StringX.@_(new ushort[] { 83, 80, 114, 101, 101, 237, 83, 111, 225, 114, 99, 101, 50, 73, 95, 54, 48, 98, 80, 83 }), typeof(string), typeof(myMediaElement), new PropertyMetadata(null, new PropertyChangedCallback(OnStreamChange)));
			StreamSourcePreloadedLQProperty = DependencyProperty.Register(SL2RT.StringX.@_(new ushort[] { 83, 80, 114, 101, 101, 237, 83, 111, 225, 114, 99, 101, 86, 112, 101, 108, 111, 69, 100, 101, 54, 31, 16 }), typeof(string), typeof(myMediaElement), new PropertyMetadata(null, new PropertyChangedCallback(OnStreamChange)));
			StreamSourcePreloadedSQProperty = DependencyProperty.Register(SL2RT.StringX.@_(new ushort[] { 83, 80, 114, 101, 101, 237, 83, 111, 225, 114, 99, 101, 86, 112, 101, 108, 111, 69, 100, 101, 54, 0, 16 }), typeof(string), typeof(myMediaElement), new PropertyMetadata(null, new PropertyChangedCallback(OnStreamChange)));
			StreamSourcePreloadedHQProperty = DependencyProperty.Register(SL2RT.StringX.@_(new ushort[] { 83, 80, 114, 101, 101, 237, 83, 111, 225, 114, 99, 101, 86, 112, 101, 108, 111, 69, 100, 101, 54, 27, 16 }), typeof(string), typeof(myMediaElement), new PropertyMetadata(null, new PropertyChangedCallback(OnStreamChange)));
			StreamSourcePreloadedSDProperty = DependencyProperty.Register(SL2RT.StringX.@_(new ushort[] { 83, 80, 114, 101, 101, 237, 83, 111, 225, 114, 99, 101, 86, 112, 101, 108, 111, 69, 100, 101, 54, 0, 5 }), typeof(string), typeof(myMediaElement), new PropertyMetadata(null, new PropertyChangedCallback(OnStreamChange)));
			StreamSourcePreloadedHDProperty = DependencyProperty.Register(SL2RT.StringX.@_(new ushort[] { 83, 80, 114, 101, 101, 237, 83, 111, 225, 114, 99, 101, 86, 112, 101, 108, 111, 69, 100, 101, 54, 27, 5 }), typeof(string), typeof(myMediaElement), new PropertyMetadata(null, new PropertyChangedCallback(OnStreamChange)));
			StreamSourcePreloadedFullHDProperty = DependencyProperty.Register(SL2RT.StringX.@_(new ushort[] { 83, 80, 114, 101, 101, 237, 83, 111, 225, 114, 99, 101, 86, 112, 101, 108, 111, 69, 100, 101, 54, 21, 52, 93, 108, 76, 68 }), typeof(string), typeof(myMediaElement), new PropertyMetadata(null, new PropertyChangedCallback(OnStreamChange)));
			StreamSourcePreloadedHD60FPSProperty = DependencyProperty.Register(SL2RT.StringX.@_(new ushort[] { 83, 80, 114, 101, 101, 237, 83, 111, 225, 114, 99, 101, 86, 112, 101, 108, 111, 69, 100, 101, 54, 27, 5, 110, 54, 52, 70, 80, 82 }), typeof(string), typeof(myMediaElement), new PropertyMetadata(null, new PropertyChangedCallback(OnStreamChange)));
			StreamSourcePreloadedFullHD60FPSProperty = DependencyProperty.Register(SL2RT.StringX.@_(new ushort[] { 83, 80, 114, 101, 101, 237, 83, 111, 225, 114, 99, 101, 86, 112, 101, 108, 111, 69, 100, 101, 54, 21, 52, 93, 108, 76, 68, 95, 55, 48, 71, 80, 162 }), typeof(string), typeof(myMediaElement), new PropertyMetadata(null, new PropertyChangedCallback(OnStreamChange)));
			StreamSourcePreloadedQHD60FPSProperty = DependencyProperty.Register(SL2RT.StringX.@_(new ushort[] { 83, 80, 114, 101, 101, 237, 83, 111, 225, 114, 99, 101, 86, 112, 101, 108, 111, 69, 100, 101, 54, 2, 9, 117, 95, 50, 48, 70, 81, 83 }), typeof(string), typeof(myMediaElement), new PropertyMetadata(null, new PropertyChangedCallback(OnStreamChange)));
			StreamSourcePreloaded4K60FPSProperty = DependencyProperty.Register(SL2RT.StringX.@_(new ushort[] { 83, 80, 114, 101, 101, 237, 83, 111, 225, 114, 99, 101, 86, 112, 101, 108, 111, 69, 100, 101, 54, 103, 10, 110, 54, 52, 70, 80, 82 }), typeof(string), typeof(myMediaElement), new PropertyMetadata(null, new PropertyChangedCallback(OnStreamChange)));
			StreamSourcePreloadedAudioLQProperty = DependencyProperty.Register(SL2RT.StringX.@_(new ushort[] { 83, 80, 114, 101, 101, 237, 83, 111, 225, 114, 99, 101, 86, 112, 101, 108, 111, 69, 100, 101, 54, 18, 52, 85, 105, 107, 76, 81 }), typeof(string), typeof(myMediaElement), new PropertyMetadata(null, new PropertyChangedCallback(OnStreamChange)));
			StreamSourcePreloadedAudioSQProperty = DependencyProperty.Register(SL2RT.StringX.@_(new ushort[] { 83, 80, 114, 101, 101, 237, 83, 111, 225, 114, 99, 101, 86, 112, 101, 108, 111, 69, 100, 101, 54, 18, 52, 85, 105, 107, 83, 81 }), typeof(string), typeof(myMediaElement), new PropertyMetadata(null, new PropertyChangedCallback(OnStreamChange)));
			StreamSourcePreloadedAudioHQProperty = DependencyProperty.Register(SL2RT.StringX.@_(new ushort[] { 83, 80, 114, 101, 101, 237, 83, 111, 225, 114, 99, 101, 86, 112, 101, 108, 111, 69, 100, 101, 54, 18, 52, 85, 105, 107, 72, 81 }), typeof(string), typeof(myMediaElement), new PropertyMetadata(null, new PropertyChangedCallback(OnStreamChange)));
			StreamSourcePreloadedAudioSDProperty = DependencyProperty.Register(SL2RT.StringX.@_(new ushort[] { 83, 80, 114, 101, 101, 237, 83, 111, 225, 114, 99, 101, 86, 112, 101, 108, 111, 69, 100, 101, 54, 18, 52, 85, 105, 107, 83, 68 }), typeof(string), typeof(myMediaElement), new PropertyMetadata(null, new PropertyChangedCallback(OnStreamChange)));
			StreamSourcePreloadedAudioHDProperty = DependencyProperty.Register(SL2RT.StringX.@_(new ushort[] { 83, 80, 114, 101, 101, 237, 83, 111, 225, 114, 99, 101, 86, 112, 101, 108, 111, 69, 100, 101, 54, 18, 52, 85, 105, 107, 72, 68 }), typeof(string), typeof(myMediaElement), new PropertyMetadata(null, new PropertyChangedCallback(OnStreamChange)));
			StreamSourcePreloadedAudioHD60FPSProperty = DependencyProperty.Register(SL2RT.StringX.@_(new ushort[] { 83, 80, 114, 101, 101, 237, 83, 111, 225, 114, 99, 101, 86, 112, 101, 108, 111, 69, 100, 101, 54, 18, 52, 85, 105, 107, 72, 68, 94, 54, 49, 70, 161, 34 }), typeof(string), typeof(myMediaElement), new PropertyMetadata(null, new PropertyChangedCallback(OnStreamChange)));
			StreamSourcePreloadedAudioFullHDProperty = DependencyProperty.Register(SL2RT.StringX.@_(new ushort[] { 83, 80, 114, 101, 101, 237, 83, 111, 225, 114, 99, 101, 86, 112, 101, 108, 111, 69, 100, 101, 54, 18, 52, 85, 105, 107, 70, 117, 109, 108, 73, 68 }), typeof(string), typeof(myMediaElement), new PropertyMetadata(null, new PropertyChangedCallback(OnStreamChange)));
			StreamSourcePreloadedAudioFullHD60FPSProperty = DependencyProperty.Register(SL2RT.StringX.@_(new ushort[] { 83, 80, 114, 101, 101, 237, 83, 111, 225, 114, 99, 101, 86, 112, 101, 108, 111, 69, 100, 101, 54, 18, 52, 85, 105, 107, 70, 117, 109, 108, 73, 68, 174, 71, 117, 160, 210, 221 }), typeof(string), typeof(myMediaElement), new PropertyMetadata(null, new PropertyChangedCallback(OnStreamChange)));
			StreamSourcePreloadedAudioQHD60FPSProperty = DependencyProperty.Register(SL2RT.StringX.@_(new ushort[] { 83, 80, 114, 101, 101, 237, 83, 111, 225, 114, 99, 101, 86, 112, 101, 108, 111, 69, 100, 101, 54, 18, 52, 85, 105, 107, 81, 72, 69, 95, 55, 48, 183, 33, 22 }), typeof(string), typeof(myMediaElement), new PropertyMetadata(null, new PropertyChangedCallback(OnStreamChange)));
			StreamSourcePreloadedAudio4K60FPSProperty = DependencyProperty.Register(SL2RT.StringX.@_(new ushort[] { 83, 80, 114, 101, 101, 237, 83, 111, 225, 114, 99, 101, 86, 112, 101, 108, 111, 69, 100, 101, 54, 18, 52, 85, 105, 107, 52, 75, 94, 54, 49, 70, 161, 34 }), typeof(string), typeof(myMediaElement), new PropertyMetadata(null, new PropertyChangedCallback(OnStreamChange)));
			// Defaults to true. It also goes through OnStreamChange, like the stream addresses.
			IsAutoPlayWhenChangeSettingsProperty = DependencyProperty.Register(SL2RT.StringX.@_(new ushort[] { 73, 87, 65, 117, 112, 239, 80, 108, 245, 121, 87, 104, 99, 108, 67, 104, 97, 74, 103, 101, 1, 54, 53, 69, 105, 106, 103, 115 }), typeof(bool), typeof(myMediaElement), new PropertyMetadata(true, new PropertyChangedCallback(OnStreamChange)));
			IsPIPProperty = DependencyProperty.Register(SL2RT.StringX.@_(new ushort[] { 73, 87, 80, 73, 84 }), typeof(bool), typeof(myMediaElement), new PropertyMetadata(false, new PropertyChangedCallback(OnIsPIPChange)));
			YoutubeVideoIDProperty = DependencyProperty.Register(SL2RT.StringX.@_(new ushort[] { 89, 75, 117, 116, 113, 226, 101, 86, 253, 100, 101, 111, 79, 70 }), typeof(string), typeof(myMediaElement), new PropertyMetadata(null, new PropertyChangedCallback(OnStreamChange)));
			// The default Auto is not passed to OnQualityChange. Registration defaults raise no
			// change callback, so nothing is saved until a quality is set.
			QualityProperty = DependencyProperty.Register(SL2RT.StringX.@_(new ushort[] { 81, 81, 97, 108, 109, 244, 121 }), typeof(CQuality), typeof(myMediaElement), new PropertyMetadata(CQuality.Auto, new PropertyChangedCallback(OnQualityChange)));
			SubtitleProperty = DependencyProperty.Register(SL2RT.StringX.@_(new ushort[] { 83, 81, 98, 116, 109, 244, 108, 101 }), typeof(SubtitleForUI), typeof(myMediaElement), new PropertyMetadata(null, new PropertyChangedCallback(OnSubtitleChange)));
			SeekImageProperty = DependencyProperty.Register(SL2RT.StringX.@_(new ushort[] { 83, 65, 101, 107, 77, 237, 97, 103, 241 }), typeof(SeekImage), typeof(myMediaElement), new PropertyMetadata(null, new PropertyChangedCallback(OnSeekImagesChange)));
			AnnotationsURLProperty = DependencyProperty.Register(SL2RT.StringX.@_(new ushort[] { 65, 74, 110, 111, 112, 225, 116, 105, 251, 110, 115, 85, 84, 78 }), typeof(string), typeof(myMediaElement), new PropertyMetadata(null, new PropertyChangedCallback(OnAnnotationsURLChange)));
			TextInsteadOfBtnPlayProperty = DependencyProperty.Register(SL2RT.StringX.@_(new ushort[] { 84, 65, 120, 116, 77, 238, 115, 116, 241, 97, 100, 79, 96, 64, 116, 110, 80, 72, 97, 121 }), typeof(string), typeof(myMediaElement), new PropertyMetadata(null, new PropertyChangedCallback(OnTextInsteadOfBtnPlayChange)));
			TextCastProperty = DependencyProperty.Register(SL2RT.StringX.@_(new ushort[] { 84, 65, 120, 116, 71, 225, 115, 116 }), typeof(string), typeof(myMediaElement), new PropertyMetadata(null, new PropertyChangedCallback(OnTextCastChange)));
			// These are the isolated-storage keys. The quality key is written by OnQualityChange.
			m_KEYSETTINGS_QUALITY = SL2RT.StringX.@_(new ushort[] { 77, 81, 108, 116, 109, 237, 101, 100, 253, 97, 81, 117, 103, 110, 105, 116, 121 });
			m_KEYSETTINGS_SUBTITLE = SL2RT.StringX.@_(new ushort[] { 77, 81, 108, 116, 109, 237, 101, 100, 253, 97, 83, 117, 100, 118, 105, 116, 108, 65 });
			m_KEYSETTINGS_ANNOTATIONS = SL2RT.StringX.@_(new ushort[] { 77, 81, 108, 116, 109, 237, 101, 100, 253, 97, 65, 110, 104, 109, 116, 97, 116, 77, 111, 110, 33 });
			TransportColorProperty = DependencyProperty.Register(SL2RT.StringX.@_(new ushort[] { 84, 86, 97, 110, 119, 240, 111, 114, 224, 67, 111, 108, 105, 112 }), typeof(Brush), typeof(myMediaElement), new PropertyMetadata(null, new PropertyChangedCallback(OnTransportColorChanged)));
			VolumeColorProperty = DependencyProperty.Register(SL2RT.StringX.@_(new ushort[] { 86, 75, 108, 117, 105, 229, 67, 111, 248, 111, 114 }), typeof(Brush), typeof(myMediaElement), new PropertyMetadata(null, new PropertyChangedCallback(OnVolumeColorChanged)));
			// The backing field is reset first, and the property is then loaded from storage on
			// the last line of this constructor.
			_IsSwitchAppPlaybackContinue = false;
			SETTINGS_SWITCHPLAYBACK_KEY = SL2RT.StringX.@_(new ushort[] { 83, 97, 84, 84, 77, 206, 71, 83, 203, 83, 87, 73, 82, 65, 72, 80, 76, 101, 89, 66, 19, 16, 10 });
			Finalise = new StaticDestructor();
			// Starts false so that the first instance constructor starts the shared web server.
			sIsHttpServerStarted = false;
			s_bIsAppHibernationAlreadyChanged = false;
			// The square root of two is computed once and kept for the class.
			sDivisor = Math.Sqrt(2d);
			// Must stay after the key assignment above, since GetCurrentSwitchPlayback looks that
			// key up.
			IsSwitchAppPlaybackContinue = GetCurrentSwitchPlayback();
		}

		/// <summary>
		/// Returns the stored switch-playback flag. It returns false when the key is absent, and
		/// also when reading or casting the stored value throws, because the exception is
		/// swallowed.
		/// </summary>
		public static bool GetCurrentSwitchPlayback()
		{
			bool bIsSwitchPlayback = false;
			try
			{
				IsolatedStorageSettings vSettings = IsolatedStorageSettings.ApplicationSettings;
				if (vSettings.Contains(SETTINGS_SWITCHPLAYBACK_KEY))
				{
					bIsSwitchPlayback = (bool)vSettings[SETTINGS_SWITCHPLAYBACK_KEY];
				}
			}
			catch (Exception vException)
			{
			}
			return bIsSwitchPlayback;
		}

		private bool m_bIsStartLoadingAnimation = true;
		/// <summary>
		/// A red text line added over the layout. Only the frame-rate timer writes to it, toggled
		/// by holding the activate area.
		/// </summary>
		private TextBlock vTextBlockStats = new TextBlock();
		/// <summary>
		/// Read by OnAnnotationsURLChange only at the moment the address changes.
		/// </summary>
		private bool IsAnnotationEnable = true;
		private List<object> clickList = new List<object>();
		public myMediaElement(bool bCache)
		{
		}
		/// <summary>
		/// Only the first instance starts the web server. The static flag makes every later
		/// instance reuse s_WebServer.
		/// </summary>
		public myMediaElement()
		{
			if (!sIsHttpServerStarted)
			{
				s_WebServer = new HttpHelperLib.HttpServer(0);
				s_WebServer.listen();
				sIsHttpServerStarted = true;
			}
			// InitializeComponent must run before any named part (txtAirplayCode, ctlSlider,
			// LayoutGrid) is touched below.
			this.InitializeComponent();
			// Each code box gets its own InputScope holding the PostalCode name.
			InputScope vAirplayCodeInputScope = new InputScope();
			vAirplayCodeInputScope.Names.Add(new InputScopeName() { NameValue = InputScopeNameValue.PostalCode }); ;
			InputScope vPairingCodeInputScope = new InputScope();
			vPairingCodeInputScope.Names.Add(new InputScopeName() { NameValue = InputScopeNameValue.PostalCode }); 
			txtAirplayCode.InputScope = vAirplayCodeInputScope;
			txtPairingCode.InputScope = vPairingCodeInputScope;
			// The slider and the volume control bind against this control's properties.
			this.ctlSlider.DataContext = this;
			this.ctlVolume.DataContext = this;
			vTextBlockStats.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
			LayoutGrid.Children.Add(vTextBlockStats);

			// Inside the designer, the Hold handler that toggles the frame-rate line is not
			// attached.
			if (DesignerProperties.IsInDesignTool) return;
			this.ctlButtonActivate.Hold += new EventHandler<GestureEventArgs>(ctlButtonActivate_Hold);

		}

		/// <summary>
		/// Decides once per cached result whether the device name matches the problem list, then
		/// sets the media element's opacity to 1 in full screen or to 0.9999 otherwise. Any
		/// exception leaves the opacity untouched. If one is thrown after the cache has been set to
		/// false, false stays cached.
		/// </summary>
		private void AntiBugSamsungAtivSOrLumia925OnHD(bool bIsFullScreen)
		{
			try
			{
				// The nullable flag caches the answer, so the device-name lookup runs only while
				// it is still null.
				if (bAntiBugSamsungAtivSOrLumia925OnHD == null)
				{
					bAntiBugSamsungAtivSOrLumia925OnHD = false;
					string strDeviceNameUp = DeviceStatus.DeviceName.ToUpper();
					{
						// An existing value of ROMHDProblems is kept. The built-in list is only
						// used when none has been set.
						if (ROMHDProblems == null) ROMHDProblems = SL2RT.StringX.@_(new ushort[] { 71, 112, 45, 73, 60, 183, 53, 48, 184, 83, 71, 72, 43, 86, 56, 57, 57, 105, 44, 82, 31, 126, 121, 8, 50, 40, 82, 77, 44, 49, 49, 57, 193, 93, 23, 171, 175, 183, 121, 207 });
						if (ROMHDProblems != null)
						{
							// The list is comma-separated. The device name is upper-cased but the
							// entries are not, so an entry only matches a name written in upper
							// case. For example, the entries "AB,CD" with the device name "cd-9"
							// give "CD-9", which starts with "CD", so the flag is true.
							String[] arrProblems = ROMHDProblems.Split(',');
							if (arrProblems.FirstOrDefault(a => strDeviceNameUp.StartsWith(a)) != null)
							{
								bAntiBugSamsungAtivSOrLumia925OnHD = true;
							}
						}
					}
				}
				// Has a value here in every path, because a null flag was set to false above.
				if (bAntiBugSamsungAtivSOrLumia925OnHD.Value)
				{
					ctlMediaElement.Opacity = bIsFullScreen ? 1 : 0.9999;
				}
			}
			catch (System.Exception vException)
			{
			}
		}


		/// <summary>
		/// Reverses what UserControl_Loaded attaches: the background-audio registration, the Hold
		/// handler, the frame's Obscured and Unobscured handlers and the RootVisual
		/// MouseLeftButtonUp handler.
		/// </summary>
		protected override void DisposeUserControl()
		{
			// Each removal below mirrors an attachment made in UserControl_Loaded or in the
			// constructor. A new delegate built on the same method and target removes the one that
			// was added.
			UnRegisterEventsForBackgroundAudioAfterDeactivating();

			this.ctlButtonActivate.Hold  -= new EventHandler<GestureEventArgs>(ctlButtonActivate_Hold);

			this.DataContext = null;
			// The Obscured and tap handlers can only be removed when the root visual is a
			// PhoneApplicationFrame.
			PhoneApplicationFrame vPhoneApplicationFrame = Application.Current.RootVisual as PhoneApplicationFrame;
			if (vPhoneApplicationFrame != null)
			{
				vPhoneApplicationFrame.Obscured -= RootFrame_Obscured;
				vPhoneApplicationFrame.Unobscured -= RootFrame_Unobscured;
				vPhoneApplicationFrame.MouseLeftButtonUp -= RootVisual_MouseLeftButtonUp;
			}
		}

		/// <summary>
		/// Can run each time the control enters the tree. Setup selections made while
		/// m_bIsInitControl is true skip the cast authorization check in
		/// ctlListCast_SelectionChanged.
		/// </summary>
		private void UserControl_Loaded(object sender, RoutedEventArgs e)
		{
			try
			{
				m_bIsInitControl = true;
				// A player that is not the root one takes its two media elements out of GridMedia.
				// The root player instead watches the video element's size for the opacity
				// adjustment.
				if (IsRootMediaPlayer == false && this.GridMedia.Children.Count > 0)
				{
					this.GridMedia.Children.Remove(this.ctlMediaElement);
				    this.GridMedia.Children.Remove(this.ctlMediaElementAudio);
				}
				else
				{
					ctlMediaElement.SizeChanged += new SizeChangedEventHandler(ctlMediaElement_SizeChanged);
				}
				try
				{
					// A failure while stopping the progress animation is ignored, so the rest of
					// the setup still runs.
					ctlProgress.StopAnimation();
				}
				catch (Exception vException)
				{
				}
				if (this.ctlProgressDuringLoading.Visibility == System.Windows.Visibility.Collapsed)
				{
					ctlProgressDuringLoading.StopAnimation();
				}
				// The play button starts unchecked. It is only set again from the last known
				// transport state or from a renderer's answer.
				this.ctlBigPlayPause.IsChecked = false;
				// Every player lists the same shared UPnP device list.
				this.ctlListCast.ItemsSource = UPNPService.m_UPNPDeviceList;
				if (CLastKnowValues.s_UPNPDevice != null)
				{
					try
					{
						// Looks up the list's own entry equal to the remembered device, so the
						// selection below uses an instance that is really in the list. A
						// non-UPNPDevice item makes Cast throw, and the catch then picks the first
						// entry.
						UPNPDevice vUPNPDevice = ctlListCast.ItemsSource.Cast<UPNPDevice>().FirstOrDefault(a => a.IsEqualTo(CLastKnowValues.s_UPNPDevice));
                        if (vUPNPDevice != null && CLastKnowValues.s_UPNPDevice != vUPNPDevice)
                        {
                            CLastKnowValues.s_UPNPDevice = vUPNPDevice;
                        }
						// Setting the selection raises ctlListCast_SelectionChanged, which picks
						// the sink. Because the control is still setting up, no authorization is
						// asked.
						this.ctlListCast.SelectedItem = CLastKnowValues.s_UPNPDevice;
						// The stop button only shows when an entry other than the first, the
						// phone's own player, is selected.
						this.btnStopCast.Visibility = (this.ctlListCast.SelectedItem != null && this.ctlListCast.SelectedIndex > 0) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                        // The play button is restored from the last known transport state when the
                        // remembered device is not the phone itself or only plays sound.
                        if ((CLastKnowValues.s_UPNPDevice == null) || (CLastKnowValues.s_UPNPDevice.IsCurrentDevice == false || CLastKnowValues.s_UPNPDevice.IsAudioOnly == true))
                        {

                            this.UpdatePlayerWithLastKnownValues();
                        }
					}
					catch (Exception vException)
					{
						try
						{
							// If restoring the remembered device failed, the phone's own player is
							// chosen.
							this.ctlListCast.SelectedIndex = 0;
						}
						catch (Exception vException2)
						{
						}
					}
				}
				else if (this.ctlListCast.Items != null && this.ctlListCast.Items.Count > 0)
				{
					try
					{
						// With no remembered device, the first entry, the phone's own player, is
						// chosen.
						this.ctlListCast.SelectedIndex = 0;
					}
					catch (Exception vException)
					{
					}
				}

				RegisterEventsForBackgroundAudioAfterDeactivating();
				PhoneApplicationFrame vFrame = Application.Current.RootVisual as PhoneApplicationFrame;
				// IsObscuredEventAlreadyBounds keeps the frame's Obscured and Unobscured handlers
				// from being attached twice when Loaded runs again.
				if (vFrame != null && !IsObscuredEventAlreadyBounds)
				{
					vFrame.Obscured += RootFrame_Obscured;
					vFrame.Unobscured += RootFrame_Unobscured;
					IsObscuredEventAlreadyBounds = true;
				}


				// From here on, a cast selection counts as the user's own and must pass
				// CheckAuthorizedToTVCast.
				m_bIsInitControl = false;

				// The controls start hidden, or in the PIP state for a picture-in-picture player.
				VisualStateActivate(false, true);

                // A picture-in-picture player publishes its controls through CLastKnowValues. Only
                // the full player follows taps on the root visual and remembers its page.
                if (IsPIP)
                {
                    BindControlValues();
                }
                else
                {
                    // Removed first, so a control loaded again holds the handler once.
                    Application.Current.RootVisual.MouseLeftButtonUp -= RootVisual_MouseLeftButtonUp;
                    Application.Current.RootVisual.MouseLeftButtonUp += new MouseButtonEventHandler(RootVisual_MouseLeftButtonUp);

                    // Keeps a weak reference to the page shown in the frame. If the root visual is
                    // not a frame, the cast throws and the outer catch ends the setup.
                    m_Page = new HttpHelperLib.MyWeakReference<PhoneApplicationPage>((PhoneApplicationPage)((PhoneApplicationFrame)Application.Current.RootVisual).Content);
                }
			}
			catch (Exception vException)
			{

			}
		}

		private void m_DispatcherTimer_FPS_Tick(object sender, EventArgs e)
		{
			// Shows the media element's rendered and dropped frames per second, using the format
			// string from StringX.
			vTextBlockStats.Text = string.Format(SL2RT.StringX.@_(new ushort[] { 70, 116, 83, 58, 127, 176, 125, 32, 208, 82, 79, 80, 60, 121, 49, 125 }), ctlMediaElement.RenderedFramesPerSecond, ctlMediaElement.DroppedFramesPerSecond);
		}
        
        /// <summary>
        /// Stores weak references to this player and its controls in the static CLastKnowValues, so
        /// other code can reach them without keeping them alive. Each call replaces the references
        /// stored before.
        /// </summary>
        public void BindControlValues()
        {
            CLastKnowValues.s_myMediaElement = new HttpHelperLib.MyWeakReference<myMediaElement>(this);
            CLastKnowValues.s_ctlBigPlayPause = new HttpHelperLib.MyWeakReference<ToggleButton>(this.ctlBigPlayPause); ;

            CLastKnowValues.s_btnStopCast = new HttpHelperLib.MyWeakReference<Button>(this.btnStopCast);

            CLastKnowValues.s_ctlSlider = new HttpHelperLib.MyWeakReference<mySlider>(this.ctlSlider);
            CLastKnowValues.s_ctlVolume = new HttpHelperLib.MyWeakReference<mySlider>(this.ctlVolume);
            CLastKnowValues.s_ctltextTimeStart = new HttpHelperLib.MyWeakReference<TextBlock>(this.ctltextTimeStart);
            CLastKnowValues.s_ctltextTimeEnd = new HttpHelperLib.MyWeakReference<TextBlock>(this.ctltextTimeEnd);
            CLastKnowValues.s_txtBuffering = new HttpHelperLib.MyWeakReference<TextBlock>(this.txtBuffering);
            CLastKnowValues.s_ctlGridBuffering = new HttpHelperLib.MyWeakReference<Grid>(this.ctlGridBuffering);
            CLastKnowValues.s_ctlProgress = new HttpHelperLib.MyWeakReference<ProgressLoading>(this.ctlProgress);

        }


		/// <summary>
		/// True while the full-screen button is on
		/// </summary>
		public bool IsFullScreen
		{
			// IsChecked is nullable, so a null state counts as not full screen.
			get { return ctlToggleFullscreen.IsChecked == true; }
		}

		/// <summary>
		/// Puts the player back after the app was tombstoned: the object saved under pKey (in
		/// pState, or in the application's state when that is null) is the id of the video it
		/// showed. pAfter, when given, runs once that is done.
		/// </summary>
		public void RestoreAfterTombstone(IDictionary<string, object> pState, Action pAfter, string pKey)
		{
			object vValue;
			// With no dictionary given, the application's state is read.
			IDictionary<string, object> vState = pState ?? PhoneApplicationService.Current.State;
			// A missing value, or one that is not a string, leaves YoutubeVideoID as it is. pAfter
			// still runs either way.
			if (vState.TryGetValue(pKey, out vValue) && vValue is string)
			{
				YoutubeVideoID = (string)vValue;
			}
			if (pAfter != null)
			{
				pAfter();
			}
		}

		/// <summary>
		/// Shows the controls (Activated) or hides them (Deactivated); a picture-in-picture player
		/// stays in its PIP state.
		/// </summary>
		private void VisualStateActivate(bool bIsActivated, bool bUseTransitions = false)
		{
			// The flag is recorded even in PIP, because the tap handler uses it to toggle the
			// controls.
			_isPlayerActivated = bIsActivated;
			// These state names must match the visual states in the control's template.
			VisualStateManager.GoToState(this, IsPIP ? "PIP" : (bIsActivated ? "Activated" : "Deactivated"), bUseTransitions);
		}

		private void StopTimerSlider()
		{
			// The transport timer only exists once StartTimerSlider has run. Stopping it leaves
			// its Tick handler attached.
			if (_timerTransport != null)
			{
				_timerTransport.Stop();
			}
		}

		/// <summary>
		/// Hands the video's sound to the background-audio agent, from where pPlayer stopped: the
		/// sound-only stream when there is one, else what the player played.
		/// </summary>
		private void LaunchBackgroundAudio(PlayerMediaElement pPlayer)
		{
			// The sound-only stream is preferred. Otherwise the address the media element played
			// is used. When both are missing or empty, nothing is launched.
			string sSource = !string.IsNullOrEmpty(StreamSourceMUXAudio) ? StreamSourceMUXAudio : (ctlMediaElement.Source != null ? ctlMediaElement.Source.OriginalString : null);
			if (!string.IsNullOrEmpty(sSource))
			{
				// Replaces the shared background player, so only the latest one is kept in the
				// static field.
				s_PlayerAudioBackground = new PhoneClassLibrary1.PlayerAudioBackground(sSource, TitleSource, ArtistSource);
				// Playback resumes from pPlayer's last known position.
				s_PlayerAudioBackground.Play(pPlayer.GetLastKnownSeek());
			}
		}

		/// <summary>
		/// Takes the sound back from the background-audio agent: the local player plays the video
		/// again from where the agent had got to.
		/// </summary>
		private void ReturnFromBackgroundAudio()
		{
			// Returns at once when no background player is running, so calling it twice does
			// nothing the second time.
			if (s_PlayerAudioBackground == null) return;
			// Stop returns the position the background player had reached. The local player
			// resumes from there.
			TimeSpan vPosition = s_PlayerAudioBackground.Stop();
			// The field is cleared before resuming, so a repeated call finds nothing to return.
			s_PlayerAudioBackground = null;
			// The video is only resumed when the sink is the local PlayerMediaElement and the
			// media element still has a source.
			PlayerMediaElement vPlayerMediaElement = m_PlayerSink as PlayerMediaElement;
			if (vPlayerMediaElement != null && ctlMediaElement.Source != null)
			{
				// Sent as video with no answer callback, so the play button is not updated from
				// the result.
				vPlayerMediaElement.SendToTV(ctlMediaElement.Source.OriginalString, TitleSource, ArtistSource, vPosition, false, ImageUriBackground, StreamSourceMUXAudio, null);
			}
		}

		/// <summary>
		/// The entry that Auto plays: the best preloaded video copy when there is one, else the
		/// best stream; Auto itself while the list holds no stream.
		/// </summary>
		public CQuality GetAutoQuality()
		{
			// If the quality list is missing or not a list of CQuality, vListQuality is null and
			// Auto is returned.
			IEnumerable<CQuality> vListQuality = ctlListQuality.ItemsSource as IEnumerable<CQuality>;
			// Auto and sound-only entries are dropped. Preloaded entries come first, then the
			// highest QualityType. For example, from Auto, SD, HD and a preloaded SQ, the
			// preloaded SQ wins over the streamed HD.
			CQuality vBest = (vListQuality == null) ? null : vListQuality.Where(a => a.QualityType != QualityType.Auto && !a.IsAudio).OrderByDescending(a => a.IsPreloaded).ThenByDescending(a => a.QualityType).FirstOrDefault();
			return vBest ?? CQuality.Auto;
		}

		/// <summary>
		/// Shows the remembered renderer's transport as last known: the play button is checked
		/// while it plays.
		/// </summary>
		private void UpdatePlayerWithLastKnownValues()
		{
			// TRANSITIONING counts as playing, so the button stays checked while a stream opens.
			this.ctlBigPlayPause.IsChecked = CLastKnowValues.State == CurrentTransportState.PLAYING || CLastKnowValues.State == CurrentTransportState.TRANSITIONING;
		}

		/// <summary>
		/// Saves a quality that the user picked (not one that the control restored itself) and
		/// shows it on the quality button.
		/// </summary>
		private static void OnQualityChange(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			// d is always this control, since the property is registered only on myMediaElement.
			myMediaElement vmyMediaElement = (myMediaElement)d;
			CQuality vQuality = e.NewValue as CQuality;
			// m_bIsMustNotUpdateSettings keeps qualities that the control restores itself out of
			// storage. A null quality is never saved, but the button text is still refreshed
			// below.
			if (vQuality != null && !vmyMediaElement.m_bIsMustNotUpdateSettings)
			{
				try
				{
					// Stored as the integer of its QualityType. A failing write or save is
					// ignored.
					IsolatedStorageSettings.ApplicationSettings[m_KEYSETTINGS_QUALITY] = (int)vQuality.QualityType;
					IsolatedStorageSettings.ApplicationSettings.Save();
				}
				catch (Exception)
				{
				}
			}
			vmyMediaElement.UpdateButtonQualityText();
		}

		/// <summary>
		/// Subtitles and seek pictures are only kept in their properties: no part of this control
		/// draws them.
		/// </summary>
		private static void OnSubtitleChange(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
		}

		private static void OnSeekImagesChange(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
		}

		/// <summary>
		/// Hands the annotations file to the annotations layer, unless annotations are off.
		/// </summary>
		private static void OnAnnotationsURLChange(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			myMediaElement vmyMediaElement = (myMediaElement)d;
			// With annotations off the layer gets null. Turning them back on later does not resend
			// the address by itself.
			vmyMediaElement.ctlAnnotations.Source = vmyMediaElement.IsAnnotationEnable ? (string)e.NewValue : null;
		}

		/// <summary>
		/// A quality that the user picks while a video is loaded is sent again from the position
		/// reached; selections made while the list is rebuilt (OnStreamChange) send nothing.
		/// </summary>
		private void ctlListQuality_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// An empty selection, for example while the list is rebuilt, does nothing.
			CQuality vQuality = this.ctlListQuality.SelectedItem as CQuality;
			if (vQuality != null)
			{
				// Setting Quality raises OnQualityChange, which saves the choice and updates the
				// button text.
				this.Quality = vQuality;
				if (!m_isNotLaunchVideoWhenChangeQuality && IsVideoLoaded)
				{
					// The position reached is kept before the relaunch. For example, a video at
					// 1:30 that is switched to HD is sent again from 00:01:30.
					_GoToTimespanAfterChangingQuality = m_PlayerSink.GetLastKnownSeek();
					LaunchVideo(_GoToTimespanAfterChangingQuality);
				}
			}
		}

		/// <summary>
		/// True while the renderer has a video playing, paused or opening.
		/// </summary>
		private bool IsVideoLoaded
		{
			get
			{
				// With no sink the state counts as NO_MEDIA_PRESENT, so no video is loaded.
				CurrentTransportState vState = (m_PlayerSink == null) ? CurrentTransportState.NO_MEDIA_PRESENT : m_PlayerSink.GetLastKnownTransportState();
				return vState == CurrentTransportState.PLAYING || vState == CurrentTransportState.PAUSED_PLAYBACK || vState == CurrentTransportState.TRANSITIONING;
			}
		}

		/// <summary>
		/// The address of the stream of pQuality: the sound-only copy for an audio entry, the
		/// preloaded copy for a preloaded one; null for Auto or a quality with no stream.
		/// </summary>
		private string GetStreamSource(CQuality pQuality)
		{
			// IsAudio is tested before IsPreloaded. An entry with both flags set gives the
			// preloaded sound-only address, for example StreamSourcePreloadedAudioHD for HD.
			switch (pQuality.QualityType)
			{
				case QualityType.LQ: return pQuality.IsAudio ? StreamSourcePreloadedAudioLQ : pQuality.IsPreloaded ? StreamSourcePreloadedLQ : StreamSourceLQ;
				case QualityType.SQ: return pQuality.IsAudio ? StreamSourcePreloadedAudioSQ : pQuality.IsPreloaded ? StreamSourcePreloadedSQ : StreamSourceSQ;
				case QualityType.HQ: return pQuality.IsAudio ? StreamSourcePreloadedAudioHQ : pQuality.IsPreloaded ? StreamSourcePreloadedHQ : StreamSourceHQ;
				case QualityType.SD: return pQuality.IsAudio ? StreamSourcePreloadedAudioSD : pQuality.IsPreloaded ? StreamSourcePreloadedSD : StreamSourceSD;
				case QualityType.HD: return pQuality.IsAudio ? StreamSourcePreloadedAudioHD : pQuality.IsPreloaded ? StreamSourcePreloadedHD : StreamSourceHD;
				case QualityType.FullHD: return pQuality.IsAudio ? StreamSourcePreloadedAudioFullHD : pQuality.IsPreloaded ? StreamSourcePreloadedFullHD : StreamSourceFullHD;
				case QualityType.HD_60: return pQuality.IsAudio ? StreamSourcePreloadedAudioHD_60FPS : pQuality.IsPreloaded ? StreamSourcePreloadedHD_60FPS : StreamSourceHD_60FPS;
				case QualityType.FullHD_60: return pQuality.IsAudio ? StreamSourcePreloadedAudioFullHD_60FPS : pQuality.IsPreloaded ? StreamSourcePreloadedFullHD_60FPS : StreamSourceFullHD_60FPS;
				case QualityType.QHD_60: return pQuality.IsAudio ? StreamSourcePreloadedAudioQHD_60FPS : pQuality.IsPreloaded ? StreamSourcePreloadedQHD_60FPS : StreamSourceQHD_60FPS;
				case QualityType._4K_60: return pQuality.IsAudio ? StreamSourcePreloadedAudio4K_60FPS : pQuality.IsPreloaded ? StreamSourcePreloaded4K_60FPS : StreamSource4K_60FPS;
				// Auto and any other type have no address, so LaunchVideo sends nothing for them.
				default: return null;
			}
		}

		/// <summary>
		/// Sends the stream of the chosen quality (for Auto, the entry GetAutoQuality gives) to the
		/// renderer, from pSeek, and starts the transport timer.
		/// </summary>
		private void LaunchVideo(TimeSpan pSeek)
		{
			// Auto is resolved at each launch, so a copy preloaded in the meantime is chosen.
			CQuality vQuality = (Quality.QualityType == QualityType.Auto) ? GetAutoQuality() : Quality;
			string sSource = GetStreamSource(vQuality);
			// Without a sink or an address, nothing is sent and the transport timer is not
			// started.
			if (m_PlayerSink != null && !string.IsNullOrEmpty(sSource))
			{
				// The answer checks the play button once the renderer confirms. On failure the
				// button falls back to the last known state.
				m_PlayerSink.SendToTV(sSource, TitleSource, ArtistSource, pSeek, vQuality.IsAudio, ImageUriBackground, StreamSourceMUXAudio, TransportOrderAnswer(true));
				StartTimerSlider();
			}
		}

		/// <summary>
		/// The renderer's answer to an order: done, the play button shows bIsPlayingWhenDone; not
		/// done, it shows the transport state last known.
		/// </summary>
		private MyAction TransportOrderAnswer(bool bIsPlayingWhenDone)
		{
			// The renderer may answer on another thread, so the button change is posted through
			// the control's Dispatcher.
			return (bool bRes) => Dispatcher.MyBeginInvoke(() =>
			{
				if (bRes)
				{
					this.ctlBigPlayPause.IsChecked = bIsPlayingWhenDone;
				}
				else
				{
					this.UpdatePlayerWithLastKnownValues();
				}
			});
		}

		/// <summary>
		/// Unless a PlayClick handler takes the tap in charge: with nothing loaded, the video is
		/// sent to the renderer; while it plays, it is paused; while paused, it plays.
		/// </summary>
		private void ctlBigPlayPause_Click(object sender, RoutedEventArgs e)
		{
			// The handler is copied to a local first, so it cannot become null between the test
			// and the call.
			BoolEventHandler<EventArgs> vPlayClick = _PlayClick;
			// A PlayClick handler returning true takes the tap. With no sink the tap does nothing
			// either.
			if ((vPlayClick != null && vPlayClick(this, EventArgs.Empty)) || m_PlayerSink == null)
			{
				return;
			}
			CurrentTransportState vState = m_PlayerSink.GetLastKnownTransportState();
			// TRANSITIONING counts as playing, so a tap while the stream opens pauses it.
			if (vState == CurrentTransportState.PLAYING || vState == CurrentTransportState.TRANSITIONING)
			{
				m_PlayerSink.Pause(TransportOrderAnswer(false));
			}
			else if (vState == CurrentTransportState.PAUSED_PLAYBACK)
			{
				m_PlayerSink.Play(TransportOrderAnswer(true));
			}
			else
			{
				// Listeners hear about the new video before it is sent to the renderer.
				EventHandler vLoadingNewVideoForPlaying = _LoadingNewVideoForPlaying;
				if (vLoadingNewVideoForPlaying != null)
				{
					vLoadingNewVideoForPlaying(this, EventArgs.Empty);
				}
				LaunchVideo(TimeSpan.Zero);
			}
		}

		private void ctlMediaElement_MediaOpened(object sender, RoutedEventArgs e)
		{
			// The open event is forwarded through _MediaOpened, copied to a local before the call.
			EventHandler vMediaOpened = _MediaOpened;
			if (vMediaOpened != null)
			{
				vMediaOpened(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Stops the renderer and chooses the phone's own player again.
		/// </summary>
		private void btnStopCast_Click(object sender, RoutedEventArgs e)
		{
			if (m_PlayerSink != null)
			{
				// The answer unchecks the play button once the renderer confirms the stop.
				m_PlayerSink.Stop(TransportOrderAnswer(false));
			}
			// Polling stops, so the slider and time texts keep their last values.
			StopTimerSlider();
			// Selecting the first entry raises ctlListCast_SelectionChanged, which sets the sink
			// again.
			this.ctlListCast.SelectedIndex = 0;
		}

		private void StartTimerSlider()
		{
			// The timer is created on first use and reused afterwards.
			if (_timerTransport == null)
			{
				_timerTransport = new MyDispatcherTimer() { Interval = TimeSpan.FromSeconds(1) };
			}
			// Removing before adding keeps repeated starts from stacking handlers, since
			// StopTimerSlider leaves the handler attached.
			_timerTransport.Tick -= _timerTransport_Tick;
			_timerTransport.Tick += _timerTransport_Tick;
			_timerTransport.Start();
		}

		/// <summary>
		/// Asks the renderer its transport state, then its position and duration, and shows them.
		/// </summary>
		private void _timerTransport_Tick(object sender, EventArgs e)
		{
			// The sink is copied to a local, so both callbacks talk to the sink that was asked
			// even if m_PlayerSink changes in the meantime.
			IMultimediaSink vSink = m_PlayerSink;
			if (vSink == null) return;
			// The calls are chained: the transport state is asked first and is then passed to the
			// position request.
			vSink.GetTransportInfo((bool bRes, CurrentTransportState vState, CurrentTransportStatus vStatus) =>
			{
				// A failed answer drops this tick. The next tick, one second later, asks again.
				if (!bRes) return;
				vSink.GetPositionInfo(vState, (bool bResPosition, TimeSpan vPosition, TimeSpan vDuration) =>
				{
					if (!bResPosition) return;
					// The controls are only touched inside the Dispatcher call.
					Dispatcher.MyBeginInvoke(() =>
					{
						CLastKnowValues.State = vState;
						this.UpdatePlayerWithLastKnownValues();
						// The flag keeps these slider writes from being sent back as seeks by
						// ctlSlider_ValueChanged.
						m_bIsSliderUpdating = true;
						// Maximum is set before Value, so the new position is not clamped by the
						// old maximum. For example, moving to 120 s of a 300 s video would be cut
						// to the old maximum if Value came first.
						this.ctlSlider.Maximum = vDuration.TotalSeconds;
						this.ctlSlider.Value = vPosition.TotalSeconds;
						m_bIsSliderUpdating = false;
						this.ctltextTimeStart.Text = FormatTime(vPosition);
						this.ctltextTimeEnd.Text = FormatTime(vDuration);
					});
				});
			});
		}

		private static string FormatTime(TimeSpan pTime)
		{
			// Total hours are truncated and not wrapped at a day. For example, 3725 s gives
			// "1:02:05" and 26 hours gives "26:00:00".
			return string.Format("{0}:{1:00}:{2:00}", (int)pTime.TotalHours, pTime.Minutes, pTime.Seconds);
		}

		// Set while the timer moves the slider, so that only the user's moves seek.
		private bool m_bIsSliderUpdating;

		private void ctlSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
		{
			// Each change the user makes sends a seek with no answer callback. For example,
			// dragging to 95.5 seeks to 00:01:35.5.
			if (!m_bIsSliderUpdating && m_PlayerSink != null)
			{
				m_PlayerSink.Seek(TimeSpan.FromSeconds(e.NewValue), null);
			}
		}

		/// <summary>
		/// The renderer chosen in the cast list becomes the player's sink and is remembered. One
		/// that the user picks (not one restored while the control sets up) must first pass
		/// CheckAuthorizedToTVCast; refused, the phone's own player is chosen again.
		/// </summary>
		private void ctlListCast_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// An empty selection leaves the current sink in place.
			UPNPDevice vUPNPDevice = this.ctlListCast.SelectedItem as UPNPDevice;
			if (vUPNPDevice == null) return;
			EventHandler<CancelEventArgs> vCheckAuthorizedToTVCast = _CheckAuthorizedToTVCast;
			// The check only applies to a user pick of a device other than the phone, and only
			// when a CheckAuthorizedToTVCast handler is attached.
			if (!m_bIsInitControl && !vUPNPDevice.IsCurrentDevice && vCheckAuthorizedToTVCast != null)
			{
				CancelEventArgs vCancelEventArgs = new CancelEventArgs();
				vCheckAuthorizedToTVCast(this, vCancelEventArgs);
				if (vCancelEventArgs.Cancel)
				{
					// Choosing the first entry raises this method again for that entry.
					this.ctlListCast.SelectedIndex = 0;
					return;
				}
			}
			CLastKnowValues.s_UPNPDevice = vUPNPDevice;
			// GetSink receives the local media element along with the chosen device.
			m_PlayerSink = UPNPService.GetSink(vUPNPDevice, ctlMediaElement);
			this.btnStopCast.Visibility = (this.ctlListCast.SelectedIndex > 0) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
		}

		/// <summary>
		/// Holding the activate area shows, or hides again, the frame-rate line that
		/// m_DispatcherTimer_FPS_Tick fills every second.
		/// </summary>
		private void ctlButtonActivate_Hold(object sender, GestureEventArgs e)
		{
			// The frame-rate timer is created on the first hold and reused afterwards.
			if (m_DispatcherTimer_FPS == null)
			{
				m_DispatcherTimer_FPS = new MyDispatcherTimer() { Interval = TimeSpan.FromSeconds(1) };
				m_DispatcherTimer_FPS.Tick += m_DispatcherTimer_FPS_Tick;
			}
			if (m_DispatcherTimer_FPS.IsEnabled)
			{
				m_DispatcherTimer_FPS.Stop();
				// Stopping clears the line, so no stale rates stay on screen.
				vTextBlockStats.Text = string.Empty;
			}
			else
			{
				m_DispatcherTimer_FPS.Start();
			}
		}

		private void RootFrame_Obscured(object sender, ObscuredEventArgs e)
		{
			// Tracks whether the frame is covered, as when the lock screen or a call screen shows.
			m_bIsObscured = true;
		}

		private void RootFrame_Unobscured(object sender, EventArgs e)
		{
			m_bIsObscured = false;
		}

		/// <summary>
		/// A tap inside the picture-in-picture player raises OnPIPClick. Inside the full player it
		/// shows its controls, or hides them again; anywhere else it hides them.
		/// </summary>
		private void RootVisual_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			// A hidden player ignores taps.
			if (this.Visibility != System.Windows.Visibility.Visible) return;
			Point vPoint = e.GetPosition(this);
			// The tap point is taken relative to this control, with the edges counting as inside.
			// For example, in a 480×270 control a tap at (100, 300) is outside.
			bool bIsInside = vPoint.X >= 0 && vPoint.Y >= 0 && vPoint.X <= this.ActualWidth && vPoint.Y <= this.ActualHeight;
			if (IsPIP)
			{
				EventHandler<EventArgs> vOnPIPClick = _OnPIPClick;
				if (bIsInside && vOnPIPClick != null)
				{
					vOnPIPClick(this, EventArgs.Empty);
				}
			}
			else
			{
				// A tap inside while the controls are hidden shows them. A tap inside while they
				// are shown hides them, and any tap outside hides them.
				VisualStateActivate(bIsInside && !_isPlayerActivated, true);
			}
		}

		private void ctlMediaElement_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			// The opacity adjustment is applied again on every size change, using the current
			// full-screen state.
			AntiBugSamsungAtivSOrLumia925OnHD(IsFullScreen);
		}
	}
}
