using System;
using Google.Apis.YouTube.v3;
using Google.Apis.YouTube.v3.Data;
using TubeCastCore;
using Xunit;
using YouTubeServer;

namespace Tests.TubeCastCore
{
    // YoutubeHelper.ApiBaseUri and OAuthTokenHelper.AccessToken are static settings.
    [Collection("YoutubeHelper settings")]
    public class YoutubeActionTests : IDisposable
    {
        private readonly YouTubeStandIn m_Server = new YouTubeStandIn("token-1", "UCme");
        private readonly YoutubeHelper m_Helper;

        public YoutubeActionTests()
        {
            YoutubeHelper.ApiBaseUri = m_Server.BaseUrl;
            OAuthTokenHelper.AccessToken = m_Server.Token;
            m_Server.AddVideo("v1");
            m_Helper = new YoutubeHelper();
        }

        public void Dispose()
        {
            m_Helper.Dispose();
            m_Server.Dispose();
            OAuthTokenHelper.AccessToken = null;
        }

        [Fact]
        public void RatingIsSentAndReadBack()
        {
            Assert.Equal(VideosResource.RateRequest.RatingEnum.None, m_Helper.GetRateOneVideo("v1").GetRating());
            Assert.True(m_Helper.RateOneVideo("v1", VideosResource.RateRequest.RatingEnum.Dislike));
            VideoRating rating = m_Helper.GetRateOneVideo("v1");
            Assert.Equal("v1", rating.VideoId);
            Assert.Equal(VideosResource.RateRequest.RatingEnum.Dislike, rating.GetRating());
        }

        [Fact]
        public void RatingTextOtherThanTheThreeCountsAsNone()
        {
            Assert.Equal(VideosResource.RateRequest.RatingEnum.Like, new VideoRating { Rating = "like" }.GetRating());
            Assert.Equal(VideosResource.RateRequest.RatingEnum.None, new VideoRating { Rating = "unspecified" }.GetRating());
        }

        [Fact]
        public void SubscribeThenUnsubscribe()
        {
            Subscription subscription = m_Helper.SubscribeToChannel("UCother");
            Assert.Equal("UCother", subscription.Snippet.ResourceId.ChannelId);
            Assert.True(m_Helper.UnsubscribeToChannel(subscription.Id, null));
            // Now unknown to the server.
            Assert.False(m_Helper.UnsubscribeToChannel(subscription.Id, null));
        }

        [Fact]
        public void VideoIsReadByItsId()
        {
            m_Server.AddVideo("v2", "A title", "UCother", "Other", 10, 2);
            Video video = m_Helper.GetOneVideo("v2");
            Assert.Equal("A title", video.Snippet.Title);
            Assert.Equal("UCother", video.Snippet.ChannelId);
            Assert.Equal("Other", video.Snippet.ChannelTitle);
            Assert.Equal(10UL, video.Statistics.LikeCount);
            Assert.Equal(2UL, video.Statistics.DislikeCount);
            Assert.Null(m_Helper.GetOneVideo("nope"));
        }

        [Fact]
        public void MySubscriptionToAChannelIsRead()
        {
            m_Helper.SubscribeToChannel("UCthird");
            Subscription subscription = m_Helper.SubscribeToChannel("UCother");
            Assert.Equal(subscription.Id, m_Helper.GetMySubscription("UCother").Id);
        }

        [Fact]
        public void CommentIsDeletedByItsIdUrl()
        {
            string url = m_Server.AddComment("v1");
            Assert.True(m_Helper.CommentDelete(url));
            Assert.False(m_Helper.CommentDelete(url));
        }

        [Fact]
        public void WithoutTokenActionsFail()
        {
            OAuthTokenHelper.AccessToken = null;
            Assert.False(OAuthTokenHelper.IsUserLogged());
            Assert.Null(m_Helper.GetRateOneVideo("v1"));
            Assert.False(m_Helper.RateOneVideo("v1", VideosResource.RateRequest.RatingEnum.Like));
            Assert.Null(m_Helper.SubscribeToChannel("UCother"));
            Assert.False(m_Helper.CommentDelete(m_Server.AddComment("v1")));
        }

        [Fact]
        public void UnknownVideoFails()
        {
            Assert.Null(m_Helper.GetRateOneVideo("nope"));
            Assert.False(m_Helper.RateOneVideo("nope", VideosResource.RateRequest.RatingEnum.Like));
        }

        [Fact]
        public void ServerErrorFails()
        {
            m_Server.ErrorStatus = 500;
            Assert.Null(m_Helper.GetRateOneVideo("v1"));
            Assert.False(m_Helper.RateOneVideo("v1", VideosResource.RateRequest.RatingEnum.Like));
            Assert.Null(m_Helper.SubscribeToChannel("UCother"));
            Assert.False(m_Helper.UnsubscribeToChannel("subscription1", null));
            Assert.False(m_Helper.CommentDelete(m_Server.AddComment("v1")));
        }
    }
}
