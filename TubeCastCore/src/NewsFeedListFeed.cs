namespace TubeCastCore
{
    using Google.Apis.YouTube.v3.Data;
    using Newtonsoft.Json;
    using System.Collections;
    using System.Collections.Generic;
    using TubeCastCore;
    
    
    /// <summary>
    /// The feed object deserialized from the "feed" key. Items holds the JSON "entry" array.
    /// </summary>
    public class NewsFeedListFeed
    {
        public NewsFeedListFeed()
        {
            return;
        }

        [JsonProperty("id")]
        public virtual StringValue Id { get; set; }

        [JsonProperty("entry")]
        public virtual IList<VideoFeed> Items { get; set; }

        [JsonProperty("openSearch$totalResults")]
        public virtual IntegerValue TotalResults { get; set; }

        [JsonProperty("openSearch$itemsPerPage")]
        public virtual IntegerValue ItemsPerPage { get; set; }

        /// <summary>
        /// Delegates each entry to VideoFeed.ConvertToAPIV3. Throws if Items is null or if any
        /// entry lacks a media group.
        /// </summary>
        public VideoListResponse ConvertToAPIV3()
        {
            VideoListResponse videoListResponse = new VideoListResponse();
            videoListResponse.Items = new List<Video>();
            foreach (VideoFeed item in this.Items)
            {
                videoListResponse.Items.Add(item.ConvertToAPIV3());
            }
            return videoListResponse;
        }
    }
}
