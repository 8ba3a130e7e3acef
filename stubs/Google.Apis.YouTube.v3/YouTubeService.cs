// Stand-in for the service and request classes of the YouTube Data API v3 client library (not
// served here): only the calls that TubeCastCore makes for the signed-in user, built on the
// served Google.Apis client, which does the HTTP and JSON work.
namespace Google.Apis.YouTube.v3
{
    using System.Collections.Generic;
    using Google.Apis.Discovery;
    using Google.Apis.Requests;
    using Google.Apis.Services;
    using Google.Apis.Util;
    using Google.Apis.YouTube.v3.Data;

    public class YouTubeService : BaseClientService
    {
        public YouTubeService(Initializer initializer) : base(initializer)
        {
            Videos = new VideosResource(this);
            Subscriptions = new SubscriptionsResource(this);
            Channels = new ChannelsResource(this);
        }

        public virtual VideosResource Videos { get; }
        public virtual SubscriptionsResource Subscriptions { get; }
        public virtual ChannelsResource Channels { get; }

        public override string Name => "youtube";
        /// <summary>The initializer's BaseUri, when given, replaces the public address.</summary>
        public override string BaseUri => BaseUriOverride ?? "https://www.googleapis.com/youtube/v3/";
        public override string BasePath => "youtube/v3/";
        public override IList<string> Features => new string[0];
    }

    /// <summary>A request of the service; each query parameter is a property marked RequestParameter.</summary>
    public abstract class YouTubeBaseServiceRequest<TResponse> : ClientServiceRequest<TResponse>
    {
        protected YouTubeBaseServiceRequest(IClientService service) : base(service)
        {
        }

        protected void AddQueryParameter(string name, bool required)
        {
            RequestParameters.Add(name, new Parameter { Name = name, IsRequired = required, ParameterType = "query" });
        }
    }

    public class VideosResource
    {
        private readonly IClientService service;

        public VideosResource(IClientService service)
        {
            this.service = service;
        }

        public virtual RateRequest Rate(string id, RateRequest.RatingEnum rating)
        {
            return new RateRequest(service, id, rating);
        }

        public virtual GetRatingRequest GetRating(string id)
        {
            return new GetRatingRequest(service, id);
        }

        public virtual ListRequest List(string part)
        {
            return new ListRequest(service, part);
        }

        /// <summary>Sets the signed-in user's rating of a video; the reply has no body.</summary>
        public class RateRequest : YouTubeBaseServiceRequest<string>
        {
            public RateRequest(IClientService service, string id, RatingEnum rating) : base(service)
            {
                Id = id;
                Rating = rating;
                InitParameters();
            }

            public enum RatingEnum
            {
                [StringValue("like")]
                Like,
                [StringValue("dislike")]
                Dislike,
                [StringValue("none")]
                None
            }

            [RequestParameter("id", RequestParameterType.Query)]
            public virtual string Id { get; private set; }

            [RequestParameter("rating", RequestParameterType.Query)]
            public virtual RatingEnum Rating { get; private set; }

            public override string MethodName => "rate";
            public override string HttpMethod => "POST";
            public override string RestPath => "videos/rate";

            protected override void InitParameters()
            {
                base.InitParameters();
                AddQueryParameter("id", true);
                AddQueryParameter("rating", true);
            }
        }

        /// <summary>Reads the signed-in user's ratings of the given videos (ids separated by commas).</summary>
        public class GetRatingRequest : YouTubeBaseServiceRequest<VideoGetRatingResponse>
        {
            public GetRatingRequest(IClientService service, string id) : base(service)
            {
                Id = id;
                InitParameters();
            }

            [RequestParameter("id", RequestParameterType.Query)]
            public virtual string Id { get; private set; }

            public override string MethodName => "getRating";
            public override string HttpMethod => "GET";
            public override string RestPath => "videos/getRating";

            protected override void InitParameters()
            {
                base.InitParameters();
                AddQueryParameter("id", true);
            }
        }

        /// <summary>Lists the videos whose ids are given (separated by commas).</summary>
        public class ListRequest : YouTubeBaseServiceRequest<VideoListResponse>
        {
            public ListRequest(IClientService service, string part) : base(service)
            {
                Part = part;
                InitParameters();
            }

            [RequestParameter("part", RequestParameterType.Query)]
            public virtual string Part { get; private set; }

            [RequestParameter("id", RequestParameterType.Query)]
            public virtual string Id { get; set; }

            public override string MethodName => "list";
            public override string HttpMethod => "GET";
            public override string RestPath => "videos";

            protected override void InitParameters()
            {
                base.InitParameters();
                AddQueryParameter("part", true);
                AddQueryParameter("id", false);
            }
        }
    }

    public class SubscriptionsResource
    {
        private readonly IClientService service;

        public SubscriptionsResource(IClientService service)
        {
            this.service = service;
        }

        public virtual InsertRequest Insert(Subscription body, string part)
        {
            return new InsertRequest(service, body, part);
        }

        public virtual DeleteRequest Delete(string id)
        {
            return new DeleteRequest(service, id);
        }

        public virtual ListRequest List(string part)
        {
            return new ListRequest(service, part);
        }

        /// <summary>Subscribes the signed-in user to the channel that the body's snippet names.</summary>
        public class InsertRequest : YouTubeBaseServiceRequest<Subscription>
        {
            private readonly Subscription body;

            public InsertRequest(IClientService service, Subscription body, string part) : base(service)
            {
                this.body = body;
                Part = part;
                InitParameters();
            }

            [RequestParameter("part", RequestParameterType.Query)]
            public virtual string Part { get; private set; }

            public override string MethodName => "insert";
            public override string HttpMethod => "POST";
            public override string RestPath => "subscriptions";

            protected override object GetBody()
            {
                return body;
            }

            protected override void InitParameters()
            {
                base.InitParameters();
                AddQueryParameter("part", true);
            }
        }

        public class DeleteRequest : YouTubeBaseServiceRequest<string>
        {
            public DeleteRequest(IClientService service, string id) : base(service)
            {
                Id = id;
                InitParameters();
            }

            [RequestParameter("id", RequestParameterType.Query)]
            public virtual string Id { get; private set; }

            public override string MethodName => "delete";
            public override string HttpMethod => "DELETE";
            public override string RestPath => "subscriptions";

            protected override void InitParameters()
            {
                base.InitParameters();
                AddQueryParameter("id", true);
            }
        }

        /// <summary>Lists subscriptions; with Mine set, the signed-in user's, and with ForChannelId
        /// only those to that channel.</summary>
        public class ListRequest : YouTubeBaseServiceRequest<SubscriptionListResponse>
        {
            public ListRequest(IClientService service, string part) : base(service)
            {
                Part = part;
                InitParameters();
            }

            [RequestParameter("part", RequestParameterType.Query)]
            public virtual string Part { get; private set; }

            [RequestParameter("mine", RequestParameterType.Query)]
            public virtual bool? Mine { get; set; }

            [RequestParameter("forChannelId", RequestParameterType.Query)]
            public virtual string ForChannelId { get; set; }

            public override string MethodName => "list";
            public override string HttpMethod => "GET";
            public override string RestPath => "subscriptions";

            protected override void InitParameters()
            {
                base.InitParameters();
                AddQueryParameter("part", true);
                AddQueryParameter("mine", false);
                AddQueryParameter("forChannelId", false);
            }
        }
    }

    public class ChannelsResource
    {
        private readonly IClientService service;

        public ChannelsResource(IClientService service)
        {
            this.service = service;
        }

        public virtual ListRequest List(string part)
        {
            return new ListRequest(service, part);
        }

        /// <summary>Lists channels; with Mine set, the signed-in user's own channel.</summary>
        public class ListRequest : YouTubeBaseServiceRequest<ChannelListResponse>
        {
            public ListRequest(IClientService service, string part) : base(service)
            {
                Part = part;
                InitParameters();
            }

            [RequestParameter("part", RequestParameterType.Query)]
            public virtual string Part { get; private set; }

            [RequestParameter("mine", RequestParameterType.Query)]
            public virtual bool? Mine { get; set; }

            public override string MethodName => "list";
            public override string HttpMethod => "GET";
            public override string RestPath => "channels";

            protected override void InitParameters()
            {
                base.InitParameters();
                AddQueryParameter("part", true);
                AddQueryParameter("mine", false);
            }
        }
    }
}
