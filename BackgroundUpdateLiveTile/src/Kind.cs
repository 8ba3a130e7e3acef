/*
 * Lists item kinds with fixed numeric values from one to six.
 */
namespace BackgroundUpdateLiveTile
{
    public enum Kind{
        /// <summary>
        /// Implicitly zero, so a default or uninitialized Kind reads as Unknown.
        /// </summary>
        Unknown,
        Video = 1,
        Channel = 2,
        Playlist = 3,
        Me = 4,
        GuideCategory = 5,
        VideoCategory = 6
    }
}
