// Stand-in for the annotations renderer, which draws a video's annotations (notes and links) over
// the player from the annotations file at Source: the renderer is not rebuilt. It draws nothing,
// so no link is ever opened through OpenLink.
using System.Windows.Controls;

namespace MediaPlayer.Annotations
{
    public class AnnotationsControl : Control
    {
        /// <summary>
        /// sLink is the address of the link that the user tapped in an annotation.
        /// </summary>
        public delegate void EventOpenLink(object sender, string sLink);

        public event EventOpenLink OpenLink;

        /// <summary>
        /// Address of the annotations file of the video shown; null shows none.
        /// </summary>
        public string Source { get; set; }
    }
}
