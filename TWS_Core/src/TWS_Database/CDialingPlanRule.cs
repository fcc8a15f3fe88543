/*
 * One dialing plan rule, embedded in CDialingPlan.DialingPlanRules; its string Guid gets it a
 * class map keyed by that Guid.
 */
using System;
using System.Collections.Generic;
using TWS_Constants;

namespace TWS_Database
{
    public class CDialingPlanRule
    {
        public string Guid { get; set; }
        public string Name { get; set; }
        public int Priority { get; set; }
        public string Pattern { get; set; }
        public string Value { get; set; }
        public EDialingPlanRuleDirection Direction { get; set; }
        public EDialingPlanRuleType Type { get; set; }
    }
}
