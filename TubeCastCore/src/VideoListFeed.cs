namespace TubeCastCore
{
    using Google.Apis.YouTube.v3.Data;
    using Newtonsoft.Json;
    using System.Collections.Generic;
    using TubeCastCore;
    
    
    /// <summary>
    /// A single-entry form of the feed, where "entry" is one object instead of an array.
    /// </summary>
    internal class VideoListFeed
    {
        public VideoListFeed()
        {
            return;
        }

        [JsonProperty("id")]
        public virtual StringValue Id { get; set; }

        [JsonProperty("entry")]
        public virtual VideoFeed Item { get; set; }

        [JsonProperty("openSearch$totalResults")]
        public virtual IntegerValue TotalResults { get; set; }

        [JsonProperty("openSearch$itemsPerPage")]
        public virtual IntegerValue ItemsPerPage { get; set; }

        /// <summary>
        /// Returns an empty list when there is no entry, and otherwise a list of exactly one video.
        /// </summary>
        public VideoListResponse ConvertToAPIV3()
        {
            VideoListResponse videoListResponse = new VideoListResponse();
            videoListResponse.Items = new List<Video>();
            if (this.Item != null)
            {
                videoListResponse.Items.Add(this.Item.ConvertToAPIV3());
            }
            return videoListResponse;
        }
    }
}
