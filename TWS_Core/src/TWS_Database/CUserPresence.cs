/*
 * Holds a user's presence as a free-text status and summary, with its own guid.
 */
using System;
using System.Collections.Generic;
using TWS_Constants;

namespace TWS_Database
{
    public class CUserPresence
    {
        public string Guid { get; set; }
        public string UserGuid { get; set; }
        public string Status { get; set; }
        public string Summary { get; set; }
    }
}
