/*
 * A user's presence summary (label, type and value), whose AllPresences nests further summaries of
 * the same shape; no key.
 */
using System;
using System.Collections.Generic;
using TWS_Constants;

namespace TWS_Database
{
    public class CMiniPresence
    {
        public CMiniPresence[] AllPresences { get; set; }
        public string PresenceLabel { get; set; }
        public EPresenceType PresenceType { get; set; }
        public int PresenceValue { get; set; }
        public string Username { get; set; }
    }
}
