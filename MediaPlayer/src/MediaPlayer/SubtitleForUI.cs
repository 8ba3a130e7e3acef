namespace MediaPlayer
{
    /// <summary>
    /// A subtitle track as the player offers it (the Subtitle property)
    /// </summary>
    public class SubtitleForUI
    {
    }
}
