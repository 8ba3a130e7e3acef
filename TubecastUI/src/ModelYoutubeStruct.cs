/*
 * Holds video and channel data as serializable data contracts, with links kept as a list of OneUrl
 * entries. VideoResult also has three read-only properties, not marked as data members, that turn
 * the nullable like and dislike counts into display values: a score out of five and two star-sized
 * grid widths that split a bar in proportion.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Windows;

namespace TubecastUI
{
    [DataContract]
    public class OneUrl
    {
        [DataMember]
        public string favicon { get; set; }

        [DataMember]
        public string title_text { get; set; }

        [DataMember]
        public string url { get; set; }
    }

    [DataContract]
    public class VideoResult
    {


        [DataMember]
        public IEnumerable<VideoInfo> Videos { get; set; }

        [DataMember]
        public VideoList Related { get; set; }

        [DataMember]
        public string title { get; set; }

        [DataMember]
        public int? dislikes_num { get; set; }

        [DataMember]
        public int? likes_num { get; set; }

        [DataMember]
        public string time_created_text { get; set; }

        [DataMember]
        public string user_image_url { get; set; }

        [DataMember]
        public int? comment_count { get; set; }

        [DataMember]
        public int? upload_count { get; set; }

        [DataMember]
        public int? subscriber_count { get; set; }

        [DataMember]
        public string description { get; set; }

        [DataMember]
        public string duration { get; set; }

        [DataMember]
        public string view_count { get; set; }

        [DataMember]
        public string public_name { get; set; }

        [DataMember]
        public string profile_url { get; set; }

        [DataMember]
        public string banner { get; set; }

        [DataMember]
        public string banner_hd { get; set; }

        [DataMember]
        public List<OneUrl> custom_url_items { get; set; }

        /// <summary>
        /// Share of likes scaled to 0–5. For example, 30 likes and 10 dislikes give 30 * 5 / 40 =
        /// 3.75.
        /// </summary>
        public double likes_num_on5
        {

            get
            {
                // A missing count is treated as zero, so a null on one side still yields 0 or 5.
                double likes_num_value = likes_num.HasValue ? likes_num.Value : 0;
                double dislikes_num_value = dislikes_num.HasValue ? dislikes_num.Value : 0;
                double total = likes_num_value + dislikes_num_value;
                // Both counts zero or missing returns 0 instead of dividing by zero.
                if (total == 0)
                {
                    return 0;
                }
                return (likes_num_value * 5) / total;
            }
        }

        /// <summary>
        /// Used together with dislikes_num_width as star sizes, so 30 likes and 10 dislikes give
        /// columns of 30* and 10*, that is 75% and 25% of the space.
        /// </summary>
        public GridLength likes_num_width
        {
            get
            {
                // With no count there is no star share, so the default GridLength is returned
                // instead.
                if (likes_num == null)
                {
                    return new GridLength();
                }
                else
                {
                    return new GridLength(Convert.ToDouble(likes_num.Value), GridUnitType.Star);
                }
            }
        }

        public GridLength dislikes_num_width
        {
            get
            {
                if (dislikes_num == null)
                {
                    return new GridLength();
                }
                else
                {
                    return new GridLength(Convert.ToDouble(dislikes_num.Value), GridUnitType.Star);
                }
            }
        }
    }
}
