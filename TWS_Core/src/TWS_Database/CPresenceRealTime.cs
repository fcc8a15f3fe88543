/*
 * The users' connection states for one domain and application; it has no key.
 */
using System;
using System.Collections.Generic;
using TWS_Constants;

namespace TWS_Database
{
    public class CPresenceRealTime
    {
        public EApplication Application { get; set; }
        public string DomainGuid { get; set; }
        public List<CPresenceRealTimeUser> Users { get; set; }
    }
}
