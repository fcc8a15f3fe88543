/*
 * Pairs a count with the contacts found; Count is set separately from Results.
 */
using System;
using System.Collections.Generic;
using TWS_Constants;

namespace TWS_Database
{
    public class CSearchResult
    {
        public int Count { get; set; }
        public IEnumerable<CContact> Results { get; set; }
    }
}
