using System.Collections.Generic;
using System.Runtime.Serialization;

namespace TubecastUI
{
    /// <summary>
    /// One video of VideoResult.Videos; no member of it is read yet.
    /// </summary>
    [DataContract]
    public class VideoInfo
    {
    }

    /// <summary>
    /// The related videos of VideoResult.
    /// </summary>
    [CollectionDataContract]
    public class VideoList : List<VideoInfo>
    {
    }
}
