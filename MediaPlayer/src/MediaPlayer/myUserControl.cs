using System.Windows.Controls;
using HttpHelperLib;

namespace MediaPlayer
{
    /// <summary>
    /// Base of the app's user controls: DisposeUserControl runs once the page that shows the
    /// control has been left for good (see UIHelper.HandleDispose).
    /// </summary>
    public class myUserControl : UserControl
    {
        public myUserControl()
        {
            UIHelper.HandleDispose(this, DisposeUserControl);
        }

        /// <summary>
        /// Releases what the control attached outside itself (handlers on the frame, timers...)
        /// </summary>
        protected virtual void DisposeUserControl()
        {
        }
    }
}
