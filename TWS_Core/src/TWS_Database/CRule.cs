/*
 * Holds one rule's settings as plain settable properties: its owner and scope, when it applies,
 * where and how calls are forwarded, and which callers it includes or excludes. It has no logic,
 * so nothing here checks, defaults or relates these values.
 */
using System;
using System.Collections.Generic;
using TWS_Constants;

namespace TWS_Database
{
    public class CRule
    {
        public ERuleActivationState ActivationState { get; set; }
        /// <summary>
        /// Like every list property here, this starts as null, so a caller must create the list
        /// before adding to it.
        /// </summary>
        public List<CMiniData> AdminAuthorizations { get; set; }
        public string ApplicationGuid { get; set; }
        public string DomainGuid { get; set; }
        public string ForwardNumber { get; set; }
        public string Guid { get; set; }
        public bool IsModel { get; set; }
        public string Name { get; set; }
        public int Priority { get; set; }
        public string UserGuid { get; set; }
        public ECallDirectionType CallDirection { get; set; }
        public List<ERuleDaysOfWeek> Days { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public int StartTime { get; set; }
        public int EndTime { get; set; }
        public EPresenceType PresenceType { get; set; }
        public int PresenceState { get; set; }
        public EForwardTypeShort ForwardTypeShort { get; set; }
        public EForwardTypeOrigin ForwardTypeOrigin { get; set; }
        public bool ForwardToVoiceMail { get; set; }
        public string ForwardContactGuid { get; set; }
        public string ForwardAnnouncementGuid { get; set; }
        public string ForwardPhoneType { get; set; }
        /// <summary>
        /// Include and exclude filters are kept in separate lists of CRuleFilter.
        /// </summary>
        public List<CRuleFilter> IncludeFilters { get; set; }
        public List<CRuleFilter> ExcludeFilters { get; set; }
    }
}
