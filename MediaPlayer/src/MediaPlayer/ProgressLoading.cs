using System.Windows.Controls;

namespace MediaPlayer
{
    /// <summary>
    /// The player's loading indicator: a progress bar whose running dots show only while its
    /// animation is on.
    /// </summary>
    public class ProgressLoading : ProgressBar
    {
        public void BeginAnimation()
        {
            IsIndeterminate = true;
        }

        public void StopAnimation()
        {
            IsIndeterminate = false;
        }
    }
}
