namespace MediaPlayer
{
    /// <summary>
    /// The preview pictures shown while seeking (the SeekImage property)
    /// </summary>
    public class SeekImage
    {
    }
}
