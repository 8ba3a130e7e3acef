using System.Linq;
using Google.Apis.YouTube.v3.Data;
using Newtonsoft.Json;
using TubeCastCore;
using Xunit;

namespace Tests.TubeCastCore
{
    public class FeedConversionTests
    {
        // A video entry with a full media group, thumbnails of every name and one unknown name.
        private const string VideoEntry = """
            {'title':{'$t':'First'},'author':[{'name':{'$t':'Chan A'}}],'published':{'$t':'2013-05-01T10:00:00Z'},
             'yt$rating':{'numLikes':7,'numDislikes':2},'yt$statistics':{'viewCount':100,'favoriteCount':3},
             'media$group':{'yt$videoid':{'$t':'vidA'},'yt$uploaderId':{'$t':'UCa'},'media$description':{'$t':'Desc A'},
               'yt$duration':{'seconds':125},
               'media$thumbnail':[{'url':'d.jpg','width':120,'height':90,'yt$name':'default'},{'url':'m.jpg','yt$name':'mqdefault'},
                 {'url':'h.jpg','yt$name':'hqdefault'},{'url':'s.jpg','yt$name':'sqdefault'},{'url':'x.jpg','yt$name':'maxdefault'},
                 {'url':'o.jpg','yt$name':'start'}]}}
            """;

        private static NewsFeedListResponse Feed(string entries)
        {
            return JsonConvert.DeserializeObject<NewsFeedListResponse>("{'feed':{'entry':[" + entries + "]}}");
        }

        [Fact]
        public void VideoFeedBecomesVideos()
        {
            Video video = Feed(VideoEntry).ConvertToAPIV3().Items.Single();
            Assert.Equal("vidA", video.Id);
            Assert.Equal("youtube#video", video.Kind);
            Assert.Equal("First", video.Snippet.Title);
            Assert.Equal("Chan A", video.Snippet.ChannelTitle);
            Assert.Equal("UCa", video.Snippet.ChannelId);
            Assert.Equal("Desc A", video.Snippet.Description);
            Assert.Equal("PT2M5S", video.ContentDetails.Duration);
            Assert.Equal("2013-05-01T10:00:00Z", video.Snippet.PublishedAtRaw);
            Assert.NotNull(video.Snippet.PublishedAt);
            Assert.Equal("m.jpg", video.Snippet.Thumbnails.Medium.Url);
            Assert.Equal("h.jpg", video.Snippet.Thumbnails.High.Url);
            Assert.Equal("s.jpg", video.Snippet.Thumbnails.Standard.Url);
            Assert.Equal("x.jpg", video.Snippet.Thumbnails.Maxres.Url);
            // An unknown name goes to Default, and the last such entry wins.
            Assert.Equal("o.jpg", video.Snippet.Thumbnails.Default.Url);
            Assert.Equal(7UL, video.Statistics.LikeCount);
            Assert.Equal(2UL, video.Statistics.DislikeCount);
            Assert.Equal(100UL, video.Statistics.ViewCount);
            Assert.Equal(3UL, video.Statistics.FavoriteCount);
        }

        [Fact]
        public void EntryLinkingOtherEntriesIsReadFromTheFirstEmbeddedOne()
        {
            Video video = Feed("""
                {'title':{'$t':'Outer'},'link':[{'href':'x'},{'entry':[{'title':{'$t':'Inner'},'yt$videoid':{'$t':'vidC'},'yt$channelId':{'$t':'UCc'}}]}]}
                """).ConvertToAPIV3().Items.Single();
            Assert.Equal("Inner", video.Snippet.Title);
            Assert.Equal("vidC", video.Id);
            Assert.Equal("UCc", video.Snippet.ChannelId);
        }

        [Fact]
        public void EntryWithoutThumbnailsGetsTheStandardAddressesOfItsId()
        {
            ThumbnailDetails thumbnails = Feed("{'yt$videoid':{'$t':'vidD'}}").ConvertToAPIV3().Items.Single().Snippet.Thumbnails;
            Assert.Equal("https://i.ytimg.com/vi/vidD/default.jpg", thumbnails.Default.Url);
            Assert.Equal("https://i.ytimg.com/vi/vidD/mqdefault.jpg", thumbnails.Medium.Url);
            Assert.Equal(480L, thumbnails.High.Width);
            Assert.Equal("https://i.ytimg.com/vi/vidD/hqdefault.jpg", thumbnails.High.Url);
        }

        [Fact]
        public void FeedEntriesBecomeVideosWithZeroCountsWhenMissing()
        {
            NewsFeedListFeed feed = JsonConvert.DeserializeObject<NewsFeedListFeed>("{'entry':[" + VideoEntry + """
                ,{'media$group':{'yt$videoid':{'$t':'vidE'}},'media$thumbnail':[{'url':'e.jpg','yt$name':'hqdefault'}]}]}
                """);
            VideoListResponse response = feed.ConvertToAPIV3();
            Assert.Equal(new[] { "vidA", "vidE" }, response.Items.Select(v => v.Id));
            Assert.Equal(7UL, response.Items[0].Statistics.LikeCount);
            Assert.Equal("PT2M5S", response.Items[0].ContentDetails.Duration);
            Video bare = response.Items[1];
            Assert.Equal(0UL, bare.Statistics.LikeCount);
            Assert.Equal(0UL, bare.Statistics.ViewCount);
            Assert.Null(bare.ContentDetails.Duration);
            Assert.Equal(string.Empty, bare.Snippet.Description);
            Assert.Null(bare.Snippet.PublishedAt);
            // Without thumbnails in the media group, the entry's own list is used.
            Assert.Equal("e.jpg", bare.Snippet.Thumbnails.High.Url);
        }

        [Fact]
        public void SingleEntryFeedGivesOneVideoOrNone()
        {
            Assert.Equal("vidA", JsonConvert.DeserializeObject<VideoListFeed>("{'entry':" + VideoEntry + "}").ConvertToAPIV3().Items.Single().Id);
            Assert.Empty(JsonConvert.DeserializeObject<VideoListFeed>("{'id':{'$t':'x'}}").ConvertToAPIV3().Items);
        }

        [Fact]
        public void VideoFeedBecomesVideoSearchResults()
        {
            mySearchResult result = (mySearchResult)Feed(VideoEntry).ConvertToAPIV3_SearchVideo().Items.Single();
            Assert.Equal("youtube#video", result.Kind);
            Assert.Equal("vidA", result.Id.VideoId);
            Assert.Equal("UCa", result.Snippet.ChannelId);
            Assert.Equal("Chan A", result.Snippet.ChannelTitle);
            Assert.Equal("Desc A", result.Snippet.Description);
            Assert.Equal("PT2M5S", result.ContentDetails.Duration);
            Assert.Equal("h.jpg", result.Snippet.Thumbnails.High.Url);
            Assert.Equal(100UL, result.Statistics.ViewCount);
            Assert.Equal(2UL, result.Statistics.DislikeCount);
        }

        [Fact]
        public void ChannelFeedBecomesChannelSearchResults()
        {
            mySearchResult result = (mySearchResult)Feed("""
                {'title':{'$t':'Chan Z'},'yt$channelId':{'$t':'UCz'},'summary':{'$t':'About Z'},
                 'yt$channelStatistics':{'viewCount':50,'subscriberCount':9},'media$thumbnail':[{'url':'z.jpg','yt$name':'default'}]}
                """).ConvertToAPIV3_SearchChannel().Items.Single();
            Assert.Equal("youtube#channel", result.Kind);
            Assert.Equal("UCz", result.Id.ChannelId);
            Assert.Equal("UCz", result.Snippet.ChannelId);
            Assert.Equal("Chan Z", result.Snippet.Title);
            Assert.Equal("Chan Z", result.Snippet.ChannelTitle);
            Assert.Equal("About Z", result.Snippet.Description);
            Assert.Equal("z.jpg", result.Snippet.Thumbnails.Default.Url);
            Assert.Equal(50UL, result.Statistics.ViewCount);
            // The subscriber count is carried in LikeCount.
            Assert.Equal(9UL, result.Statistics.LikeCount);
        }

        [Fact]
        public void PlaylistFeedBecomesPlaylistSearchResults()
        {
            mySearchResult result = (mySearchResult)Feed("""
                {'title':{'$t':'List P'},'author':[{'name':{'$t':'Owner'}}],'summary':{'$t':'Songs'},'yt$playlistId':{'$t':'PL1'}}
                """).ConvertToAPIV3_SearchPlaylist().Items.Single();
            Assert.Equal("youtube#playlist", result.Kind);
            // The playlist id is carried in ResourceId.ChannelId.
            Assert.Equal("PL1", result.Id.ChannelId);
            Assert.Equal("List P", result.Snippet.Title);
            Assert.Equal("Owner", result.Snippet.ChannelTitle);
            Assert.Equal("Songs", result.Snippet.Description);
            Assert.Null(result.Statistics.ViewCount);
        }

        private static SearchEntry Entry(string json)
        {
            return JsonConvert.DeserializeObject<SearchEntry>(json);
        }

        [Fact]
        public void SearchPageVideoBecomesSearchResult()
        {
            mySearchResult result = (mySearchResult)Entry("""
                {'encrypted_id':'abc','title':{'runs':[{'text':'Clip'}]},'short_byline':{'runs':[{'text':'Maker'}]},
                 'length':{'runs':[{'text':'3:25'}]},'view_count':{'runs':[{'text':'1,234 views'}]},'thumbnail_info':{'url':'//i.ytimg.com/vi/abc/hqdefault.jpg'}}
                """).ConvertToAPIV3_SearchVideo();
            Assert.Equal("abc", result.Id.VideoId);
            Assert.Equal("Clip", result.Snippet.Title);
            Assert.Equal("Maker", result.Snippet.ChannelTitle);
            Assert.Equal("3:25", result.ContentDetails.Duration);
            Assert.Equal(1234UL, result.Statistics.ViewCount);
            Assert.Equal("https://i.ytimg.com/vi/abc/mqdefault.jpg", result.Snippet.Thumbnails.Medium.Url);
            Assert.Equal(90L, result.Snippet.Thumbnails.Default.Height);
        }

        [Fact]
        public void SearchPageVideoWithoutViewCountGivesNull()
        {
            Assert.Null(Entry("{'encrypted_id':'abc','title':{'runs':[{'text':'Clip'}]}}").ConvertToAPIV3_SearchVideo());
        }

        [Fact]
        public void SearchPageChannelBecomesSearchResult()
        {
            mySearchResult result = (mySearchResult)Entry("""
                {'title':{'runs':[{'text':'Chan Q'}]},'endpoint':{'url':'/channel/UCq'},'video_count':{'runs':[{'text':'12 videos'}]},
                 'thumbnail_info':{'url':'//yt.example/q.jpg'}}
                """).ConvertToAPIV3_SearchChannel();
            Assert.Equal("youtube#channel", result.Kind);
            Assert.Equal("UCq", result.Snippet.ChannelId);
            Assert.Equal("Chan Q", result.Snippet.ChannelTitle);
            Assert.Equal(12UL, result.Statistics.ViewCount);
            Assert.Equal("https://yt.example/q.jpg", result.Snippet.Thumbnails.Default.Url);
        }

        [Fact]
        public void SearchPagePlaylistBecomesSearchResult()
        {
            mySearchResult result = (mySearchResult)Entry("""
                {'playlist_id':'PLx','title':{'runs':[{'text':'Mix'}]},'thumbnail_info':{'url':'https://i.ytimg.com/vi/abc/default.jpg'}}
                """).ConvertToAPIV3_SearchPlaylist();
            Assert.Equal("youtube#playlist", result.Kind);
            Assert.Equal("PLx", result.Id.PlaylistId);
            Assert.Equal("Mix", result.Snippet.Title);
            Assert.Equal("https://i.ytimg.com/vi/abc/hqdefault.jpg", result.Snippet.Thumbnails.High.Url);
        }

        [Fact]
        public void CommentFeedReadsIntoComments()
        {
            CommentListResponse response = JsonConvert.DeserializeObject<CommentListResponse>("""
                {'feed':{'entry':[
                  {'id':{'$t':'http://yt.example/feeds/api/videos/v1/comments/c1'},'content':{'$t':'Nice'},'author':[{'name':{'$t':'Bob'}}],
                   'yt$channelId':{'$t':'UCb'},'updated':{'$t':'2013-05-01T10:00:00Z'}},
                  {'id':{'$t':'http://yt.example/feeds/api/videos/v1/comments/c2'},'content':{'$t':'Meh'},'author':[{'name':{'$t':'Ann'}}]}]}}
                """);
            Comment first = response.feed.Items[0];
            Assert.Equal("http://yt.example/feeds/api/videos/v1/comments/c1", first.IdURL.Value);
            Assert.Equal("Nice", first.Content.Value);
            Assert.Equal("Bob", first.Author[0].Name.Value);
            Assert.Equal("UCb", first.ChannelId.Value);
            Assert.Equal(2013, first.DateUpdated.Value.Year);
            // A comment whose author is not a connected channel has no channel id.
            Assert.Null(response.feed.Items[1].ChannelId);
        }
    }
}
