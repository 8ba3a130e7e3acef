// Stand-in for the YouTube server (a signed-in user's web service, not rebuilt): answers on
// 127.0.0.1 the calls that TubeCastCore makes for the signed-in user (one video, video ratings,
// subscriptions, the user's channel, deleting a comment by its id URL) with state of its own.
// A request without the expected bearer token gets 401 and an unknown id gets 404.
namespace YouTubeServer
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.IO.Compression;
    using System.Net;
    using System.Net.Sockets;
    using System.Text;
    using System.Threading.Tasks;
    using Newtonsoft.Json.Linq;

    public sealed class YouTubeStandIn : IDisposable
    {
        private readonly HttpListener m_Listener = new HttpListener();
        private readonly object m_Sync = new object();
        // Rating of the signed-in user per seeded video.
        private readonly Dictionary<string, string> m_Ratings = new Dictionary<string, string>();
        // Seeded videos (id, snippet, statistics) per video id.
        private readonly Dictionary<string, JObject> m_Videos = new Dictionary<string, JObject>();
        // Channel id per subscription id.
        private readonly Dictionary<string, string> m_Subscriptions = new Dictionary<string, string>();
        // Paths of the comments that can be deleted.
        private readonly HashSet<string> m_Comments = new HashSet<string>();
        private int m_NextId;

        /// <summary>
        /// Starts listening on a free port of 127.0.0.1. token is the bearer token that requests
        /// must carry; channelId is the signed-in user's own channel.
        /// </summary>
        public YouTubeStandIn(string token, string channelId)
        {
            Token = token;
            ChannelId = channelId;
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            RootUrl = "http://127.0.0.1:" + port + "/";
            m_Listener.Prefixes.Add(RootUrl);
            m_Listener.Start();
            Task.Run(Serve);
        }

        public string Token { get; }

        public string ChannelId { get; }

        public string RootUrl { get; }

        /// <summary>Base address of the Data API, for YoutubeHelper.ApiBaseUri.</summary>
        public string BaseUrl => RootUrl + "youtube/v3/";

        /// <summary>When not 0, every request is answered with this status.</summary>
        public int ErrorStatus { get; set; }

        /// <summary>Adds a video, with its title, channel and counts, that the signed-in user has
        /// not rated.</summary>
        public void AddVideo(string videoId, string title = "", string channelId = "", string channelTitle = "", ulong likeCount = 0, ulong dislikeCount = 0)
        {
            lock (m_Sync)
            {
                m_Ratings[videoId] = "none";
                m_Videos[videoId] = new JObject
                {
                    ["kind"] = "youtube#video",
                    ["id"] = videoId,
                    ["snippet"] = new JObject { ["title"] = title, ["channelId"] = channelId, ["channelTitle"] = channelTitle },
                    // The service sends counts as text.
                    ["statistics"] = new JObject { ["likeCount"] = likeCount.ToString(), ["dislikeCount"] = dislikeCount.ToString() }
                };
            }
        }

        /// <summary>Adds a comment of the signed-in user on a video and gives its id URL.</summary>
        public string AddComment(string videoId)
        {
            lock (m_Sync)
            {
                string path = "feeds/api/videos/" + videoId + "/comments/" + (++m_NextId);
                m_Comments.Add(path);
                return RootUrl + path;
            }
        }

        private async Task Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = await m_Listener.GetContextAsync();
                }
                catch (Exception)
                {
                    return; // stopped
                }
                try
                {
                    Answer(context);
                }
                catch (Exception)
                {
                    context.Response.StatusCode = 500;
                }
                context.Response.Close();
            }
        }

        private void Answer(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            string json = null;
            int status;
            if (ErrorStatus != 0)
            {
                status = ErrorStatus;
            }
            else if (request.Headers["Authorization"] != "Bearer " + Token)
            {
                status = 401;
            }
            else
            {
                lock (m_Sync)
                {
                    status = Route(request, out json);
                }
            }
            if (status >= 400)
            {
                json = new JObject { ["error"] = new JObject { ["code"] = status, ["message"] = ((HttpStatusCode)status).ToString() } }.ToString();
            }
            context.Response.StatusCode = status;
            if (json != null)
            {
                byte[] bytes = Encoding.UTF8.GetBytes(json);
                context.Response.ContentType = "application/json; charset=UTF-8";
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            }
        }

        private int Route(HttpListenerRequest request, out string json)
        {
            json = null;
            string path = request.Url.AbsolutePath.TrimStart('/');
            string id = request.QueryString["id"];
            switch (request.HttpMethod + " " + path)
            {
                case "POST youtube/v3/videos/rate":
                    string rating = request.QueryString["rating"];
                    if (id == null || !m_Ratings.ContainsKey(id))
                        return 404;
                    if (rating != "like" && rating != "dislike" && rating != "none")
                        return 400;
                    m_Ratings[id] = rating;
                    return 204;
                case "GET youtube/v3/videos":
                    // Unknown ids give no item.
                    JArray videos = new JArray();
                    foreach (string videoId in (id ?? "").Split(','))
                        if (m_Videos.ContainsKey(videoId))
                            videos.Add(m_Videos[videoId]);
                    json = new JObject { ["items"] = videos }.ToString();
                    return 200;
                case "GET youtube/v3/videos/getRating":
                    if (id == null || !m_Ratings.ContainsKey(id))
                        return 404;
                    json = new JObject { ["items"] = new JArray(new JObject { ["videoId"] = id, ["rating"] = m_Ratings[id] }) }.ToString();
                    return 200;
                case "POST youtube/v3/subscriptions":
                    // The client library sends its request bodies gzipped.
                    Stream body = request.Headers["Content-Encoding"] == "gzip" ? new GZipStream(request.InputStream, CompressionMode.Decompress) : request.InputStream;
                    JObject subscription = JObject.Parse(new StreamReader(body).ReadToEnd());
                    if (string.IsNullOrEmpty((string)subscription.SelectToken("snippet.resourceId.channelId")))
                        return 400;
                    subscription["id"] = "subscription" + (++m_NextId);
                    m_Subscriptions[(string)subscription["id"]] = (string)subscription.SelectToken("snippet.resourceId.channelId");
                    json = subscription.ToString();
                    return 200;
                case "GET youtube/v3/subscriptions":
                    if (!"true".Equals(request.QueryString["mine"], StringComparison.OrdinalIgnoreCase))
                        return 400;
                    string forChannelId = request.QueryString["forChannelId"];
                    JArray subscriptions = new JArray();
                    foreach (KeyValuePair<string, string> item in m_Subscriptions)
                        if (forChannelId == null || forChannelId == item.Value)
                            subscriptions.Add(new JObject { ["id"] = item.Key, ["snippet"] = new JObject { ["resourceId"] = new JObject { ["kind"] = "youtube#channel", ["channelId"] = item.Value } } });
                    json = new JObject { ["items"] = subscriptions }.ToString();
                    return 200;
                case "DELETE youtube/v3/subscriptions":
                    return id != null && m_Subscriptions.Remove(id) ? 204 : 404;
                case "GET youtube/v3/channels":
                    if (!"true".Equals(request.QueryString["mine"], StringComparison.OrdinalIgnoreCase))
                        return 400;
                    json = new JObject { ["items"] = new JArray(new JObject { ["id"] = ChannelId }) }.ToString();
                    return 200;
                default:
                    return request.HttpMethod == "DELETE" && m_Comments.Remove(path) ? 200 : 404;
            }
        }

        public void Dispose()
        {
            m_Listener.Close();
        }
    }
}
