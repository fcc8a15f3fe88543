/*
 * One connection session of a user of a domain for an application and version, with connect and
 * disconnect times. It has no Guid, so no key is mapped.
 */
using System;
using System.Collections.Generic;
using TWS_Constants;

namespace TWS_Database
{
    public class CPresenceHistory
    {
        public EApplication Application { get; set; }
        public string AppVersion { get; set; }
        public bool Connected { get; set; }
        public DateTime ConnectedTime { get; set; }
        public DateTime DisconnectedTime { get; set; }
        public string DomainGuid { get; set; }
        public string UserGuid { get; set; }
    }
}
