/*
 * Keeps string data per key in the process-wide default MemoryCache, and each write gives the
 * entry an absolute expiry four hours ahead. SetCallData either replaces the stored text or
 * appends to it. GetCallData reads the text back, or null when the key is absent.
 * ChangeKeyCallData moves a value to a new key with a fresh expiry.
 */
using System;
using System.Runtime.Caching;

namespace TWS_ToolkitWebSvc
{
    public class CallData
    {
        /// <summary>
        /// This is a property, so it is worked out on each access: every Add or Set gets "now plus
        /// four hours" in local time, not a time fixed once.
        /// </summary>
        static DateTimeOffset dateTimeOffset => new DateTimeOffset(DateTime.Now.AddHours(4));
        private static ObjectCache Cache => MemoryCache.Default;

        public static void SetCallData(string key, string data, bool add)
        {
            if (!add)
            {
                if (!Cache.Contains(key))
                {
                    Cache.Add(key, data, dateTimeOffset);
                }
                else
                {
                    Cache.Set(key, data, dateTimeOffset);
                }
            }
            else
            {
                if (!Cache.Contains(key))
                {
                    Cache.Add(key, data, dateTimeOffset);
                }
                else
                {
                    // Append mode concatenates, e.g. stored "ab" plus data "cd" gives "abcd". A
                    // non-string value turns into null through "as", and null + "cd" is just "cd".
                    string cacheValue = Cache.Get(key) as string;
                    cacheValue += data;
                    Cache.Set(key, cacheValue, dateTimeOffset);
                }
            }
        }

        public static string GetCallData(string key)
        {
            string res = null;
            if (Cache.Contains(key))
            {
                // A value that is not a string also comes back as null here, the same as a missing
                // key.
                res = Cache.Get(key) as string;
            }
            return res;
        }

        public static void ChangeKeyCallData(string oldkey, string newkey)
        {
            string res = null;
            if (Cache.Contains(oldkey))
            {
                res = Cache.Get(oldkey) as string;
                // The value is written under the new key before the old entry is removed, with a
                // new four-hour expiry.
                Cache.Add(newkey, res, dateTimeOffset);
                Cache.Remove(oldkey);
            }
        }
    }
}
