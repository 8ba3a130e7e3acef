using System.Windows.Controls;

namespace MediaPlayer
{
    /// <summary>
    /// The player's position and volume slider
    /// </summary>
    public class mySlider : Slider
    {
    }
}
