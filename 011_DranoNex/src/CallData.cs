/*
 * Keeps string data per key in the process-wide default MemoryCache, with each write setting an
 * absolute expiry four hours ahead; callers can store or append text, read it back, or move it to
 * a new key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Caching;

namespace DranoNex
{
    public class CallData
    {
        static DateTimeOffset dso
        {
            // The expiry is computed anew on each read, so every write pushes the entry's lifetime
            // to four hours from that write.
            get { return new DateTimeOffset(DateTime.Now.AddMilliseconds((int)1000*60*60*4)); } // 4 hours
        }

        static ObjectCache cache = null;

        static ObjectCache Cache
        {
            get
            {
                if (cache == null)
                {
                    cache = MemoryCache.Default;
                }
                return cache;
            }
        }
        public static void SetCallData(string key, string data, bool add)
        {
            if (add == false)
            {
                if (!Cache.Contains(key))
                {
                    Cache.Add(key, data, dso);
                }
                else
                {
                    Cache.Set(key, data, dso);
                }
            }
            else
            {
                if (!Cache.Contains(key))
                {
                    Cache.Add(key, data, dso);
                }
                else
                {
                    // A non-string cached value reads as null, and null plus data yields just
                    // data, so only the new text is kept.
                    string cdata = Cache.Get(key) as string;
                    cdata += data;

                    Cache.Set(key, cdata, dso);
                }
            }
        }

        public static string GetCallData(string key)
        {
            string data = null;
            if (Cache.Contains(key))
            {
                data = Cache.Get(key) as string;
            }
            return data;
        }

        public static void ChangeKeyCallData(string oldkey, string newkey)
        {
            string  data = null;
            if (Cache.Contains(oldkey))
            {
                data = Cache.Get(oldkey) as string;
                // Add does not overwrite, so an existing newkey keeps its value while oldkey is
                // still removed.
                Cache.Add(newkey, data, dso);
                Cache.Remove(oldkey);
            }
        }
    }
}
