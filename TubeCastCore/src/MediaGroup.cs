namespace TubeCastCore
{
    using Newtonsoft.Json;
    using System.Collections;
    using System.Collections.Generic;
    using TubeCastCore;
    
    
    /// <summary>
    /// The media group of an entry. Its thumbnail list takes precedence over the entry-level one
    /// during conversion.
    /// </summary>
    public class MediaGroup
    {
        
        public MediaGroup()
        {
            return;
        }

        [JsonProperty("media$description")]
        public virtual StringValue Description { get; set; }

        [JsonProperty("media$title")]
        public virtual StringValue Title { get; set; }

        [JsonProperty("media$thumbnail")]
        public virtual IList<MediaThumbnail> MediaThumbnail { get; set; }

        [JsonProperty("yt$duration")]
        public virtual MediaDuration Duration { get; set; }

        [JsonProperty("yt$uploaderId")]
        public virtual StringValue UploaderId { get; set; }

        [JsonProperty("yt$videoid")]
        public virtual StringValue VideoId { get; set; }
    }
}
