using System;
using System.Runtime.Caching;

namespace DaldaLia
{
    /// <summary>
    /// Objects kept by key for a number of seconds (the client's memory cache).
    /// </summary>
    public static class CachingInSec
    {
        static readonly MemoryCache Cache = new MemoryCache("CachingInSec");

        /// <summary>
        /// The object kept under the key, else the one made from the key, kept for seconds.
        /// </summary>
        public static T GetObjectFromCache<T>(string key, int seconds, Func<string, T> make)
        {
            object kept = Cache.Get(key);
            if (kept is T found)
                return found;
            return AddObjectInCache(key, seconds, make(key));
        }

        /// <summary>
        /// Keeps obj under the key for seconds, unless one is kept already: gives back the one kept.
        /// </summary>
        public static T AddObjectInCache<T>(string key, int seconds, T obj)
        {
            if (obj == null)
                return obj;
            object kept = Cache.AddOrGetExisting(key, obj, DateTimeOffset.Now.AddSeconds(seconds));
            return kept is T found ? found : obj;
        }

        /// <summary>
        /// The object kept under the key, null when none.
        /// </summary>
        public static object IsObjectFromCache(string key) => Cache.Get(key);

        public static void RemoveObjectInCache(string key) => Cache.Remove(key);
    }
}
