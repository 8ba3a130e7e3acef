namespace TubeCastCore
{
    using Google.Apis.YouTube.v3.Data;
    using Newtonsoft.Json;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Xml;
    using TubeCastCore;
    
    /// <summary>
    /// One feed entry. The same shape is used for video, channel and playlist entries, so which
    /// fields are filled depends on the feed.
    /// </summary>
    public class VideoFeed
    {
        
        public VideoFeed()
        {
            return;
        }

        [JsonProperty("author")]
        public virtual IList<Author> Author { get; set; }

        [JsonProperty("id")]
        public virtual StringValue Id { get; set; }

        [JsonProperty("media$group")]
        public virtual MediaGroup Media { get; set; }

        [JsonProperty("media$thumbnail")]
        public virtual IList<MediaThumbnail> MediaThumbnail { get; set; }

        [JsonProperty("summary")]
        public virtual StringValue Summary { get; set; }

        [JsonProperty("published")]
        public virtual StringValue Published { get; set; }

        [JsonProperty("title")]
        public virtual StringValue Title { get; set; }

        [JsonProperty("updated")]
        public virtual StringValue Updated { get; set; }

        [JsonProperty("yt$rating")]
        public virtual VideoFeedRating Rating { get; set; }

        [JsonProperty("yt$statistics")]
        public virtual VideoFeedStatistics Statistics { get; set; }

        [JsonProperty("yt$channelId")]
        public virtual StringValue ChannelId { get; set; }

        [JsonProperty("yt$videoid")]
        public virtual StringValue VideoId { get; set; }

        [JsonProperty("category")]
        public virtual IList<Category> Categories { get; set; }

        [JsonProperty("link")]
        public virtual IList<Link> Links { get; set; }

        [JsonProperty("yt$channelStatistics")]
        public virtual ChannelFeedStatistics ChannelFeedStatistics { get; set; }

        [JsonProperty("yt$playlistId")]
        public virtual StringValue PlaylistId { get; set; }
        
        [JsonProperty("countHint")]
        public virtual StringValue CountHint { get; set; }

        /// <summary>
        /// Media and Media.VideoId are required. An unparseable Published value makes
        /// DateTime.Parse throw, unlike the TryParse used in the response converters.
        /// </summary>
        public Video ConvertToAPIV3()
        {
            VideoContentDetails videoContentDetail = new VideoContentDetails();
            // Duration stays null when there is no media group or no duration.
            if (this.Media != null && this.Media.Duration != null)
            {
                videoContentDetail.Duration = XmlConvert.ToString(TimeSpan.FromSeconds((double)this.Media.Duration.Seconds));
            }
            ThumbnailDetails thumbnailDetail = new ThumbnailDetails();
            IList<MediaThumbnail> mediaThumbnails = (this.Media != null && this.Media.MediaThumbnail != null ? this.Media.MediaThumbnail : this.MediaThumbnail);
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
            // Missing rating or statistics become zero counts, not null.
            return new Video()
            {
                Kind = "youtube#video",
                Id = this.Media.VideoId.Value, 
                Status = new VideoStatus(), 
                Statistics = new VideoStatistics()
                                   {
                                       LikeCount = this.Rating != null ? this.Rating.numLikes : 0, 
                                       DislikeCount = this.Rating != null ? this.Rating.numDislikes : 0,
                                       FavoriteCount = this.Statistics != null ? this.Statistics.favoriteCount : 0,
                                       ViewCount = this.Statistics != null ? this.Statistics.ViewCount : 0
                                   },
                                   ContentDetails = videoContentDetail,
                                   Snippet = new VideoSnippet
                                       {
                                           ChannelTitle = this.Author != null ? this.Author[0].Name.Value : null,
                                           ChannelId = (this.Media != null && this.Media.UploaderId != null) ? this.Media.UploaderId.Value : null,
                                           Title = this.Title != null ? this.Title.Value : null,
                                           Description = (this.Media != null && this.Media.Description != null) ? this.Media.Description.Value : string.Empty,
                                           PublishedAt = this.Published == null ? null : (DateTime?)(DateTime.Parse(this.Published.Value)),
                                           PublishedAtRaw = this.Published != null ? this.Published.Value : null,
                                           Thumbnails = thumbnailDetail
                                       }
            };
        }
    }
}
