using System.Linq;
using System.Text.RegularExpressions;
using TWS_Constants;
using TWS_Database;

namespace TWS_Context.Controllers
{
    /// <summary>
    /// The dialing plan of a domain turns numbers between the form its users dial and see (caller) and the
    /// form its PBX takes and gives. A number no longer than InternalLength is internal and left as it is.
    /// The first rule (by Priority) of the number's type and direction whose Pattern matches rewrites it
    /// (regular expression replaced by Value); without one, the prefixes apply:
    /// - caller to PBX: "+" becomes InternationalPrefix, RemoveOutgoing is cut off, then AddOutgoing and
    ///   ExternalPrefix are put in front;
    /// - PBX to caller: ExternalPrefix and RemoveIncoming are cut off, AddIncoming is put in front, and
    ///   InternationalPrefix becomes "+";
    /// - for SMS: the international form "+CC...", a national number (one leading 0) taking LocalCountryPrefix;
    /// - for reverse lookup: the national significant number (no "+CC", international prefix or trunk 0).
    /// </summary>
    public class CDialingPlanController
    {
        /// <summary>
        /// The domain's dialing plan; a domain without one gets an empty plan (internal numbers up to 4
        /// digits) when withDefault.
        /// </summary>
        public CDialingPlan GetByDomain(string domainGuid, bool withDefault = false)
        {
            return CContext.Database.Queryable<CDialingPlan>().FirstOrDefault(d => d.DomainGuid == domainGuid)
                ?? (withDefault ? new CDialingPlan { DomainGuid = domainGuid, InternalLength = 4 } : null);
        }

        public void Save(CDialingPlan dialingPlan) => CContext.Database.Save(dialingPlan);

        /// <summary>
        /// The number of final digits that identify a number when a call is matched to a contact.
        /// </summary>
        public int ReverseNumberForCallLookup => CContext.Controllers.Parameters.GetValue("ReverseNumberForCallLookup", 9);

        public string NormalizeNumber(string guidDomain, string number, EDialingPlanRuleType type, EDialingPlanRuleDirection direction, bool applyRules = true)
        {
            CDialingPlan plan = GetByDomain(guidDomain, true);
            string n = Clean(number);
            if (n.Length == 0 || (type == EDialingPlanRuleType.Call && n.Length <= plan.InternalLength))
                return n;
            CDialingPlanRule rule = !applyRules ? null : plan.DialingPlanRules?.Where(r => r.Type == type && r.Direction == direction && !string.IsNullOrEmpty(r.Pattern))
                .OrderBy(r => r.Priority).FirstOrDefault(r => Regex.IsMatch(n, r.Pattern));
            if (rule != null)
                return Regex.Replace(n, rule.Pattern, rule.Value ?? "");

            string international = plan.InternationalPrefix ?? "00", country = plan.LocalCountryPrefix ?? "";
            switch (type)
            {
                case EDialingPlanRuleType.Sms:
                    n = Cut(n, international, "+");
                    return n.StartsWith("+") ? n : n.StartsWith("0") ? "+" + country + n.Substring(1) : n;
                case EDialingPlanRuleType.Reverse:
                    n = Cut(Cut(n, international, "+"), "+" + country, "");
                    return n.TrimStart('+').TrimStart('0');
                default:
                    if (direction == EDialingPlanRuleDirection.FromCallerToPbx)
                        return (plan.ExternalPrefix ?? "") + (plan.AddOutgoing ?? "") + Cut(Cut(n, "+", international), plan.RemoveOutgoing, "");
                    return Cut((plan.AddIncoming ?? "") + Cut(Cut(n, plan.ExternalPrefix, ""), plan.RemoveIncoming, ""), international, "+");
            }
        }

        public string NormalizeNumberFromCallerToPbx(string domainGuid, string number)
            => NormalizeNumber(domainGuid, number, EDialingPlanRuleType.Call, EDialingPlanRuleDirection.FromCallerToPbx);

        public string NormalizeNumberFromPbxToCaller(string domainGuid, string number)
            => NormalizeNumber(domainGuid, number, EDialingPlanRuleType.Call, EDialingPlanRuleDirection.FromPbxToCaller);

        public string NormlizeNumberForSms(string domainGuid, string number)
            => NormalizeNumber(domainGuid, number, EDialingPlanRuleType.Sms, EDialingPlanRuleDirection.FromCallerToPbx);

        public string NormalizeNumberForReverse(string domainGuid, string number)
            => NormalizeNumber(domainGuid, number, EDialingPlanRuleType.Reverse, EDialingPlanRuleDirection.FromPbxToCaller);

        public bool IsNumberExternal(string domainGuid, string number) => Clean(number).Length > GetByDomain(domainGuid, true).InternalLength;

        /// <summary>
        /// The digits of the number, with its leading "+".
        /// </summary>
        static string Clean(string number)
        {
            string digits = new string((number ?? "").Where(char.IsDigit).ToArray());
            return (number ?? "").TrimStart().StartsWith("+") ? "+" + digits : digits;
        }

        /// <summary>
        /// The number with its leading prefix replaced (when it starts with it).
        /// </summary>
        static string Cut(string number, string prefix, string replacement)
        {
            return !string.IsNullOrEmpty(prefix) && number.StartsWith(prefix) ? replacement + number.Substring(prefix.Length) : number;
        }
    }
}
