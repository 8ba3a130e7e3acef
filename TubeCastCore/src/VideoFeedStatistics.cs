namespace TubeCastCore
{
    using Newtonsoft.Json;
    using System;
    using TubeCastCore;
    
    
    /// <summary>
    /// View and favourite counts from "yt$statistics". Each is null when absent.
    /// </summary>
    public class VideoFeedStatistics
    {
        
        public VideoFeedStatistics()
        {
            return;
        }

        [JsonProperty("favoriteCount")]
        public virtual Nullable<ulong> favoriteCount { get; set; }

        [JsonProperty("viewCount")]
        public virtual Nullable<ulong> ViewCount { get; set; }
    }
}
