using System;
using System.Collections.Generic;
using Google.Apis.YouTube.v3.Data;

namespace TubecastUI
{
    /// <summary>
    /// In-memory cache of the signed-in user's subscriptions, one per subscribed channel id;
    /// safe to use from worker threads.
    /// </summary>
    public static class SubscriptionCacheHelper
    {
        /// <summary>
        /// A cached subscription; its Subscription.Id is what unsubscribing deletes.
        /// </summary>
        public class MySubscription
        {
            public Subscription Subscription { get; set; }
        }

        private static readonly Dictionary<String, MySubscription> sSubscriptions = new Dictionary<String, MySubscription>();

        private static String GetChannelId(Subscription pSubscription)
        {
            return pSubscription.Snippet.ResourceId.ChannelId;
        }

        public static void Add(Subscription pSubscription)
        {
            lock (sSubscriptions)
                sSubscriptions[GetChannelId(pSubscription)] = new MySubscription { Subscription = pSubscription };
        }

        /// <summary>
        /// The subscription to that channel, or null.
        /// </summary>
        public static MySubscription Get(String pChannelId)
        {
            MySubscription vSubscription;
            lock (sSubscriptions)
                sSubscriptions.TryGetValue(pChannelId, out vSubscription);
            return vSubscription;
        }

        public static void Delete(Subscription pSubscription)
        {
            lock (sSubscriptions)
                sSubscriptions.Remove(GetChannelId(pSubscription));
        }
    }
}
