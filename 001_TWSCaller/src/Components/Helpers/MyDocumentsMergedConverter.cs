/*
 * Turns the displayed document list into a shorter one by folding runs of similar call entries
 * into their first entry, for one-way binding. The input is read in order and a new collection is
 * built. A CDocumentExt is kept unless it matches the last kept entry on contact Guid, call
 * direction and call success. Items of any other type are copied through unchanged. The JoinBy
 * helper is a separate generic grouping routine that Convert does not call.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using TWS_Models;
using TWS_Models.Interfaces;

namespace TWS_Caller.Components.Helpers
{
    public class MyDocumentsMergedConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any value that is not an ObservableCollection<ITwsDisplay>, including null, falls
            // through to the else branch and is returned as is.
            if (value is ObservableCollection<ITwsDisplay>)
            {
                // A new collection is returned, so the source collection is never modified; an
                // empty source gives an empty result.
                ObservableCollection<ITwsDisplay> res = new ObservableCollection<ITwsDisplay>();
                ObservableCollection<ITwsDisplay> ocDocs = (ObservableCollection<ITwsDisplay>)value;

                for (int i = 0; i < ocDocs.Count; i++)
                {
                    if (ocDocs[i] is CDocumentExt)
                    {
                        CDocumentExt doc = (CDocumentExt)ocDocs[i];

                        // A non-document item added just before ends the run, because
                        // LastOrDefault is then not a CDocumentExt. For example, A-incoming-ok,
                        // A-incoming-ok, separator, A-incoming-ok gives A, separator, A. Comparing
                        // with the last kept entry behaves the same as comparing with the previous
                        // input item, because a dropped item matches the kept one on all three
                        // fields.
                        if (res.LastOrDefault() is CDocumentExt)
                        {
                            CDocumentExt lastRes = res.LastOrDefault() as CDocumentExt;
                            // A document is kept when contact, direction or success differs
                            // from the last kept one; it is dropped only when all three match.
                            if ((lastRes.Contact.Guid != doc.Contact.Guid)
                            || (lastRes.Document.Call.IncomingCall != doc.Document.Call.IncomingCall)
                            || (lastRes.Document.Call.Success != doc.Document.Call.Success))
                            {
                                res.Add(doc);
                            }
                        }
                        else
                        {
                            res.Add(doc);
                        }
                    }
                    else
                    {
                        res.Add(ocDocs[i]);
                    }

                }
                return res;


            }
            else
            {
                return value;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Sorts the items by orderBy and splits them into groups of adjacent items, starting a new
        /// group whenever join returns false for the keys of two neighbours. For example, keys 1, 2
        /// and 4 with join (a, b) =&gt; b - a &lt;= 1 give [1, 2] and [4]. An empty source gives an
        /// empty list.
        /// </summary>
        public IEnumerable<IEnumerable<TSource>> JoinBy<TSource, TOrderKey, TKey>(IEnumerable<TSource> source,
                                                        Func<TSource, TOrderKey> orderBy, Func<TSource, TKey> keySelector,
                                                        Func<TKey, TKey, bool> join)
        {
            List<List<TSource>> result = new List<List<TSource>>();
            // The source is copied into a list before sorting, so it is enumerated only once.
            // OrderBy keeps the input order of items with equal keys.
            TSource[] items = new List<TSource>(source).OrderBy(orderBy).ToArray();
            if (items.Length == 0)
            {
                return result;
            }
            else
            {
                // The first item always opens the first group. Later items either join the open
                // group or replace it as the group to extend.
                List<TSource> groupby = new List<TSource>() { items[0] };
                result.Add(groupby);
                if (items.Length > 1)
                {
                    for (int i = 1; i < items.Length; i++)
                    {
                        TSource olditem = items[i - 1];
                        TSource item = items[i];

                        if (join(keySelector(olditem), keySelector(item)))
                        {
                            groupby.Add(item);
                        }
                        else
                        {
                            groupby = new List<TSource>() { item };
                            result.Add(groupby);
                        }
                    }
                }
                return result;
            }
        }
    }
}
