using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace MediaPlayer
{
    /// <summary>
    /// The sink of the phone's own player: it drives the player's MediaElement, on the UI thread,
    /// and answers each order through its callback when one is given.
    /// </summary>
    public class PlayerMediaElement : IMultimediaSink
    {
        private readonly MediaElement m_MediaElement;
        private bool m_bIsOpening;
        private MyAction m_aOpened;
        private TimeSpan m_SeekOnOpen;
        private bool m_bIsStopped;
        private TimeSpan m_StoppedAt;

        public PlayerMediaElement(MediaElement pMediaElement)
        {
            m_MediaElement = pMediaElement;
            m_MediaElement.MediaOpened += MediaElement_MediaOpened;
            m_MediaElement.MediaFailed += MediaElement_MediaFailed;
            m_MediaElement.CurrentStateChanged += MediaElement_CurrentStateChanged;
        }

        public UPNPDevice Device { get; set; }

        /// <summary>
        /// True when the last pause came through Pause; false when the player paused by itself,
        /// or has played since.
        /// </summary>
        public bool IsLastPauseAskedByAPI { get; private set; }

        /// <summary>
        /// Opens sUrlOrId and plays it from pSeek; a is answered once the media has opened or failed.
        /// </summary>
        public bool SendToTV(string sUrlOrId, string pTitleOptional, string pArtistOptional, TimeSpan pSeek, bool IsAudio, string sThumbnailURL, string sUrlOrIdAudio, MyAction a)
        {
            m_bIsOpening = true;
            m_aOpened = a;
            m_SeekOnOpen = pSeek;
            m_bIsStopped = false;
            IsLastPauseAskedByAPI = false;
            // Cleared first, so that the same address opens again
            m_MediaElement.Source = null;
            m_MediaElement.Source = new Uri(sUrlOrId, UriKind.RelativeOrAbsolute);
            return true;
        }

        private void MediaElement_MediaOpened(object sender, RoutedEventArgs e)
        {
            if (m_bIsOpening)
            {
                m_bIsOpening = false;
                m_MediaElement.Position = m_SeekOnOpen;
                m_MediaElement.Play();
                Answer(m_aOpened, true);
            }
        }

        private void MediaElement_MediaFailed(object sender, ExceptionRoutedEventArgs e)
        {
            if (m_bIsOpening)
            {
                m_bIsOpening = false;
                Answer(m_aOpened, false);
            }
        }

        private void MediaElement_CurrentStateChanged(object sender, RoutedEventArgs e)
        {
            CLastKnowValues.State = GetLastKnownTransportState();
        }

        private static void Answer(MyAction a, bool bRes)
        {
            if (a != null)
                a(bRes);
        }

        public bool GetTransportInfo(MyActionTransportState a)
        {
            if (a != null)
                a(true, GetLastKnownTransportState(), CurrentTransportStatus.OK);
            return true;
        }

        public bool GetPositionInfo(CurrentTransportState pCurrentTransportState, MyActionPosition a)
        {
            if (a != null)
                a(true, GetLastKnownSeek(), GetLastKnownDuration());
            return true;
        }

        public bool Seek(TimeSpan pTimeSpan, MyAction a)
        {
            m_bIsStopped = false;
            m_MediaElement.Position = pTimeSpan;
            Answer(a, true);
            return true;
        }

        /// <summary>
        /// The position, or once stopped the position where Stop found the player (a stopped
        /// MediaElement is back at the start).
        /// </summary>
        public TimeSpan GetLastKnownSeek()
        {
            return m_bIsStopped ? m_StoppedAt : m_MediaElement.Position;
        }

        public TimeSpan GetLastKnownDuration()
        {
            return m_MediaElement.NaturalDuration.HasTimeSpan ? m_MediaElement.NaturalDuration.TimeSpan : TimeSpan.Zero;
        }

        public CurrentTransportState GetLastKnownTransportState()
        {
            switch (m_MediaElement.CurrentState)
            {
                case MediaElementState.Playing:
                    return CurrentTransportState.PLAYING;
                case MediaElementState.Paused:
                    return CurrentTransportState.PAUSED_PLAYBACK;
                case MediaElementState.Opening:
                case MediaElementState.Buffering:
                case MediaElementState.AcquiringLicense:
                case MediaElementState.Individualizing:
                    return CurrentTransportState.TRANSITIONING;
                case MediaElementState.Closed:
                    return CurrentTransportState.NO_MEDIA_PRESENT;
                default:
                    return CurrentTransportState.STOPPED;
            }
        }

        public bool Play(MyAction a)
        {
            m_bIsStopped = false;
            IsLastPauseAskedByAPI = false;
            m_MediaElement.Play();
            Answer(a, true);
            return true;
        }

        public bool Stop(MyAction a)
        {
            if (!m_bIsStopped)
            {
                m_StoppedAt = m_MediaElement.Position;
                m_bIsStopped = true;
            }
            m_MediaElement.Stop();
            Answer(a, true);
            return true;
        }

        public bool Pause(MyAction a)
        {
            IsLastPauseAskedByAPI = true;
            m_MediaElement.Pause();
            Answer(a, true);
            return true;
        }

        public bool SetVolume(int volume0To100, MyAction a)
        {
            m_MediaElement.Volume = volume0To100 / 100d;
            Answer(a, true);
            return true;
        }

        public bool GetVolume(MyActionVolume a)
        {
            if (a != null)
                a(true, (int)Math.Round(m_MediaElement.Volume * 100));
            return true;
        }

        public bool SetMute(bool bIsMute, MyAction a)
        {
            m_MediaElement.IsMuted = bIsMute;
            Answer(a, true);
            return true;
        }

        public bool GetMute(MyActionMute a)
        {
            if (a != null)
                a(true, m_MediaElement.IsMuted);
            return true;
        }
    }
}
