namespace TubeCastCore
{
    using Newtonsoft.Json;
    using Google.Apis.YouTube.v3.Data;
    using TubeCastCore;
    
    
    /// <summary>
    /// The root object for a comment feed. NextPageToken has no JSON mapping and is set by the
    /// caller.
    /// </summary>
    public class CommentListResponse
    {
        
        public CommentListResponse()
        {
            return;
        }

        public string NextPageToken { get; set; }

        [JsonProperty("feed")]
        public virtual CommentsListFeed feed { get; set; }
    }
}
