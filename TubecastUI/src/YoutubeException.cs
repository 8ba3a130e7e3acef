/*
 * Exception that carries only the message given to its constructor.
 */
using System;

namespace TubecastUI
{
    public class YoutubeException : Exception
    {
           public YoutubeException(string sMessage) : base(sMessage) { }
    }
}
