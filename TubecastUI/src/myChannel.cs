using System;
using System.Windows;
using Google.Apis.YouTube.v3.Data;
using HttpHelperLib;
using TubeCastCore;
using TubecastUI.Strings;

namespace TubecastUI
{
    /// <summary>
    /// Opens the channel page for the author of a comment.
    /// </summary>
    public class myChannel
    {
        /// <summary>
        /// sender is the comment; one whose author has no channel opens nothing. The channel is
        /// stored in the tombstone state under a fresh key, as VideoStats stores its channel.
        /// </summary>
        public void vBtnChannel_Click(object sender, EventArgs e)
        {
            TubeCastCore.Comment vComment = sender as TubeCastCore.Comment;
            if (vComment != null && vComment.ChannelId != null && !String.IsNullOrEmpty(vComment.ChannelId.Value))
            {
                String strIDTombstone = Guid.NewGuid().ToString();
                TombstoneState.AddTombstoneObject(null, strIDTombstone + LocalizedResources.NAVIGATE_BY_STRING_CHANNEL,
                    new Channel { Id = vComment.ChannelId.Value }, false, true);
                using (YoutubeHelper vYoutubeHelper = new YoutubeHelper())
                    vYoutubeHelper.NavigateToYoutube(Extended.Page(Application.Current.RootVisual), Kind.Channel, strIDTombstone);
            }
        }
    }
}
