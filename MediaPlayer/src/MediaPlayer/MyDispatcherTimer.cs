using System.Windows.Threading;

namespace MediaPlayer
{
    /// <summary>
    /// The timer of the player's controls: a DispatcherTimer, so it ticks on the UI thread.
    /// </summary>
    public class MyDispatcherTimer : DispatcherTimer
    {
    }
}
