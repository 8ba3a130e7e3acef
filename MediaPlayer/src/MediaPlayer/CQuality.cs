namespace MediaPlayer
{
    /// <summary>
    /// One entry of the player's quality list: a quality, streamed or preloaded, video or sound
    /// only. Two entries with the same three values are equal.
    /// </summary>
    public class CQuality
    {
        public static readonly CQuality Auto = new CQuality() { QualityType = QualityType.Auto };

        public QualityType QualityType { get; set; }
        public bool IsPreloaded { get; set; }
        public bool IsAudio { get; set; }

        /// <summary>
        /// The name shown for the quality: that of its QualityType, with spaces for the
        /// underscores (HD_60 is "HD 60", _4K_60 is "4K 60").
        /// </summary>
        public string FriendlyName
        {
            get { return QualityType.ToString().TrimStart('_').Replace('_', ' '); }
        }

        public override bool Equals(object obj)
        {
            CQuality vOther = obj as CQuality;
            return vOther != null && vOther.QualityType == QualityType && vOther.IsPreloaded == IsPreloaded && vOther.IsAudio == IsAudio;
        }

        public override int GetHashCode()
        {
            return ((int)QualityType << 2) | (IsPreloaded ? 2 : 0) | (IsAudio ? 1 : 0);
        }
    }
}
