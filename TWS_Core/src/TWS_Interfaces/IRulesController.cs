/*
 * Declares the rules contract: admin rules per application and domain, model rules, rules held in
 * a user's profiles, and the profiles themselves. Admin methods return CResult<CRule[]> and
 * user-rule methods return CResult<CProfile>, so each call hands back a whole array or profile
 * instead of a single rule.
 */
using TWS_Constants;
using TWS_Database;

namespace TWS_Interfaces
{
    /// <summary>
    /// The rules controller as its callers use it: the script service's remote object, else the local one
    /// (CContext.Controllers.Rules). employeeGuid and appGuid are the guid of the application the rules belong to.
    /// </summary>
    public interface IRulesController
    {
        /// <summary>
        /// Takes no arguments and returns nothing, so a caller learns only whether the call
        /// completes.
        /// </summary>
        void RemotingTest();
        CResult<CRule[]> GetAdminRules(string appGuid, string guidDomain);
        CResult<CRule[]> SaveAdminRule(string appGuid, CRule rule);
        CResult<CRule[]> SetAdminActivationState(string appGuid, string guidDomain, string guidRule, ERuleActivationState state);
        /// <summary>
        /// Takes no rule guid, unlike DeleteAdminRule below.
        /// </summary>
        CResult<CRule[]> DeleteAdminRules(string appGuid, string guidDomain);
        CResult<CRule[]> DeleteAdminRule(string appGuid, string guidDomain, string guidRule);
        CResult<CRule[]> GetModelRules(string domainGuid);
        CResult<CProfile> GetUserRules(string employeeGuid, string guidProfile, string guidUser);
        CResult<CProfile> SaveRule(string employeeGuid, string guidProfile, CRule rule);
        CResult<CProfile> SetActivationState(string employeeGuid, string guidProfile, string uguid, string guidRule, ERuleActivationState state);
        CResult<CProfile> DeleteRules(string employeeGuid, string guidProfile, string uguid);
        CResult<CProfile> DeleteRule(string employeeGuid, string guidProfile, string uguid, string guidRule);
        /// <summary>
        /// Takes the forward info the caller already read from the PBX, with the user, the profile
        /// and the employee guid, and returns a plain CResult.
        /// </summary>
        CResult VerifyUserRulesAndPBXForwardSetAndCreate(string uguid, string guidProfile, CForwardInfo forwardInfo, string employeeGuid);
        CResult<CProfile[]> GetProfiles(string uguid);
        CResult<CProfile> SetActiveProfile(string uguid, string guidProfile);
        CResult<CProfile> SaveProfile(string uguid, CProfile profile);
        CResult<CProfile> SetOutNumberInProfile(string uguid, string guidProfile, string outNumber);
        /// <summary>
        /// Unlike the other profile methods, this returns a plain CResult with no profile.
        /// </summary>
        CResult DeleteProfile(string uguid, string guidProfile);
    }
}
