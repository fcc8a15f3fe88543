using System;
using System.Collections.Generic;
using System.Linq;
using TWS_Constants;
using TWS_Database;
using TWS_Interfaces;

namespace TWS_Context.Controllers
{
    /// <summary>
    /// The rules, when the script service is not there to hold them. A user's rules live in its profiles (the
    /// given profile, else the active one), a domain's admin and model rules are CRule documents. Rules come
    /// in their order: by Priority, lowest first.
    /// </summary>
    public class CRulesController : IRulesController
    {
        /// <summary>
        /// The PBX forwards of the users' devices, given by the Toolkit; null while no monitor is there.
        /// </summary>
        public IPbxForwards PbxForwards { get; set; }

        /// <summary>
        /// The local controller is always there.
        /// </summary>
        public void RemotingTest() { }

        public CResult<CRule[]> GetAdminRules(string appGuid, string guidDomain)
        {
            var rules = CContext.Database.Queryable<CRule>().Where(r => r.ApplicationGuid == appGuid && r.DomainGuid == guidDomain && !r.IsModel);
            return new CResult<CRule[]> { Ok = true, Result = Ordered(rules).ToArray() };
        }

        public CResult<CRule[]> SaveAdminRule(string appGuid, CRule rule)
        {
            rule.ApplicationGuid = appGuid;
            CContext.Database.Save(rule);
            return GetAdminRules(appGuid, rule.DomainGuid);
        }

        public CResult<CRule[]> SetAdminActivationState(string appGuid, string guidDomain, string guidRule, ERuleActivationState state)
        {
            CRule rule = GetAdminRules(appGuid, guidDomain).Result.FirstOrDefault(r => r.Guid == guidRule);
            if (rule == null)
                return new CResult<CRule[]> { ErrorMessage = EError.VAERR_INVALID_PARAMETER.ToString() };
            rule.ActivationState = state;
            CContext.Database.Save(rule);
            return GetAdminRules(appGuid, guidDomain);
        }

        public CResult<CRule[]> DeleteAdminRules(string appGuid, string guidDomain)
        {
            CContext.Database.Delete<CRule>(GetAdminRules(appGuid, guidDomain).Result.Select(r => r.Guid));
            return GetAdminRules(appGuid, guidDomain);
        }

        public CResult<CRule[]> DeleteAdminRule(string appGuid, string guidDomain, string guidRule)
        {
            if (!GetAdminRules(appGuid, guidDomain).Result.Any(r => r.Guid == guidRule))
                return new CResult<CRule[]> { ErrorMessage = EError.VAERR_INVALID_PARAMETER.ToString() };
            CContext.Database.Delete<CRule>(guidRule);
            return GetAdminRules(appGuid, guidDomain);
        }

        /// <summary>
        /// The model rules a user can start from: those of the domain, or of every domain when domainGuid is empty.
        /// </summary>
        public CResult<CRule[]> GetModelRules(string domainGuid)
        {
            var rules = CContext.Database.Queryable<CRule>().Where(r => r.IsModel).ToList()
                .Where(r => string.IsNullOrEmpty(domainGuid) || r.DomainGuid == domainGuid);
            return new CResult<CRule[]> { Ok = true, Result = Ordered(rules).ToArray() };
        }

        /// <summary>
        /// The user's profile with only its rules of the application.
        /// </summary>
        public CResult<CProfile> GetUserRules(string employeeGuid, string guidProfile, string guidUser)
        {
            CProfile profile = FindProfile(guidUser, guidProfile);
            if (profile == null)
                return new CResult<CProfile> { ErrorMessage = EError.VAERR_INVALID_PARAMETER.ToString() };
            profile.Rules = Ordered((profile.Rules ?? new List<CRule>()).Where(r => r.ApplicationGuid == employeeGuid)).ToList();
            return new CResult<CProfile> { Ok = true, Result = profile };
        }

        /// <summary>
        /// Adds the rule to the profile of its user, or replaces the one with its Guid; a new rule without a
        /// priority comes after the others.
        /// </summary>
        public CResult<CProfile> SaveRule(string employeeGuid, string guidProfile, CRule rule)
        {
            if (rule == null)
                return new CResult<CProfile> { ErrorMessage = EError.VAERR_INVALID_PARAMETER.ToString() };
            return Change(employeeGuid, guidProfile, rule.UserGuid, rules =>
            {
                rule.ApplicationGuid = employeeGuid;
                int index = string.IsNullOrEmpty(rule.Guid) ? -1 : rules.FindIndex(r => r.Guid == rule.Guid);
                if (index >= 0)
                {
                    rules[index] = rule;
                    return true;
                }
                if (string.IsNullOrEmpty(rule.Guid))
                    rule.Guid = Guid.NewGuid().ToString();
                if (rule.Priority == 0)
                    rule.Priority = rules.Select(r => r.Priority).DefaultIfEmpty(0).Max() + 1;
                rules.Add(rule);
                return true;
            });
        }

        public CResult<CProfile> SetActivationState(string employeeGuid, string guidProfile, string uguid, string guidRule, ERuleActivationState state)
        {
            return Change(employeeGuid, guidProfile, uguid, rules =>
            {
                CRule rule = rules.FirstOrDefault(r => r.Guid == guidRule && r.ApplicationGuid == employeeGuid);
                if (rule != null)
                    rule.ActivationState = state;
                return rule != null;
            });
        }

        public CResult<CProfile> DeleteRules(string employeeGuid, string guidProfile, string uguid)
        {
            return Change(employeeGuid, guidProfile, uguid, rules =>
            {
                rules.RemoveAll(r => r.ApplicationGuid == employeeGuid);
                return true;
            });
        }

        public CResult<CProfile> DeleteRule(string employeeGuid, string guidProfile, string uguid, string guidRule)
        {
            return Change(employeeGuid, guidProfile, uguid, rules => rules.RemoveAll(r => r.Guid == guidRule && r.ApplicationGuid == employeeGuid) > 0);
        }

        /// <summary>
        /// Brings the PBX forward of the user's default device and its rules (of the application, or all when
        /// employeeGuid is empty) together: the top rule in the Forward state sets its number on the PBX; with no
        /// such rule, a forward found on the PBX becomes a rule in the Forward state. forwardInfo: the PBX
        /// forward when the caller has it, else it is asked through PbxForwards.
        /// </summary>
        public CResult VerifyUserRulesAndPBXForwardSetAndCreate(string uguid, string guidProfile, CForwardInfo forwardInfo, string employeeGuid)
        {
            CProfile profile = FindProfile(uguid, guidProfile);
            if (profile == null)
                return new CResult { ErrorMessage = EError.VAERR_INVALID_PARAMETER.ToString() };
            IPbxForwards pbx = PbxForwards;
            forwardInfo = forwardInfo ?? pbx?.QueryDeviceForwardInfo(uguid);
            if (pbx == null || forwardInfo == null)
                return new CResult { ErrorMessage = EError.EER_NO_OPENED_CONNEXION.ToString(), InfoMessage = "the PBX cannot be reached" };
            CRule top = Ordered((profile.Rules ?? new List<CRule>()).Where(r => string.IsNullOrEmpty(employeeGuid) || r.ApplicationGuid == employeeGuid))
                .FirstOrDefault(r => r.ActivationState == ERuleActivationState.Forward);
            if (top != null)
            {
                if ((top.ForwardNumber ?? "") != (forwardInfo.ForwardNumber ?? "") && pbx.SetForward(uguid, top.ForwardNumber) != 0)
                    return new CResult { ErrorMessage = EError.EER_NO_OPENED_CONNEXION.ToString(), InfoMessage = "the PBX refused the forward" };
                return new CResult { Ok = true };
            }
            if (string.IsNullOrEmpty(forwardInfo.ForwardNumber))
                return new CResult { Ok = true };
            var rule = new CRule { UserGuid = uguid, Name = forwardInfo.ForwardNumber, ForwardNumber = forwardInfo.ForwardNumber, ActivationState = ERuleActivationState.Forward };
            return SaveRule(string.IsNullOrEmpty(employeeGuid) ? CTwsApplicationsGuids.CAL : employeeGuid, profile.Guid, rule);
        }

        public CResult<CProfile[]> GetProfiles(string uguid)
        {
            if (string.IsNullOrEmpty(uguid))
                return new CResult<CProfile[]> { ErrorMessage = EError.EER_DENIED_ACCESS.ToString() };
            return new CResult<CProfile[]> { Ok = true, Result = CContext.Controllers.User.GetProfiles(uguid) };
        }

        /// <summary>
        /// Makes the profile the user's only active one; gives it back.
        /// </summary>
        public CResult<CProfile> SetActiveProfile(string uguid, string guidProfile)
        {
            CResult set = CContext.Controllers.User.SetActiveProfile(uguid, guidProfile);
            if (!set.Ok)
                return new CResult<CProfile> { ErrorMessage = set.ErrorMessage };
            return new CResult<CProfile> { Ok = true, Result = FindProfile(uguid, guidProfile) };
        }

        public CResult<CProfile> SaveProfile(string uguid, CProfile profile)
        {
            if (string.IsNullOrEmpty(uguid) || profile == null)
                return new CResult<CProfile> { ErrorMessage = EError.EER_DENIED_ACCESS.ToString() };
            return CContext.Controllers.User.SaveProfile(uguid, profile);
        }

        /// <summary>
        /// Sets the number the user's calls show while the profile (else the active one) is active.
        /// </summary>
        public CResult<CProfile> SetOutNumberInProfile(string uguid, string guidProfile, string outNumber)
        {
            CProfile profile = FindProfile(uguid, guidProfile);
            if (profile == null)
                return new CResult<CProfile> { ErrorMessage = EError.VAERR_INVALID_PARAMETER.ToString() };
            profile.OutNumber = outNumber;
            return CContext.Database.Save(profile);
        }

        public CResult DeleteProfile(string uguid, string guidProfile) => CContext.Controllers.User.DeleteProfile(uguid, guidProfile);

        /// <summary>
        /// The user's profile of that guid, else (guidProfile empty) its active one; null when it has none.
        /// </summary>
        static CProfile FindProfile(string userGuid, string guidProfile)
        {
            if (string.IsNullOrEmpty(userGuid))
                return null;
            if (string.IsNullOrEmpty(guidProfile))
                return CContext.Controllers.User.GetActiveProfile(userGuid);
            return CContext.Database.Queryable<CProfile>().FirstOrDefault(p => p.Guid == guidProfile && p.UserGuid == userGuid);
        }

        /// <summary>
        /// Changes the rules of the user's profile and stores it; change returns false for a rule not found.
        /// </summary>
        CResult<CProfile> Change(string employeeGuid, string guidProfile, string userGuid, Func<List<CRule>, bool> change)
        {
            CProfile profile = FindProfile(userGuid, guidProfile);
            if (profile == null)
                return new CResult<CProfile> { ErrorMessage = EError.VAERR_INVALID_PARAMETER.ToString() };
            profile.Rules = profile.Rules ?? new List<CRule>();
            if (!change(profile.Rules))
                return new CResult<CProfile> { ErrorMessage = EError.VAERR_INVALID_PARAMETER.ToString() };
            CContext.Database.Save(profile);
            return GetUserRules(employeeGuid, profile.Guid, userGuid);
        }

        static IEnumerable<CRule> Ordered(IEnumerable<CRule> rules) => rules.OrderBy(r => r.Priority);
    }
}
