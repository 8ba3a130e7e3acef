namespace TubeCastCore
{
    using Google.Apis.YouTube.v3.Data;
    using Newtonsoft.Json;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml;
    using TubeCastCore;
    
    
    public class NewsFeedListResponse
    {
        
        public NewsFeedListResponse()
        {
            return;
        }

        public string NextPageToken { get; set; }

        [JsonProperty("feed")]
        public virtual NewsFeedListFeed feed { get; set; }

        /// <summary>
        /// Converts every feed entry into a Video. Throws if feed or feed.Items is null. An entry
        /// that has a link with an embedded entry list is replaced by the first entry in that list.
        /// </summary>
        public VideoListResponse ConvertToAPIV3()
        {
            VideoListResponse videoListResponse = new VideoListResponse();
            videoListResponse.Items = new List<Video>();
            foreach (VideoFeed i in this.feed.Items)
            {
                VideoFeed item = i;
                Link link = null;
                if (item.Links != null)
                {
                    // Only the first link that carries an entry list is used. The links after it
                    // are ignored even if this one's list is empty.
                    link = item.Links.FirstOrDefault<Link>((Link a) => a.Items != null);
                    if (link != null && link.Items.Count > 0)
                    {
                        // From here on, every field is read from the embedded entry instead of the
                        // outer one.
                        item = link.Items[0];
                    }
                }
                Video video = new Video();
                video.Snippet = new VideoSnippet();
                if (item.Title != null)
                {
                    video.Snippet.Title = item.Title.Value;
                }
                if (item.Author != null && item.Author.Count > 0)
                {
                    video.Snippet.ChannelTitle = item.Author[0].Name.Value;
                }
                VideoContentDetails videoContentDetail = new VideoContentDetails();
                video.ContentDetails = videoContentDetail;
                ThumbnailDetails thumbnailDetail = new ThumbnailDetails();
                video.Snippet.Thumbnails = thumbnailDetail;
                // When a media group is present, VideoId, UploaderId, Description and Duration
                // must all be non-null, or this block throws.
                if (item.Media != null)
                {
                    video.Id = item.Media.VideoId.Value;
                    video.Snippet.ChannelId = item.Media.UploaderId.Value;
                    video.Snippet.Description = item.Media.Description.Value;
                    // Seconds is converted to an ISO 8601 duration through XmlConvert, so 125
                    // seconds becomes "PT2M5S".
                    videoContentDetail.Duration = XmlConvert.ToString(TimeSpan.FromSeconds((double)item.Media.Duration.Seconds));
                }
                else
                {
                    video.Id = (item.VideoId != null ? item.VideoId.Value : null);
                    video.Snippet.ChannelId = (item.ChannelId != null ? item.ChannelId.Value : null);
                }
                // Thumbnails from the media group take precedence. The entry-level list is used
                // only when the group has none.
                IList<MediaThumbnail> mediaThumbnails = (item.Media != null && item.Media.MediaThumbnail != null ? item.Media.MediaThumbnail : item.MediaThumbnail);
                if (mediaThumbnails != null)
                {
                    foreach (MediaThumbnail mediaThumbnail in mediaThumbnails)
                    {
                        Thumbnail thumbnail = new Thumbnail();
                        thumbnail.Url = mediaThumbnail.Url;
                        thumbnail.Width = mediaThumbnail.Width;
                        thumbnail.Height = mediaThumbnail.Height;
                        string name = mediaThumbnail.Name;
                        // Names are matched exactly and are case-sensitive. An unknown name falls
                        // through to Default, so the last unknown or "default" entry in the list
                        // wins.
                        if (name == "default")
                        {
                            thumbnailDetail.Default = thumbnail;
                        }
                        else if (name == "mqdefault")
                        {
                            thumbnailDetail.Medium = thumbnail;
                        }
                        else if (name == "hqdefault")
                        {
                            thumbnailDetail.High = thumbnail;
                        }
                        else if (name == "sqdefault")
                        {
                            thumbnailDetail.Standard = thumbnail;
                        }
                        else if (name == "maxdefault")
                        {
                            thumbnailDetail.Maxres = thumbnail;
                        }
                        else
                        {
                            thumbnailDetail.Default = thumbnail;
                        }
                    }
                }
                else
                {
                    Thumbnail thumbnail1 = new Thumbnail();
                    thumbnail1.Width = new long?(120L);
                    thumbnail1.Height = new long?(90L);
                    thumbnail1.Url = string.Format("https://i.ytimg.com/vi/{0}/default.jpg", video.Id);
                    thumbnailDetail.Default = thumbnail1;
                    Thumbnail thumbnail2 = new Thumbnail();
                    thumbnail2.Width = new long?(320L);
                    thumbnail2.Height = new long?(180L);
                    thumbnail2.Url = string.Format("https://i.ytimg.com/vi/{0}/mqdefault.jpg", video.Id);
                    thumbnailDetail.Medium = thumbnail2;
                    Thumbnail thumbnail3 = new Thumbnail();
                    thumbnail3.Width = new long?(480L);
                    thumbnail3.Height = new long?(360L);
                    thumbnail3.Url = string.Format("https://i.ytimg.com/vi/{0}/hqdefault.jpg", video.Id);
                    thumbnailDetail.High = thumbnail3;
                }
                // PublishedAtRaw keeps the source text even when parsing fails and PublishedAt
                // stays null.
                if (item.Published != null)
                {
                    try
                    {
                        DateTime dateTime = new DateTime();
                        // TryParse uses the current culture, so the same text can parse
                        // differently on different devices.
                        if (DateTime.TryParse(item.Published.Value, out dateTime))
                        {
                            video.Snippet.PublishedAt = new DateTime?(dateTime);
                        }
                    }
                    catch (Exception)
                    {
                    }
                    video.Snippet.PublishedAtRaw = item.Published.Value;
                }
                video.Kind = "youtube#video";
                VideoStatistics videoStatistic = new VideoStatistics();
                if (item.Statistics != null)
                {
                    videoStatistic.ViewCount = item.Statistics.ViewCount;
                    videoStatistic.FavoriteCount = item.Statistics.favoriteCount;
                }
                if (item.Rating != null)
                {
                    videoStatistic.LikeCount = item.Rating.numLikes;
                    videoStatistic.DislikeCount = item.Rating.numDislikes;
                }
                video.Statistics = videoStatistic;
                videoListResponse.Items.Add(video);
            }
            return videoListResponse;
        }

        /// <summary>
        /// Maps entries to video search results. Unlike ConvertToAPIV3, entries without a media
        /// group get no Id at all, and linked entries are not unwrapped.
        /// </summary>
        public SearchListResponse ConvertToAPIV3_SearchVideo()
        {
            SearchListResponse searchListResponse = new SearchListResponse();
            searchListResponse.Items = new List<SearchResult>();
            foreach (VideoFeed i in this.feed.Items)
            {
                mySearchResult _mySearchResult = new mySearchResult();
                _mySearchResult.Snippet = new SearchResultSnippet();
                if (i.Title != null)
                {
                    _mySearchResult.Snippet.Title = i.Title.Value;
                }
                if (i.Author != null && i.Author.Count > 0)
                {
                    _mySearchResult.Snippet.ChannelTitle = i.Author[0].Name.Value;
                }
                VideoContentDetails videoContentDetail = new VideoContentDetails();
                _mySearchResult.ContentDetails = videoContentDetail;
                ThumbnailDetails thumbnailDetail = new ThumbnailDetails();
                _mySearchResult.Snippet.Thumbnails = thumbnailDetail;
                if (i.Media != null)
                {
                    // The media group's VideoId and the other fields read here must be non-null
                    // when the group exists.
                    _mySearchResult.Id = new ResourceId()
                    {
                        VideoId = i.Media.VideoId.Value,
                        Kind = "youtube#video"
                    };
                    _mySearchResult.Snippet.ChannelId = i.Media.UploaderId.Value;
                    _mySearchResult.Snippet.Description = i.Media.Description.Value;
                    videoContentDetail.Duration = XmlConvert.ToString(TimeSpan.FromSeconds((double)i.Media.Duration.Seconds));
                }
                // The thumbnail choice and naming rules match ConvertToAPIV3, but there is no
                // fallback to the standard preview addresses here.
                IList<MediaThumbnail> mediaThumbnails = (i.Media != null && i.Media.MediaThumbnail != null ? i.Media.MediaThumbnail : i.MediaThumbnail);
                if (mediaThumbnails != null)
                {
                    foreach (MediaThumbnail mediaThumbnail in mediaThumbnails)
                    {
                        Thumbnail thumbnail = new Thumbnail();
                        thumbnail.Url = mediaThumbnail.Url;
                        thumbnail.Width = mediaThumbnail.Width;
                        thumbnail.Height = mediaThumbnail.Height;
                        string name = mediaThumbnail.Name;
                        if (name == "default")
                        {
                            thumbnailDetail.Default = thumbnail;
                        }
                        else if (name == "mqdefault")
                        {
                            thumbnailDetail.Medium = thumbnail;
                        }
                        else if (name == "hqdefault")
                        {
                            thumbnailDetail.High = thumbnail;
                        }
                        else if (name == "sqdefault")
                        {
                            thumbnailDetail.Standard = thumbnail;
                        }
                        else if (name == "maxdefault")
                        {
                            thumbnailDetail.Maxres = thumbnail;
                        }
                        else
                        {
                            thumbnailDetail.Default = thumbnail;
                        }
                    }
                }
                if (i.Published != null)
                {
                    try
                    {
                        DateTime dateTime = new DateTime();
                        if (DateTime.TryParse(i.Published.Value, out dateTime))
                        {
                            _mySearchResult.Snippet.PublishedAt = new DateTime?(dateTime);
                        }
                    }
                    catch (Exception)
                    {
                    }
                    _mySearchResult.Snippet.PublishedAtRaw = i.Published.Value;
                }
                _mySearchResult.Kind = "youtube#video";
                VideoStatistics videoStatistic = new VideoStatistics();
                if (i.Statistics != null)
                {
                    videoStatistic.ViewCount = i.Statistics.ViewCount;
                    videoStatistic.FavoriteCount = i.Statistics.favoriteCount;
                }
                if (i.Rating != null)
                {
                    videoStatistic.LikeCount = i.Rating.numLikes;
                    videoStatistic.DislikeCount = i.Rating.numDislikes;
                }
                _mySearchResult.Statistics = videoStatistic;
                searchListResponse.Items.Add(_mySearchResult);
            }
            return searchListResponse;
        }

        /// <summary>
        /// Maps channel entries to search results. ChannelId and Summary are required: a missing
        /// one throws.
        /// </summary>
        public SearchListResponse ConvertToAPIV3_SearchChannel()
        {
            SearchListResponse searchListResponse = new SearchListResponse();
            searchListResponse.Items = new List<SearchResult>();
            foreach (VideoFeed i in this.feed.Items)
            {
                mySearchResult _mySearchResult = new mySearchResult();
                _mySearchResult.Snippet = new SearchResultSnippet();
                if (i.Title != null)
                {
                    // The entry title is used as both the channel title and the result title.
                    _mySearchResult.Snippet.ChannelTitle = i.Title.Value;
                    _mySearchResult.Snippet.Title = i.Title.Value;
                }
                VideoContentDetails videoContentDetail = new VideoContentDetails();
                _mySearchResult.ContentDetails = videoContentDetail;
                _mySearchResult.Snippet.ChannelId = i.ChannelId.Value;
                _mySearchResult.Id = new ResourceId()
                {
                    Kind = "youtube#channel",
                    ChannelId = i.ChannelId.Value
                };
                _mySearchResult.Snippet.Description = i.Summary.Value;
                ThumbnailDetails thumbnailDetail = new ThumbnailDetails();
                _mySearchResult.Snippet.Thumbnails = thumbnailDetail;
                IList<MediaThumbnail> mediaThumbnails = (i.Media != null && i.Media.MediaThumbnail != null ? i.Media.MediaThumbnail : i.MediaThumbnail);
                if (mediaThumbnails != null)
                {
                    foreach (MediaThumbnail mediaThumbnail in mediaThumbnails)
                    {
                        Thumbnail thumbnail = new Thumbnail();
                        thumbnail.Url = mediaThumbnail.Url;
                        thumbnail.Width = mediaThumbnail.Width;
                        thumbnail.Height = mediaThumbnail.Height;
                        string name = mediaThumbnail.Name;
                        if (name == "default")
                        {
                            thumbnailDetail.Default = thumbnail;
                        }
                        else if (name == "mqdefault")
                        {
                            thumbnailDetail.Medium = thumbnail;
                        }
                        else if (name == "hqdefault")
                        {
                            thumbnailDetail.High = thumbnail;
                        }
                        else if (name == "sqdefault")
                        {
                            thumbnailDetail.Standard = thumbnail;
                        }
                        else if (name == "maxdefault")
                        {
                            thumbnailDetail.Maxres = thumbnail;
                        }
                        else
                        {
                            thumbnailDetail.Default = thumbnail;
                        }
                    }
                }
                if (i.Published != null)
                {
                    try
                    {
                        DateTime dateTime = new DateTime();
                        if (DateTime.TryParse(i.Published.Value, out dateTime))
                        {
                            _mySearchResult.Snippet.PublishedAt = new DateTime?(dateTime);
                        }
                    }
                    catch (Exception)
                    {
                    }
                    _mySearchResult.Snippet.PublishedAtRaw = i.Published.Value;
                }
                _mySearchResult.Kind = "youtube#channel";
                VideoStatistics videoStatistic = new VideoStatistics();
                if (i.ChannelFeedStatistics != null)
                {
                    // Both counts must be present once channel statistics exist, or .Value throws.
                    // The subscriber count is stored in LikeCount.
                    videoStatistic.ViewCount = new ulong?(i.ChannelFeedStatistics.ViewCount.Value);
                    videoStatistic.LikeCount = new ulong?(i.ChannelFeedStatistics.subscriberCount.Value);
                }
                _mySearchResult.Statistics = videoStatistic;
                searchListResponse.Items.Add(_mySearchResult);
            }
            return searchListResponse;
        }

        /// <summary>
        /// Maps playlist entries to search results. Summary and PlaylistId are required on every
        /// entry.
        /// </summary>
        public SearchListResponse ConvertToAPIV3_SearchPlaylist()
        {
            SearchListResponse searchListResponse = new SearchListResponse();
            searchListResponse.Items = new List<SearchResult>();
            foreach (VideoFeed i in this.feed.Items)
            {
                mySearchResult _mySearchResult = new mySearchResult();
                _mySearchResult.Snippet = new SearchResultSnippet();
                if (i.Title != null)
                {
                    _mySearchResult.Snippet.Title = i.Title.Value;
                }
                if (i.Author != null && i.Author.Count > 0)
                {
                    _mySearchResult.Snippet.ChannelTitle = i.Author[0].Name.Value;
                }
                VideoContentDetails videoContentDetail = new VideoContentDetails();
                _mySearchResult.ContentDetails = videoContentDetail;
                _mySearchResult.Snippet.Description = i.Summary.Value;
                ThumbnailDetails thumbnailDetail = new ThumbnailDetails();
                _mySearchResult.Snippet.Thumbnails = thumbnailDetail;
                // The playlist id is put in ResourceId.ChannelId, not PlaylistId, so readers must
                // look for it there.
                _mySearchResult.Id = new ResourceId()
                {
                    Kind = "youtube#playlist",
                    ChannelId = i.PlaylistId.Value
                };
                IList<MediaThumbnail> mediaThumbnails = (i.Media != null && i.Media.MediaThumbnail != null ? i.Media.MediaThumbnail : i.MediaThumbnail);
                if (mediaThumbnails != null)
                {
                    foreach (MediaThumbnail mediaThumbnail in mediaThumbnails)
                    {
                        Thumbnail thumbnail = new Thumbnail();
                        thumbnail.Url = mediaThumbnail.Url;
                        thumbnail.Width = mediaThumbnail.Width;
                        thumbnail.Height = mediaThumbnail.Height;
                        string name = mediaThumbnail.Name;
                        if (name == "default")
                        {
                            thumbnailDetail.Default = thumbnail;
                        }
                        else if (name == "mqdefault")
                        {
                            thumbnailDetail.Medium = thumbnail;
                        }
                        else if (name == "hqdefault")
                        {
                            thumbnailDetail.High = thumbnail;
                        }
                        else if (name == "sqdefault")
                        {
                            thumbnailDetail.Standard = thumbnail;
                        }
                        else if (name == "maxdefault")
                        {
                            thumbnailDetail.Maxres = thumbnail;
                        }
                        else
                        {
                            thumbnailDetail.Default = thumbnail;
                        }
                    }
                }
                if (i.Published != null)
                {
                    try
                    {
                        DateTime dateTime = new DateTime();
                        if (DateTime.TryParse(i.Published.Value, out dateTime))
                        {
                            _mySearchResult.Snippet.PublishedAt = new DateTime?(dateTime);
                        }
                    }
                    catch (Exception)
                    {
                    }
                    _mySearchResult.Snippet.PublishedAtRaw = i.Published.Value;
                }
                _mySearchResult.Kind = "youtube#playlist";
                // Playlists carry no counts, so the statistics object is left empty.
                _mySearchResult.Statistics = new VideoStatistics();
                searchListResponse.Items.Add(_mySearchResult);
            }
            return searchListResponse;
        }
    }
}
