/*
 * Links a who to a what, each a guid tagged with its EGuidType, within one domain.
 */
using System;
using System.Collections.Generic;
using TWS_Constants;

namespace TWS_Database
{
    public class CAuthorization
    {
        public string Guid { get; set; }
        public string GuidWho { get; set; }
        public EGuidType GuidWhoType { get; set; }
        public string GuidWhat { get; set; }
        public EGuidType GuidWhatType { get; set; }
        public string DomainGuid { get; set; }
    }
}
