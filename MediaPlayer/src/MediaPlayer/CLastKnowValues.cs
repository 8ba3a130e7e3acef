using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using HttpHelperLib;

namespace MediaPlayer
{
    /// <summary>
    /// What outlives one player control: the renderer last chosen, the transport state last seen,
    /// and the controls that the picture-in-picture player published (BindControlValues).
    /// </summary>
    public static class CLastKnowValues
    {
        public static UPNPDevice s_UPNPDevice;
        public static CurrentTransportState State;

        public static MyWeakReference<myMediaElement> s_myMediaElement;
        public static MyWeakReference<ToggleButton> s_ctlBigPlayPause;
        public static MyWeakReference<Button> s_btnStopCast;
        public static MyWeakReference<mySlider> s_ctlSlider;
        public static MyWeakReference<mySlider> s_ctlVolume;
        public static MyWeakReference<TextBlock> s_ctltextTimeStart;
        public static MyWeakReference<TextBlock> s_ctltextTimeEnd;
        public static MyWeakReference<TextBlock> s_txtBuffering;
        public static MyWeakReference<Grid> s_ctlGridBuffering;
        public static MyWeakReference<ProgressLoading> s_ctlProgress;
    }
}
