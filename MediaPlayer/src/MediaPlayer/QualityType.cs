namespace MediaPlayer
{
    /// <summary>
    /// The qualities a video comes in, lowest first; stored in the settings as its number.
    /// </summary>
    public enum QualityType
    {
        None,
        Auto,
        LQ,
        SQ,
        HQ,
        SD,
        HD,
        FullHD,
        HD_60,
        FullHD_60,
        QHD_60,
        _4K_60
    }
}
