namespace TubeCastCore
{
    using Newtonsoft.Json;
    using TubeCastCore;
    
    
    /// <summary>
    /// The duration of a video in whole seconds, read from "yt$duration".
    /// </summary>
    public class MediaDuration
    {
        
        public MediaDuration()
        {
            return;
        }

        [JsonProperty("seconds")]
        public virtual int Seconds { get; set; }
    }
}
