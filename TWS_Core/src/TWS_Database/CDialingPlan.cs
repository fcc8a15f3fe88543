/*
 * A domain's dialing plan: prefixes, add and remove strings for incoming and outgoing numbers,
 * internal length, reverse length and pattern, and its rules. It is keyed by its Guid.
 */
using System;
using System.Collections.Generic;
using TWS_Constants;

namespace TWS_Database
{
    public class CDialingPlan
    {
        public string Guid { get; set; }
        public string DomainGuid { get; set; }
        public string InternationalPrefix { get; set; }
        public string LocalCountryPrefix { get; set; }
        public string ExternalPrefix { get; set; }
        public string AddIncoming { get; set; }
        public string RemoveIncoming { get; set; }
        public string AddOutgoing { get; set; }
        public string RemoveOutgoing { get; set; }
        public int InternalLength { get; set; }
        /// <summary>
        /// The rules are embedded in the plan's own document; a null list is left out when the plan
        /// is written.
        /// </summary>
        public List<CDialingPlanRule> DialingPlanRules { get; set; }
        public int InternalReverseLength { get; set; }
        public string InternalPattern { get; set; }
    }
}
