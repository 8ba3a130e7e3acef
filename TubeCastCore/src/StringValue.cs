namespace TubeCastCore
{
    using Newtonsoft.Json;
    using System;
    using TubeCastCore;
    
    
    /// <summary>
    /// The wrapper for string fields in the feed, where the text is held under "$t".
    /// </summary>
    public class StringValue
    {
        
        public StringValue()
        {
            return;
        }

        [JsonProperty("$t")]
        public virtual string Value { get; set; }

        [JsonProperty("type")]
        public virtual string Type { get; set; }
    }
}
