// Stand-in for Telvirex.TWS.ScriptService.CScriptManager, the remote object (.NET remoting) of the product's
// script service, another program that is not in this repository. No script service runs here: every call
// fails as a call to an absent remoting server does, with a SocketException (connection refused), so the
// back end uses its local rules controller (CContext.Controllers.Rules).
using System;
using System.Net.Sockets;
using TWS_Constants;
using TWS_Database;
using TWS_Interfaces;

namespace Telvirex.TWS.ScriptService
{
    public class CScriptManager : MarshalByRefObject, IRulesController
    {
        static Exception Absent() => new SocketException((int)SocketError.ConnectionRefused);

        public void RemotingTest() => throw Absent();
        public CResult<CRule[]> GetAdminRules(string appGuid, string guidDomain) => throw Absent();
        public CResult<CRule[]> SaveAdminRule(string appGuid, CRule rule) => throw Absent();
        public CResult<CRule[]> SetAdminActivationState(string appGuid, string guidDomain, string guidRule, ERuleActivationState state) => throw Absent();
        public CResult<CRule[]> DeleteAdminRules(string appGuid, string guidDomain) => throw Absent();
        public CResult<CRule[]> DeleteAdminRule(string appGuid, string guidDomain, string guidRule) => throw Absent();
        public CResult<CRule[]> GetModelRules(string domainGuid) => throw Absent();
        public CResult<CProfile> GetUserRules(string employeeGuid, string guidProfile, string guidUser) => throw Absent();
        public CResult<CProfile> SaveRule(string employeeGuid, string guidProfile, CRule rule) => throw Absent();
        public CResult<CProfile> SetActivationState(string employeeGuid, string guidProfile, string uguid, string guidRule, ERuleActivationState state) => throw Absent();
        public CResult<CProfile> DeleteRules(string employeeGuid, string guidProfile, string uguid) => throw Absent();
        public CResult<CProfile> DeleteRule(string employeeGuid, string guidProfile, string uguid, string guidRule) => throw Absent();
        public CResult VerifyUserRulesAndPBXForwardSetAndCreate(string uguid, string guidProfile, CForwardInfo forwardInfo, string employeeGuid) => throw Absent();
        public CResult<CProfile[]> GetProfiles(string uguid) => throw Absent();
        public CResult<CProfile> SetActiveProfile(string uguid, string guidProfile) => throw Absent();
        public CResult<CProfile> SaveProfile(string uguid, CProfile profile) => throw Absent();
        public CResult<CProfile> SetOutNumberInProfile(string uguid, string guidProfile, string outNumber) => throw Absent();
        public CResult DeleteProfile(string uguid, string guidProfile) => throw Absent();
    }
}
