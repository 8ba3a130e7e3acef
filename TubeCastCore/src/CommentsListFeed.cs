namespace TubeCastCore
{
    using Newtonsoft.Json;
    using System.Collections;
    using System.Collections.Generic;
    using Google.Apis.YouTube.v3.Data;
    using TubeCastCore;
    
    
    /// <summary>
    /// Comment entries are deserialized straight into the YouTube API Comment type.
    /// </summary>
    public class CommentsListFeed
    {
        
        public CommentsListFeed()
        {
            return;
        }

        [JsonProperty("id")]
        public virtual StringValue Id { get; set; }

        [JsonProperty("entry")]
        public virtual IList<Comment> Items { get; set; }

        [JsonProperty("openSearch$totalResults")]
        public virtual IntegerValue TotalResults { get; set; }

        [JsonProperty("openSearch$itemsPerPage")]
        public virtual IntegerValue ItemsPerPage { get; set; }
    }
}
