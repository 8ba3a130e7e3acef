using Newtonsoft.Json;
using System.Collections.Generic;
using System.Windows.Input;

namespace TubeCastCore
{
    public class Comment
    {
        /// <summary>
        /// Not mapped from JSON; set by the code that shows the comment.
        /// </summary>
        public virtual ICommand OnClick { get; set; }

        /// <summary>
        /// Id of the comment
        /// </summary>
        [JsonProperty("id")]
        public virtual StringValue IdURL { get; set; }

        [JsonProperty("title")]
        public virtual StringValue Title { get; set; }

        [JsonProperty("content")]
        public virtual StringValue Content { get; set; }

        [JsonProperty("published")]
        public virtual StringValue DatePublished { get; set; }

        /// <summary>
        /// The only date parsed as a DateValue; the publish date stays a StringValue.
        /// </summary>
        [JsonProperty("updated")]
        public virtual DateValue DateUpdated { get; set; }

        /// <summary>
        /// Channel's ID that created the comment.
        /// Absent if the author is not a connected channel.
        /// </summary>
        [JsonProperty("yt$channelId")]
        public virtual StringValue ChannelId { get; set; }

        /// <summary>
        /// UserID for Google+.
        /// Only present if the comment comes from a Google+ user instead of a YouTube channel.
        /// </summary>
        [JsonProperty("yt$googlePlusUserId")]
        public virtual StringValue GooglePlusUserId { get; set; }

        /// <summary>
        /// Number of replies for the comment.
        /// </summary>
        [JsonProperty("yt$replyCount")]
        public virtual StringValue ReplyCount { get; set; }

        /// <summary>
        /// Video ID of the video the comment is on.
        /// </summary>
        [JsonProperty("yt$videoid")]
        public virtual StringValue VideoId { get; set; }

        [JsonProperty("category")]
        public virtual IList<Category> Categories { get; set; }

        [JsonProperty("link")]
        public virtual IList<Link> Links { get; set; }

        [JsonProperty("author")]
        public virtual IList<Author> Author { get; set; }
    }
}
