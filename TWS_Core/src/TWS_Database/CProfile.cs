/*
 * A named profile of a user, with an active flag, an outgoing number and set, and its rules
 * embedded; it is keyed by its Guid.
 */
using System;
using System.Collections.Generic;
using TWS_Constants;

namespace TWS_Database
{
    public class CProfile
    {
        public string Guid { get; set; }
        public string UserGuid { get; set; }
        public string Name { get; set; }
        public bool IsActive { get; set; }
        public string OutNumber { get; set; }
        public string OutSet { get; set; }
        public List<CRule> Rules { get; set; }
    }
}
