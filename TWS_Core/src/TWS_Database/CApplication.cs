/*
 * A named application record: a guid with a short name and a full name.
 */
using System;
using System.Collections.Generic;
using TWS_Constants;

namespace TWS_Database
{
    public class CApplication
    {
        public string Guid { get; set; }
        public string ShortName { get; set; }
        public string Name { get; set; }
    }
}
