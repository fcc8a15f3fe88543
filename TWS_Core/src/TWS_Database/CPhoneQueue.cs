/*
 * A named phone queue of a domain, with its CDevice embedded and its users' Guids, keyed by its
 * Guid.
 */
using System;
using System.Collections.Generic;
using TWS_Constants;

namespace TWS_Database
{
    public class CPhoneQueue
    {
        public CDevice Device { get; set; }
        public string Guid { get; set; }
        public string Name { get; set; }
        public List<string> UsersGuids { get; set; }
        public string DomainGuid { get; set; }
    }
}
