/*
 * Checks the dialing-plan controller's number rewriting on plans saved for throwaway domains.
 * NewPlan stores a plan with fixed prefixes and optional rules, and each test calls the controller
 * with that plan's domain guid. The tests cover rewriting towards the PBX and back from it, SMS
 * and reverse forms, and rules applied in priority order.
 */
using System;
using System.Collections.Generic;
using TWS_Constants;
using TWS_Context;
using TWS_Database;
using Xunit;

namespace Backend.Tests
{
    /// <summary>
    /// The dialing-plan rules: internal length, prefixes in each direction, SMS and reverse forms, rules by priority.
    /// </summary>
    [Collection("service")]
    public class DialingPlanTests
    {
        /// <summary>
        /// A new domain guid per call keeps each test's plan apart. The plan uses 4-digit internal
        /// numbers, international prefix 00, country code 33, external prefix 0 and an incoming 9
        /// to remove.
        /// </summary>
        static string NewPlan(List<CDialingPlanRule> rules = null)
        {
            string domain = Guid.NewGuid().ToString();
            CContext.Controllers.DialingPlan.Save(new CDialingPlan
            {
                DomainGuid = domain, InternalLength = 4, InternationalPrefix = "00", LocalCountryPrefix = "33", ExternalPrefix = "0",
                RemoveIncoming = "9", DialingPlanRules = rules
            });
            return domain;
        }

        [Fact]
        public void InternalNumbersStay_ExternalOnesTakeThePrefixesOfTheirDirection()
        {
            var plan = CContext.Controllers.DialingPlan;
            string domain = NewPlan();
            // Spaces are dropped, and a 4-digit number is internal so it gets no prefix.
            Assert.Equal("1234", plan.NormalizeNumberFromCallerToPbx(domain, "12 34"));
            Assert.False(plan.IsNumberExternal(domain, "1234"));
            Assert.True(plan.IsNumberExternal(domain, "0612345678"));

            // An external national number gets the external 0 in front: "0" + "0612345678".
            Assert.Equal("00612345678", plan.NormalizeNumberFromCallerToPbx(domain, "06 12 34 56 78"));
            // The + becomes 00 and the external 0 goes in front: "0" + "00" + "4412345678".
            Assert.Equal("0004412345678", plan.NormalizeNumberFromCallerToPbx(domain, "+44 1234 5678"));
            // From the PBX, the external 0 is dropped and the leading 00 turns back into +.
            Assert.Equal("+4412345678", plan.NormalizeNumberFromPbxToCaller(domain, "0004412345678"));
            // From the PBX, 090612345678 loses its external 0 and the 9 to remove, leaving
            // 0612345678.
            Assert.Equal("0612345678", plan.NormalizeNumberFromPbxToCaller(domain, "090612345678"));
        }

        [Fact]
        public void SmsAndReverseForms()
        {
            var plan = CContext.Controllers.DialingPlan;
            string domain = NewPlan();
            // For SMS, a national number's leading 0 is replaced by +33, and a 00 prefix becomes
            // +.
            Assert.Equal("+33612345678", plan.NormlizeNumberForSms(domain, "06 12 34 56 78"));
            Assert.Equal("+4412345678", plan.NormlizeNumberForSms(domain, "004412345678"));
            // The reverse form drops every prefix, so the national and the 0033 forms of one
            // number give the same key.
            Assert.Equal("612345678", plan.NormalizeNumberForReverse(domain, "+33 6 12 34 56 78"));
            Assert.Equal(plan.NormalizeNumberForReverse(domain, "0612345678"), plan.NormalizeNumberForReverse(domain, "0033612345678"));
        }

        [Fact]
        public void FirstMatchingRuleByPriorityRewritesTheNumber()
        {
            var plan = CContext.Controllers.DialingPlan;
            // Rules are declared out of order; the lower Priority value is tried first.
            string domain = NewPlan(new List<CDialingPlanRule>
            {
                new CDialingPlanRule { Priority = 2, Pattern = "^0(\\d+)$", Value = "X$1", Type = EDialingPlanRuleType.Call, Direction = EDialingPlanRuleDirection.FromCallerToPbx },
                new CDialingPlanRule { Priority = 1, Pattern = "^08(\\d+)$", Value = "8$1", Type = EDialingPlanRuleType.Call, Direction = EDialingPlanRuleDirection.FromCallerToPbx },
                new CDialingPlanRule { Priority = 0, Pattern = "^0(\\d+)$", Value = "IN$1", Type = EDialingPlanRuleType.Call, Direction = EDialingPlanRuleDirection.FromPbxToCaller }
            });
            // 08001234567 matches both ^0 rules, but priority 1 wins: "8" + "001234567".
            Assert.Equal("8001234567", plan.NormalizeNumberFromCallerToPbx(domain, "08001234567"));
            // 0612345678 fails ^08, so the priority 2 rule applies and gives "X" + "612345678".
            Assert.Equal("X612345678", plan.NormalizeNumberFromCallerToPbx(domain, "0612345678"));
            // The IN rule is tied to the PBX-to-caller direction, so only that direction uses it.
            Assert.Equal("IN612345678", plan.NormalizeNumberFromPbxToCaller(domain, "0612345678"));
            // With false as the last argument the rules are not applied and the plain external
            // prefix is added.
            Assert.Equal("00612345678", plan.NormalizeNumber(domain, "0612345678", EDialingPlanRuleType.Call, EDialingPlanRuleDirection.FromCallerToPbx, false));
        }
    }
}
