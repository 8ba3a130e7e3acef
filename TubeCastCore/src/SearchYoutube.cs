/*
 * Maps search-result JSON entries into YouTube Data API v3 SearchResult objects. Newtonsoft fills
 * a SearchEntry per hit, whose text fields are RunsText lists of TextRun, and the converters read
 * only the first run of each. The caller picks the video, channel or playlist converter to suit
 * the entry, and each builds content details, thumbnails, an id and a snippet. A protocol-relative
 * thumbnail url is rewritten in place on ThumbnailInfo, so converting an entry also changes it.
 */
using Google.Apis.YouTube.v3.Data;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace TubeCastCore
{
    public class TextRun
    {
        [JsonProperty("text")]
        public virtual string Value { get; set; }
    }

    /// <summary>
    /// Text split into runs; every converter reads only Values[0], so a present RunsText with an
    /// empty runs list makes that indexing fail.
    /// </summary>
    public class RunsText
    {
        [JsonProperty("item_type")]
        public virtual string ItemType { get; set; }
        [JsonProperty("runs")]
        public virtual IList<TextRun> Values { get; set; }
    }

    public class ThumbnailInfo
    {
        [JsonProperty("url")]
        public virtual string Url { get; set; }
    }

    public class EndPoint
    {
        [JsonProperty("click_tracking_params")]
        public virtual string ClickTackingParams { get; set; }
        [JsonProperty("url")]
        public virtual string Url { get; set; }
    }

    /// <summary>
    /// One search hit; which properties are filled depends on the kind of hit, and each converter
    /// checks for null only on the properties it guards explicitly.
    /// </summary>
    public class SearchEntry
    {
        [JsonProperty("item_type")]
        public virtual string ItemType { get; set; }
        [JsonProperty("endpoint")]
        public virtual EndPoint EndPoint { get; set; }
        [JsonProperty("title")]
        public virtual RunsText Title { get; set; }
        [JsonProperty("thumbnail_info")]
        public virtual ThumbnailInfo ThumbnailInfo { get; set; }
        [JsonProperty("subscriber_count")]
        public virtual RunsText SubscriberCount { get; set; }
        [JsonProperty("video_count")]
        public virtual RunsText VideoCount { get; set; }
        /// <summary>
        /// The encrypted_id value becomes the video id in the video converter.
        /// </summary>
        [JsonProperty("encrypted_id")]
        public virtual string Id { get; set; }
        [JsonProperty("length")]
        public virtual RunsText Duration { get; set; }
        [JsonProperty("short_byline")]
        public virtual RunsText ChannelTitle { get; set; }
        [JsonProperty("view_count")]
        public virtual RunsText ViewCount { get; set; }
        [JsonProperty("video_count_short")]
        public virtual RunsText VideoCountInPlaylist { get; set; }
        [JsonProperty("playlist_id")]
        public virtual string PlaylistId { get; set; }

        // Get the default value if it is empty or null.
        public static string DefaultValue(string sValue, string DefaultIfEmptyOrNull)
        {
            if (string.IsNullOrEmpty(sValue))
            {
                return DefaultIfEmptyOrNull;
            }

            return sValue;
        }

        public SearchResult ConvertToAPIV3_SearchVideo()
        {
            VideoContentDetails videoContentDetail = new VideoContentDetails();
            // The first run's text is copied as the duration without any reformatting.
            if (Duration != null)
            {
                videoContentDetail.Duration = Duration.Values[0].Value;
            }

            ThumbnailDetails thumbnailDetails = new ThumbnailDetails();
            if (this.ThumbnailInfo != null)
            {
                if (this.ThumbnailInfo.Url.StartsWith("//"))
                {
                    // Workaround for thumbail apprearing sometimes inside Bing Maps if the url starts with '//'.
                    this.ThumbnailInfo.Url = "https:" + this.ThumbnailInfo.Url;
                }

                // http://i.ytimg.com/vi/Gc1mURXH1Js/hqdefault.jpg
                // http://i.ytimg.com/vi/Gc1mURXH1Js/default.jpg
                // http://i.ytimg.com/vi/Gc1mURXH1Js/mqdefault.jpg
                Match match = new Regex(".+/").Match(this.ThumbnailInfo.Url);
                if (match.Success)
                {
                    string matchValue = match.Value;
                    thumbnailDetails.High = new Thumbnail { Url = matchValue + "hqdefault.jpg", Width = 480, Height = 360 };
                    thumbnailDetails.Default = new Thumbnail { Url = matchValue + "default.jpg", Width = 120, Height = 90 };
                    thumbnailDetails.Medium = new Thumbnail { Url = matchValue + "mqdefault.jpg", Width = 320, Height = 180 };
                }
            }
            // Any exception while building the result, such as a null ViewCount or a digit string
            // too large for ulong, returns null; the duration and thumbnail steps above run
            // outside this try.
            try
            {
                // The view count keeps only the digits of the first run: "1,234,567 views" becomes
                // 1234567, text with no digits becomes 0, and an empty runs list gives 0.
                // ChannelId is set to "" and Description to null.
                mySearchResult videoResult = new mySearchResult()
                {
                    Kind = "youtube#video",
                    Id = new ResourceId
                    {
                        VideoId = this.Id,
                        Kind = "youtube#video"
                    },
                    Statistics = new VideoStatistics
                    {
                        ViewCount = (ViewCount.Values.Count > 0) ? ulong.Parse(DefaultValue(Regex.Replace(ViewCount.Values[0].Value, "[^\\d]", ""), "0")) : 0
                    },
                    ContentDetails = videoContentDetail,
                    Snippet = new SearchResultSnippet
                    {
                        ChannelTitle = (this.ChannelTitle != null) ? this.ChannelTitle.Values[0].Value : null,
                        ChannelId = "",
                        Title = (this.Title != null) ? this.Title.Values[0].Value : null,
                        Description = null,
                        Thumbnails = thumbnailDetails
                    }
                };

                return videoResult;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public SearchResult ConvertToAPIV3_SearchChannel()
        {
            // Same duration handling as the video converter.
            VideoContentDetails videoContentDetail = new VideoContentDetails();
            if (Duration != null)
            {
                videoContentDetail.Duration = Duration.Values[0].Value;
            }

            ThumbnailDetails thumbnailDetails = new ThumbnailDetails();
            if (this.ThumbnailInfo != null)
            {
                if (this.ThumbnailInfo.Url.StartsWith("//"))
                {
                    // Workaround for thumbail apprearing sometimes inside Bing Maps if the url starts with '//'.
                    this.ThumbnailInfo.Url = "https:" + this.ThumbnailInfo.Url;
                }

                // Only the Default thumbnail is set, using the url as given with no size variants
                // or dimensions.
                thumbnailDetails.Default = new Thumbnail { Url = this.ThumbnailInfo.Url };
            }

            string ChannelId = null;
            if (this.EndPoint != null)
            {
                // Captures everything after /channel/, so /channel/UCabc gives UCabc; with no
                // EndPoint or no match ChannelId stays null.
                Match match = new Regex("/channel/(.+)").Match(this.EndPoint.Url);
                if (match != null && match.Success)
                {
                    ChannelId = match.Groups[1].Value;
                }
            }

            // The title is the fallback channel title; a /user/ url below replaces it.
            string channelTitle = (this.Title != null) ? this.Title.Values[0].Value : null;
            if (this.EndPoint != null)
            {
                // A url such as /user/somename sets the channel title to somename, the text after
                // /user/.
                Match match = new Regex("/user/(.+)").Match(this.EndPoint.Url);
                if (match != null && match.Success)
                {
                    channelTitle = match.Groups[1].Value;
                }
            }

            // There is no try here, so a parse failure propagates to the caller. The channel id
            // goes into Id.VideoId and Snippet.ChannelId, and the video count, with non-digits
            // stripped as in the video converter, is stored in Statistics.ViewCount.
            mySearchResult channelResult = new mySearchResult()
            {
                Kind = "youtube#channel",
                Id = new ResourceId
                {
                    VideoId = ChannelId,
                    Kind = "youtube#channel"
                },
                Statistics = new VideoStatistics
                {
                    ViewCount = (VideoCount.Values.Count > 0) ? ulong.Parse(DefaultValue(Regex.Replace(VideoCount.Values[0].Value, "[^\\d]", ""), "0")) : 0
                },
                ContentDetails = videoContentDetail,
                Snippet = new SearchResultSnippet
                {
                    ChannelTitle = channelTitle,
                    ChannelId = ChannelId,
                    Title = (this.Title != null) ? this.Title.Values[0].Value : null,
                    Description = null,
                    Thumbnails = thumbnailDetails
                }
            };

            return channelResult;
        }

        public SearchResult ConvertToAPIV3_SearchPlaylist()
        {
            // Same duration handling as the video converter.
            VideoContentDetails videoContentDetail = new VideoContentDetails();
            if (Duration != null)
            {
                videoContentDetail.Duration = Duration.Values[0].Value;
            }

            ThumbnailDetails thumbnailDetails = new ThumbnailDetails();
            if (this.ThumbnailInfo != null)
            {
                if (this.ThumbnailInfo.Url.StartsWith("//"))
                {
                    // Workaround for thumbail apprearing sometimes inside Bing Maps if the url starts with '//'.
                    this.ThumbnailInfo.Url = "https:" + this.ThumbnailInfo.Url;
                }

                // http://i.ytimg.com/vi/Gc1mURXH1Js/hqdefault.jpg
                // http://i.ytimg.com/vi/Gc1mURXH1Js/default.jpg
                // http://i.ytimg.com/vi/Gc1mURXH1Js/mqdefault.jpg
                Match match = new Regex(".+/").Match(this.ThumbnailInfo.Url);
                // Same greedy prefix as the video converter, but the three thumbnails get no Width
                // or Height.
                if (match.Success)
                {
                    string matchValue = match.Value;
                    thumbnailDetails.High = new Thumbnail { Url = matchValue + "hqdefault.jpg" };
                    thumbnailDetails.Default = new Thumbnail { Url = matchValue + "default.jpg" };
                    thumbnailDetails.Medium = new Thumbnail { Url = matchValue + "mqdefault.jpg" };
                }
            }

            // The id carries PlaylistId rather than a video id; Statistics is left empty and
            // ChannelId null, and no exception is caught here.
            mySearchResult playlistResult = new mySearchResult()
            {
                Kind = "youtube#playlist",
                Id = new ResourceId
                {
                    PlaylistId = this.PlaylistId,
                    Kind = "youtube#playlist"
                },
                Statistics = new VideoStatistics
                {
                },
                ContentDetails = videoContentDetail,
                Snippet = new SearchResultSnippet
                {
                    ChannelTitle = (this.ChannelTitle != null) ? this.ChannelTitle.Values[0].Value : null,
                    ChannelId = null,
                    Title = (this.Title != null) ? this.Title.Values[0].Value : null,
                    Description = null,
                    Thumbnails = thumbnailDetails
                }
            };

            return playlistResult;
        }
    }
}
