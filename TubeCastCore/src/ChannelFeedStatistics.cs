namespace TubeCastCore
{
    using Newtonsoft.Json;
    using System;
    using TubeCastCore;
    
    
    /// <summary>
    /// Channel view and subscriber counts. Both are required whenever this object is present.
    /// </summary>
    public class ChannelFeedStatistics
    {
        
        public ChannelFeedStatistics()
        {
            return;
        }

        [JsonProperty("subscriberCount")]
        public virtual Nullable<ulong> subscriberCount { get; set; }

        [JsonProperty("viewCount")]
        public virtual Nullable<ulong> ViewCount { get; set; }
    }
}
