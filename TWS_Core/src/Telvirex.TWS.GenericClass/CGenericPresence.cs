using System;
using TWS_Constants;

namespace Telvirex.TWS.GenericClass
{
    /// <summary>
    /// One presence of a contact, as carried by a presence event.
    /// </summary>
    public class CGenericPresence
    {
        public EPresenceType PresenceType { get; set; }

        public string ContactGuid { get; set; }

        public string ObjectGuid { get; set; }

        public string UserPresenceGuid { get; set; }

        public string Status { get; set; }

        public string StatusBusy { get; set; }

        public string Summary { get; set; }

        public bool IsPrivate { get; set; }

        public DateTime TimeStart { get; set; }

        public DateTime TimeEnd { get; set; }

        /// <summary>Who made the change, such as "Userclient".</summary>
        public string Updated { get; set; }
    }
}
