namespace TubeCastCore
{
    using Newtonsoft.Json;
    using System.Collections;
    using System.Collections.Generic;
    using TubeCastCore;
    
    
    /// <summary>
    /// A link in an entry. Its optional "entry" list lets an entry embed other entries, and these
    /// are unwrapped in NewsFeedListResponse.ConvertToAPIV3.
    /// </summary>
    public class Link
    {
        
        public Link()
        {
            return;
        }

        [JsonProperty("href")]
        public virtual string Href { get; set; }

        [JsonProperty("rel")]
        public virtual string Rel { get; set; }

        [JsonProperty("type")]
        public virtual string type { get; set; }

        [JsonProperty("entry")]
        public virtual IList<VideoFeed> Items { get; set; }
    }
}
