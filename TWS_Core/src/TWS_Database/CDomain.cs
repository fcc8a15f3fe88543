/*
 * A named domain of a company, keyed by its Guid in the CDomain collection.
 */
using System;
using System.Collections.Generic;
using TWS_Constants;

namespace TWS_Database
{
    public class CDomain
    {
        public string CompanyGuid { get; set; }
        public string Guid { get; set; }
        public string Name { get; set; }
    }
}
