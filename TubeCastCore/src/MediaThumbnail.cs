namespace TubeCastCore
{
    using Newtonsoft.Json;
    using System;
    using TubeCastCore;
    
    
    /// <summary>
    /// One preview image. Name, taken from "yt$name", decides which ThumbnailDetails slot the image
    /// fills.
    /// </summary>
    public class MediaThumbnail
    {
        
        public MediaThumbnail()
        {
            return;
        }

        [JsonProperty("height")]
        public virtual Nullable<long> Height { get; set; }

        [JsonProperty("url")]
        public virtual string Url { get; set; }

        [JsonProperty("width")]
        public virtual Nullable<long> Width { get; set; }

        [JsonProperty("yt$name")]
        public virtual string Name { get; set; }
    }
}
