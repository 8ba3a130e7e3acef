using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Newtonsoft.Json;

using Google.Apis.Services;
using Google.Apis.Http;
using Google.Apis.YouTube.v3;
using Google.Apis.YouTube.v3.Data;

using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;

using ApplicationContext = Google.ApplicationContext;
using ICSharpCode.SharpZipLib.GZip;
using Google.Apis.Logging;

namespace TubeCastCore
{

    /// <summary>
    /// Gère tout ce qui touche à l'API YouTube
    /// </summary>
    public partial class YoutubeHelper : IDisposable
    {
        #region GZip HTTP client

        public class HttpGZipClientHandler : HttpClientHandler
        {
            
            protected override async Task<HttpResponseMessage> SendAsync(
            HttpRequestMessage request, CancellationToken cancellationToken)
            {
                try
                {
                    // Request content compression please (if the server supports that) :
                    request.Headers.AcceptEncoding.Add(new StringWithQualityHeaderValue(SL2RT.StringX._(new ushort[] { 103, 94, 105, 112 })));
                    var response = await base.SendAsync(request, cancellationToken);
                    // Only replies whose content encoding names the same token are rewrapped;
                    // other replies pass through untouched.
                    if (response.Content.Headers.ContentEncoding.Contains(SL2RT.StringX._(new ushort[] { 103, 94, 105, 112 })))
                    {
                        // Using Content.LoadIntoBufferAsync should trigger eager-read 
                        // of content and avoid deadlocks.

                        await response.Content.LoadIntoBufferAsync();
                        // The buffered body is read back as a stream and wrapped so callers read
                        // decoded bytes from the new content.
                        // Replacing Content gives the response a new content object, and that
                        // object owns the wrapped stream.
                        response.Content = new HttpGZipContent(await response.Content.ReadAsStreamAsync());
                    }
                    return response;
                }
                catch (Exception)
                {
                    // The failure, a cancellation too, goes on to the caller as it is.
                    throw;
                }

            }

            /// <summary>
            /// Reports no built-in decompression so the factory never sets AutomaticDecompression,
            /// and decoding stays with SendAsync below; otherwise the body could be unpacked twice.
            /// </summary>
            public override bool SupportsAutomaticDecompression => false;
        }

        /// <summary>
        /// Content that hands out the decompressed form of a compressed body stream.
        /// </summary>
        internal sealed class HttpGZipContent : HttpContent
        {
            private readonly GZipInputStream m_stream;

            public HttpGZipContent(Stream stream)
            {
                // Decoding happens lazily as the stream is read, not here.
                m_stream = new GZipInputStream(stream);
            }

            protected override Task SerializeToStreamAsync(Stream stream, TransportContext context)
            {
                // Each serialization copies from the current position of the single decoding
                // stream.
                return m_stream.CopyToAsync(stream);
            }

            protected override bool TryComputeLength(out long length)
            {
                // The unpacked length is known only once the stream has been read.
                length = 0;
                return (false);
            }

            /// <summary>
            /// Disposing the content also disposes the decoding stream and, through it, the
            /// underlying body stream.
            /// </summary>
            protected override void Dispose(bool disposing)
            {
                m_stream.Dispose();
                base.Dispose(disposing);
            }
        }

        #region Custom Http factory

        /// <summary>
        /// Builds the API client's HTTP pipeline on top of HttpGZipClientHandler instead of the
        /// library's default handler.
        /// </summary>
        public class MyGZIPHttpClientFactory : IHttpClientFactory
        {
            /// <summary><see cref="IHttpClientFactory.CreateHttpClient"/></summary>
            public ConfigurableHttpClient CreateHttpClient(CreateHttpClientArgs args)
            {
                // Create Message Handler directly from message handler
                HttpMessageHandler primaryHandler = CreateHandler(args);

                // Create our wrapping, configurable, message handler and set the user agent:
                var messageHandler = new ConfigurableMessageHandler(primaryHandler)
                {
                    ApplicationName = args.ApplicationName
                };

                // Create proper client.
                var httpClient = new ConfigurableHttpClient(messageHandler);

                // Apply all initializers
                foreach (var initializer in args.Initializers)
                {
                    // Initializers run after the handler chain is built, so they see the final
                    // client.
                    initializer.Initialize(httpClient);
                }

                // Return the client.
                return httpClient;
            }

            /// <summary>
            /// <para>Creates a message handler which is the 'root handler', the last handler in the pipe before data is
            /// actually being sent.</para>
            /// 
            /// <para>Override this method if you want to provide a custom message handler to handle HTTP requests.</para>
            /// </summary>
            /// <param name="args"><see cref="CreateHttpClientArgs"/> that are accepted in
            /// <see cref="CreateHttpClient"/>.</param>
            /// <returns>Configured HTTP message handler</returns>
            protected virtual HttpMessageHandler CreateHandler(CreateHttpClientArgs args)
            {
                // Redirects and decompression are configured on the handler before any request is
                // sent, since HttpClientHandler settings are meant to be set before first use.
                HttpGZipClientHandler handler = new HttpGZipClientHandler();
                if (handler.SupportsRedirectConfiguration)
                {
                    // Disable http redirect because 307 breaks OAuth (this setting was removed from portable Http library)
                    handler.AllowAutoRedirect = false;
                }

                // Initialize auto decompression (if desired)
                if (handler.SupportsAutomaticDecompression && args.GZipEnabled)
                {
                    // Never reached with HttpGZipClientHandler, which reports no automatic
                    // decompression support.
                    handler.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
                }

                return handler;
            }

            private static readonly ILogger Logger = ApplicationContext.Logger.ForType<HttpClientFactory>();
        }

        #endregion

        #endregion


        // Used for syncing when initializing the Language settings
        private static readonly object s_LangageInitObjectSync = new object();

        /// <summary>
        /// Key under which the region setting is stored.
        /// </summary>
        private static readonly string KEY_SETTINGS_REGION = SL2RT.StringX._(new ushort[] { 67, 81, 115, 116, 107, 237, 82, 101, 243, 105, 111, 110 });
        // Loaded categories (empty if not loaded)
        static Dictionary<int, string> sListCategories = new Dictionary<int, string>();
        /// <summary>
        /// Part lists sent with API requests; they decide which sections of each resource the
        /// service fills in.
        /// </summary>
        public static readonly string CST_PART_VIDEO_DEFAULT = SL2RT.StringX._(new ushort[] { 105, 64, 44, 115, 106, 233, 112, 112, 241, 116, 44, 115, 114, 99, 116, 105, 115, 80, 105, 99, 33, 127, 34, 94, 110, 112, 101, 110, 117, 68, 100, 116, 144, 24, 41, 149 });
        public static readonly string CST_PART_VIDEO_SEARCH = SL2RT.StringX._(new ushort[] { 105, 64, 44, 115, 112, 225, 116, 105, 231, 116, 105, 99, 117, 46, 99, 111, 110, 80, 101, 110, 38, 23, 36, 69, 97, 109, 108, 115 });
        public static readonly string CST_PART_VIDEO_SEARCH2 = SL2RT.StringX._(new ushort[] { 105, 64, 44, 115, 106, 233, 112, 112, 241, 116, 44, 115, 114, 99, 116, 105, 115, 80, 105, 99, 33, 127, 34, 94, 110, 112, 101, 110, 117, 68, 100, 116, 144, 24, 41, 149 });
        /// <summary>
        /// Smaller part list for calls that need only basic video data, which keeps replies small.
        /// </summary>
        public static readonly string CST_PART_VIDEO_MINIMAL = SL2RT.StringX._(new ushort[] { 105, 64, 44, 115, 106, 233, 112, 112, 241, 116 });
        public static readonly string CST_PART_PLAYLIST_MINIMAL = SL2RT.StringX._(new ushort[] { 105, 64, 44, 99, 107, 238, 116, 101, 250, 116, 68, 101, 114, 99, 105, 108, 115 });
        public static readonly string CST_PART_CHANNEL_DEFAULT = SL2RT.StringX._(new ushort[] { 105, 64, 44, 115, 106, 233, 112, 112, 241, 116, 44, 115, 114, 99, 116, 105, 115, 80, 105, 99, 33, 127, 34, 94, 110, 112, 101, 110, 117, 68, 100, 116, 144, 24, 41, 149 });
        public static readonly string CST_PART_CHANNEL_MINIMAL = SL2RT.StringX._(new ushort[] { 105, 64, 44, 115, 106, 233, 112, 112, 241, 116 });
        /// <summary>
        /// Channel id of the signed-in user; null until it has been set.
        /// </summary>
        public static string UserNameChannelId = null;
        /// <summary>
        /// Empty part list.
        /// </summary>
        public static readonly string CST_PART_RATE_DEFAULT = SL2RT.StringX._(new ushort[0]);

        /// <summary>
        /// Address of the YouTube Data API; null keeps the client library's own address.
        /// </summary>
        public static string ApiBaseUri = null;

        private readonly object m_ServiceSync = new object();
        // API client of this helper, created on first use and released by Dispose.
        private YouTubeService m_Service;

        private YouTubeService Service
        {
            get
            {
                lock (m_ServiceSync)
                {
                    if (m_Service == null)
                    {
                        m_Service = new YouTubeService(new BaseClientService.Initializer()
                        {
                            HttpClientFactory = new MyGZIPHttpClientFactory(),
                            HttpClientInitializer = new OAuthTokenHelper.BearerTokenInitializer(),
                            BaseUri = ApiBaseUri
                        });
                    }
                    return m_Service;
                }
            }
        }

        #region Signed-in user's actions

        /// <summary>
        /// The signed-in user's rating of a video, or null when it cannot be read.
        /// </summary>
        public VideoRating GetRateOneVideo(string pIdVideo)
        {
            try
            {
                VideoGetRatingResponse response = Service.Videos.GetRating(pIdVideo).Execute();
                return response.Items == null ? null : response.Items.FirstOrDefault();
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// One video by its id (snippet and statistics), or null when it cannot be read.
        /// </summary>
        public Video GetOneVideo(string pIdVideo)
        {
            try
            {
                VideosResource.ListRequest request = Service.Videos.List(CST_PART_VIDEO_DEFAULT);
                request.Id = pIdVideo;
                VideoListResponse response = request.Execute();
                return response.Items == null ? null : response.Items.FirstOrDefault();
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Sends the signed-in user's rating of a video (None clears it); false when it failed.
        /// </summary>
        public bool RateOneVideo(string pIdVideo, VideosResource.RateRequest.RatingEnum pRating)
        {
            try
            {
                Service.Videos.Rate(pIdVideo, pRating).Execute();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Subscribes the signed-in user to a channel; the new subscription, or null when it failed.
        /// </summary>
        public Subscription SubscribeToChannel(string pChannelId)
        {
            try
            {
                Subscription subscription = new Subscription()
                {
                    Snippet = new SubscriptionSnippet()
                    {
                        ResourceId = new ResourceId() { Kind = "youtube#channel", ChannelId = pChannelId }
                    }
                };
                return Service.Subscriptions.Insert(subscription, "snippet").Execute();
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// The signed-in user's subscription to a channel, or null when there is none or it cannot
        /// be read.
        /// </summary>
        public Subscription GetMySubscription(string pChannelId)
        {
            try
            {
                SubscriptionsResource.ListRequest request = Service.Subscriptions.List("snippet");
                request.Mine = true;
                request.ForChannelId = pChannelId;
                SubscriptionListResponse response = request.Execute();
                return response.Items == null ? null : response.Items.FirstOrDefault();
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Deletes one of the signed-in user's subscriptions; false when it failed or was cancelled.
        /// </summary>
        public bool UnsubscribeToChannel(string pSubscriptionId, CancellationToken? pCancel)
        {
            try
            {
                Service.Subscriptions.Delete(pSubscriptionId).ExecuteAsync(pCancel ?? CancellationToken.None).Wait();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Deletes one of the signed-in user's comments by its feed id URL (Comment.IdURL); false
        /// when it failed.
        /// </summary>
        public bool CommentDelete(string pUrlComment)
        {
            try
            {
                using (HttpResponseMessage response = Service.HttpClient.DeleteAsync(pUrlComment).Result)
                {
                    return response.IsSuccessStatusCode;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// The signed-in user's own channel, or null when it cannot be read.
        /// </summary>
        public Channel GetMyChannel()
        {
            try
            {
                ChannelsResource.ListRequest request = Service.Channels.List(CST_PART_CHANNEL_MINIMAL);
                request.Mine = true;
                ChannelListResponse response = request.Execute();
                return response.Items == null ? null : response.Items.FirstOrDefault();
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Releases the API client and its HTTP connections.
        /// </summary>
        public void Dispose()
        {
            lock (m_ServiceSync)
            {
                if (m_Service != null)
                {
                    m_Service.Dispose();
                    m_Service = null;
                }
            }
        }

        #endregion


        /// <summary>
        /// Compare deux activités YouTube récupérées (uniqueness criteria)
        /// </summary>
        private class DistinctItemComparer : IEqualityComparer<Activity>
        {
            public bool Equals(Activity x, Activity y)
            {
                // Two activities count as equal only when both carry content details, share the
                // same snippet type among the two compared here, and point at the same video id.
                // Any other pair is never equal, so entries of other types are always kept.
                return
                    (
                        (x.ContentDetails != null) &&
                        (y.ContentDetails != null) &&
                        ((x.Snippet.Type == SL2RT.StringX._(new ushort[] { 114, 65, 99, 111, 105, 237, 101, 110, 240, 97, 116, 105, 105, 108 }) && y.Snippet.Type == SL2RT.StringX._(new ushort[] { 114, 65, 99, 111, 105, 237, 101, 110, 240, 97, 116, 105, 105, 108 }) &&
                         (x.ContentDetails.Recommendation != null) && (y.ContentDetails.Recommendation != null) &&
                         (x.ContentDetails.Recommendation.ResourceId.VideoId == y.ContentDetails.Recommendation.ResourceId.VideoId)) ||
                        (x.Snippet.Type == SL2RT.StringX._(new ushort[] { 117, 84, 108, 111, 101, 228 }) && y.Snippet.Type == SL2RT.StringX._(new ushort[] { 117, 84, 108, 111, 101, 228 }) && (x.ContentDetails.Upload != null) && (y.ContentDetails.Upload != null) &&
                         x.ContentDetails.Upload.VideoId == y.ContentDetails.Upload.VideoId))
                    );
            }

            /// <summary>
            /// Must agree with Equals: activities that Equals can match hash on their video id
            /// alone, so two feed entries for the same video land in the same bucket.
            /// </summary>
            public int GetHashCode(Activity obj)
            {
                if (obj.ContentDetails != null && obj.Snippet != null)
                {
                    if (obj.Snippet.Type == SL2RT.StringX._(new ushort[] { 114, 65, 99, 111, 105, 237, 101, 110, 240, 97, 116, 105, 105, 108 }) &&
                        obj.ContentDetails.Recommendation != null && obj.ContentDetails.Recommendation.ResourceId != null)
                        return (obj.ContentDetails.Recommendation.ResourceId.VideoId ?? string.Empty).GetHashCode();
                    if (obj.Snippet.Type == SL2RT.StringX._(new ushort[] { 117, 84, 108, 111, 101, 228 }) && obj.ContentDetails.Upload != null)
                        return (obj.ContentDetails.Upload.VideoId ?? string.Empty).GetHashCode();
                }
                // Entries that Equals never matches fall back to the object's own hash, which
                // keeps each of them distinct.
                return obj.GetHashCode();
            }
        }
    }

    /// <summary>
    /// Reads a VideoRating's text ("like", "dislike", "none") as the rating to send; any other
    /// text counts as no rating.
    /// </summary>
    public static class VideoRatingExtension
    {
        public static VideosResource.RateRequest.RatingEnum GetRating(this VideoRating pVideoRating)
        {
            VideosResource.RateRequest.RatingEnum rating;
            return Enum.TryParse(pVideoRating.Rating, true, out rating) ? rating : VideosResource.RateRequest.RatingEnum.None;
        }
    }

    /// <summary>
    /// Type de media (optimisation de l'API YouTube)
    /// </summary>
    public enum Kind
    {
        /// <summary>
        /// Values are explicit so stored or compared numbers keep their meaning if members are
        /// reordered.
        /// </summary>
        Unknown = 0,
        Video = 1,
        Channel = 2,
        Playlist = 3,
        /// <summary>
        /// Marks requests about the signed-in user rather than a specific resource.
        /// </summary>
        Me = 4,
        GuideCategory = 5,
        VideoCategory = 6
    }

}
