// Stand-in for the data classes of the YouTube Data API v3 client library (not served here):
// only the members that TubeCastCore and its screens use, written from those callers.
namespace Google.Apis.YouTube.v3.Data
{
    using System;
    using System.Collections.Generic;
    using Newtonsoft.Json;

    public class Thumbnail
    {
        public virtual string Url { get; set; }
        public virtual long? Width { get; set; }
        public virtual long? Height { get; set; }
    }

    public class ThumbnailDetails
    {
        public virtual Thumbnail Default { get; set; }
        public virtual Thumbnail Medium { get; set; }
        public virtual Thumbnail High { get; set; }
        public virtual Thumbnail Standard { get; set; }
        public virtual Thumbnail Maxres { get; set; }
    }

    public class VideoSnippet
    {
        public virtual string Title { get; set; }
        public virtual string ChannelTitle { get; set; }
        public virtual string ChannelId { get; set; }
        public virtual string Description { get; set; }
        public virtual DateTime? PublishedAt { get; set; }
        public virtual string PublishedAtRaw { get; set; }
        public virtual ThumbnailDetails Thumbnails { get; set; }
    }

    public class VideoStatistics
    {
        public virtual ulong? ViewCount { get; set; }
        public virtual ulong? LikeCount { get; set; }
        public virtual ulong? DislikeCount { get; set; }
        public virtual ulong? FavoriteCount { get; set; }
    }

    public class VideoContentDetails
    {
        public virtual string Duration { get; set; }
    }

    public class VideoStatus
    {
    }

    public class Video
    {
        public virtual string Kind { get; set; }
        public virtual string Id { get; set; }
        public virtual VideoSnippet Snippet { get; set; }
        public virtual VideoStatistics Statistics { get; set; }
        public virtual VideoContentDetails ContentDetails { get; set; }
        public virtual VideoStatus Status { get; set; }
    }

    public class VideoListResponse
    {
        public virtual IList<Video> Items { get; set; }
    }

    public class ResourceId
    {
        [JsonProperty("kind")]
        public virtual string Kind { get; set; }
        [JsonProperty("videoId")]
        public virtual string VideoId { get; set; }
        [JsonProperty("channelId")]
        public virtual string ChannelId { get; set; }
        [JsonProperty("playlistId")]
        public virtual string PlaylistId { get; set; }
    }

    public class SearchResultSnippet
    {
        public virtual string Title { get; set; }
        public virtual string ChannelTitle { get; set; }
        public virtual string ChannelId { get; set; }
        public virtual string Description { get; set; }
        public virtual DateTime? PublishedAt { get; set; }
        public virtual string PublishedAtRaw { get; set; }
        public virtual ThumbnailDetails Thumbnails { get; set; }
    }

    public class SearchResult
    {
        public virtual string Kind { get; set; }
        public virtual ResourceId Id { get; set; }
        public virtual SearchResultSnippet Snippet { get; set; }
    }

    public class SearchListResponse
    {
        public virtual IList<SearchResult> Items { get; set; }
    }

    public class ActivitySnippet
    {
        public virtual string Type { get; set; }
    }

    public class ActivityContentDetailsRecommendation
    {
        public virtual ResourceId ResourceId { get; set; }
    }

    public class ActivityContentDetailsUpload
    {
        public virtual string VideoId { get; set; }
    }

    public class ActivityContentDetails
    {
        public virtual ActivityContentDetailsRecommendation Recommendation { get; set; }
        public virtual ActivityContentDetailsUpload Upload { get; set; }
    }

    public class Activity
    {
        public virtual ActivitySnippet Snippet { get; set; }
        public virtual ActivityContentDetails ContentDetails { get; set; }
    }

    /// <summary>The signed-in user's rating of one video: "like", "dislike" or "none".</summary>
    public class VideoRating
    {
        [JsonProperty("videoId")]
        public virtual string VideoId { get; set; }
        [JsonProperty("rating")]
        public virtual string Rating { get; set; }
    }

    public class VideoGetRatingResponse
    {
        [JsonProperty("items")]
        public virtual IList<VideoRating> Items { get; set; }
    }

    public class SubscriptionSnippet
    {
        [JsonProperty("resourceId")]
        public virtual ResourceId ResourceId { get; set; }
    }

    public class Subscription
    {
        [JsonProperty("id")]
        public virtual string Id { get; set; }
        [JsonProperty("snippet")]
        public virtual SubscriptionSnippet Snippet { get; set; }
    }

    public class SubscriptionListResponse
    {
        [JsonProperty("items")]
        public virtual IList<Subscription> Items { get; set; }
    }

    public class ChannelSnippet
    {
        [JsonProperty("title")]
        public virtual string Title { get; set; }
    }

    public class Channel
    {
        [JsonProperty("id")]
        public virtual string Id { get; set; }
        [JsonProperty("snippet")]
        public virtual ChannelSnippet Snippet { get; set; }
    }

    public class ChannelListResponse
    {
        [JsonProperty("items")]
        public virtual IList<Channel> Items { get; set; }
    }
}
