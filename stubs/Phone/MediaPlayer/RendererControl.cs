// Stand-in for the control of the UPnP/DLNA renderers and cast devices behind UPNPService (finding
// them on the network and sending them orders): commanding other machines is not rebuilt. It finds
// none, so UPNPService's list holds the phone's own player only; and it sends no order: each one
// is answered "not sent" (false), and its callback is not called.
using System;

namespace MediaPlayer
{
    public class RendererControl : IMultimediaSink
    {
        public UPNPDevice Device { get; set; }

        public bool SendToTV(string sUrlOrId, string pTitleOptional, string pArtistOptional, TimeSpan pSeek, bool IsAudio, string sThumbnailURL, string sUrlOrIdAudio, MyAction a) { return false; }
        public bool GetTransportInfo(MyActionTransportState a) { return false; }
        public bool GetPositionInfo(CurrentTransportState pCurrentTransportState, MyActionPosition a) { return false; }
        public bool Seek(TimeSpan pTimeSpan, MyAction a) { return false; }
        public TimeSpan GetLastKnownSeek() { return TimeSpan.Zero; }
        public TimeSpan GetLastKnownDuration() { return TimeSpan.Zero; }
        public CurrentTransportState GetLastKnownTransportState() { return CurrentTransportState.NO_MEDIA_PRESENT; }
        public bool Play(MyAction a) { return false; }
        public bool Stop(MyAction a) { return false; }
        public bool Pause(MyAction a) { return false; }
        public bool SetVolume(int volume0To100, MyAction a) { return false; }
        public bool GetVolume(MyActionVolume a) { return false; }
        public bool SetMute(bool bIsMute, MyAction a) { return false; }
        public bool GetMute(MyActionMute a) { return false; }
    }
}
