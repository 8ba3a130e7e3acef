/*
 * Declares two callback signatures: a download progress report, and a handler taking a status
 * code, stream and headers.
 */
namespace BackgroundUpdateLiveTile
{
    /// <summary>
    /// Non YouTube related files. 
    /// </summary>
    public delegate void EventDownload(long BytesReceived, long TotalBytes);

    /// <summary>
    /// Takes a numeric status code, a stream and a string-to-string header map.
    /// </summary>
    public delegate void EventFilter(uint statusCode, System.IO.Stream pStream, System.Collections.Generic.IDictionary<string, string> pHeaders);

}
