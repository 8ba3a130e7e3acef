using System;
using System.Collections.Generic;
using Google.Apis.YouTube.v3.Data;

namespace TubecastUI
{
    /// <summary>
    /// In-memory cache of API objects, keyed by type, part list and id; shared by all screens
    /// and safe to use from worker threads.
    /// </summary>
    public static class YoutubeCacheHelper
    {
        private static readonly Dictionary<String, Object> sCache = new Dictionary<String, Object>();

        private static String GetKey(Type pType, String pPart, String pID)
        {
            return pType.Name + "|" + pPart + "|" + pID;
        }

        /// <summary>
        /// The cached object of that type, part list and id, or null.
        /// </summary>
        public static T GetOneObjectByID<T>(String pPart, String pID) where T : class
        {
            Object vValue;
            lock (sCache)
                sCache.TryGetValue(GetKey(typeof(T), pPart, pID), out vValue);
            return vValue as T;
        }

        /// <summary>
        /// A rating is cached under its video id and replaces the one cached before.
        /// </summary>
        public static void Add(String pPart, VideoRating pVideoRating)
        {
            lock (sCache)
                sCache[GetKey(typeof(VideoRating), pPart, pVideoRating.VideoId)] = pVideoRating;
        }
    }
}
