/*
 * A named group of users of a domain, listed by their Guids and keyed by its own Guid.
 */
using System;
using System.Collections.Generic;
using TWS_Constants;

namespace TWS_Database
{
    public class CGroup
    {
        public string DomainGuid { get; set; }
        public string Guid { get; set; }
        public string Name { get; set; }
        public List<string> UsersGuids { get; set; }
    }
}
