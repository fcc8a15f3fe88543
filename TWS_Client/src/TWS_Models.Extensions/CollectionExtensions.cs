/*
 * Extension helpers for collections, strings and contacts. The ObservableCollection helpers change
 * items one call at a time (Add, Clear, Move), so bound views get one notification per change
 * rather than a reset. IsValidJson checks text with Newtonsoft's parser, and GetAddresses turns a
 * null address list into an empty one.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Newtonsoft.Json.Linq;
using TWS_Database;

namespace TWS_Models.Extensions
{
    public static class CollectionExtensions
    {
        public static ObservableCollection<T> ToObservableCollection<T>(this IEnumerable<T> source)
        {
            // A null source gives an empty collection instead of throwing.
            return new ObservableCollection<T>(source ?? Enumerable.Empty<T>());
        }

        public static void AddRange<T>(this ObservableCollection<T> collection, IEnumerable<T> items)
        {
            // ToList takes a snapshot first, so items may be a query over this same collection
            // without it changing under the loop.
            foreach (T item in items.ToList())
                collection.Add(item);
        }

        public static void ClearAndAddRange<T>(this ObservableCollection<T> collection, IEnumerable<T> items)
        {
            // Materialized before Clear, since items may be derived from the collection: for
            // c.Where(x => x.Active), clearing first would leave nothing to add.
            var list = items.ToList();
            collection.Clear();
            collection.AddRange(list);
        }

        /// <summary>
        /// Orders the collection in place (stable), moving its items so bound views follow.
        /// </summary>
        public static void Sort<T, TKey>(this ObservableCollection<T> collection, Func<T, TKey> keySelector, IComparer<TKey> comparer = null)
        {
            // OrderBy is stable, so items with equal keys keep their relative order.
            var sorted = collection.OrderBy(keySelector, comparer ?? Comparer<TKey>.Default).ToList();
            for (int i = 0; i < sorted.Count; i++)
            {
                // For [C, A, B] sorted to [A, B, C]: at i=0, A moves from 1 to 0, giving [A, C,
                // B]; at i=1, B moves from 2 to 1; at i=2, C is already in place.
                int from = collection.IndexOf(sorted[i]);
                if (from != i)
                    collection.Move(from, i);
            }
        }
    }

    public static class StringExtensions
    {
        /// <summary>
        /// True when the text is a JSON object or array.
        /// </summary>
        public static bool IsValidJson(this string text)
        {
            if (string.IsNullOrWhiteSpace(text))
                return false;
            text = text.Trim();
            // Only text framed as an object or an array is parsed, so "42" or "\"x\"" is false
            // without a parse.
            if (!(text.StartsWith("{") && text.EndsWith("}")) && !(text.StartsWith("[") && text.EndsWith("]")))
                return false;
            try
            {
                JToken.Parse(text);
                return true;
            }
            catch (Newtonsoft.Json.JsonReaderException)
            {
                // Only reader errors become false; any other exception propagates to the caller.
                return false;
            }
        }
    }

    public static class ContactExtensions
    {
        /// <summary>
        /// The contact's postal addresses, as shown to that user.
        /// </summary>
        public static IEnumerable<CContactInfo> GetAddresses(this CContact contact, CUser owner)
        {
            // A null Addresses yields an empty sequence.
            return contact.Addresses ?? Enumerable.Empty<CContactInfo>();
        }
    }
}
