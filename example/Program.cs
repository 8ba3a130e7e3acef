// Plays the app's part on the portable libraries, against the stand-ins in stubs/ on 127.0.0.1:
//   dotnet run --project example -- TEXT PAGEVIEWS SERVICE FEEDFILE VIDEOID RATING
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using System.IO;
using BackgroundUpdateLiveTile;
using Google.Apis.YouTube.v3;
using Google.Apis.YouTube.v3.Data;
using mDNS;
using Newtonsoft.Json;
using Stubs;
using TubeCastCore;
using YouTubeServer;

static class Program
{
    static int Main(string[] args)
    {
        if (args.Length != 6)
        {
            Console.Error.WriteLine("usage: TEXT PAGEVIEWS SERVICE FEEDFILE VIDEOID like|dislike|none");
            return 2;
        }

        // 1. gzip
        byte[] packed = GZIPHelper.Compress(args[0]);
        string unpacked = GZIPHelper.Decompress(packed);
        Console.WriteLine("gzip: " + args[0].Length + " chars -> " + packed.Length + " bytes -> \"" + unpacked + "\"");

        // 2. analytics: a session with page views; the stored session is sent once a new one starts.
        using (AnalyticsServer server = new AnalyticsServer())
        {
            ZalsaNo.Api.SetUploadUrl(server.Url);
            ZalsaNo.Api.StartSession("example");
            for (int i = 0; i < int.Parse(args[1]); i++)
            {
                ZalsaNo.Api.LogPageView();
            }
            ZalsaNo.Api.EndSession();
            // A start more than SessionContinueSeconds (10) after the end begins a new session and
            // sends the ended one.
            Thread.Sleep(11000);
            ZalsaNo.Api.StartSession("example");
            Thread.Sleep(3000);
            foreach (AnalyticsPost post in server.Received)
            {
                Console.WriteLine("analytics server received: " + post.Body.Length + " bytes, answered " + post.Status);
            }
        }

        // 3. cast device discovery
        using (CastDevice device = new CastDevice(args[2], "Living Room", "tv.local", 8009, IPAddress.Parse("127.0.0.2")))
        {
            MDnsClient.EndPoint = device.EndPoint;
            new DNSSDFinder().FindAsync(new List<string> { args[2] }, 1, (srv, a) =>
                Console.WriteLine("cast device: " + srv.Name + " at " + srv.Target + ":" + srv.Port + ", address " + a.Address));
            Thread.Sleep(2500);
        }

        // 4. a feed file
        NewsFeedListResponse feed = JsonConvert.DeserializeObject<NewsFeedListResponse>(File.ReadAllText(args[3]));
        foreach (Video video in feed.ConvertToAPIV3().Items)
        {
            Console.WriteLine("feed video: " + video.Id + " \"" + video.Snippet.Title + "\"");
        }

        // 5. the signed-in user's rating of a video
        using (YouTubeStandIn youtube = new YouTubeStandIn("example-token", "UCexample"))
        using (YoutubeHelper helper = new YoutubeHelper())
        {
            youtube.AddVideo(args[4]);
            YoutubeHelper.ApiBaseUri = youtube.BaseUrl;
            OAuthTokenHelper.AccessToken = youtube.Token;
            VideosResource.RateRequest.RatingEnum rating = (VideosResource.RateRequest.RatingEnum)Enum.Parse(typeof(VideosResource.RateRequest.RatingEnum), args[5], true);
            bool rated = helper.RateOneVideo(args[4], rating);
            VideoRating readBack = helper.GetRateOneVideo(args[4]);
            Console.WriteLine("rated " + args[4] + " " + args[5] + ": " + rated + ", read back: " + (readBack != null ? readBack.Rating : "nothing"));
        }
        return 0;
    }
}
