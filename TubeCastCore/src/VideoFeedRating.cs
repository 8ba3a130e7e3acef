namespace TubeCastCore
{
    using Newtonsoft.Json;
    using System;
    using TubeCastCore;
    
    
    /// <summary>
    /// Like and dislike counts. Either may be absent, and is then null.
    /// </summary>
    public class VideoFeedRating
    {
        
        public VideoFeedRating()
        {
            return;
        }

        [JsonProperty("numDislikes")]
        public virtual Nullable<ulong> numDislikes { get; set; }

        [JsonProperty("numLikes")]
        public virtual Nullable<ulong> numLikes { get; set; }
    }
}
