/*
 * Exposes rule and profile operations over ASP.NET Web API by turning an admin token or a user
 * token into application and user guids and forwarding each request to an IRulesController. That
 * controller is either a remoting CScriptManager cached in static fields or, when none is cached,
 * the local one from CContext.Controllers.Rules. Rule calls that complete start a background probe
 * that builds a CScriptManager and runs RemotingTest; once the test passes, later requests use
 * that manager. A SocketException in any forwarding method drops the cached manager, clears its
 * valid flag and retries the call once. Most failures come back as ErrorMessage on a CResult
 * rather than as exceptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Web.Http;
using TWS_Constants;
using TWS_Database;
using TWS_Logger;
using TWS_Context;
using TWS_Factory;
using TWS_Interfaces;

using Telvirex.TWS.GenericClass;
using Newtonsoft.Json;
using System.Web.Http.Cors;




namespace DranoNex
{
    /// <summary>
    /// Public methods without NonAction are the ones Web API can route to. The admin methods and
    /// their TWS_ wrappers are private, so they can only be reached from inside this class.
    /// </summary>
    public class TWS_RulesWebApiController : ApiController
    {
        /// <summary>
        /// Remoting rules backend shared by every controller instance and request. It is given a
        /// value only by the probe thread after RemotingTest succeeds, and it is set back to null
        /// on any SocketException so GetRulesController falls back to the local controller.
        /// </summary>
        private static Telvirex.TWS.ScriptService.CScriptManager  _scriptManager;
        /// <summary>
        /// Holds the last probe thread started. It is only written; the two flags below carry the
        /// probe's outcome.
        /// </summary>
        private static System.Threading.Thread                   _thInitScriptRemoting;
        /// <summary>
        /// True once RemotingTest has passed, and while true InitScriptRemoting starts no new
        /// probe. Request methods clear it on a SocketException, which lets the next completed rule
        /// call start a fresh probe.
        /// </summary>
        private static bool                                      _isRemotingTestValid;
        /// <summary>
        /// Keeps a second probe from starting while one runs. It is set before the thread starts
        /// and cleared at the end of the thread whatever the outcome.
        /// </summary>
        private static bool                                      _isThreadStarted;

        #region Constructor
        /// <summary>
        /// Runs for each controller instance, and Web API creates one per request, so both Init
        /// calls run on every request. An exception from either is logged and swallowed, so a
        /// failed init does not stop the controller being built.
        /// </summary>
        public TWS_RulesWebApiController()
        {
            CLogger.Info();
            try
            {
                // CRemoting.Init receives this instance. If it throws, CFactory.Init is skipped
                // for this request.
                CRemoting.Init(this);
                CFactory.Init();
            }
            catch(Exception exc)
            {
                CLogger.Error(exc, "TWS_RulesWebSvc controller");
            }
        }
        /// <summary>
        /// Starts the background probe only when no probe is running and no manager has passed its
        /// test. After a SocketException clears _isRemotingTestValid, the next rule call that gets
        /// past its backend call lands here and starts a new thread. The request thread does not
        /// wait for it.
        /// </summary>
        private void InitScriptRemoting()
        {
            CLogger.Info();
            if(!_isThreadStarted && !_isRemotingTestValid)
            {
                // Set before Start, so a request arriving while the thread is being created
                // already sees a probe in progress.
                _isThreadStarted = true;
                _thInitScriptRemoting = new System.Threading.Thread(InitScriptRemotingThreaded);
                _thInitScriptRemoting.Start();
                CLogger.Info("thread started");
            }
        }
        /// <summary>
        /// Body of the probe thread. It builds a fresh CScriptManager and calls RemotingTest
        /// through IRulesController. Only if that returns without throwing is the manager published
        /// to _scriptManager and marked valid, so requests never pick up an instance whose test
        /// failed.
        /// </summary>
        private void InitScriptRemotingThreaded()
        {
            try
            {
                CLogger.Info();
                // Checked again here because an earlier probe may have succeeded between
                // InitScriptRemoting's check and this thread starting.
                if (!_isRemotingTestValid)
                {
                    // A new manager is built for every probe; nothing is reused from a previous
                    // failed attempt.
                    Telvirex.TWS.ScriptService.CScriptManager scriptManager = new Telvirex.TWS.ScriptService.CScriptManager();
                    ((IRulesController)scriptManager).RemotingTest();
                    // Reached only when RemotingTest did not throw. A throw skips both assignments
                    // and goes to one of the catches below.
                    _scriptManager = scriptManager;
                    _isRemotingTestValid = true;
                    CLogger.Info("remoting test ok");
                }
            }
            catch(System.Net.Sockets.SocketException sexc)
            {
                CLogger.Info("SocketException");
                _scriptManager = null;
                _isRemotingTestValid = false;
                CLogger.Error(sexc);
            }
            catch (Exception exc)
            {
                CLogger.Info("Exception");
                _scriptManager = null;
                CLogger.Error(exc);
            }
            // Reached after success and after either catch. The next InitScriptRemoting call can
            // then start another probe if the valid flag is still false.
            _isThreadStarted = false;
        }
        /// <summary>
        /// Picks the rules backend for each call: the tested remoting manager if one is cached,
        /// otherwise CContext.Controllers.Rules cast to IRulesController. A failed cast or context
        /// lookup is logged and yields null. The caller's method call on that null then throws, and
        /// the caller's general catch turns it into an ErrorMessage.
        /// </summary>
        private IRulesController GetRulesController()
        {
            CLogger.Info();
            try
            {
                // The static field is read at each call, and a probe or another request may change
                // it between calls. A retry can therefore use a different backend from its first
                // attempt.
                if (_scriptManager != null)
                {
                    CLogger.Info("ScriptManager");
                    return _scriptManager;
                }
                CLogger.Info("Controller");
                // Fallback used whenever no tested manager is cached, including right after a
                // SocketException has cleared it.
                return (IRulesController)CContext.Controllers.Rules;
            }
            catch (Exception exc)
			{
				CLogger.Error(exc, "GetRC null");
            }
            return null;
        }
        #endregion


        #region admin filter rules 
        /// <summary>
        /// SaveAdminRule
        /// </summary>
        /// <param name="applicationShortName"></param>
        /// <param name="guidToken"></param>
        /// <param name="rule"></param>
        /// <param name="whosGuid">=contactguid</param>
        /// <param name="isRecursive"></param>
        /// <returns></returns>
        private CResult<CRule[]> SaveAdminRule(string applicationShortName, string guidToken, CRule rule, CMiniData[] whosGuid, bool isRecursive = false)
        {
            // Stays an empty result when the token or application check below fails, so a rejected
            // admin call returns no rule array and no ErrorMessage.
            CResult<CRule[]> result = new CResult<CRule[]>();
            CLogger.Info();
            try
            {
                string appGuid;

                // Maps the application short name to its guid. An empty guid rejects the call in
                // the same way as a wrong token.
                appGuid = CTwsApplicationsGuids.Get(applicationShortName);
                // Admin operations require the exact admin token held by the token controller. No
                // user guid is resolved from it.
                if (guidToken == CContext.Controllers.Tokens.ADMIN_TOKEN && !string.IsNullOrEmpty(appGuid))
                {
                    // Admin rules are stored with the domain guid in UserGuid. A null rule throws
                    // here and ends in the general catch with its message.
                    rule.UserGuid = rule.DomainGuid;
                    // whosGuid fills AdminAuthorizations only when the rule arrives with none, so
                    // authorizations already on the rule are kept and whosGuid is ignored. A null
                    // whosGuid leaves the field as it came.
                    if (whosGuid != null && rule.AdminAuthorizations == null)
                    {
                        // The array is copied into a new list, so later changes to whosGuid do not
                        // reach the rule.
                        rule.AdminAuthorizations = new List<CMiniData>(whosGuid);
                    }
                    // May throw a SocketException when the backend is the remoting manager; that
                    // case is handled by the first catch below.
                    result = GetRulesController().SaveAdminRule(appGuid, rule);
                }
                // Sits outside the if, so it runs after a rejected call as well as after a
                // forwarded one, but not after an exception. Either way this admin call may start
                // the background probe.
                InitScriptRemoting();
            }
            catch (System.Net.Sockets.SocketException sexc)
            {
                _scriptManager = null;
                _isRemotingTestValid = false;
                CLogger.Error(sexc);
                if (!isRecursive)
                {
                    result = SaveAdminRule(applicationShortName, guidToken, rule, whosGuid, true);
                }
            }
            catch (Exception exc)
            {
                CLogger.Error(exc);
                result.ErrorMessage = exc.Message;
            }
            return result;
        }
        /// <summary>
        /// Always starts with isRecursive false, so the first attempt keeps its one retry.
        /// </summary>
        private CResult<CRule[]> TWS_SaveAdminRule(string applicationShortName, string guidToken, CRule rule, CMiniData[] whosGuid)
        {
            CLogger.Info();
            return SaveAdminRule(applicationShortName, guidToken, rule, whosGuid);
        }

        /// <summary>
        /// GetAdminRules
        /// </summary>
        /// <param name="applicationShortName"></param>
        /// <param name="guidToken"></param>
        /// <param name="guidDomain"></param>
        /// <param name="isRecursive"></param>
        /// <returns></returns>
        private CResult<CRule[]> GetAdminRules(string applicationShortName, string guidToken, string guidDomain, bool isRecursive = false)
        {
            // Empty result on rejection, as in SaveAdminRule: no rules and no ErrorMessage.
            CResult<CRule[]> result = new CResult<CRule[]>();
            CLogger.Info();
            try
            {
                string appGuid;

                appGuid = CTwsApplicationsGuids.Get(applicationShortName);
                if (guidToken == CContext.Controllers.Tokens.ADMIN_TOKEN && !string.IsNullOrEmpty(appGuid))
                {
                    // Reads the admin rules of guidDomain for this application behind the same
                    // admin-token and application-guid gate. guidDomain is passed on as given.
                    result = GetRulesController().GetAdminRules(appGuid, guidDomain);
                }
                // Reached whether or not the gate passed, as in SaveAdminRule.
                InitScriptRemoting();
            }
            catch (System.Net.Sockets.SocketException sexc)
            {
                _scriptManager = null;
                _isRemotingTestValid = false;
                CLogger.Error(sexc);
                if (!isRecursive)
                {
                    // The retry repeats the token check and the application lookup before calling
                    // the backend again.
                    result = GetAdminRules(applicationShortName, guidToken, guidDomain, true);
                }
            }
            catch (Exception exc)
            {
                CLogger.Error(exc);
                result.ErrorMessage = exc.Message;
            }
            return result;
        }
        private CResult<CRule[]> TWS_GetAdminRules(string applicationShortName, string guidToken, string guidDomain)
        {
            CLogger.Info();
            return GetAdminRules(applicationShortName, guidToken, guidDomain);
        }

        /// <summary>
        /// SetAdminActivationState
        /// </summary>
        /// <param name="applicationShortName">"TWS-CAL" etc...</param>
        /// <param name="guidToken"></param>
        /// <param name="guidDomain"></param>
        /// <param name="guidRule"></param>
        /// <param name="state"></param>
        /// <param name="isRecursive"></param>
        /// <returns></returns>
        private CResult<CRule[]> SetAdminActivationState(string applicationShortName, string guidToken, string guidDomain, string guidRule, ERuleActivationState state, bool isRecursive = false)
        {
            // A rejected call returns this empty result unchanged.
            CResult<CRule[]> result = new CResult<CRule[]>();
            CLogger.Info();
            try
            {
                string appGuid;

                appGuid = CTwsApplicationsGuids.Get(applicationShortName);
                if (guidToken == CContext.Controllers.Tokens.ADMIN_TOKEN && !string.IsNullOrEmpty(appGuid))
                {
                    // Forwards the rule guid and the new ERuleActivationState unchanged; the
                    // domain guid comes from the caller.
                    result = GetRulesController().SetAdminActivationState(appGuid, guidDomain, guidRule, state);
                }
                InitScriptRemoting();
            }
            catch (System.Net.Sockets.SocketException sexc)
            {
                _scriptManager = null;
                _isRemotingTestValid = false;
                CLogger.Error(sexc);
                if (!isRecursive)
                {
                    // One retry only. A second SocketException returns an empty result with no
                    // ErrorMessage.
                    result = SetAdminActivationState(applicationShortName, guidToken, guidDomain, guidRule, state, true);
                }
            }
            catch (Exception exc)
            {
                CLogger.Error(exc);
                result.ErrorMessage = exc.Message;
            }
            return result;
        }
        private CResult<CRule[]> TWS_SetAdminActivationState(string applicationShortName, string guidToken, string guidDomain, string guidRule, ERuleActivationState state)
        {
            CLogger.Info();
            return SetAdminActivationState(applicationShortName, guidToken, guidDomain, guidRule, state);
        }

        /// <summary>
        /// DeleteAdminRules
        /// </summary>
        /// <param name="applicationShortName"></param>
        /// <param name="guidToken"></param>
        /// <param name="guidDomain"></param>
        /// <param name="isRecursive"></param>
        /// <returns></returns>
        private CResult<CRule[]> DeleteAdminRules(string applicationShortName, string guidToken, string guidDomain, bool isRecursive = false)
        {
            // Same gate and retry pattern as the other admin operations.
            CResult<CRule[]> result = new CResult<CRule[]>();
            CLogger.Info();
            try
            {
                string appGuid;

                appGuid = CTwsApplicationsGuids.Get(applicationShortName);
                if (guidToken == CContext.Controllers.Tokens.ADMIN_TOKEN && !string.IsNullOrEmpty(appGuid))
                {
                    // Deletes every admin rule of guidDomain for the application in a single
                    // backend call. guidDomain is not checked here and goes to the backend as
                    // given.
                    result = GetRulesController().DeleteAdminRules(appGuid, guidDomain);
                }
                InitScriptRemoting();
            }
            catch (System.Net.Sockets.SocketException sexc)
            {
                _scriptManager = null;
                _isRemotingTestValid = false;
                CLogger.Error(sexc);
                if (!isRecursive)
                {
                    result = DeleteAdminRules(applicationShortName, guidToken, guidDomain, true);
                }
            }
            catch (Exception exc)
            {
                CLogger.Error(exc);
                result.ErrorMessage = exc.Message;
            }
            return result;
        }
        private CResult<CRule[]> TWS_DeleteAdminRules(string applicationShortName, string guidToken, string guidDomain)
        {
            CLogger.Info();
            return DeleteAdminRules(applicationShortName, guidToken, guidDomain);
        }

        /// <summary>
        /// DeleteAdminRule
        /// </summary>
        /// <param name="applicationShortName"></param>
        /// <param name="guidToken"></param>
        /// <param name="guidDomain"></param>
        /// <param name="guidRule"></param>
        /// <param name="isRecursive"></param>
        /// <returns></returns>
        private CResult<CRule[]> DeleteAdminRule(string applicationShortName, string guidToken, string guidDomain, string guidRule, bool isRecursive = false)
        {
            // Same gate and retry pattern as DeleteAdminRules, but for a single rule.
            CResult<CRule[]> result = new CResult<CRule[]>();
            CLogger.Info();
            try
            {
                string appGuid;

                appGuid = CTwsApplicationsGuids.Get(applicationShortName);
                if (guidToken == CContext.Controllers.Tokens.ADMIN_TOKEN && !string.IsNullOrEmpty(appGuid))
                {
                    // The rule is identified by guidDomain and guidRule together.
                    result = GetRulesController().DeleteAdminRule(appGuid, guidDomain, guidRule);
                }
                InitScriptRemoting();
            }
            catch (System.Net.Sockets.SocketException sexc)
            {
                _scriptManager = null;
                _isRemotingTestValid = false;
                CLogger.Error(sexc);
                if (!isRecursive)
                {
                    result = DeleteAdminRule(applicationShortName, guidToken, guidDomain, guidRule, true);
                }
            }
            catch (Exception exc)
            {
                CLogger.Error(exc);
                result.ErrorMessage = exc.Message;
            }
            return result;
        }
        private CResult<CRule[]> TWS_DeleteAdminRule(string applicationShortName, string guidToken, string guidDomain, string guidRule)
        {
            CLogger.Info();
            return DeleteAdminRule(applicationShortName, guidToken, guidDomain, guidRule);
        }
        #endregion

        #region user rules
        /// <summary>
        /// GetUserRules
        /// </summary>
        /// <param name="applicationShortName"></param>
        /// <param name="guidProfile"></param>
        /// <param name="guidUser"></param>
        /// <param name="isRecursive"></param>
        /// <returns></returns>
        private CResult<CProfile> GetUserRulesByUserGuid(string applicationShortName, string guidProfile, string guidUser, bool isRecursive=false)
        {
            // Returned empty when guidUser or the application guid is empty.
            CResult<CProfile>   result = new CResult<CProfile>();

            // The user guid is logged on entry, before any check.
            CLogger.Info("params=" + guidUser);
            try
            {
                string employeeGuid;

                // Application guid for the short name. An empty value rejects the call.
                employeeGuid = CTwsApplicationsGuids.Get(applicationShortName);
                // This method takes the user guid directly rather than a token. That lets
                // TWS_GetTopUserRuleSharedName and TWS_GetTopUserRuleState read the contact's
                // rules through it.
                if (!string.IsNullOrEmpty( guidUser)
                 && !string.IsNullOrEmpty(employeeGuid))
                {
                    result = GetRulesController().GetUserRules(employeeGuid,guidProfile, guidUser);
                }
                Console.WriteLine("InitScriptRemoting in TWS_GetUserRules");
                // Runs after a rejected or forwarded read, but not after an exception.
                InitScriptRemoting();
            }
            catch (System.Net.Sockets.SocketException sexc)
            {
                _scriptManager = null;
                _isRemotingTestValid = false;
                Console.WriteLine("SocketException in TWS_GetUserRules");
                CLogger.Error(sexc);
                if (!isRecursive)
                {
                    // The retry reuses guidUser as given. The isRecursive value passed in by
                    // GetUserRules is honoured, so an outer retry gets no further one.
                    result = GetUserRulesByUserGuid(applicationShortName, guidProfile, guidUser, true);
                }
            }
            catch (Exception exc)
            {
                CLogger.Error(exc);
                result.ErrorMessage = exc.Message;
            }
            return result;
        }
        /// <summary>
        /// Resolves the caller's token to a user guid and reads that user's rules through
        /// GetUserRulesByUserGuid. isRecursive is passed through unchanged. If the token yields an
        /// empty guid, the inner method returns an empty result.
        /// </summary>
        private CResult<CProfile> GetUserRules(string applicationShortName, string guidProfile, string guidToken, bool isRecursive=false)
        {
            CResult<CProfile> result = new CResult<CProfile>();
            CLogger.Info();
            try
            {
                // Resolved once; the inner method's retry does not resolve the token again.
                string  uguid = CContext.Controllers.Tokens.GetUserGuidByToken(guidToken, true);

                CLogger.Info("u=" + uguid);
                result = GetUserRulesByUserGuid(applicationShortName, guidProfile, uguid, isRecursive);
            }
            catch (Exception exc)
            {
                CLogger.Error(exc);
                result.ErrorMessage = exc.Message;
            }
            return result;
        }

        /// <summary>
        /// returns name -> number of page share rule if exists or error -250
        /// </summary>
        /// <param name="guidToken"></param>
        /// <param name="guidUserContact"></param>
        /// <returns></returns>
        public CResult<string> TWS_GetTopUserRuleSharedName(string guidToken, string guidUserContact)
        {
            // Built in stages, and each failing stage sets an error code and leaves Result null.
            // The stages are the caller's share group parameter, the contact's group guids, the
            // groups named like the share group, and finally the contact's first Forward rule.
            // Example: the caller's AuthorizeShareRulesGroup is "Sales", a group named "SALES" has
            // a guid among the contact's groups, and the contact's first Forward rule has Name
            // "Office" and ForwardNumber "1234". With AuthorizedRulesDisplayNumber at its default
            // true the result is "Office -> 1234"; with false it is just "Office".
            CResult<string> result = new CResult<string>();
            try
            {
                // The caller is identified only to read the caller's share-group parameter and for
                // logging. Access to the contact's rules is decided by group membership below.
                string  uguid = CContext.Controllers.Tokens.GetUserGuidByToken(guidToken, true);

                CLogger.Info("params = " + uguid + " / " + guidUserContact);
                // The share group comes from the caller's parameters for application "TWS-CAL",
                // with an empty default. An empty value fails with VAERR_USER_NOT_IN_ADMIN_GROUPS.
                string shareGroup = CContext.Controllers.Parameters.GetValue<string>("AuthorizeShareRulesGroup", "", uguid, "TWS-CAL");
                if (!string.IsNullOrEmpty(shareGroup))
                {
                    CLogger.Info("params = " + uguid + " / " + guidUserContact + "shgrp = " + shareGroup);
                    // Membership is checked for the contact, not the caller. A null or empty list
                    // also yields VAERR_USER_NOT_IN_ADMIN_GROUPS.
                    string[] uggs = CContext.Controllers.Admin.GetGroupsGuidsByUser(guidUserContact);
                    if (uggs != null && uggs.Length>0)
                    {
                        CLogger.Info("params = " + uguid + " / " + guidUserContact + "glength = " + uggs.Length);
                        // Both sides are compared after ToUpper, so a parameter "sales" matches a
                        // group named "Sales".
                        var gds = CContext.Database.Queryable<CGroup>()
                            .Where(gd => gd.Name.ToUpper() == shareGroup.ToUpper());
                        // No group with that name gives VAERR_INVALID_PARAMETER, in the else
                        // below.
                        if (gds != null && gds.Count() > 0)
                        {
                            foreach (CGroup gd in gds)
                            {
                                // Only a group the contact belongs to qualifies. The break below
                                // stops at the first such group, so the contact's rules are read
                                // at most once.
                                if (uggs.Contains(gd.Guid))
                                {
                                    // Reads the contact's rules by guid through the same backend
                                    // and retry path as the other rule reads. The caller's token
                                    // is not used for this read.
                                    CResult<CProfile> rc = GetUserRulesByUserGuid("TWS-CAL", "", guidUserContact);
                                    // A backend error is copied to this result as is, and Result
                                    // stays null.
                                    if (!rc.Ok)
                                    {
                                        result.ErrorMessage = rc.ErrorMessage;
                                    }
                                    else
                                    {
                                        if (rc.Result != null && rc.Result.Rules != null && rc.Result.Rules.Count > 0)
                                        {
                                            // Only the first rule in Forward state is used; rules
                                            // in other states are skipped even when they come
                                            // first.
                                            CRule r = rc.Result.Rules.FirstOrDefault(p => p.ActivationState == ERuleActivationState.Forward);
                                            if (r != null)
                                            {
                                                // The display flag is read from the contact's
                                                // parameters, not the caller's, and defaults to
                                                // true.
                                                bool displayNumber = CContext.Controllers.Parameters.GetValue<bool>("AuthorizedRulesDisplayNumber", true, guidUserContact, "TWS-CAL");
                                                result.Result = r.Name + (displayNumber?" -> " + r.ForwardNumber:"");
                                            }
                                        }
                                        // No rules, or none in Forward state, gives
                                        // VAERR_NO_AUTHORIZATION.
                                        if (string.IsNullOrEmpty(result.Result))
                                        {
                                            result.ErrorMessage = EError.VAERR_NO_AUTHORIZATION.ToString() + "#";
                                        }

                                    }
                                    CLogger.Info("params = " + uguid + " / " + guidUserContact + " - result=" + result.Result + " - profile?==null = " + (rc == null || rc.Result == null || rc.Result.Rules == null));
                                    break;
                                }
                            }
                            // Covers the case where groups with the name exist but none contains
                            // the contact. Result is then empty with no error set, and this turns
                            // it into VAERR_INVALID_PARAMETER.
                            if(result.Ok && string.IsNullOrEmpty(result.Result))
                            {
                                result.ErrorMessage = EError.VAERR_INVALID_PARAMETER.ToString() + "#";
                            }
                        }
                        else
                        {
                            result.ErrorMessage = EError.VAERR_INVALID_PARAMETER.ToString() + "#";
                        }
                    }
                    else
                    {
                        result.ErrorMessage = EError.VAERR_USER_NOT_IN_ADMIN_GROUPS.ToString() + "#";
                    }
                }
                else
                {
                    result.ErrorMessage = EError.VAERR_USER_NOT_IN_ADMIN_GROUPS.ToString() + "#";
                }
            }
            catch (Exception exc)
            {
                CLogger.Error(exc);
                result.ErrorMessage = exc.Message;
            }
            // Failures are logged once at the end, whichever stage set the message.
            if(!result.Ok)
            {
                CLogger.Info("result=" + result.ErrorMessage);
            }
            return result;
        }


        /// <summary>
        /// returns names, forward and activation state of the rule that is activated to be shared or emtpy if error
        /// </summary>
        /// <param name="guidToken"></param>
        /// <param name="guidUserContact"></param>
        /// <returns></returns>
        public CResult<string> TWS_GetTopUserRuleState(string guidToken, string guidUserContact)
        {
            // Uses the same stages and error codes as TWS_GetTopUserRuleSharedName. Only the
            // success value differs: an SRuleState serialized to JSON with Json.NET, built from
            // the rule's Guid, Name, forward number and ActivationState.
            CResult<string> result = new CResult<string>();
            try
            {
                string  uguid = CContext.Controllers.Tokens.GetUserGuidByToken(guidToken, true);

                CLogger.Info("params = " + uguid + " / " + guidUserContact);
                string shareGroup = CContext.Controllers.Parameters.GetValue<string>("AuthorizeShareRulesGroup", "", uguid, "TWS-CAL");
                if (!string.IsNullOrEmpty(shareGroup))
                {
                    CLogger.Info("params = " + uguid + " / " + guidUserContact + "shgrp = " + shareGroup);
                    // Group membership is again taken from the contact, not the caller.
                    string[] uggs = CContext.Controllers.Admin.GetGroupsGuidsByUser(guidUserContact);
                    if (uggs != null && uggs.Length>0)
                    {
                        CLogger.Info("params = " + uguid + " / " + guidUserContact + "glength = " + uggs.Length);
                        var gds = CContext.Database.Queryable<CGroup>()
                            .Where(gd => gd.Name.ToUpper() == shareGroup.ToUpper());
                        if (gds != null && gds.Count() > 0)
                        {
                            foreach (CGroup gd in gds)
                            {
                                if (uggs.Contains(gd.Guid))
                                {
                                    CResult<CProfile> rc = GetUserRulesByUserGuid("TWS-CAL", "", guidUserContact);
                                    if (!rc.Ok)
                                    {
                                        result.ErrorMessage = rc.ErrorMessage;
                                    }
                                    else
                                    {
                                        if (rc.Result != null && rc.Result.Rules != null && rc.Result.Rules.Count > 0)
                                        {
                                            // As in the shared-name method, the first rule in
                                            // Forward state wins.
                                            CRule r = rc.Result.Rules.FirstOrDefault(p => p.ActivationState == ERuleActivationState.Forward);
                                            if (r != null)
                                            {
                                                bool displayNumber = CContext.Controllers.Parameters.GetValue<bool>("AuthorizedRulesDisplayNumber", true, guidUserContact, "TWS-CAL");
                                                // The rule was chosen by its Forward state, so the
                                                // state passed here is always Forward. With
                                                // AuthorizedRulesDisplayNumber false, the forward
                                                // number slot gets an empty string instead of the
                                                // number.
                                                var rs = new SRuleState(r.Guid, r.Name, displayNumber?r.ForwardNumber:"", r.ActivationState);
                                                // The JSON shape follows whatever serialization
                                                // SRuleState gets from Json.NET.
                                                result.Result = JsonConvert.SerializeObject(rs);
                                            }
                                        }
                                        if (string.IsNullOrEmpty(result.Result))
                                        {
                                            result.ErrorMessage = EError.VAERR_NO_AUTHORIZATION.ToString() + "#";
                                        }

                                    }
                                    CLogger.Info("params = " + uguid + " / " + guidUserContact + " - result=" + result.Result + " - profile?==null = " + (rc == null || rc.Result == null || rc.Result.Rules == null));
                                    break;
                                }
                            }
                            // Same rule as in the shared-name method: a successful result that is
                            // still empty becomes VAERR_INVALID_PARAMETER.
                            if (result.Ok && string.IsNullOrEmpty(result.Result))
                            {
                                result.ErrorMessage = EError.VAERR_INVALID_PARAMETER.ToString() + "#";
                            }
                        }
                        else
                        {
                            result.ErrorMessage = EError.VAERR_INVALID_PARAMETER.ToString() + "#";
                        }
                    }
                    else
                    {
                        result.ErrorMessage = EError.VAERR_USER_NOT_IN_ADMIN_GROUPS.ToString() + "#";
                    }
                }
                else
                {
                    result.ErrorMessage = EError.VAERR_USER_NOT_IN_ADMIN_GROUPS.ToString() + "#";
                }
            }
            catch (Exception exc)
            {
                CLogger.Error(exc);
                result.ErrorMessage = exc.Message;
            }
            if (!result.Ok)
            {
                CLogger.Info("result=" + result.ErrorMessage);
            }
            return result;
        }

        /// <summary>
        /// Public entry for the caller's own rules. isRecursive starts false, so one retry after a
        /// SocketException is allowed.
        /// </summary>
        public CResult<CProfile> TWS_GetUserRules(string applicationShortName, string guidProfile, string guidToken)
        {
            CLogger.Info();
            return GetUserRules(applicationShortName, guidProfile, guidToken);
        }

        /// <summary>
        /// GetModelRules : recupere les regles du modele
        /// </summary>
        /// <param name="guidToken"></param>
        /// <param name="domainGuid">si == vide , ne pas filtrer sur les guid domain</param>
        /// <param name="isRecursive"></param>
        /// <returns></returns>
        private CResult<CRule[]> GetModelRules(string guidToken, string domainGuid, bool isRecursive=false)
        {
            // Any token that resolves to a non-empty user guid may read model rules. No
            // application guid is involved.
            CResult<CRule[]> result = new CResult<CRule[]>();
            CLogger.Info();
            try
            {
                IEnumerable<CRule> rules = null;

                if (!string.IsNullOrEmpty(CContext.Controllers.Tokens.GetUserGuidByToken(guidToken, true)))
                {
                    // domainGuid goes to the backend unchanged, empty or not.
                    result = GetRulesController().GetModelRules(domainGuid);
                }
                if (rules != null)
                {
                    result.Result = rules.ToArray();
                }
                // Reached even when the token check fails, so a rejected read can still start the
                // probe.
                InitScriptRemoting();
            }
            catch (System.Net.Sockets.SocketException sexc)
            {
                _scriptManager = null;
                _isRemotingTestValid = false;
                CLogger.Error(sexc);
                if (!isRecursive)
                {
                    result = GetModelRules(guidToken, domainGuid, true);
                }
            }
            catch (Exception exc)
            {
                CLogger.Error(exc);
                result.ErrorMessage = exc.Message;
            }
            return result;
        }
        public CResult<CRule[]> TWS_GetModelRules(string guidToken, string domainGuid)
        {
            CLogger.Info();
            return GetModelRules(guidToken, domainGuid);
        }

        /// <summary>
        /// SaveRule
        /// </summary>
        /// <param name="applicationShortName"></param>
        /// <param name="guidProfile"></param>
        /// <param name="guidToken"></param>
        /// <param name="rule"></param>
        /// <param name="isRecursive"></param>
        /// <returns></returns>
        public CResult<CProfile> SaveRule(string applicationShortName, string guidProfile, string guidToken, CRule rule, bool isRecursive = false)
        {
            // Empty result, with no ErrorMessage, when the token or the application lookup gives
            // an empty guid.
            CResult<CProfile> result = new CResult<CProfile>();
            CLogger.Info();
            try
            {
                // Both guids are looked up before the check, so either lookup throwing ends in the
                // general catch.
                string  uguid = CContext.Controllers.Tokens.GetUserGuidByToken(guidToken, true);
                string  employeeGuid = CTwsApplicationsGuids.Get(applicationShortName);

                CLogger.Info("user=" + uguid);
                if (!string.IsNullOrEmpty(uguid)
                 && !string.IsNullOrEmpty(employeeGuid))
                {
                    // The owner is forced to the token's user, overwriting any UserGuid sent with
                    // the rule. A null rule is still forwarded to the backend.
                    if (rule != null)
                    {
                        rule.UserGuid = uguid;
                    }
                    result = GetRulesController().SaveRule(employeeGuid, guidProfile, rule);
                }
                CLogger.Info("bef initsr u=" + uguid);
                InitScriptRemoting();
            }
            catch (System.Net.Sockets.SocketException sexc)
            {
                _scriptManager = null;
                _isRemotingTestValid = false;
                CLogger.Error(sexc);
                // The retry repeats the token lookup and sets UserGuid again on the same rule
                // object.
                if (!isRecursive)
                {
                    result = SaveRule(applicationShortName, guidProfile, guidToken, rule, true);
                }
            }
            catch (Exception exc)
            {
                CLogger.Error(exc);
                result.ErrorMessage = exc.Message;
            }
            return result;
        }
        public CResult<CProfile> TWS_SaveRule(string applicationShortName, string guidProfile, string guidToken, CRule rule)
        {
            CLogger.Info();
            return SaveRule(applicationShortName, guidProfile, guidToken, rule);
        }

        /// <summary>
        /// SetActivationState
        /// </summary>
        /// <param name="applicationShortName">"TWS-CAL" etc...</param>
        /// <param name="guidProfile"></param>
        /// <param name="guidToken"></param>
        /// <param name="guidRule"></param>
        /// <param name="state"></param>
        /// <param name="isRecursive"></param>
        /// <returns></returns>
        private CResult<CProfile> SetActivationState(string applicationShortName, string guidProfile, string guidToken, string guidRule, ERuleActivationState state, bool isRecursive = false)
        {
            CResult<CProfile> result = new CResult<CProfile>();
            CLogger.Info();
            try
            {
                // The user guid is resolved here and passed to the backend separately, so no rule
                // object is needed to identify the owner.
                string uguid = CContext.Controllers.Tokens.GetUserGuidByToken(guidToken, true);
                string employeeGuid = CTwsApplicationsGuids.Get(applicationShortName);

                CLogger.Info("u=" + uguid);
                if (!string.IsNullOrEmpty(uguid)
                 && !string.IsNullOrEmpty(employeeGuid))
                {
                    // guidRule and state are forwarded as given, with no check in this class.
                    result = GetRulesController().SetActivationState(employeeGuid, guidProfile, uguid, guidRule, state);
                }
                CLogger.Info("bef initsr u=" + uguid);
                InitScriptRemoting();
            }
            catch (System.Net.Sockets.SocketException sexc)
            {
                _scriptManager = null;
                _isRemotingTestValid = false;
                CLogger.Error(sexc);
                if (!isRecursive)
                {
                    result = SetActivationState(applicationShortName, guidProfile, guidToken, guidRule, state, true);
                }
            }
            catch (Exception exc)
            {
                CLogger.Error(exc);
                result.ErrorMessage = exc.Message;
            }
            return result;
        }
        public CResult<CProfile> TWS_SetActivationState(string applicationShortName, string guidProfile, string guidToken, string guidRule, ERuleActivationState state)
        {
            CLogger.Info();
            return SetActivationState(applicationShortName, guidProfile, guidToken, guidRule, state);
        }


        /// <summary>
        /// DeleteRules
        /// </summary>
        /// <param name="applicationShortName">"TWS-CAL" etc...</param>
        /// <param name="guidProfile"></param>
        /// <param name="guidToken"></param>
        /// <param name="isRecursive"></param>
        /// <returns></returns>
        private CResult<CProfile> DeleteRules(string applicationShortName, string guidProfile, string guidToken, bool isRecursive = false)
        {
            CResult<CProfile> result = new CResult<CProfile>();
            CLogger.Info();
            try
            {
                string  uguid = CContext.Controllers.Tokens.GetUserGuidByToken(guidToken, true);
                // Looked up for forwarding only; it does not gate this call.
                string  employeeGuid = CTwsApplicationsGuids.Get(applicationShortName);

                CLogger.Info("u=" + uguid);
                // Only the user guid gates this call. The application guid is forwarded as the
                // lookup returned it.
                if (!string.IsNullOrEmpty(uguid))
                {
                    // Removes the rules of guidProfile for this user in one backend call.
                    result = GetRulesController().DeleteRules(employeeGuid, guidProfile, uguid);
                }
                CLogger.Info("bef initsr u=" + uguid);
                InitScriptRemoting();
            }
            catch (System.Net.Sockets.SocketException sexc)
            {
                _scriptManager = null;
                _isRemotingTestValid = false;
                CLogger.Error(sexc);
                if (!isRecursive)
                {
                    result = DeleteRules(applicationShortName, guidProfile, guidToken, true);
                }
            }
            catch (Exception exc)
            {
                CLogger.Error(exc);
                result.ErrorMessage = exc.Message;
            }
            return result;
        }
        public CResult<CProfile> TWS_DeleteRules(string applicationShortName, string guidProfile, string guidToken)
        {
            CLogger.Info();
            return DeleteRules(applicationShortName, guidProfile, guidToken);
        }

        /// <summary>
        /// DeleteRule
        /// </summary>
        /// <param name="applicationShortName">"TWS-CAL" etc...</param>
        /// <param name="guidProfile"></param>
        /// <param name="guidToken"></param>
        /// <param name="guidRule"></param>
        /// <param name="isRecursive"></param>
        /// <returns></returns>
        private CResult<CProfile> DeleteRule(string applicationShortName, string guidProfile, string guidToken, string guidRule, bool isRecursive = false)
        {
            CResult<CProfile> result = new CResult<CProfile>();
            CLogger.Info();
            try
            {
                string  uguid = CContext.Controllers.Tokens.GetUserGuidByToken(guidToken, true);
                string  employeeGuid = CTwsApplicationsGuids.Get(applicationShortName);

                CLogger.Info("u=" + uguid);
                // Same gate as DeleteRules: only the user guid is checked.
                if (!string.IsNullOrEmpty(uguid))
                {
                    // The single rule is named by guidRule within guidProfile, for the token's
                    // user.
                    result = GetRulesController().DeleteRule(employeeGuid, guidProfile, uguid, guidRule);
                }
                CLogger.Info("bef initsr u=" + uguid);
                InitScriptRemoting();
            }
            catch (System.Net.Sockets.SocketException sexc)
            {
                _scriptManager = null;
                _isRemotingTestValid = false;
                CLogger.Error(sexc);
                if (!isRecursive)
                {
                    result = DeleteRule(applicationShortName, guidProfile, guidToken, guidRule, true);
                }
            }
            catch (Exception exc)
            {
                CLogger.Error(exc);
                result.ErrorMessage = exc.Message;
            }
            return result;
        }
        public CResult<CProfile> TWS_DeleteRule(string applicationShortName, string guidProfile, string guidToken, string guidRule)
        {
            CLogger.Info();
            return DeleteRule(applicationShortName, guidProfile, guidToken, guidRule);
        }

        /// <summary>
        /// VerifyUserPBXForwards : verifie la synchro entre les renvois pbx et les regles applicatives
        /// </summary>
        /// <param name="guidToken"></param>
        /// <param name="isRecursive"></param>
        /// <returns></returns>
        private CResult VerifyUserPBXForwards(string guidToken, bool isRecursive=false)
        {
            // No guid is checked, and InitScriptRemoting is not called here, so this path never
            // starts a probe; it uses a manager only if a rule call has already published one.
            CResult result = new CResult();
            CLogger.Info();
            try
            {
                string uguid = CContext.Controllers.Tokens.GetUserGuidByToken(guidToken, true);

                CLogger.Info("u="+uguid);
                // The user guid is forwarded whatever the token lookup returned. The other three
                // arguments are fixed values.
                result = GetRulesController().VerifyUserRulesAndPBXForwardSetAndCreate(uguid, string.Empty, null, "");

            }
            catch (System.Net.Sockets.SocketException sexc)
            {
                _scriptManager = null;
                _isRemotingTestValid = false;
                CLogger.Error(sexc);
                if (!isRecursive)
                {
                    result = VerifyUserPBXForwards(guidToken,true);
                }
            }
            catch (Exception exc)
            {
                CLogger.Error(exc);
                result.ErrorMessage = exc.Message;
            }
            return result;
        }
		public CResult TWS_VerifyUserPBXForwards(string guidToken)
        {
            CLogger.Info();
            // One retry is available, since isRecursive takes its default.
            return VerifyUserPBXForwards(guidToken);
		}
        #endregion

        #region user profiles
        /// <summary>
        /// GetProfiles
        /// </summary>
        /// <param name="guidToken"></param>
        /// <param name="isRecursive"></param>
        /// <returns></returns>
        private CResult<CProfile[]> GetProfiles(string guidToken, bool isRecursive = false)
        {
            // Profile methods forward the token's user guid without checking it and do not call
            // InitScriptRemoting. Each keeps the same drop-cache-and-retry-once handling for
            // SocketException.
            CResult<CProfile[]> result = new CResult<CProfile[]>();
            CLogger.Info();
            try
            {
                string uguid = CContext.Controllers.Tokens.GetUserGuidByToken(guidToken, true);

                CLogger.Info("u=" + uguid);
                // The backend returns every profile it holds for this user guid.
                result = GetRulesController().GetProfiles(uguid);
            }
            catch (System.Net.Sockets.SocketException sexc)
            {
                _scriptManager = null;
                _isRemotingTestValid = false;
                CLogger.Error(sexc);
                if (!isRecursive)
                {
                    // The retry resolves the token again before calling the backend.
                    result = GetProfiles(guidToken, true);
                }
            }
            catch (Exception exc)
            {
                CLogger.Error(exc);
                result.ErrorMessage = exc.Message;
            }
            return result;
        }
        public CResult<CProfile[]> TWS_GetProfiles(string guidToken)
        {
            CLogger.Info();
            return GetProfiles(guidToken);
        }

        /// <summary>
        /// SetActiveProfile
        /// </summary>
        /// <param name="guidToken"></param>
        /// <param name="guidProfile"></param>
        /// <param name="isRecursive"></param>
        /// <returns></returns>
        private CResult<CProfile> SetActiveProfile(string guidToken, string guidProfile, bool isRecursive = false)
        {
            CResult<CProfile> result = new CResult<CProfile>();
            CLogger.Info();
            try
            {
                string uguid = CContext.Controllers.Tokens.GetUserGuidByToken(guidToken, true);

                CLogger.Info("u=" + uguid);
                // guidProfile is forwarded as given; the backend decides whether it belongs to
                // this user.
                result = GetRulesController().SetActiveProfile(uguid, guidProfile);
            }
            catch (System.Net.Sockets.SocketException sexc)
            {
                _scriptManager = null;
                _isRemotingTestValid = false;
                CLogger.Error(sexc);
                if (!isRecursive)
                {
                    // A second SocketException returns an empty result with no ErrorMessage.
                    result = SetActiveProfile(guidToken, guidProfile, true);
                }
            }
            catch (Exception exc)
            {
                CLogger.Error(exc);
                result.ErrorMessage = exc.Message;
            }
            return result;
        }
        public CResult<CProfile> TWS_SetActiveProfile(string guidToken, string guidProfile)
        {
            CLogger.Info();
            return SetActiveProfile(guidToken, guidProfile);
        }

        /// <summary>
        /// SaveProfile
        /// </summary>
        /// <param name="guidToken"></param>
        /// <param name="profile"></param>
        /// <param name="isRecursive"></param>
        /// <returns></returns>
        private CResult<CProfile> SaveProfile(string guidToken, CProfile profile, bool isRecursive = false)
        {
            CResult<CProfile> result = new CResult<CProfile>();
            CLogger.Info();
            try
            {
                string uguid = CContext.Controllers.Tokens.GetUserGuidByToken(guidToken, true);

                CLogger.Info("u=" + uguid);
                // The profile object is forwarded as given. Unlike SaveRule, no owner field is set
                // on it here.
                result = GetRulesController().SaveProfile(uguid, profile);
            }
            catch (System.Net.Sockets.SocketException sexc)
            {
                _scriptManager = null;
                _isRemotingTestValid = false;
                CLogger.Error(sexc);
                if (!isRecursive)
                {
                    // The same profile instance is sent again on retry.
                    result = SaveProfile(guidToken, profile, true);
                }
            }
            catch (Exception exc)
            {
                CLogger.Error(exc);
                result.ErrorMessage = exc.Message;
            }
            return result;
        }

        /// <summary>
        /// SetOutNumberInProfile
        /// </summary>
        /// <param name="guidToken"></param>
        /// <param name="guidProfile"></param>
        /// <param name="outNumber"></param>
        /// <returns></returns>
        public CResult<CProfile> TWS_SetOutNumberInProfile(string guidToken, string guidProfile, string outNumber)
        {
            // Public entry with no log line of its own; it relies on the inner method's logging.
            // isRecursive defaults to false, so one retry is allowed.
            return SetOutNumberInProfile(guidToken, guidProfile, outNumber);
        }
        private CResult<CProfile> SetOutNumberInProfile(string guidToken, string guidProfile, string outNumber, bool isRecursive = false)
        {
            CResult<CProfile> result = new CResult<CProfile>();
            CLogger.Info();
            try
            {
                string uguid = CContext.Controllers.Tokens.GetUserGuidByToken(guidToken, true);

                CLogger.Info("u=" + uguid);
                // outNumber is passed unchanged, with no format check in this class.
                result = GetRulesController().SetOutNumberInProfile(uguid, guidProfile, outNumber);
            }
            catch (System.Net.Sockets.SocketException sexc)
            {
                _scriptManager = null;
                _isRemotingTestValid = false;
                CLogger.Error(sexc);
                if (!isRecursive)
                {
                    // The retry repeats the token lookup and sends the same outNumber.
                    result = SetOutNumberInProfile(guidToken, guidProfile, outNumber, true);
                }
            }
            catch (Exception exc)
            {
                CLogger.Error(exc);
                result.ErrorMessage = exc.Message;
            }
            return result;
        }

        public CResult<CProfile> TWS_SaveProfile(string guidToken, CProfile profile)
        {
            // One retry is available, since isRecursive takes its default.
            return SaveProfile(guidToken, profile);
        }

        /// <summary>
        /// DeleteProfile
        /// </summary>
        /// <param name="guidToken"></param>
        /// <param name="guidProfile"></param>
        /// <param name="isRecursive"></param>
        /// <returns></returns>
        private CResult DeleteProfile(string guidToken, string guidProfile, bool isRecursive = false)
        {
            // A plain CResult carries no profile data, only success or an error message.
            CResult result = new CResult();
            CLogger.Info();
            try
            {
                string uguid = CContext.Controllers.Tokens.GetUserGuidByToken(guidToken, true);

                CLogger.Info("bef initsr u=" + uguid);
                // guidProfile is not checked here; the backend receives it as given.
                result = GetRulesController().DeleteProfile(uguid, guidProfile);
            }
            catch (System.Net.Sockets.SocketException sexc)
            {
                _scriptManager = null;
                _isRemotingTestValid = false;
                CLogger.Error(sexc);
                if (!isRecursive)
                {
                    // Single retry, as in the other profile methods.
                    result = DeleteProfile(guidToken, guidProfile, true);
                }
            }
            catch (Exception exc)
            {
                CLogger.Error(exc);
                result.ErrorMessage = exc.Message;
            }
            return result;
        }
        public CResult TWS_DeleteProfile(string guidToken, string guidProfile)
        {
            // One retry is available, since isRecursive takes its default.
            return DeleteProfile(guidToken, guidProfile);
        }

        // pour filtrer par invites
        [NonAction]
        public List<CMiniData> TWS_SearchForRulesFilter(string guidToken, EGuidType guidType, string search)
        {
            // NonAction keeps Web API from routing to this public method. The raw token is passed
            // on unresolved, and no retry or cache handling applies. Any exception returns null
            // instead of a CResult, so callers must allow for a null list.
            try
            {
                CLogger.Info();
                // guidType and search go to the user controller unchanged.
                return CContext.Controllers.User.SearchForRulesFilter(guidToken, guidType, search);
            }
            catch (Exception exc)
            {
                CLogger.Error(exc);
                return null;
            }
        }

        #endregion
    }
}
