namespace TubeCastCore
{
    using Google.Apis.YouTube.v3.Data;

    /// <summary>
    /// A search result that also carries the statistics and content details that the converters
    /// read from the feed, so the screens can show them without another request.
    /// </summary>
    public class mySearchResult : SearchResult
    {
        public virtual VideoStatistics Statistics { get; set; }

        public virtual VideoContentDetails ContentDetails { get; set; }
    }
}
