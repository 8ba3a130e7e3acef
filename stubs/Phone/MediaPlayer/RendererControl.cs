// Stand-in for the control of the UPnP/DLNA renderers and cast devices behind UPNPService (finding
// them on the network and sending them orders): commanding other machines is not rebuilt. It finds
// none, so UPNPService's list holds the phone's own player only; and it sends no order: each one
// is answered "not sent" (false), also through its callback.
using System;

namespace MediaPlayer
{
    public class RendererControl : IMultimediaSink
    {
        public UPNPDevice Device { get; set; }

        private static bool NotSent(MyAction a)
        {
            if (a != null)
                a(false);
            return false;
        }

        public bool SendToTV(string sUrlOrId, string pTitleOptional, string pArtistOptional, TimeSpan pSeek, bool IsAudio, string sThumbnailURL, string sUrlOrIdAudio, MyAction a) { return NotSent(a); }
        public bool GetTransportInfo(MyActionTransportState a) { if (a != null) a(false, GetLastKnownTransportState(), CurrentTransportStatus.ERROR_OCCURRED); return false; }
        public bool GetPositionInfo(CurrentTransportState pCurrentTransportState, MyActionPosition a) { if (a != null) a(false, TimeSpan.Zero, TimeSpan.Zero); return false; }
        public bool Seek(TimeSpan pTimeSpan, MyAction a) { return NotSent(a); }
        public TimeSpan GetLastKnownSeek() { return TimeSpan.Zero; }
        public TimeSpan GetLastKnownDuration() { return TimeSpan.Zero; }
        public CurrentTransportState GetLastKnownTransportState() { return CurrentTransportState.NO_MEDIA_PRESENT; }
        public bool Play(MyAction a) { return NotSent(a); }
        public bool Stop(MyAction a) { return NotSent(a); }
        public bool Pause(MyAction a) { return NotSent(a); }
        public bool SetVolume(int volume0To100, MyAction a) { return NotSent(a); }
        public bool GetVolume(MyActionVolume a) { if (a != null) a(false, 0); return false; }
        public bool SetMute(bool bIsMute, MyAction a) { return NotSent(a); }
        public bool GetMute(MyActionMute a) { if (a != null) a(false, false); return false; }
    }
}
