/*
 * One user's connection state at a time; a null Connected is left out when written.
 */
using System;
using System.Collections.Generic;
using TWS_Constants;

namespace TWS_Database
{
    public class CPresenceRealTimeUser
    {
        public bool? Connected { get; set; }
        public DateTime Time { get; set; }
        public string UserGuid { get; set; }
    }
}
