/*
 * Exposes administrator rule management and authorization lookups as V3 SOAP methods. Rule reads
 * and writes are forwarded to a rules service client on localhost, and the V3 and V4 shapes are
 * converted through CDataConverter. Every client call carries the fixed code "TWS-RUL" and an
 * admin token that is read once in the constructor. Delete and enable calls first look up the
 * rule's domain in the database. Instant and presence lookups are served by V3.CRuleRangeDate, and
 * authorization lookups by controllers in CContext. Most methods log exceptions and return null or
 * a negative code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.Services;
using System.Xml;
using TWS_Factory;
using System.ServiceModel.Description;
using System.ServiceModel;
using TWS_Logger;
using TWS_Context;
using System.ServiceModel.Channels;

using V4 = TWS_Database;
using TWS_RulesWebSvc_V4;

namespace TWS_V3WebSvc
{
    /// <summary>
    /// Summary description for Rules
    /// </summary>
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    public class TWS_RulesWebSvc : System.Web.Services.WebService
    {
        #region Privates

        /// <summary>
        /// Read once per instance from the token controller. It is sent on every rules client call
        /// in place of any caller token.
        /// </summary>
        private String ADMIN_TOKEN;
        private CDataConverter _dataConverter;
        RulesServiceClient _rulesClient;
        #endregion Privates

        #region Constructors;

        public TWS_RulesWebSvc()
        {

            try
            {
                // Unlike the other services, this class calls Init inside the try block, so a
                // failure here is logged and leaves every field null.
                CFactory.Init();
                ADMIN_TOKEN = CContext.Controllers.Tokens.ADMIN_TOKEN;
                BasicHttpBinding b = new BasicHttpBinding();
                b.MaxBufferSize = Int32.MaxValue;
                b.MaxReceivedMessageSize = Int32.MaxValue;
                b.MaxBufferPoolSize = Int32.MaxValue;
                b.ReaderQuotas = new XmlDictionaryReaderQuotas();
                b.ReaderQuotas.MaxArrayLength = Int32.MaxValue;
                b.ReaderQuotas.MaxBytesPerRead = Int32.MaxValue;
                b.ReaderQuotas.MaxDepth = Int32.MaxValue;
                b.ReaderQuotas.MaxNameTableCharCount = Int32.MaxValue;
                b.ReaderQuotas.MaxStringContentLength = Int32.MaxValue;

                // The address reuses the _TWS_WCFUSER port entry and points at the rules endpoint
                // path on the same host.
                EndpointAddress adr = new EndpointAddress("http://localhost:" + CContext.Ports[EPortsName._TWS_WCFUSER.ToString()].ToString() + "/tws/TWS_RulesWebSvc/TWS_RulesWebSvc.asmx");
                _rulesClient = new RulesServiceClient(b, adr);

                _dataConverter = new CDataConverter();
            }
            catch (Exception ex)
            {
                CLogger.Error(ex);
            }
        }

        #endregion Constructors

        #region Publics

     
        private void Init()
        {

        }

        #endregion Publics

        #region Private Methods

        /// <summary>
        /// The result array is copied into a list only when both the response and its Result are
        /// non-null. Otherwise the converter receives null.
        /// </summary>
        private V3.CRules GetAdminRules(String domainGuid, bool useCache)
        {
            var resultV4 = _rulesClient.TWS_GetAdminRules("TWS-RUL", ADMIN_TOKEN, domainGuid);
            List<V4.CRule> list = null;
            if (resultV4 != null && resultV4.Result !=null)
            {
                list = new List<V4.CRule>();
                list.AddRange(resultV4.Result);
            }
            return _dataConverter.FromV4ToV3<V3.CRules>(list);

        }

        #endregion Private Methods;
        #region Rules

        private string GetUserguid(string tokenGuid)
        {
            return CContext.Controllers.Tokens.GetUserGuidByToken(tokenGuid, true);
        }

        [WebMethod]
        public string TWS_RuleAdminCreate(V3.CRule rule
            , V3.CRuleContacts[] contactListInc 
            , V3.CRuleContacts[] contactListExc
            ,V3.CMiniAuthorization[] whosGuid)
        {
            try
            {
                // Attaches the include and exclude lists to the rule before conversion. A null
                // rule skips this step and is passed to the converter as null.
                if (rule != null)
                {
                    rule.IncludeContactsList = contactListInc;
                    rule.ExcludeContactsList = contactListExc;
                }

                V4.CRule ruleV4 = _dataConverter.FromV3ToV4<V4.CRule>(rule, false);
                V4.CMiniData[] authorizations = _dataConverter.FromV3ToV4<V4.CMiniData>(whosGuid);
                // The same save call serves both create and update. The caller receives the
                // service's ErrorMessage text, or null if an exception occurs.
                var res = _rulesClient.TWS_SaveAdminRule("TWS-RUL", ADMIN_TOKEN, ruleV4, authorizations);
                return res.ErrorMessage;
            }
            catch (Exception ex)
            {
                CLogger.Error(ex);
                return null;
            }
        }

        [WebMethod]
        public string TWS_RuleAdminUpdate(V3.CRule rule
            , V3.CRuleContacts[] contactListInc
            , V3.CRuleContacts[] contactListExc
            , V3.CMiniAuthorization[] whosGuid)
        {
            try
            {
                // Update goes through the create path unchanged, so both operations end in
                // TWS_SaveAdminRule.
                return TWS_RuleAdminCreate(rule, contactListInc, contactListExc, whosGuid);
            }
            catch (Exception ex)
            {
                CLogger.Error(ex);
                return null;
            }
        }

        private string getDomainGuidByRuleGuid(String guidRule)
        {
            // FirstOrDefault over a string projection yields null when no rule has this guid. In
            // that case the callers send a null domain guid to the rules client.
            return CContext.Database.Queryable<V4.CRule>()
                .Where(r => r.Guid == guidRule).Select(r => r.DomainGuid).FirstOrDefault();
        }


        /// <summary>
        /// This method removes an administrator rule.
        /// </summary>
        /// <param name="ruleGuid">the rule to remove</param>
        /// <returns>
        /// 0    : success,
        /// -20 : the rule was not removed
        /// -10 : error
        /// </returns>
        [WebMethod]
        public int TWS_RuleDeleteAdminRuleByGuid(String ruleGuid, bool force, bool skipVerification)
        {
            try
            {
                String domainGuid = getDomainGuidByRuleGuid(ruleGuid);
                var res = _rulesClient.TWS_DeleteAdminRule("TWS-RUL", ADMIN_TOKEN, domainGuid, ruleGuid);

                // A response with Ok set maps to 0 and any other response maps to -20. An
                // exception maps to -10 in the catch block below.
                return res.Ok ? 0 : -20;
            }
            catch (Exception ex)
            {
                CLogger.Error(ex);
                return -10;
            }
        }

        /// <summary>
        /// This method gets administrator's rules.
        /// </summary>
        /// <param name="domainGuid">domain id</param>
        /// <returns>
        /// the rules of the domain, or null on error
        /// </returns>
        [WebMethod]
        public V3.CRules TWS_RuleGetAdminRules(String domainGuid)
        {
            try
            {
                return GetAdminRules(domainGuid, false);
            }
            catch (Exception e)
            {
                CLogger.Error(e, true);
                return null;
            }
        }

        [WebMethod]
        public String[] TWS_RuleGetInstantObject(int instant)
        {
            string[] result = null;
            try
            {
                // The two-slot array is allocated before the lookup. As a result, a null lookup
                // result returns two null strings rather than null.
                result = new string[2];
                object[] res = V3.CRuleRangeDate.GetInstantObjects(instant);
                if (res != null)
                {
                    // Each slot is filled with ToString only when its object is non-null. If res
                    // has fewer than two elements, the index throws and the method returns null.
                    if(res[0] != null)  result[0] = res[0].ToString();
                    if (res[1] != null) result[1] = res[1].ToString();
                }
                return result;
            }
            catch (Exception e)
            {
                CLogger.Error(e, true);
                return null;
            }
        }

        [WebMethod]
        public int TWS_RuleGetInstant(String presenceType, String state)
        {
            try
            {
                // Both sides are upper-cased, so the match ignores case: "wprespermanent" selects
                // wPresPermanent. A null presenceType throws here and the method returns -23.
                if (presenceType.ToUpper() == TWS_Constants.EPresenceType.wPresPermanent.ToString().ToUpper())
                {
                    return (Int32)V3.CRuleRangeDate.GetInstantIntByString(TWS_Constants.EPresenceType.wPresPermanent, state);
                }
                else if (presenceType.ToUpper() == TWS_Constants.EPresenceType.wPresCustom.ToString().ToUpper())
                {
                    return (Int32)V3.CRuleRangeDate.GetInstantIntByString(TWS_Constants.EPresenceType.wPresCustom, state);
                }
                else if (presenceType.ToUpper() == TWS_Constants.EPresenceType.wPresWorking.ToString().ToUpper())
                {
                    return (Int32)V3.CRuleRangeDate.GetInstantIntByString(TWS_Constants.EPresenceType.wPresWorking, state);
                }
                else if (presenceType.ToUpper() == TWS_Constants.EPresenceType.wPresTimerActivity.ToString().ToUpper())
                {
                    return (Int32)V3.CRuleRangeDate.GetInstantIntByString(TWS_Constants.EPresenceType.wPresTimerActivity, state);
                }
                else
                {
                    // Any presence type other than the four compared above yields -251.
                    return -251;
                }
            }
            catch (Exception e)
            {
                CLogger.Error(e, true);
                return -23;
            }

        }

        [WebMethod]
        public int TWS_RuleEnable(String ruleGuid, TWS_Constants.ERuleActivationState activationState)
        {
            // The rule's domain is looked up before the activation state is sent, because the
            // rules client needs both guids.
            String domainGuid = getDomainGuidByRuleGuid(ruleGuid);

            var res = _rulesClient.TWS_SetAdminActivationState("TWS-RUL", ADMIN_TOKEN, domainGuid, ruleGuid, activationState);

            if (!res.Ok)
            {
                return -20;
            }
            return 0;
        }
        #endregion

        #region Who

        [WebMethod]
        public V3.CMiniAuthorization[] TWS_GetMiniAuthorizations(String guidDomain, TWS_Constants.EGuidType[] guidTypes, String guidApplication)
        {
            try
            {
                // Mini data for the domain is fetched from the admin controller, filtered by the
                // requested guid types, and converted element by element to V3 authorizations.
                V4.CMiniData[] data = CContext.Controllers.Admin.GetMiniDataByDomain(guidTypes, guidDomain);
                return _dataConverter.FromV4ToV3<V3.CMiniAuthorization>(data);
            }
            catch (Exception e)
            {
                CLogger.Error(e, true);
                return null;
            }
        }

        /// <summary>
        /// return all effective mini authorization definition into one domain no as the rule is enabled or not
        /// </summary>
        /// <param name="guidWhoTypes">G_USER, G_ADMIN, G_GROUP</param>
        /// <param name="guidWhatType">The mini data type wanted. For example if guidWhotype = G_USER, guidwhattype could be get guidType |= G_GROUP | G_DOMAIN
        ///                              the guids return are all group guid and domain guid owns by the user guid given.
        /// </param>
        [WebMethod]
        public V3.CMiniAuthorization[] TWS_GetMiniAuthorizationsWhoEffective(String guidDomain, TWS_Constants.EGuidType[] guidWhoTypes, String guidWhat, TWS_Constants.EGuidType guidWhatType)
        {
            try
            {
                // Asks the authorizations controller which who-entries of the given types in the
                // domain are linked to guidWhat of type guidWhatType. The result is converted to
                // V3 form.
                V4.CMiniData[] miniData = CContext.Controllers.Authorizations.GetAuthorizedMiniDataBySomething(guidWhatType, guidWhat, guidWhoTypes, guidDomain);
                return _dataConverter.FromV4ToV3<V3.CMiniAuthorization>(miniData);
            }
            catch(Exception e)
            {
                CLogger.Error(e, true);
                return null;
            }

        }

        #endregion


    }
}
