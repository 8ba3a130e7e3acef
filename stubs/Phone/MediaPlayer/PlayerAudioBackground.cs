// Stand-in for the background-audio agent, the separate process that goes on playing a video's
// sound while the app is not in front: it is not rebuilt and plays no sound. It keeps the track
// and counts its position on the clock from where Play started it, so that the player carries on
// from there when the app comes back.
using System;

namespace PhoneClassLibrary1
{
    public class PlayerAudioBackground
    {
        private TimeSpan m_StartPosition;
        private DateTime m_StartedAt;

        public PlayerAudioBackground(string sSource, string sTitle, string sArtist)
        {
            Source = sSource;
            Title = sTitle;
            Artist = sArtist;
        }

        public string Source { get; private set; }
        public string Title { get; private set; }
        public string Artist { get; private set; }

        public void Play(TimeSpan pPosition)
        {
            m_StartPosition = pPosition;
            m_StartedAt = DateTime.UtcNow;
        }

        /// <summary>
        /// Stops the track and gives the position it had reached
        /// </summary>
        public TimeSpan Stop()
        {
            return m_StartPosition + (DateTime.UtcNow - m_StartedAt);
        }
    }
}
