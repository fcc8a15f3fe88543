// Stand-in for the product's V4 rules service (/tws/TWS_RulesWebSvc/TWS_RulesWebSvc.asmx), another service that is
// not in this source, as far as the V3 rules service (021) calls it (021_V3/src/TWS_RulesWebSvc_V4): the admin
// rules, each operation doing what 011's TWS_RulesWebApiController does under the same name, on the local rules
// controller (CContext.Controllers.Rules; no script service runs here).
using System;
using System.Collections.Generic;
using System.Web.Services;
using TWS_Constants;
using TWS_Context;
using TWS_Database;
using TWS_Logger;

namespace TWS_RulesWebSvc
{
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class RulesService : WebService
    {
        /// <summary>
        /// The action on the application's guid, for the administrators' token only (else an empty result).
        /// </summary>
        static CResult<CRule[]> ForAdmin(string applicationShortName, string guidToken, Func<string, CResult<CRule[]>> action)
        {
            try
            {
                string appGuid = CTwsApplicationsGuids.Get(applicationShortName);
                if (guidToken == CContext.Controllers.Tokens.ADMIN_TOKEN && !string.IsNullOrEmpty(appGuid))
                    return action(appGuid);
                return new CResult<CRule[]>();
            }
            catch (Exception exc)
            {
                CLogger.Error(exc);
                return new CResult<CRule[]> { ErrorMessage = exc.Message };
            }
        }

        [WebMethod]
        public CResult<CRule[]> TWS_GetAdminRules(string applicationShortName, string guidToken, string guidDomain)
        {
            return ForAdmin(applicationShortName, guidToken, appGuid => CContext.Controllers.Rules.GetAdminRules(appGuid, guidDomain));
        }

        /// <summary>
        /// An admin rule is the domain's: its user is the domain; whosGuid are those it applies to, unless the rule
        /// holds its own (the XML serializer gives an empty list where the client sent none).
        /// </summary>
        [WebMethod]
        public CResult<CRule[]> TWS_SaveAdminRule(string applicationShortName, string guidToken, CRule rule, CMiniData[] whosGuid)
        {
            return ForAdmin(applicationShortName, guidToken, appGuid =>
            {
                rule.UserGuid = rule.DomainGuid;
                if (whosGuid != null && (rule.AdminAuthorizations == null || rule.AdminAuthorizations.Count == 0))
                    rule.AdminAuthorizations = new List<CMiniData>(whosGuid);
                return CContext.Controllers.Rules.SaveAdminRule(appGuid, rule);
            });
        }

        [WebMethod]
        public CResult<CRule[]> TWS_DeleteAdminRule(string applicationShortName, string guidToken, string guidDomain, string guidRule)
        {
            return ForAdmin(applicationShortName, guidToken, appGuid => CContext.Controllers.Rules.DeleteAdminRule(appGuid, guidDomain, guidRule));
        }

        [WebMethod]
        public CResult<CRule[]> TWS_SetAdminActivationState(string applicationShortName, string guidToken, string guidDomain, string guidRule, ERuleActivationState state)
        {
            return ForAdmin(applicationShortName, guidToken, appGuid => CContext.Controllers.Rules.SetAdminActivationState(appGuid, guidDomain, guidRule, state));
        }
    }
}
