namespace TubeCastCore
{
    using Newtonsoft.Json;
    using System;
    using TubeCastCore;
    
    
    /// <summary>
    /// Only Name is read during conversion. It supplies the channel title.
    /// </summary>
    public class Author
    {
        
        public Author()
        {
            return;
        }

        [JsonProperty("name")]
        public virtual StringValue Name { get; set; }

        [JsonProperty("uri")]
        public virtual StringValue Uri { get; set; }

        [JsonProperty("yt$userId")]
        public virtual StringValue UserId { get; set; }
    }
}
