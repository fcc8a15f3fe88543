/*
 * A contact's presence of one type: status, busy status and summary, each with its previous value,
 * plus its period and a privacy flag.
 */
using System;
using System.Collections.Generic;
using TWS_Constants;

namespace TWS_Database
{
    public class CPresenceInfo
    {
        public DateTime End { get; set; }
        public string Id { get; set; }
        public bool IsPrivate { get; set; }
        public string LastStatus { get; set; }
        public string LastStatusBusy { get; set; }
        public string LastSummary { get; set; }
        public string LastUserPresenceGuid { get; set; }
        public DateTime Start { get; set; }
        public string Status { get; set; }
        public string StatusBusy { get; set; }
        public string Summary { get; set; }
        /// <summary>
        /// SetPresenceContact pulls every presence of this Type from the contact and then pushes
        /// the new one, so that method keeps one presence per Type.
        /// </summary>
        public EPresenceType Type { get; set; }
        public string UserPresenceGuid { get; set; }
    }
}
