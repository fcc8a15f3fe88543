/*
 * Exposes an ASMX SOAP admin API in the older V3 data shapes by relaying each call to a WCF admin
 * service on the local host, or by querying CContext.Database directly. Most web methods follow
 * one path: check the admin rights held in the session, convert V3 input to the matching V4 type
 * with CDataConverter, call the WCF client, and convert the V4 result back to V3.
 * TWS_CheckAdminUser has to run first in a session, because setAuthentication stores login,
 * super-user, company and domain rights under session keys that the three checkAuthentication
 * overloads read on every later call. Failures, including refused rights checks, are logged and
 * returned as null, -10 or -1 rather than as SOAP faults. Most Update methods simply call the
 * matching Create method, so both share one save path.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Services;
using System.ServiceModel;
using System.Xml;
using TWS_Constants;
using TWS_Context;
using TWS_Database;
using TWS_Factory;
using TWS_Logger;
using System.Data;
using System.Web.SessionState;
using System.Data.SqlClient;
using AdminWebSvc = TWS_AdminWebSvcV5;

namespace TWS_V3WebSvc
{
    /// <summary>
    /// TWS Admin Service
    /// </summary>
    [WebService(Namespace = "http://telvirex.fr/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class TWS_AdminWebSvc : WebService
    {
        
        // Private
        private AdminWebSvc.AdminServiceClient _adminClient;
        /// <summary>
        /// Converts between the V3 shapes exposed here and the V4 entities used by the WCF client
        /// and the database, in both directions. It is created only after the client and its
        /// serializer limits are set up, so it stays null if anything earlier in the constructor's
        /// try block throws.
        /// </summary>
        private CDataConverter _dataConverter;

        /// <summary>
        /// Initialize a new instance of an Admin WebService
        /// </summary>
        public TWS_AdminWebSvc()
        {
            // Tries to get factory instance in case of...
            CFactory.Init();

            // Initialize client
            try
            {
                // ASP.NET builds a new service instance for each request, so this binding and
                // client are rebuilt on every call. The binding lifts the default WCF message and
                // buffer limits to their maximum so that large admin collections, such as a
                // domain's whole user list, fit in one message.
                BasicHttpBinding basicHttpBinding = new BasicHttpBinding();
                basicHttpBinding.MaxBufferSize = int.MaxValue;
                basicHttpBinding.MaxReceivedMessageSize = 2147483647;
                basicHttpBinding.MaxBufferPoolSize = 2147483647;
                // A fresh quota object replaces the defaults and each of its limits is then raised
                // to int.MaxValue; with the default reader quotas, long strings, large arrays or
                // deeply nested objects coming back from the admin service would be rejected while
                // reading the reply.
                basicHttpBinding.ReaderQuotas = new XmlDictionaryReaderQuotas();
                basicHttpBinding.ReaderQuotas.MaxArrayLength = int.MaxValue;
                basicHttpBinding.ReaderQuotas.MaxBytesPerRead = int.MaxValue;
                basicHttpBinding.ReaderQuotas.MaxDepth = int.MaxValue;
                basicHttpBinding.ReaderQuotas.MaxNameTableCharCount = int.MaxValue;
                basicHttpBinding.ReaderQuotas.MaxStringContentLength = int.MaxValue;
                // The WCF endpoint is always on localhost; only the port varies, read from
                // CContext.Ports under the string name of EPortsName.Admin. Any exception while
                // building the address or client lands in the catch below and leaves both fields
                // null.
                EndpointAddress endpointAddress = new EndpointAddress("http://localhost:" + CContext.Ports[EPortsName.Admin.ToString()] + "/tws/tws_adminwebsvc/tws_adminwebsvc.svc");
                // The client is created unopened; WCF opens its channel on the first operation
                // call, so a service that is down only shows up when a web method calls it.
                _adminClient = new AdminWebSvc.AdminServiceClient(basicHttpBinding, endpointAddress);

                // Pour gérer la sérialisation de grosses collections qui dépassent les 65 536 il faut changer la propriété MaxItemsInObjectGraph
                foreach (System.ServiceModel.Description.OperationDescription op in _adminClient.Endpoint.Contract.Operations)
                {
                    // Each operation description carries its own serializer behaviour, so the
                    // object-graph item limit has to be raised operation by operation; the loop
                    // visits every operation of the contract.
                    System.ServiceModel.Description.DataContractSerializerOperationBehavior dataContractBehavior =
                    op.Behaviors.Find<System.ServiceModel.Description.DataContractSerializerOperationBehavior>()
                    as System.ServiceModel.Description.DataContractSerializerOperationBehavior;
                    if (dataContractBehavior != null)
                    {
                        dataContractBehavior.MaxItemsInObjectGraph = int.MaxValue;
                    }
                    else
                    {
                        // A missing behaviour is only logged: that operation keeps the default
                        // item limit, and the loop carries on with the remaining operations.
                        CLogger.Error("Behavior 'DataContractSerializerOperationBehavior' is null in TWS_AdminWebSvc.asmx");
                    }
                }

                // Initialize data converter
                _dataConverter = new CDataConverter();
            }
            catch (Exception exception)
            {
                // Construction errors are swallowed so the service class still loads. With
                // _adminClient or _dataConverter left null, later web methods throw inside their
                // own try blocks and return their usual error value, so the cause is only visible
                // in this log entry.
                CLogger.Error(exception);
            }
        }

        #region Admin Hidden Items

        /// <summary>
        /// Relays the domain guid to the WCF service and returns its string array unchanged;
        /// nothing is converted because the result is already a plain string array.
        /// </summary>
        [WebMethod(EnableSession = true)]
        public string[] TWS_GetHiddenItems(string guidDomain)
        {
            try
            {
                return this._adminClient.TWS_GetHiddenItems(guidDomain);
            }
            catch (Exception exception)
            {
                // Every web method below ends in a catch like this one: the exception is logged
                // and a sentinel is returned, null for object results and mostly -10 for integer
                // results, so clients never receive a SOAP fault and must test the return value
                // instead.
                CLogger.Error(exception);
                return null;
            }
        }

        #endregion

        #region DefaultObject

        // every V3 type CAdminDefaultObjects.Get can return, so that the object returned serializes
        [System.Xml.Serialization.XmlInclude(typeof(global::V3.CAdminUser))]
        [System.Xml.Serialization.XmlInclude(typeof(global::V3.CCompany))]
        [System.Xml.Serialization.XmlInclude(typeof(global::V3.CDomain))]
        [System.Xml.Serialization.XmlInclude(typeof(global::V3.CUser))]
        [System.Xml.Serialization.XmlInclude(typeof(global::V3.CGroup))]
        [System.Xml.Serialization.XmlInclude(typeof(global::V3.CDevice))]
        [System.Xml.Serialization.XmlInclude(typeof(global::V3.CApplication))]
        [System.Xml.Serialization.XmlInclude(typeof(global::V3.CPbxLinkVtiXml))]
        [System.Xml.Serialization.XmlInclude(typeof(global::V3.CPbxLinkVtiXmlMedia))]
        [System.Xml.Serialization.XmlInclude(typeof(global::V3.CPbxLinkCsta))]
        [System.Xml.Serialization.XmlInclude(typeof(global::V3.CPbxLinkSip))]
        [System.Xml.Serialization.XmlInclude(typeof(global::V3.CPbxLinkAscotel))]
        [System.Xml.Serialization.XmlInclude(typeof(global::V3.CPbxLinkTelenor))]
        [System.Xml.Serialization.XmlInclude(typeof(global::V3.CDirectoryServerIntelligate))]
        [System.Xml.Serialization.XmlInclude(typeof(global::V3.CDirectoryServerA5000))]
        [System.Xml.Serialization.XmlInclude(typeof(global::V3.CRccConnection))]
        [System.Xml.Serialization.XmlInclude(typeof(global::V3.CIntercomGroup))]
        [System.Xml.Serialization.XmlInclude(typeof(global::V3.CDialingPlan))]
        [System.Xml.Serialization.XmlInclude(typeof(global::V3.CDialingPlanRule))]
        [System.Xml.Serialization.XmlInclude(typeof(global::V3.CPhoneQueue))]
        [System.Xml.Serialization.XmlInclude(typeof(global::V3.CScript))]
        [System.Xml.Serialization.XmlInclude(typeof(global::V3.CEmailConfiguration))]
        [System.Xml.Serialization.XmlInclude(typeof(global::V3.CBotsGroup))]
        [System.Xml.Serialization.XmlInclude(typeof(global::V3.CCollaborationServer))]
        [System.Xml.Serialization.XmlInclude(typeof(global::V3.CMailServer))]
        [System.Xml.Serialization.XmlInclude(typeof(global::V3.CImportUsersParameter))]
        [System.Xml.Serialization.XmlInclude(typeof(global::V3.CDirectoryConnector))]
        [System.Xml.Serialization.XmlInclude(typeof(global::V3.CCallbackGroup))]
        [System.Xml.Serialization.XmlInclude(typeof(global::V3.CSmsProvider))]
        [WebMethod(EnableSession = true)]
        public object TWS_GetDefaultObject(string typeName, string parameter, string guidDomain)
        {
            try
            {
                // The whole lookup is delegated: typeName, parameter and guidDomain reach
                // CAdminDefaultObjects unchanged, and whatever object it builds is returned as is;
                // any exception becomes null.
                return CAdminDefaultObjects.Get(typeName, parameter, guidDomain);
            }
            catch (Exception exception)
            {
                CLogger.Error(exception);
                return null;
            }
        }

        #endregion

        #region Init

        [WebMethod(EnableSession = true)]
        public int TWS_InitDefaultData(string variant)
        {
            try
            {
                // Only a super user may seed default data; the true argument just selects the
                // super-user overload of the check.
                checkAuthentication(true);
                // The variant string is compared exactly and case-sensitively against one literal;
                // any other value, including null or a differently cased spelling, selects
                // ETwsVariant.None. The controller's integer result is returned unchanged, and -1
                // marks an exception caught here.
                return CContext.Controllers.Admin.InitDefaultData(variant == "Aastra" ? ETwsVariant.Aastra : ETwsVariant.None);
            }
            catch (Exception exception)
            {
                CLogger.Error(exception);
                return -1;
            }
        }

        #endregion

        #region KeppSessionAlive

        [WebMethod(EnableSession = true)]
        public int TWS_KeepSessionAlive()
        {
            try
            {
                // Reading the session through the login check also renews its sliding timeout, so
                // a client can call this periodically to keep the 60-minute session set at login
                // from expiring while the user is idle.
                checkAuthentication();
                return 0;
            }
            catch
            {
                // Unlike the other methods, failures are not logged: -1 simply tells the client
                // the session is no longer authenticated, which is an expected outcome for this
                // call.
                return -1;
            }
        }

        #endregion

        #region Authentication

        /// <summary>
        /// Utilisateur administrateur authentifier
        /// </summary>
        private void checkAuthentication()
        {
            // Every check and setAuthentication lock on the class's Type object, so all session
            // checks and session updates in the process run one at a time, across all service
            // instances and all sessions.
            lock (typeof(TWS_AdminWebSvc))
            {
                // A missing key casts to a null bool? and is read as false, so a session that
                // never logged in fails here. Example: after TWS_CheckAdminUser with wrong
                // credentials the key holds false, and the exception message ends with False.
                if (!(((bool?)Session["AdminUserAuthentication"]) ?? false))
                    throw new CAdminAuthenticationException("TWS Admin : Authentication : Admin user not authenticate - " + Session["AdminUserAuthentication"]?.ToString());
            }
        }

        /// <summary>
        /// Utilisateur administrateur a les droits sur le domaine ou la companie passé en paramètre
        /// </summary>
        /// <param name="guidDomainOrGuidCompany"></param>
        private void checkAuthentication(string guidDomainOrGuidCompany)
        {
            lock (typeof(TWS_AdminWebSvc))
            {
                // Super users bypass the list lookup entirely and are accepted for any guid,
                // whatever domain or company it names.
                bool isSuperUser = Session["AdminUserIsSuperUser"] != null && (bool)Session["AdminUserIsSuperUser"];
                // Absent lists become empty arrays, so a session without stored rights fails every
                // non-super-user check rather than throwing a null reference from Array.IndexOf.
                string[] guidsDomains = Session["AdminUserDomains"] == null ? new string[] { } : (string[])Session["AdminUserDomains"];
                string[] guidsCompanies = Session["AdminUserCompanies"] == null ? new string[] { } : (string[])Session["AdminUserCompanies"];
                // The guid passes if it appears in either list, compared exactly and
                // case-sensitively. Example: companies [c1] and domains [d1, d2] accept d2 or c1
                // but reject d3. Because one argument is tested against both lists, callers can
                // pass either a domain guid or a company guid.
                if (!isSuperUser && Array.IndexOf(guidsDomains, guidDomainOrGuidCompany) < 0 && Array.IndexOf(guidsCompanies, guidDomainOrGuidCompany) < 0)
                    throw new CAdminAuthenticationException("TWS Admin : Authentication : Admin user does not have access to this domain or this company : " + guidDomainOrGuidCompany);
            }
        }

        /// <summary>
        /// Utilisateur administrateur super user
        /// </summary>
        private void checkAuthentication(bool onlySuperUser)
        {
            lock (typeof(TWS_AdminWebSvc))
            {
                // Only the super-user flag is read; setAuthentication sets it true only together
                // with a successful login, so passing this check also implies an authenticated
                // session. The bool argument is never read, so passing false still demands a super
                // user.
                if (!(((bool?)Session["AdminUserIsSuperUser"]) ?? false))
                    throw new CAdminAuthenticationException("TWS Admin : Authentication : Admin user is not a super user");
            }
        }

        /// <summary>
        /// Remplir les variables d'envirronement pour la session en cours
        /// </summary>
        private void setAuthentication(CAdminUser adminUser)
        {
            // Called only from TWS_CheckAdminUser. It writes every key the checks read, under the
            // same lock as the checks, so a concurrent check never sees a partly written set of
            // rights.
            lock (typeof(TWS_AdminWebSvc))
            {
                // Session.Timeout is in minutes, so a logged-in admin session lasts 60 minutes
                // after its last request; TWS_KeepSessionAlive exists to renew it.
                Session.Timeout = 60;
                if (adminUser == null)
                {
                    // A failed login clears the stored rights, so calling TWS_CheckAdminUser with
                    // wrong credentials also logs out a session that was already authenticated.
                    Session["AdminUserAuthentication"] = false;
                    Session["AdminUserIsSuperUser"] = false;
                    Session["AdminUserDomains"] = null;
                    Session["AdminUserCompanies"] = null;
                }
                else
                {
                    Session["AdminUserAuthentication"] = true;
                    Session["AdminUserIsSuperUser"] = adminUser.IsSuperUser;
                    // The flag is true only for that exact username, compared case-insensitively
                    // through ToLower, and a null username gives false. It is later read through
                    // getSessionValue and handed to the V3-to-V4 converter when users and devices
                    // are saved.
                    Session["AdminUserIsM7450"] = adminUser.Username != null && adminUser.Username.ToLower() == "m7450";

                    string[] guidsDomains = new string[] { };
                    string[] guidsCompanies = new string[] { };

                    // Super users keep the empty lists, since checkAuthentication(string) accepts
                    // them before ever looking at the lists.
                    if (!adminUser.IsSuperUser)
                    {
                        guidsCompanies = adminUser.CompaniesGuids.ToArray();
                        // The domain list is derived once, at login, from the admin's companies.
                        // Example: companies [c1], where d1 and d2 belong to c1 and d3 to c2,
                        // gives [d1, d2]. A domain created later under c1 is not in the session
                        // list until the admin logs in again.
                        guidsDomains = CContext.Database.Queryable<CDomain>().Where(d => guidsCompanies.Contains(d.CompanyGuid)).Select(d => d.Guid).ToArray();
                    }

                    Session["AdminUserCompanies"] = guidsCompanies;
                    Session["AdminUserDomains"] = guidsDomains;
                }
            }
        }

        /// <summary>
        /// Get value of a session variable for the current session
        /// </summary>
        /// <param name="variableName">Name of the session variable to get value</param>
        /// <returns>Value or null if session not exist or variable not foundr</returns>
        private object getSessionValue(string variableName)
        {
            // Without an HTTP context there is no session to read, so null is returned; callers
            // coalesce that null to false.
            if (HttpContext.Current != null)
            {
                return Session[variableName];
            }

            return null;
        }

        #endregion

        #region Administration

        #region Users

        [WebMethod(Description = "Create an admin user for TWS Admin", EnableSession = true)]
        public V3.CAdminUser TWS_CreateAdminUser(global::V3.CAdminUser adminUser, global::V3.CCompany[] companies)
        {
            try
            {
                // Admin-user management is restricted to super users: create, update, list and
                // delete all use the super-user overload.
                checkAuthentication(true);
                // The companies arrive as a separate SOAP parameter and are attached to the V3
                // object first, so the converter carries them into the V4 admin user that is
                // saved.
                adminUser.CompaniesList = companies;
                var adminUser_V4 = _dataConverter.FromV3ToV4<CAdminUser>(adminUser);
                // The object returned by the save, not the input, is converted back, so the caller
                // sees the admin user as the service stored it.
                adminUser_V4 = _adminClient.TWS_SaveAdminUser(adminUser_V4);

                // Retour du résultat
                adminUser = _dataConverter.FromV4ToV3<global::V3.CAdminUser>(adminUser_V4);

                return adminUser;
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }

        [WebMethod(Description = "Update an admin user for TWS Admin", EnableSession = true)]
        public V3.CAdminUser TWS_UpdateAdminUser(global::V3.CAdminUser adminUser, global::V3.CCompany[] companies)
        {
            try
            {
                // The super-user check runs here and again inside TWS_CreateAdminUser; create and
                // update share one save call, so there is no separate update path.
                checkAuthentication(true);
                return this.TWS_CreateAdminUser(adminUser, companies);
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }

        [WebMethod(Description = "Delete an admin user", EnableSession = true)]
        public int TWS_DeleteAdminUser(string guidAdminUser)
        {
            try
            {
                checkAuthentication(true);
                // The single guid is wrapped in a one-element array for the bulk delete operation,
                // and the service's integer result is returned unchanged; -10 means an exception
                // was caught here rather than a result from the service.
                return this._adminClient.TWS_DeleteAdminUsers(new string[] { guidAdminUser });
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return -10;
            }
        }

        [WebMethod(Description = "Get an admin user by username and password", EnableSession = true)]
        public V3.CAdminUser TWS_CheckAdminUser(string username, string password)
        {
            try
            {
                // Being the login, this runs before any session rights exist. The service's answer
                // for the username and password goes straight to setAuthentication, so the session
                // keys reflect this attempt whether it matched or not.
                CAdminUser adminUser = this._adminClient.TWS_CheckAdminUser(username, password);
                // The session is updated before conversion, so the login is recorded even if
                // converting the admin user back to V3 then throws and null is returned.
                this.setAuthentication(adminUser);
                return _dataConverter.FromV4ToV3<global::V3.CAdminUser>(adminUser);
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }

        [WebMethod(EnableSession = true)]
        public global::V3.CAdminUser[] TWS_GetAllAdminUsers()
        {
            try
            {
                checkAuthentication(true);
                // The converter's array overload maps the whole V4 array to V3 in one call; the
                // same overload serves every list method below.
                return _dataConverter.FromV4ToV3<global::V3.CAdminUser>(this._adminClient.TWS_GetAllAdminUsers());
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }

        #endregion

        #region Contact

        [WebMethod(Description = "Create user", EnableSession = true)]
        public V3.CUser TWS_CreateUser(global::V3.CUser user, global::V3.CDevice[] devices)
        {
            try
            {
                // Any logged-in admin gets past this first check; the domain-specific check
                // follows once the converted user exposes its DomainGuid.
                checkAuthentication();
                // Devices arrive as a separate parameter and are attached before conversion so
                // they are saved together with the user.
                user.DevicesList = devices;

                // Rien ne doit etre modifier pour m7450, on met le flag Ins Csta a true
                bool m7450 = ((bool?)getSessionValue("AdminUserIsM7450")) ?? false;

                // Data converter
                var user_V4 = _dataConverter.FromV3ToV4<CContact>(user, m7450);
                // The domain check uses the converted V4 DomainGuid, so rights are tested after
                // conversion but before anything is saved; a refused domain returns null with
                // nothing written.
                checkAuthentication(user_V4.DomainGuid);
                // A missing directory block is created so that the directory guid below can be
                // filled in without a null reference.
                if (user_V4.DirectoryInfos == null) user_V4.DirectoryInfos = new CDirectoryInfos();
                // A directory is only chosen when the user has none and a domain is known. The
                // first directory of that domain whose ServerType is AD is taken; if the domain
                // has none, FirstOrDefault leaves DirectoryGuid null and the user is saved without
                // one.
                if (string.IsNullOrWhiteSpace(user_V4.DirectoryInfos.DirectoryGuid) && !string.IsNullOrWhiteSpace(user_V4.DomainGuid))
                {
                    user_V4.DirectoryInfos.DirectoryGuid = CContext.Database.Queryable<CDirectory>()
                        .Where(d => d.DomainGuid == user_V4.DomainGuid && d.ServerType == EDirectoryServerType.AD)
                        .Select(d => d.Guid)
                        .FirstOrDefault();
                }
                // Saving returns the stored V4 contact, which is then converted back and returned
                // in place of the caller's input.
                user_V4 = _adminClient.TWS_SaveUser(user_V4);

                // Retour du résultat
                user = _dataConverter.FromV4ToV3<global::V3.CUser>(user_V4);

                return user;
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }

        [WebMethod(EnableSession = true)]
        public global::V3.CUser[] TWS_GetAllUsersByDomain(string guidDomain)
        {
            try
            {
                // The domain guid is known up front here, so the rights check runs before the
                // service is called.
                checkAuthentication(guidDomain);
                return _dataConverter.FromV4ToV3<global::V3.CUser>(this._adminClient.TWS_GetUsersByDomain(guidDomain));
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }

        [WebMethod(Description = "Get user from guid", EnableSession = true)]
        public V3.CUser TWS_GetUser(string guidUser)
        {
            try
            {
                // The user is loaded before any rights check because only its DomainGuid says
                // which domain to check. An unknown guid yields null, and the check then receives
                // a null guid.
                CContact userV3 = CContext.Database.Queryable<CContact>()
                    .Where(c => c.Guid == guidUser)
                    .FirstOrDefault();
                checkAuthentication(userV3?.DomainGuid);
                return _dataConverter.FromV4ToV3<global::V3.CUser>(userV3);
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }

        [WebMethod(EnableSession = true)]
        public global::V3.CUser[] TWS_GetUsersForAdmin(string guidDomain, int page, int count, string search)
        {
            try
            {
                checkAuthentication(guidDomain);
                // page, count and search go to the service unchanged; only the Results part of the
                // returned CSearchResult is converted and sent back to the caller.
                CSearchResult searchResult = this._adminClient.TWS_GetUsersForAdmin(guidDomain, page, count, search);
                return _dataConverter.FromV4ToV3<global::V3.CUser>(searchResult.Results);
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }
        
        [WebMethod(Description = "Update user", EnableSession = true)]
        public V3.CUser TWS_UpdateUser(global::V3.CUser user, global::V3.CDevice[] devices)
        {
            try
            {
                // Update is the create call again; TWS_CreateUser repeats this login check and
                // adds the domain check against the converted user.
                checkAuthentication();
                return this.TWS_CreateUser(user, devices);
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }

        [WebMethod(Description = "Delete a user", EnableSession = true)]
        public int TWS_DeleteUser(string guidUser)
        {
            try
            {
                checkAuthentication();
                // The user's domain is looked up first so the admin's rights on that domain can be
                // tested before the delete is sent.
                checkAuthentication(CContext.Database.QueriesUsers.GetDomainGuid(guidUser));
                return this._adminClient.TWS_DeleteUsers(new string[] { guidUser });
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return -10;
            }
        }

        [WebMethod(EnableSession = true)]
        public int TWS_DeleteUsers(string[] guidsUsers)
        {
            try
            {
                checkAuthentication();
                // Every guid is checked before any delete is sent, so one guid outside the admin's
                // domains aborts the whole batch with -10 and nothing is deleted. An empty array
                // skips the loop and is passed on; a null array throws and returns -10.
                foreach (string guidUser in guidsUsers)
                    checkAuthentication(CContext.Database.QueriesUsers.GetDomainGuid(guidUser));
                return this._adminClient.TWS_DeleteUsers(guidsUsers);
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return -10;
            }
        }

        [WebMethod(EnableSession = true)]
        public int TWS_DeleteDisabledUsers(string guidDomain)
        {
            try
            {
                // The domain check comes first; the service then removes the domain's disabled
                // users in one call and its integer result is returned.
                checkAuthentication(guidDomain);
                return this._adminClient.TWS_DeleteDisabledUsers(guidDomain);
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return -10;
            }
        }

        [WebMethod(Description = "Get user from its username", EnableSession = true)]
        public V3.CUser TWS_GetUserByUsername(string username, string guidDomain)
        {
            try
            {
                checkAuthentication();
                global::V3.CUser userV3 = _dataConverter.FromV4ToV3<global::V3.CUser>(this._adminClient.TWS_GetUserByUserName(username, guidDomain));
                return userV3;
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }
        #endregion

        #region Group

        [WebMethod(Description = "Create group", EnableSession = true)]
        public V3.CGroup TWS_CreateGroup(global::V3.CGroup group)
        {
            try
            {
                // Group methods test only that the session is logged in. The group then takes the
                // usual path: convert to V4, save through the service, convert the stored group
                // back.
                checkAuthentication();

                // Data converter
                var group_V4 = _dataConverter.FromV3ToV4<CGroup>(group);
                group_V4 = _adminClient.TWS_SaveGroup(group_V4);

                // Retour du résultat
                group = _dataConverter.FromV4ToV3<global::V3.CGroup>(group_V4);

                return group;
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }

        [WebMethod(Description = "Get group from guid", EnableSession = true)]
        public V3.CGroup TWS_GetGroup(string guidGroup)
        {
            try
            {
                checkAuthentication();
                // A direct database lookup by guid; FirstOrDefault gives null for an unknown guid
                // and that null is handed to the converter.
                CGroup group_v4 = CContext.Database.Queryable<CGroup>().Where(g => g.Guid == guidGroup).FirstOrDefault();
                return _dataConverter.FromV4ToV3<global::V3.CGroup>(group_v4);
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }

        [WebMethod(EnableSession = true)]
        public global::V3.CGroup[] TWS_GetGroupsByDomain(string guidDomain)
        {
            try
            {
                checkAuthentication(guidDomain);
                return _dataConverter.FromV4ToV3<global::V3.CGroup>(this._adminClient.TWS_GetGroupsByDomain(guidDomain));
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }

        [WebMethod(Description = "Create or update group", EnableSession = true)]
        public V3.CGroup TWS_UpdateGroup(global::V3.CGroup group)
        {
            try
            {
                checkAuthentication();
                // Update reuses the create path, which repeats the login check and performs the
                // save.
                return this.TWS_CreateGroup(group);
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }

        [WebMethod(Description = "Delete a group", EnableSession = true)]
        public int TWS_DeleteGroup(string guidGroup)
        {
            try
            {
                checkAuthentication();
                // One guid is wrapped into an array for the same bulk delete that TWS_DeleteGroups
                // uses.
                return this._adminClient.TWS_DeleteGroups(new string[] { guidGroup });
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return -10;
            }
        }

        [WebMethod(EnableSession = true)]
        public int TWS_DeleteGroups(string[] guidsGroups)
        {
            try
            {
                checkAuthentication();
                return this._adminClient.TWS_DeleteGroups(guidsGroups);
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return -10;
            }
        }

        [WebMethod(EnableSession = true)]
        public string[] TWS_GetUsersGuidsByGroup(string guidGroup)
        {
            try
            {
                checkAuthentication();
                // The guid arrays from the service are returned unchanged, with no V3 conversion
                // needed.
                return this._adminClient.TWS_GetUsersGuidsByGroup(guidGroup);
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }

        [WebMethod(EnableSession = true)]
        public string[] TWS_GetGroupsGuidsByUser(string guidUser)
        {
            try
            {
                checkAuthentication();
                return this._adminClient.TWS_GetGroupsGuidsByUser(guidUser);
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }

        [WebMethod(EnableSession = true)]
        public int TWS_AddUsersToGroup(string[] guidsUsers, string guidGroup)
        {
            try
            {
                checkAuthentication();
                // Membership changes are sent as one call for the whole guid array; the service's
                // integer result is returned as is.
                return this._adminClient.TWS_AddUsersToGroup(guidsUsers, guidGroup);
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return -10;
            }
        }

        [WebMethod(EnableSession = true)]
        public int TWS_RemoveUsersFromGroup(string[] guidsUsers, string guidGroup)
        {
            try
            {
                checkAuthentication();
                return this._adminClient.TWS_RemoveUsersFromGroup(guidsUsers, guidGroup);
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return -10;
            }
        }
        #endregion

        #endregion

        #region Contact Lists

        [WebMethod(Description = "Get ContactList by Guid", EnableSession = true)]
        public V3.CContactsList TWS_GetContactsListByGuid(string guidToken, string guidContactList)
        {
            // This method is tied to a user token instead of the admin session: the token resolves
            // to the owning user's guid, and the second argument is passed through to the token
            // controller as given.
            try
            {
                // Vérification des paramètres
                string guidUser = CContext.Controllers.Tokens.GetUserGuidByToken(guidToken, true);

                // Response initiale
                global::V3.CContactsList list = null;

                // Récupération de la liste
                var contactsList = CContext.Database.Queryable<CContactsList>().Where(cl => cl.Guid == guidContactList && cl.OwnerGuid == guidUser).FirstOrDefault();
                // Only a list whose guid matches and whose owner is the token's user is found, so
                // another user's list guid or an unknown guid gives the null default response.
                if (contactsList != null)
                {
                    // Récupération des personnes de la liste
                    var personalContacts = CContext.Controllers.ContactsLists.GetPeopleByContactsList(guidToken, guidContactList).ToArray();

                    // Inclusion dans la réponse
                    list = _dataConverter.FromV4ToV3<global::V3.CContactsList>(contactsList);
                    // The people are fetched through the contacts-list controller with the same
                    // token, materialised to an array, converted separately and set on the V3 list
                    // after the list itself is converted.
                    list.PersonalContacts = _dataConverter.FromV4ToV3<global::V3.CPersonalContact>(personalContacts);

                    return list;
                }

                // On retourne la réponse par défaut
                return list;
            }
            catch (Exception e)
            {
                CLogger.Error(e, true);
                return null;
            }
        }
        #endregion

        #region Device

        [WebMethod(Description = "Create device", EnableSession = true)]
        public V3.CDevice TWS_CreateDevice(global::V3.CDevice device)
        {
            try
            {
                checkAuthentication();

                // Si Guid null, on génère un nouveau Guid
                if (string.IsNullOrWhiteSpace(device.Guid)) device.Guid = Guid.NewGuid().ToString().ToLower();

                return device;
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }

        [WebMethod(EnableSession = true)]
        public V3.CDevice[] TWS_CreateOrUpdateMultipleDevices(global::V3.CDevice firstDevice, int deviceCount)
        {
            try
            {
                checkAuthentication();

                List<global::V3.CDevice> tmpDevicesList = new List<global::V3.CDevice>();
                // deviceCount copies are built; zero or a negative count yields an empty array.
                for (int count = 0; count < deviceCount; count++)
                {
                    global::V3.CDevice createdDevice = CTools.CopyObject<global::V3.CDevice, global::V3.CDevice>(firstDevice);
                    // Every copy, including the first, gets a new lowercase guid, so none of the
                    // returned devices carries firstDevice.Guid.
                    createdDevice.Guid = Guid.NewGuid().ToString().ToLower();
                    // Numbers run consecutively from the first device's number. Example: Number
                    // "2000" with deviceCount 3 gives "2000", "2001" and "2002"; "0100" gives
                    // "100", "101", since parsing drops leading zeros. A non-numeric number makes
                    // int.Parse throw, and the method returns null.
                    createdDevice.Number = (int.Parse(firstDevice.Number) + count).ToString();
                    tmpDevicesList.Add(createdDevice);
                }

                return tmpDevicesList.ToArray();
            }
            catch (Exception exception)
            {
                CLogger.Error(exception);
                return null;
            }
        }

        [WebMethod(Description = "Update device", EnableSession = true)]
        public V3.CDevice TWS_UpdateDevice(global::V3.CDevice device)
        {
            try
            {
                checkAuthentication();

                // Rien ne doit etre modifier pour m7450, on met le flag Ins Csta a true
                bool m7450 = ((bool?)getSessionValue("AdminUserIsM7450")) ?? false;

                // Data converter
                var device_V4 = _dataConverter.FromV3ToV4<CDevice>(device, m7450);
                // The device save returns a result wrapper whose Result property holds the stored
                // V4 device; that is what gets converted back and returned.
                var res = this._adminClient.TWS_SaveDevice(device_V4);

                // Retour du résultat
                return _dataConverter.FromV4ToV3<global::V3.CDevice>(res.Result);
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }

        [WebMethod(Description = "Get device from its number and its domain", EnableSession = true)]
        public V3.CDevice TWS_GetDeviceByNumber(string deviceNumber, string guidDomain)
        {
            try
            {
                checkAuthentication(guidDomain);

                global::V3.CDevice deviceV3 = new global::V3.CDevice();
                deviceV3.Number = deviceNumber;
                deviceV3.Domain = new global::V3.CDomain();
                deviceV3.Domain.Guid = guidDomain;
                return deviceV3;
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }

        [WebMethod(EnableSession = true)]
        public global::V3.CDevice[] TWS_GetDevicesByDomain(string guidDomain)
        {
            try
            {
                checkAuthentication(guidDomain);
                return _dataConverter.FromV4ToV3<global::V3.CDevice>(this._adminClient.TWS_GetDevicesByDomain(guidDomain));
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }
        #endregion

        #region Company

        [WebMethod(Description = "Create company", EnableSession = true)]
        public V3.CCompany TWS_CreateCompany(global::V3.CCompany company)
        {
            try
            {
                // Company management is restricted to super users: create, update, read, list and
                // delete all use the super-user overload.
                checkAuthentication(true);

                // Data converter
                var company_V4 = _dataConverter.FromV3ToV4<CCompany>(company);
                // The service returns the stored company, which replaces the input before
                // conversion back to V3.
                company_V4 = _adminClient.TWS_SaveCompany(company_V4);

                // Retour du résultat
                company = _dataConverter.FromV4ToV3<global::V3.CCompany>(company_V4);

                return company;
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }

        [WebMethod(Description = "Update company", EnableSession = true)]
        public V3.CCompany TWS_UpdateCompany(global::V3.CCompany company)
        {
            try
            {
                checkAuthentication(true);
                // Update calls the create method, which repeats the super-user check and performs
                // the save.
                return this.TWS_CreateCompany(company);
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }

        [WebMethod(Description = "Get company from guid", EnableSession = true)]
        public V3.CCompany TWS_GetCompany(string guidCompany)
        {
            try
            {
                checkAuthentication(true);
                CCompany company_v4 = CContext.Database.Queryable<CCompany>().Where(c => c.Guid == guidCompany).FirstOrDefault();
                return _dataConverter.FromV4ToV3<global::V3.CCompany>(company_v4);
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }

        [WebMethod(EnableSession = true)]
        public global::V3.CCompany[] TWS_GetAllCompanies()
        {
            try
            {
                checkAuthentication(true);
                return _dataConverter.FromV4ToV3<global::V3.CCompany>(this._adminClient.TWS_GetAllCompanies());
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }

        [WebMethod(Description = "Delete company", EnableSession = true)]
        public int TWS_DeleteCompany(string guidCompany)
        {
            try
            {
                checkAuthentication(true);
                return this._adminClient.TWS_DeleteCompanies(new string[] { guidCompany });
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return -10;
            }
        }

        [WebMethod(EnableSession = true)]
        public int TWS_DeleteCompanies(string[] guidsCompanies)
        {
            try
            {
                checkAuthentication(true);
                return this._adminClient.TWS_DeleteCompanies(guidsCompanies);
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return -10;
            }
        }

        #endregion

        #region Domain

        [WebMethod(Description = "Create domain", EnableSession = true)]
        public V3.CDomain TWS_CreateDomain(V3.CDomain domain, int dialingPlanInternalLength, string dialingPlanLocalCountryPrefix, string dialingPlanExternalPrefix, string dialingPlanInternationalPrefix)
        {
            try
            {
                // This first check only requires a login; the company check follows once the
                // converted domain exposes its CompanyGuid.
                checkAuthentication();

                // Data converter
                var domain_V4 = _dataConverter.FromV3ToV4<CDomain>(domain);
                // An admin can only create a domain under a company in the session's company list,
                // unless they are a super user.
                checkAuthentication(domain_V4.CompanyGuid);
                // The four dialing-plan values go to the service's create operation together with
                // the domain; updates later use the plain save, which takes no such values.
                domain_V4 = _adminClient.TWS_CreateDomain(domain_V4, dialingPlanInternalLength, dialingPlanLocalCountryPrefix, dialingPlanExternalPrefix, dialingPlanInternationalPrefix);

                // Retour du résultat
                domain = _dataConverter.FromV4ToV3<global::V3.CDomain>(domain_V4);

                return domain;
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }

        [WebMethod(Description = "Update domain", EnableSession = true)]
        public V3.CDomain TWS_UpdateDomain(V3.CDomain domain)
        {
            try
            {
                checkAuthentication();

                // Data converter
                var domain_V4 = _dataConverter.FromV3ToV4<CDomain>(domain, false);
                // Both the domain guid and its company guid must pass, so an admin whose rights
                // come from one company cannot reassign their domain to a company outside their
                // list. The converter is called here with false as its second argument.
                checkAuthentication(domain_V4.Guid);
                checkAuthentication(domain_V4.CompanyGuid);
                domain_V4 = _adminClient.TWS_SaveDomain(domain_V4);

                // Retour du résultat
                domain = _dataConverter.FromV4ToV3<global::V3.CDomain>(domain_V4);

                return domain;
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }

        [WebMethod(Description = "Get domain from guid", EnableSession = true)]
        public V3.CDomain TWS_GetDomain(string guidDomain)
        {
            try
            {
                // The domain guid is known up front, so the rights check runs before the database
                // is read.
                checkAuthentication(guidDomain);
                CDomain domain_v4 = CContext.Database.Queryable<CDomain>().Where(d => d.Guid == guidDomain).FirstOrDefault();
                return _dataConverter.FromV4ToV3<global::V3.CDomain>(domain_v4);
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }

        [WebMethod(Description = "Get company's domains", EnableSession = true)]
        public V3.CDomain[] TWS_GetDomainsByCompany(string guidCompany)
        {
            try
            {
                // A company guid is accepted by the same check, since it searches the company list
                // as well as the domain list.
                checkAuthentication(guidCompany);
                return _dataConverter.FromV4ToV3<global::V3.CDomain>(this._adminClient.TWS_GetDomainsByCompany(guidCompany));
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }

        [WebMethod(Description = "Delete domain", EnableSession = true)]
        public int TWS_DeleteDomain(string guidDomain)
        {
            try
            {
                checkAuthentication(guidDomain);
                return this._adminClient.TWS_DeleteDomains(new string[] { guidDomain });
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return -10;
            }
        }

        [WebMethod(EnableSession = true)]
        public int TWS_DeleteDomains(string[] guidsDomains)
        {
            try
            {
                // All domains are checked before the single bulk delete call, so one refused guid
                // cancels the whole batch and nothing is deleted.
                foreach (string guidDomain in guidsDomains)
                {
                    checkAuthentication(guidDomain);
                }
                return this._adminClient.TWS_DeleteDomains(guidsDomains);
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return -10;
            }
        }

        #endregion

        #region Application

        [WebMethod(Description = "Create an application", EnableSession = true)]
        public V3.CApplication TWS_CreateApplication(global::V3.CApplication application)
        {
            try
            {
                // Creating, updating and deleting applications require a super user, while reading
                // one only needs a login.
                checkAuthentication(true);

                // Data converter
                var application_V4 = _dataConverter.FromV3ToV4<CApplication>(application);
                application_V4 = _adminClient.TWS_SaveApplication(application_V4);

                // Retour du résultat
                application = _dataConverter.FromV4ToV3<global::V3.CApplication>(application_V4);

                return application;
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }

        [WebMethod(Description = "Get an application", EnableSession = true)]
        public V3.CApplication TWS_GetApplication(string guidApplication)
        {
            try
            {
                // A direct database lookup by guid; an unknown guid passes null to the converter.
                checkAuthentication();
                CApplication application_v4 = CContext.Database.Queryable<CApplication>().Where(a => a.Guid == guidApplication).FirstOrDefault();
                return _dataConverter.FromV4ToV3<global::V3.CApplication>(application_v4);
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }

        [WebMethod(EnableSession = true)]
        public V3.CApplication[] TWS_GetAllApplications()
        {
            try
            {
                return _dataConverter.FromV4ToV3<global::V3.CApplication>(this._adminClient.TWS_GetAllApplications());
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }

        [WebMethod(Description = "Update an application", EnableSession = true)]
        public V3.CApplication TWS_UpdateApplication(global::V3.CApplication application)
        {
            try
            {
                checkAuthentication(true);
                return this.TWS_CreateApplication(application);
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }

        [WebMethod(Description = "Delete an application", EnableSession = true)]
        public int TWS_DeleteApplication(string guidApplication)
        {
            try
            {
                checkAuthentication(true);
                return this._adminClient.TWS_DeleteApplications(new string[] { guidApplication });
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return -10;
            }
        }

        [WebMethod(Description = "Get an application by its short name", EnableSession = true)]
        public V3.CApplication TWS_GetApplicationByShortName(string shortName)
        {
            try
            {
                checkAuthentication();
                CApplication tmpApplication = this._adminClient.TWS_GetApplicationByShortName(shortName);
                return _dataConverter.FromV4ToV3<global::V3.CApplication>(tmpApplication);
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }

        [WebMethod(EnableSession = true)]
        public string TWS_GetDomainByPbxIp(string pbxIp)
        {
            try
            {
                // The first PBX link whose Ip equals the given string exactly decides the result;
                // its DomainGuid is returned, or null when no link has that address.
                return CContext.Database.Queryable<CPbxLink>().Where(pbx => pbx.Ip == pbxIp).Select(pbx => pbx.DomainGuid).FirstOrDefault();
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }

        #endregion

        #region PbxLink

        #region Vti Xml

        [WebMethod(EnableSession = true)]
        public V3.CPbxLinkVtiXml TWS_CreatePbxLinkVtiXml(global::V3.CPbxLinkVtiXml pbxLinkVtiXml)
        {
            try
            {
                checkAuthentication();

                // Data converter
                var pbxLinkVtiXml_V4 = _dataConverter.FromV3ToV4<CPbxLink>(pbxLinkVtiXml);
                // PbxType and Protocol are forced to fixed values before saving, overriding
                // whatever the converter produced; the same protocol value is what the by-domain
                // listing in this region filters on, so links saved here appear there.
                pbxLinkVtiXml_V4.PbxType = EPbxType.Alcatel_VTI_XML;
                pbxLinkVtiXml_V4.Protocol = EProtocol.Vti;
                pbxLinkVtiXml_V4 = _adminClient.TWS_SavePbxLink(pbxLinkVtiXml_V4);

                // Retour du résultat
                pbxLinkVtiXml = _dataConverter.FromV4ToV3<global::V3.CPbxLinkVtiXml>(pbxLinkVtiXml_V4);

                return pbxLinkVtiXml;
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }

        [WebMethod(EnableSession = true)]
        public V3.CPbxLinkVtiXml TWS_GetPbxLinkVtiXml(string guidPbxLinkVtiXml)
        {
            try
            {
                checkAuthentication();
                // Any PBX link with this guid is returned, whatever its protocol; the converter
                // shapes it as this V3 type.
                CPbxLink pbx_v4 = CContext.Database.Queryable<CPbxLink>().Where(pbx => pbx.Guid == guidPbxLinkVtiXml).FirstOrDefault();
                return _dataConverter.FromV4ToV3<global::V3.CPbxLinkVtiXml>(pbx_v4);
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }

        [WebMethod(EnableSession = true)]
        public V3.CPbxLinkVtiXml TWS_UpdatePbxLinkVtiXml(global::V3.CPbxLinkVtiXml pbxLinkVtiXml)
        {
            try
            {
                checkAuthentication();
                return this.TWS_CreatePbxLinkVtiXml(pbxLinkVtiXml);
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }

        [WebMethod(EnableSession = true)]
        public int TWS_DeletePbxLinkVtiXml(string guidPbxLinkVtiXml)
        {
            try
            {
                checkAuthentication();
                // All PBX link kinds share one bulk delete operation, so the guid is not tested
                // against this particular link kind.
                return this._adminClient.TWS_DeletePbxLinks(new string[] { guidPbxLinkVtiXml });
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return -10;
            }
        }

        [WebMethod(EnableSession = true)]
        public V3.CPbxLinkVtiXml[] TWS_GetAllPbxLinksVtiXmlByDomain(string guidDomain)
        {
            try
            {
                checkAuthentication(guidDomain);
                // The listing is by protocol within the domain, using the protocol value forced at
                // create time.
                return _dataConverter.FromV4ToV3<global::V3.CPbxLinkVtiXml>(this._adminClient.TWS_GetPbxLinksByProtocol(guidDomain, EProtocol.Vti));
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }

        #endregion

        #region Vti Xml Media

        [WebMethod(EnableSession = true)]
        public V3.CPbxLinkVtiXmlMedia TWS_CreatePbxLinkVtiXmlMedia(global::V3.CPbxLinkVtiXmlMedia pbxLinkVtiXmlMedia)
        {
            try
            {
                checkAuthentication();

                // Data converter
                var pbxLinkVtiXmlMedia_V4 = _dataConverter.FromV3ToV4<CPbxLink>(pbxLinkVtiXmlMedia);
                // The same fixed values as the plain variant are forced, so both kinds are stored
                // alike; each listing by this protocol returns links saved through either create
                // method.
                pbxLinkVtiXmlMedia_V4.PbxType = EPbxType.Alcatel_VTI_XML;
                pbxLinkVtiXmlMedia_V4.Protocol = EProtocol.Vti;
                pbxLinkVtiXmlMedia_V4 = _adminClient.TWS_SavePbxLink(pbxLinkVtiXmlMedia_V4);

                // Retour du résultat
                pbxLinkVtiXmlMedia = _dataConverter.FromV4ToV3<global::V3.CPbxLinkVtiXmlMedia>(pbxLinkVtiXmlMedia_V4);

                return pbxLinkVtiXmlMedia;
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }

        [WebMethod(EnableSession = true)]
        public V3.CPbxLinkVtiXmlMedia TWS_GetPbxLinkVtiXmlMedia(string guidPbxLinkVtiXmlMedia)
        {
            try
            {
                checkAuthentication();
                CPbxLink pbx_v4 = CContext.Database.Queryable<CPbxLink>().Where(pbx => pbx.Guid == guidPbxLinkVtiXmlMedia).FirstOrDefault();
                return _dataConverter.FromV4ToV3<global::V3.CPbxLinkVtiXmlMedia>(pbx_v4);
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }

        [WebMethod(EnableSession = true)]
        public V3.CPbxLinkVtiXmlMedia TWS_UpdatePbxLinkVtiXmlMedia(global::V3.CPbxLinkVtiXmlMedia pbxLinkVtiXmlMedia)
        {
            try
            {
                checkAuthentication();
                return this.TWS_CreatePbxLinkVtiXmlMedia(pbxLinkVtiXmlMedia);
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }

        [WebMethod(EnableSession = true)]
        public int TWS_DeletePbxLinkVtiXmlMedia(string guidPbxLinkVtiXmlMedia)
        {
            try
            {
                checkAuthentication();
                return this._adminClient.TWS_DeletePbxLinks(new string[] { guidPbxLinkVtiXmlMedia });
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return -10;
            }
        }

        [WebMethod(EnableSession = true)]
        public V3.CPbxLinkVtiXmlMedia[] TWS_GetAllPbxLinksVtiXmlMediaByDomain(string guidDomain)
        {
            try
            {
                checkAuthentication(guidDomain);
                // This listing uses the same protocol filter as the plain variant's listing and
                // returns the same links, shaped as this V3 type.
                return _dataConverter.FromV4ToV3<global::V3.CPbxLinkVtiXmlMedia>(this._adminClient.TWS_GetPbxLinksByProtocol(guidDomain, EProtocol.Vti));
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }

        #endregion

        #region Ecma

        [WebMethod(EnableSession = true)]
        public V3.CPbxLinkCsta TWS_CreatePbxLinkCsta(global::V3.CPbxLinkCsta PbxLinkCsta)
        {
            try
            {
                checkAuthentication();

                // Data converter
                var PbxLinkCsta_V4 = _dataConverter.FromV3ToV4<CPbxLink>(PbxLinkCsta);
                // Only the protocol is forced here; PbxType keeps the value the converter
                // produced.
                PbxLinkCsta_V4.Protocol = EProtocol.Csta;
                PbxLinkCsta_V4 = _adminClient.TWS_SavePbxLink(PbxLinkCsta_V4);

                // Retour du résultat
                PbxLinkCsta = _dataConverter.FromV4ToV3<global::V3.CPbxLinkCsta>(PbxLinkCsta_V4);

                return PbxLinkCsta;
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }

        [WebMethod(EnableSession = true)]
        public V3.CPbxLinkCsta TWS_GetPbxLinkCsta(string guidPbxLinkCsta)
        {
            try
            {
                checkAuthentication();
                CPbxLink PbxLink_v4 = CContext.Database.Queryable<CPbxLink>().Where(pbx => pbx.Guid == guidPbxLinkCsta).FirstOrDefault();
                return _dataConverter.FromV4ToV3<global::V3.CPbxLinkCsta>(PbxLink_v4);
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }

        [WebMethod(EnableSession = true)]
        public V3.CPbxLinkCsta TWS_UpdatePbxLinkCsta(global::V3.CPbxLinkCsta PbxLinkCsta)
        {
            try
            {
                checkAuthentication();
                return this.TWS_CreatePbxLinkCsta(PbxLinkCsta);
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }

        [WebMethod(EnableSession = true)]
        public int TWS_DeletePbxLinkCsta(string guidPbxLinkCsta)
        {
            try
            {
                checkAuthentication();
                return this._adminClient.TWS_DeletePbxLinks(new string[] { guidPbxLinkCsta });
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return -10;
            }
        }

        [WebMethod(EnableSession = true)]
        public V3.CPbxLinkCsta[] TWS_GetAllPbxLinksCstaByDomain(string guidDomain)
        {
            try
            {
                checkAuthentication(guidDomain);
                return _dataConverter.FromV4ToV3<global::V3.CPbxLinkCsta>(this._adminClient.TWS_GetPbxLinksByProtocol(guidDomain, EProtocol.Csta));
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }
        #endregion

        #region Oxe Sip

        [WebMethod(EnableSession = true)]
        public V3.CPbxLinkSip TWS_CreatePbxLinkSip(global::V3.CPbxLinkSip pbxLinkSip)
        {
            try
            {
                checkAuthentication();

                // Data converter
                var pbxLinkSip_V4 = _dataConverter.FromV3ToV4<CPbxLink>(pbxLinkSip);
                // Neither PbxType nor protocol is forced for this link kind; both come from the
                // converter.
                pbxLinkSip_V4 = _adminClient.TWS_SavePbxLink(pbxLinkSip_V4);

                // Retour du résultat
                pbxLinkSip = _dataConverter.FromV4ToV3<global::V3.CPbxLinkSip>(pbxLinkSip_V4);

                return pbxLinkSip;
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }

        [WebMethod(EnableSession = true)]
        public V3.CPbxLinkSip TWS_GetPbxLinkSip(string guidPbxLinkSip)
        {
            try
            {
                checkAuthentication();
                CPbxLink pbx_v4 = CContext.Database.Queryable<CPbxLink>().Where(pbx => pbx.Guid == guidPbxLinkSip).FirstOrDefault();
                return _dataConverter.FromV4ToV3<global::V3.CPbxLinkSip>(pbx_v4);
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }

        [WebMethod(EnableSession = true)]
        public V3.CPbxLinkSip TWS_UpdatePbxLinkSip(global::V3.CPbxLinkSip pbxLinkSip)
        {
            try
            {
                checkAuthentication();
                return this.TWS_CreatePbxLinkSip(pbxLinkSip);
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }

        [WebMethod(EnableSession = true)]
        public int TWS_DeletePbxLinkSip(string guidPbxLinkSip)
        {
            try
            {
                checkAuthentication();
                return this._adminClient.TWS_DeletePbxLinks(new string[] { guidPbxLinkSip });
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return -10;
            }
        }

        [WebMethod(EnableSession = true)]
        public V3.CPbxLinkSip[] TWS_GetPbxLinksSipByDomain(string guidDomain)
        {
            try
            {
                checkAuthentication(guidDomain);
                CPbxLink[] pbxLinks = null;
                // Links of two protocols are fetched separately and merged. Either array may be
                // null: when one is null the other is used as is, and when both are null the
                // converter receives null.
                CPbxLink[] pbxLinksMitai = _adminClient.TWS_GetPbxLinksByProtocol(guidDomain, EProtocol.Mitai);
                CPbxLink[] pbxLinksCisco = _adminClient.TWS_GetPbxLinksByProtocol(guidDomain, EProtocol.Cisco);
                if (pbxLinksMitai == null) pbxLinks = pbxLinksCisco;
                else if (pbxLinksCisco == null) pbxLinks = pbxLinksMitai;
                else pbxLinks = pbxLinksMitai.Union(pbxLinksCisco).ToArray();

                return _dataConverter.FromV4ToV3<global::V3.CPbxLinkSip>(pbxLinks);
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }
        #endregion

        #region Ascotel

        [WebMethod(EnableSession = true)]
        public V3.CPbxLinkAscotel TWS_CreatePbxLinkAscotel(global::V3.CPbxLinkAscotel pbxLinkAscotel)
        {
            try
            {
                checkAuthentication();

                // Data converter
                var PbxLinkAscotel_V4 = _dataConverter.FromV3ToV4<CPbxLink>(pbxLinkAscotel);
                // PbxType and protocol are forced to fixed values; the by-domain listing below
                // filters on the same protocol value, so links saved here appear there.
                PbxLinkAscotel_V4.PbxType = EPbxType.Ascotel;
                PbxLinkAscotel_V4.Protocol = EProtocol.Mitel;
                PbxLinkAscotel_V4 = _adminClient.TWS_SavePbxLink(PbxLinkAscotel_V4);

                // Retour du résultat
                return _dataConverter.FromV4ToV3<global::V3.CPbxLinkAscotel>(PbxLinkAscotel_V4);
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }

        [WebMethod(EnableSession = true)]
        public V3.CPbxLinkAscotel TWS_GetPbxLinkAscotel(string guidPbxLinkAscotel)
        {
            try
            {
                checkAuthentication();
                return _dataConverter.FromV4ToV3<global::V3.CPbxLinkAscotel>(CContext.Database.Queryable<CPbxLink>().Where(pbx => pbx.Guid == guidPbxLinkAscotel).FirstOrDefault());
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }

        [WebMethod(EnableSession = true)]
        public V3.CPbxLinkAscotel TWS_UpdatePbxLinkAscotel(global::V3.CPbxLinkAscotel pbxLinkAscotel)
        {
            try
            {
                checkAuthentication();
                return this.TWS_CreatePbxLinkAscotel(pbxLinkAscotel);
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }

        [WebMethod(EnableSession = true)]
        public int TWS_DeletePbxLinkAscotel(string guidPbxLinkAscotel)
        {
            try
            {
                checkAuthentication();
                return this._adminClient.TWS_DeletePbxLinks(new string[] { guidPbxLinkAscotel });
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return -10;
            }
        }

        [WebMethod(EnableSession = true)]
        public V3.CPbxLinkAscotel[] TWS_GetPbxLinksAscotelByDomain(string guidDomain)
        {
            try
            {
                checkAuthentication(guidDomain);
                // The listing returns every domain link with the protocol value forced at create
                // time.
                return _dataConverter.FromV4ToV3<global::V3.CPbxLinkAscotel>(this._adminClient.TWS_GetPbxLinksByProtocol(guidDomain, EProtocol.Mitel));
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }

        #endregion

        #region Telenor

        [WebMethod(EnableSession = true)]
        public V3.CPbxLinkTelenor TWS_GetPbxLinkTelenor(string guidPbxLinkTelenor)
        {
            try
            {
                checkAuthentication();
                // These links use their own V4 type, queried by guid, and have their own save,
                // delete and list calls rather than the shared PBX link ones.
                CTelenorLink pbx_v4 = CContext.Database.Queryable<CTelenorLink>().Where(tl => tl.Guid == guidPbxLinkTelenor).FirstOrDefault();
                return _dataConverter.FromV4ToV3<global::V3.CPbxLinkTelenor>(pbx_v4);
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }

        [WebMethod(EnableSession = true)]
        public V3.CPbxLinkTelenor TWS_CreatePbxLinkTelenor(global::V3.CPbxLinkTelenor PbxLinkTelenor)
        {
            try
            {
                checkAuthentication();

                // Data converter
                var PbxLinkTelenor_V4 = _dataConverter.FromV3ToV4<CTelenorLink>(PbxLinkTelenor);
                // The dedicated save operation for this link type returns the stored link, which
                // is converted back and returned.
                PbxLinkTelenor_V4 = _adminClient.TWS_SaveTelenorLink(PbxLinkTelenor_V4);

                // Retour du résultat
                PbxLinkTelenor = _dataConverter.FromV4ToV3<global::V3.CPbxLinkTelenor>(PbxLinkTelenor_V4);

                return PbxLinkTelenor;
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }

        [WebMethod(EnableSession = true)]
        public V3.CPbxLinkTelenor TWS_UpdatePbxLinkTelenor(global::V3.CPbxLinkTelenor PbxLinkTelenor)
        {
            try
            {
                checkAuthentication();
                return this.TWS_CreatePbxLinkTelenor(PbxLinkTelenor);
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }

        [WebMethod(EnableSession = true)]
        public int TWS_DeletePbxLinkTelenor(string guidPbxLinkTelenor)
        {
            try
            {
                checkAuthentication();
                // Deletion goes through this link type's own bulk delete, not the shared PBX link
                // delete.
                return this._adminClient.TWS_DeleteTelenorLinks(new string[] { guidPbxLinkTelenor });
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return -10;
            }
        }

        [WebMethod(EnableSession = true)]
        public V3.CPbxLinkTelenor[] TWS_GetAllPbxLinksTelenorByDomain(string guidDomain)
        {
            try
            {
                checkAuthentication(guidDomain);
                return _dataConverter.FromV4ToV3<global::V3.CPbxLinkTelenor>(this._adminClient.TWS_GetTelenorLinksByDomain(guidDomain));
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }

        #endregion
        #endregion

        #region DirectoryServer

        [WebMethod(EnableSession = true)]
        public V3.CDirectoryServerIntelligate TWS_CreateDirectoryServerIntelligate(global::V3.CDirectoryServerIntelligate directoryServerIntelligate)
        {
            try
            {
                checkAuthentication();

                // Data converter
                var DirectoryServerIntelligate_V4 = _dataConverter.FromV3ToV4<CDirectoryServerIntelligate>(directoryServerIntelligate);
                // Directory servers follow the standard path: login check, V3-to-V4 conversion,
                // save through the service, and the stored object converted back.
                DirectoryServerIntelligate_V4 = _adminClient.TWS_SaveDirectoryServerIntelligate(DirectoryServerIntelligate_V4);

                // Retour du résultat
                directoryServerIntelligate = _dataConverter.FromV4ToV3<global::V3.CDirectoryServerIntelligate>(DirectoryServerIntelligate_V4);

                return directoryServerIntelligate;
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }

        [WebMethod(EnableSession = true)]
        public V3.CDirectoryServerIntelligate TWS_GetDirectoryServerIntelligate(string guidDirectoryServerIntelligate)
        {
            try
            {
                checkAuthentication();
                // A direct database lookup by guid; an unknown guid passes null to the converter.
                CDirectoryServerIntelligate directoryServer_v4 = CContext.Database.Queryable<CDirectoryServerIntelligate>().Where(dsi => dsi.Guid == guidDirectoryServerIntelligate).FirstOrDefault();
                return _dataConverter.FromV4ToV3<global::V3.CDirectoryServerIntelligate>(directoryServer_v4);
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }

        [WebMethod(EnableSession = true)]
        public V3.CDirectoryServerIntelligate TWS_UpdateDirectoryServerIntelligate(global::V3.CDirectoryServerIntelligate directoryServerIntelligate)
        {
            try
            {
                checkAuthentication();
                return this.TWS_CreateDirectoryServerIntelligate(directoryServerIntelligate);
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }

        [WebMethod(EnableSession = true)]
        public int TWS_DeleteDirectoryServerIntelligate(string guidDirectoryServerIntelligate)
        {
            try
            {
                checkAuthentication();
                // The single guid is wrapped into an array for the service's bulk delete; its
                // integer result is returned.
                return this._adminClient.TWS_DeleteDirectoryServersIntelligate(new string[] { guidDirectoryServerIntelligate });
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return -10;
            }
        }

        [WebMethod(EnableSession = true)]
        public V3.CDirectoryServerIntelligate[] TWS_GetDirectoryServersIntelligateByDomain(string guidDomain)
        {
            try
            {
                checkAuthentication(guidDomain);
                return _dataConverter.FromV4ToV3<global::V3.CDirectoryServerIntelligate>(this._adminClient.TWS_GetDirectoryServersIntelligateByDomain(guidDomain));
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }
        #endregion

        #region DirectoryServer A5000

        [WebMethod(EnableSession = true)]
        public V3.CDirectoryServerA5000 TWS_CreateDirectoryServerA5000(global::V3.CDirectoryServerA5000 directoryServerA5000)
        {
            try
            {
                checkAuthentication();

                // Data converter
                var DirectoryServerA5000_V4 = _dataConverter.FromV3ToV4<CDirectoryServerA5000>(directoryServerA5000);
                // The service's save for this directory server type returns the stored object,
                // which replaces the input before conversion back.
                DirectoryServerA5000_V4 = _adminClient.TWS_SaveDirectoryServerA5000(DirectoryServerA5000_V4);

                // Retour du résultat
                directoryServerA5000 = _dataConverter.FromV4ToV3<global::V3.CDirectoryServerA5000>(DirectoryServerA5000_V4);

                return directoryServerA5000;
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }

        [WebMethod(EnableSession = true)]
        public V3.CDirectoryServerA5000 TWS_GetDirectoryServerA5000(string guidDirectoryServerA5000)
        {
            try
            {
                checkAuthentication();
                CDirectoryServerA5000 directoryServer_v4 = CContext.Database.Queryable<CDirectoryServerA5000>().Where(ds => ds.Guid == guidDirectoryServerA5000).FirstOrDefault();
                return _dataConverter.FromV4ToV3<global::V3.CDirectoryServerA5000>(directoryServer_v4);
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }

        [WebMethod(EnableSession = true)]
        public V3.CDirectoryServerA5000 TWS_UpdateDirectoryServerA5000(global::V3.CDirectoryServerA5000 directoryServerA5000)
        {
            try
            {
                checkAuthentication();
                return this.TWS_CreateDirectoryServerA5000(directoryServerA5000);
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }

        [WebMethod(EnableSession = true)]
        public int TWS_DeleteDirectoryServerA5000(string guidDirectoryServerA5000)
        {
            try
            {
                checkAuthentication();
                return this._adminClient.TWS_DeleteDirectoryServersA5000(new string[] { guidDirectoryServerA5000 });
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return -10;
            }
        }

        [WebMethod(EnableSession = true)]
        public V3.CDirectoryServerA5000[] TWS_GetDirectoryServersA5000ByDomain(string guidDomain)
        {
            try
            {
                checkAuthentication(guidDomain);
                return _dataConverter.FromV4ToV3<global::V3.CDirectoryServerA5000>(this._adminClient.TWS_GetDirectoryServersA5000ByDomain(guidDomain));
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }
        #endregion

        #region RccConnection

        [WebMethod(EnableSession = true)]
        public V3.CRccConnection TWS_CreateRccConnection(global::V3.CRccConnection rccConnection)
        {
            try
            {
                checkAuthentication();

                // Data converter
                var RccConnection_V4 = _dataConverter.FromV3ToV4<CRccConnection>(rccConnection);
                // The RCC connection is saved through the service and the stored V4 object is
                // converted back.
                RccConnection_V4 = _adminClient.TWS_SaveRccConnection(RccConnection_V4);

                // Retour du résultat
                rccConnection = _dataConverter.FromV4ToV3<global::V3.CRccConnection>(RccConnection_V4);

                return rccConnection;
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }

        [WebMethod(EnableSession = true)]
        public V3.CRccConnection TWS_GetRccConnection(string guidRccConnection)
        {
            try
            {
                checkAuthentication();
                // A direct database lookup by guid; an unknown guid passes null to the converter.
                CRccConnection rcc_v4 = CContext.Database.Queryable<CRccConnection>().Where(rcc => rcc.Guid == guidRccConnection).FirstOrDefault();
                return _dataConverter.FromV4ToV3<global::V3.CRccConnection>(rcc_v4);
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }

        [WebMethod(EnableSession = true)]
        public V3.CRccConnection TWS_UpdateRccConnection(global::V3.CRccConnection rccConnection)
        {
            try
            {
                checkAuthentication();
                return this.TWS_CreateRccConnection(rccConnection);
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }

        [WebMethod(EnableSession = true)]
        public int TWS_DeleteRccConnection(string guidRccConnection)
        {
            try
            {
                checkAuthentication();
                return this._adminClient.TWS_DeleteRccConnections(new string[] { guidRccConnection });
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return -10;
            }
        }

        [WebMethod(EnableSession = true)]
        public V3.CRccConnection[] TWS_GetRccConnectionsByDomain(string guidDomain)
        {
            try
            {
                checkAuthentication(guidDomain);
                return _dataConverter.FromV4ToV3<global::V3.CRccConnection>(this._adminClient.TWS_GetRccConnectionsByDomain(guidDomain));
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }
        #endregion

        #region IntercomGroup

        [WebMethod(EnableSession = true)]
        public V3.CIntercomGroup TWS_CreateIntercomGroup(global::V3.CIntercomGroup intercomGroup, global::V3.CDevice[] devices)
        {
            try
            {
                checkAuthentication();
                // Devices passed as a separate parameter are attached before conversion so the
                // intercom group is saved with them.
                intercomGroup.Devices = devices;

                // Data converter
                var IntercomGroup_V4 = _dataConverter.FromV3ToV4<CIntercomGroup>(intercomGroup);
                IntercomGroup_V4 = _adminClient.TWS_SaveIntercomGroup(IntercomGroup_V4);

                // Retour du résultat
                intercomGroup = _dataConverter.FromV4ToV3<global::V3.CIntercomGroup>(IntercomGroup_V4);

                return intercomGroup;
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }

        [WebMethod(EnableSession = true)]
        public V3.CIntercomGroup TWS_GetIntercomGroup(string guidIntercomGroup)
        {
            try
            {
                checkAuthentication();
                // A direct database lookup by guid; an unknown guid passes null to the converter.
                CIntercomGroup intercomGroup_v4 = CContext.Database.Queryable<CIntercomGroup>().Where(ig => ig.Guid == guidIntercomGroup).FirstOrDefault();
                return _dataConverter.FromV4ToV3<global::V3.CIntercomGroup>(intercomGroup_v4);
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }

        [WebMethod(EnableSession = true)]
        public V3.CIntercomGroup TWS_UpdateIntercomGroup(global::V3.CIntercomGroup intercomGroup, global::V3.CDevice[] devices)
        {
            try
            {
                checkAuthentication();
                return this.TWS_CreateIntercomGroup(intercomGroup, devices);
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }

        [WebMethod(EnableSession = true)]
        public int TWS_DeleteIntercomGroup(string guidIntercomGroup)
        {
            try
            {
                checkAuthentication();
                // Single and bulk intercom group deletes both go to the same service operation.
                return this._adminClient.TWS_DeleteIntercomGroups(new string[] { guidIntercomGroup });
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return -10;
            }
        }

        [WebMethod(EnableSession = true)]
        public int TWS_DeleteIntercomGroups(string[] guidsIntercomGroups)
        {
            try
            {
                checkAuthentication();
                // The guid array is sent as is; an empty array is passed on unchanged.
                return this._adminClient.TWS_DeleteIntercomGroups(guidsIntercomGroups);
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return -10;
            }
        }

        [WebMethod(EnableSession = true)]
        public V3.CIntercomGroup[] TWS_GetAllIntercomGroupsByDomain(string guidDomain)
        {
            try
            {
                checkAuthentication(guidDomain);
                return _dataConverter.FromV4ToV3<global::V3.CIntercomGroup>(this._adminClient.TWS_GetIntercomGroupsByDomain(guidDomain));
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }
        #endregion

        #region DialingPlan

        [WebMethod(EnableSession = true)]
        public V3.CDialingPlan TWS_CreateDialingPlan(global::V3.CDialingPlan dialingPlan, global::V3.CDialingPlanRule[] dialingPlanRules)
        {
            try
            {
                checkAuthentication();
                // The rules arrive as a separate parameter and are attached before conversion so
                // the plan and its rules are saved together.
                dialingPlan.DialingPlanRulesList = dialingPlanRules;

                // Data converter
                var DialingPlan_V4 = _dataConverter.FromV3ToV4<CDialingPlan>(dialingPlan);
                // The service saves the plan with its rules and returns the stored plan, which is
                // converted back.
                DialingPlan_V4 = _adminClient.TWS_SaveDialingPlan(DialingPlan_V4);

                // Retour du résultat
                dialingPlan = _dataConverter.FromV4ToV3<global::V3.CDialingPlan>(DialingPlan_V4);

                return dialingPlan;
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }

        [WebMethod(EnableSession = true)]
        public V3.CDialingPlan TWS_GetDialingPlan(string guidDialingPlan)
        {
            try
            {
                checkAuthentication();
                // A direct database lookup by guid; TWS_CreateDialingPlanRule relies on this
                // method to load the plan it edits.
                CDialingPlan dialingPlan_V4 = CContext.Database.Queryable<CDialingPlan>().Where(dp => dp.Guid == guidDialingPlan).FirstOrDefault();
                return _dataConverter.FromV4ToV3<global::V3.CDialingPlan>(dialingPlan_V4);
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }

        [WebMethod(EnableSession = true)]
        public V3.CDialingPlan TWS_UpdateDialingPlan(global::V3.CDialingPlan dialingPlan, global::V3.CDialingPlanRule[] dialingPlanRules)
        {
            try
            {
                checkAuthentication();
                return this.TWS_CreateDialingPlan(dialingPlan, dialingPlanRules);
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }

        [WebMethod(EnableSession = true)]
        public int TWS_DeleteDialingPlan(string guidDialingPlan)
        {
            try
            {
                checkAuthentication();
                return this._adminClient.TWS_DeleteDialingPlans(new string[] { guidDialingPlan });
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return -10;
            }
        }

        [WebMethod(EnableSession = true)]
        public V3.CDialingPlan TWS_GetDialingPlanByDomain(string guidDomain)
        {
            try
            {
                // The domain's plan comes straight from the service and is converted; a domain
                // without a plan yields whatever the converter makes of the service's answer.
                CDialingPlan dialingPlan_V4 = this._adminClient.TWS_GetDialingPlanByDomain(guidDomain);

                return _dataConverter.FromV4ToV3<global::V3.CDialingPlan>(dialingPlan_V4);
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }

        [WebMethod(Description = "Normalize phone number", EnableSession = true)]
        public string TWS_NormalizeNumberByDomain(string guidDomain, string szTo, EDialingPlanRuleType type, EDialingPlanRuleDirection direction)
        {
            try
            {
                // Normalization is delegated to the dialing-plan controller for the domain, with
                // the final false argument passed unchanged.
                return CContext.Controllers.DialingPlan.NormalizeNumber(guidDomain, szTo, type, direction, false);
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }

        [WebMethod(EnableSession = true)]
        public V3.CDialingPlanRule TWS_CreateDialingPlanRule(global::V3.CDialingPlanRule dialingPlanRule, string guidDialingPlan, EDialingPlanRuleDirection direction, EDialingPlanRuleType type)
        {
            try
            {
                checkAuthentication();
                // The direction and type arguments overwrite whatever the rule object carried, so
                // the parameters decide them.
                dialingPlanRule.Direction = direction;
                dialingPlanRule.Type = type;

                // Retrieves dial plan
                global::V3.CDialingPlan dialingPlan = this.TWS_GetDialingPlan(guidDialingPlan);

                // Sanity check on Dlg.Dialplanrules
                if (dialingPlan.DialingPlanRules == null)
                    dialingPlan.DialingPlanRules = new List<global::V3.CDialingPlanRule>();

                // Generates Guid if necessary
                if (String.IsNullOrWhiteSpace(dialingPlanRule.Guid))
                {
                    // A rule without a guid is new: it gets a lowercase guid and is appended. If
                    // the plan lookup above returned null for an unknown plan guid, the rule-list
                    // access already threw and the method returns null.
                    dialingPlanRule.Guid = Guid.NewGuid().ToString().ToLower();
                }
                else
                {
                    // Removes if already exists
                    global::V3.CDialingPlanRule existing = dialingPlan.DialingPlanRules.Where(dp => dp.Guid == dialingPlanRule.Guid).FirstOrDefault();
                    if (existing != null)
                    {
                        // A rule with the same guid is removed first, so the incoming copy
                        // replaces it instead of duplicating it; the replaced rule therefore moves
                        // to the end of the list.
                        dialingPlan.DialingPlanRules.Remove(existing);
                    }
                }

                // Add or update dial plan rule
                dialingPlan.DialingPlanRules.Add(dialingPlanRule);

                // Save dial plan
                var dialingPlan_V4 = _dataConverter.FromV3ToV4<CDialingPlan>(dialingPlan);
                // The whole plan with its changed rule list is saved in one call. The saved plan
                // is not used further; the input rule, now holding its guid, is what the caller
                // gets back.
                this._adminClient.TWS_SaveDialingPlan(dialingPlan_V4);
                
                // Return result
                return dialingPlanRule;
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }

        [WebMethod(EnableSession = true)]
        public V3.CDialingPlanRule TWS_UpdateDialingPlanRule(global::V3.CDialingPlanRule dialingPlanRule)
        {
            try
            {
                checkAuthentication();

                // Get dial plan rule
                CDialingPlan dialingPlan = CContext.Database.Queryable<CDialingPlan>().Where(dp => dp.DialingPlanRules.Any(dpr => dpr.Guid == dialingPlanRule.Guid)).FirstOrDefault();
                // The plan is found by searching all plans for one whose rules contain this guid;
                // a guid in no plan returns null without saving anything.
                if (dialingPlan != null)
                {
                    // The rule's own Direction and Type are passed on, since this method takes no
                    // separate values, and the create method then replaces the rule inside its
                    // plan.
                    return this.TWS_CreateDialingPlanRule(dialingPlanRule, dialingPlan.Guid, dialingPlanRule.Direction, dialingPlanRule.Type);
                }
                return null;
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }

        [WebMethod(EnableSession = true)]
        public int TWS_DeleteDialingPlanRule(string guidDialingPlanRule)
        {
            try
            {
                checkAuthentication();

                // Get dial plan rule
                CDialingPlan dialingPlan = CContext.Database.Queryable<CDialingPlan>().Where(dp => dp.DialingPlanRules.Any(dpr => dpr.Guid == guidDialingPlanRule)).FirstOrDefault();
                // Deletion edits the V4 plan directly and saves it through the dialing-plan
                // controller rather than the WCF client.
                if (dialingPlan != null)
                {
                    var dialingPlanRule = dialingPlan.DialingPlanRules.Where(dpr => dpr.Guid == guidDialingPlanRule).FirstOrDefault();
                    if (dialingPlanRule != null)
                    {
                        // Only the first rule with this guid is removed before the plan is saved.
                        dialingPlan.DialingPlanRules.Remove(dialingPlanRule);
                        CContext.Controllers.DialingPlan.Save(dialingPlan);
                    }
                }
                // 0 is returned whether or not a rule was found, so deleting an unknown or already
                // deleted guid also reports success.
                return 0;
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return -10;
            }
        }

        [WebMethod(EnableSession = true)]
        public int TWS_ImportDialingPlanRules()
        {
            try
            {
                // Récupération des parmètres
                string guidDomain = HttpContext.Current.Request.Params["guidDomain"];
                // Parameters come from the HTTP request's values rather than SOAP arguments, so
                // this method is called as an upload carrying guidDomain, type and one file; the
                // domain check runs before the type is parsed.
                checkAuthentication(guidDomain);
                // Enum.Parse accepts a member name, compared case-sensitively, or a numeric
                // string; a missing or unknown value throws and the method returns -1.
                EDialingPlanRuleType type = (EDialingPlanRuleType)Enum.Parse(typeof(EDialingPlanRuleType), HttpContext.Current.Request.Params["type"]);

                // Récupération du fichier
                StreamReader sr = new StreamReader(HttpContext.Current.Request.Files[0].InputStream);
                // The first uploaded file is read whole as text; without any file, Files[0] throws
                // and -1 is returned. The text goes to the service as one string, unparsed here.
                string strCvsDialingPlans = sr.ReadToEnd();

                // Importation des règles
                return this._adminClient.TWS_ImportDialingPlanRules(guidDomain, type, strCvsDialingPlans);
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                // This method reports failure as -1, not the -10 most other integer methods use.
                return -1;
            }
        }

        #endregion

        #region PhoneQueue

        [WebMethod(EnableSession = true)]
        public V3.CPhoneQueue TWS_CreatePhoneQueue(global::V3.CPhoneQueue phoneQueue)
        {
            try
            {
                checkAuthentication();

                // Data converter
                var PhoneQueue_V4 = _dataConverter.FromV3ToV4<CPhoneQueue>(phoneQueue);
                // Phone queues are saved through the service and the stored queue is converted
                // back.
                PhoneQueue_V4 = _adminClient.TWS_SavePhoneQueue(PhoneQueue_V4);

                // Retour du résultat
                phoneQueue = _dataConverter.FromV4ToV3<global::V3.CPhoneQueue>(PhoneQueue_V4);

                return phoneQueue;
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }

        [WebMethod(EnableSession = true)]
        public V3.CPhoneQueue TWS_GetPhoneQueue(string guidPhoneQueue)
        {
            try
            {
                checkAuthentication();
                CPhoneQueue phoneQueue_v4 = CContext.Database.Queryable<CPhoneQueue>().Where(pq => pq.Guid == guidPhoneQueue).FirstOrDefault();
                return _dataConverter.FromV4ToV3<global::V3.CPhoneQueue>(phoneQueue_v4);
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }

        [WebMethod(EnableSession = true)]
        public V3.CPhoneQueue TWS_UpdatePhoneQueue(global::V3.CPhoneQueue phoneQueue)
        {
            try
            {
                checkAuthentication();
                // Update calls the create method, which repeats the login check and saves.
                return this.TWS_CreatePhoneQueue(phoneQueue);
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }

        [WebMethod(EnableSession = true)]
        public int TWS_DeletePhoneQueue(string guidPhoneQueue)
        {
            try
            {
                checkAuthentication();
                return this._adminClient.TWS_DeletePhoneQueues(new string[] { guidPhoneQueue });
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return -10;
            }
        }

        [WebMethod(EnableSession = true)]
        public int TWS_DeletePhoneQueues(string[] guidsPhoneQueues)
        {
            try
            {
                checkAuthentication();
                // The guid array goes to the service's bulk delete unchanged.
                return this._adminClient.TWS_DeletePhoneQueues(guidsPhoneQueues);
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return -10;
            }
        }

        [WebMethod(EnableSession = true)]
        public V3.CPhoneQueue[] TWS_GetAllPhoneQueuesByDomain(string guidDomain)
        {
            try
            {
                checkAuthentication(guidDomain);
                return _dataConverter.FromV4ToV3<global::V3.CPhoneQueue>(this._adminClient.TWS_GetPhoneQueuesByDomain(guidDomain));
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }

        [WebMethod(Description = "Gets the phone queue by supervision type<br />(0 -> VTI ; 1 -> CSTA ; 2 -> MITAI ; 3 -> CISCO)", EnableSession = true)]
        public V3.CPhoneQueue[] TWS_GetPhoneQueuesByProtocol(string guidDomain, int protocol)
        {
            try
            {
                checkAuthentication(guidDomain);
                // The integer is mapped by the table in the method description; any other value
                // keeps the default, so 7 or -1 select the same protocol as 0.
                EProtocol protocolEnum = EProtocol.Vti;
                if (protocol == 0) protocolEnum = EProtocol.Vti;
                if (protocol == 1) protocolEnum = EProtocol.Csta;
                if (protocol == 2) protocolEnum = EProtocol.Mitai;
                if (protocol == 3) protocolEnum = EProtocol.Cisco;

                // Queues are read from the database and filtered by domain and by the protocol of
                // each queue's device.
                CPhoneQueue[] phoneQueues = CContext.Database.Queryable<CPhoneQueue>()
                    .Where(pq => pq.DomainGuid == guidDomain && pq.Device.Protocole == protocolEnum)
                    .ToArray();

                return _dataConverter.FromV4ToV3<global::V3.CPhoneQueue>(phoneQueues);
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }
        #endregion

        #region BOT

        #region Script

        [WebMethod(EnableSession = true)]
        public V3.CScript TWS_GetScriptByApplicationShortName(string applicationShortName, string guidDomain)
        {
            try
            {
                checkAuthentication(guidDomain);
                // All scripts of the domain are fetched and filtered in memory. The short name is
                // turned into an application guid with CTwsApplicationsGuids.Get, evaluated again
                // for each script, and the first match, or null, is converted.
                CScript script = _adminClient.TWS_GetScriptsByDomain(guidDomain).Where(s => s.ApplicationGuid == CTwsApplicationsGuids.Get(applicationShortName)).FirstOrDefault();
                return _dataConverter.FromV4ToV3<global::V3.CScript>(script);
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }

        [WebMethod(EnableSession = true)]
        public V3.CScript TWS_CreateScript(global::V3.CScript script)
        {
            try
            {
                checkAuthentication();

                // Data converter
                var script_V4 = _dataConverter.FromV3ToV4<CScript>(script);
                // The script is saved through the service and the stored script is converted back.
                script_V4 = _adminClient.TWS_SaveScript(script_V4);

                // Retour du résultat
                script = _dataConverter.FromV4ToV3<global::V3.CScript>(script_V4);

                return script;
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }

        [WebMethod(EnableSession = true)]
        public V3.CScript TWS_GetScript(string guidScript)
        {
            try
            {
                checkAuthentication();
                CScript script = CContext.Database.Queryable<CScript>().Where(s => s.Guid == guidScript).FirstOrDefault();
                return _dataConverter.FromV4ToV3<global::V3.CScript>(script);
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }

        [WebMethod(EnableSession = true)]
        public V3.CScript TWS_UpdateScript(global::V3.CScript script)
        {
            try
            {
                checkAuthentication();
                return this.TWS_CreateScript(script);
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }

        [WebMethod(EnableSession = true)]
        public int TWS_DeleteScript(string guidScript)
        {
            try
            {
                checkAuthentication();
                return this._adminClient.TWS_DeleteScripts(new string[] { guidScript });
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return -10;
            }
        }

        [WebMethod(EnableSession = true)]
        public int TWS_DeleteScripts(string[] guidsScripts)
        {
            try
            {
                checkAuthentication();
                return this._adminClient.TWS_DeleteScripts(guidsScripts);
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return -10;
            }
        }

        [WebMethod(EnableSession = true)]
        public V3.CScript[] TWS_GetAllScriptsByDomain(string guidDomain)
        {
            try
            {
                checkAuthentication(guidDomain);
                return _dataConverter.FromV4ToV3<global::V3.CScript>(this._adminClient.TWS_GetScriptsByDomain(guidDomain));
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }
        #endregion

        #region Email Configuration

        [WebMethod(EnableSession = true)]
        public V3.CEmailConfiguration TWS_GetEmailConfigurationByApplicationShortName(string applicationShortName, string guidDomain)
        {
            try
            {
                checkAuthentication(guidDomain);
                // The service looks the configuration up by short name and domain; the domain
                // check has already run.
                CEmailConfiguration emailConfiguration = this._adminClient.TWS_GetEmailConfigurationByApplicationShortName(applicationShortName, guidDomain);
                return _dataConverter.FromV4ToV3<global::V3.CEmailConfiguration>(emailConfiguration);
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }

        [WebMethod(EnableSession = true)]
        public V3.CEmailConfiguration TWS_CreateEmailConfiguration(global::V3.CEmailConfiguration emailConfiguration)
        {
            try
            {
                checkAuthentication();

                // Data converter
                var emailConfiguration_V4 = _dataConverter.FromV3ToV4<CEmailConfiguration>(emailConfiguration);
                // The email configuration is saved through the service and the stored V4 object is
                // converted back.
                emailConfiguration_V4 = _adminClient.TWS_SaveEmailConfiguration(emailConfiguration_V4);

                // Retour du résultat
                emailConfiguration = _dataConverter.FromV4ToV3<global::V3.CEmailConfiguration>(emailConfiguration_V4);

                return emailConfiguration;
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }

        [WebMethod(EnableSession = true)]
        public V3.CEmailConfiguration TWS_GetEmailConfiguration(string guidEmailConfiguration)
        {
            try
            {
                checkAuthentication();
                CEmailConfiguration emailConfiguration = CContext.Database.Queryable<CEmailConfiguration>().Where(ec => ec.Guid == guidEmailConfiguration).FirstOrDefault();
                return _dataConverter.FromV4ToV3<global::V3.CEmailConfiguration>(emailConfiguration);
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }

        [WebMethod(EnableSession = true)]
        public V3.CEmailConfiguration TWS_UpdateEmailConfiguration(global::V3.CEmailConfiguration emailConfiguration)
        {
            try
            {
                checkAuthentication();
                return this.TWS_CreateEmailConfiguration(emailConfiguration);
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }

        [WebMethod(EnableSession = true)]
        public int TWS_DeleteEmailConfiguration(string guidEmailConfiguration)
        {
            try
            {
                checkAuthentication();
                return this._adminClient.TWS_DeleteEmailConfigurations(new string[] { guidEmailConfiguration });
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return -10;
            }
        }

        [WebMethod(EnableSession = true)]
        public V3.CEmailConfiguration[] TWS_GetAllEmailConfigurationsByDomain(string guidDomain)
        {
            try
            {
                checkAuthentication(guidDomain);
                // This listing reads the database directly instead of calling the WCF client,
                // matching on DomainGuid.
                CEmailConfiguration[] emailConfigurations = CContext.Database.Queryable<CEmailConfiguration>().Where(ec => ec.DomainGuid == guidDomain).ToArray();
                return _dataConverter.FromV4ToV3<global::V3.CEmailConfiguration>(emailConfigurations);
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }
        #endregion

        #region BotsGroup

        [WebMethod(EnableSession = true)]
        public V3.CBotsGroup TWS_GetBotsGroupByApplicationShortName(string applicationShortName, string guidDomain)
        {
            try
            {
                checkAuthentication(guidDomain);
                // The service resolves the bots group by application short name within the domain.
                CBotsGroup botsGroup = this._adminClient.TWS_GetBotsGroupByApplicationShortName(applicationShortName, guidDomain);
                return _dataConverter.FromV4ToV3<global::V3.CBotsGroup>(botsGroup);
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }

        [WebMethod(EnableSession = true)]
        public V3.CBotsGroup TWS_CreateBotsGroup(global::V3.CBotsGroup botsGroup, global::V3.CDevice[] devices)
        {
            try
            {
                checkAuthentication();
                // Devices passed separately are attached before conversion so the group is saved
                // with them.
                botsGroup.DevicesList = devices;

                // Data converter
                var botsGroup_V4 = _dataConverter.FromV3ToV4<CBotsGroup>(botsGroup);
                botsGroup_V4 = _adminClient.TWS_SaveBotsGroup(botsGroup_V4);

                // Retour du résultat
                botsGroup = _dataConverter.FromV4ToV3<global::V3.CBotsGroup>(botsGroup_V4);

                return botsGroup;
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }

        [WebMethod(EnableSession = true)]
        public V3.CBotsGroup TWS_GetBotsGroup(string guidBotsGroup)
        {
            try
            {
                checkAuthentication();
                CBotsGroup botsGroup = CContext.Database.Queryable<CBotsGroup>().Where(bg => bg.Guid == guidBotsGroup).FirstOrDefault();
                return _dataConverter.FromV4ToV3<global::V3.CBotsGroup>(botsGroup);
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }

        [WebMethod(EnableSession = true)]
        public V3.CBotsGroup TWS_UpdateBotsGroup(global::V3.CBotsGroup botsGroup, global::V3.CDevice[] devices)
        {
            try
            {
                checkAuthentication();
                // The devices are set here and again inside TWS_CreateBotsGroup, which then
                // performs the save.
                botsGroup.DevicesList = devices;
                return this.TWS_CreateBotsGroup(botsGroup, devices);
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }

        [WebMethod(EnableSession = true)]
        public int TWS_DeleteBotsGroup(string guidBotsGroup)
        {
            try
            {
                checkAuthentication();
                return this._adminClient.TWS_DeleteBotsGroups(new string[] { guidBotsGroup });
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return -10;
            }
        }

        [WebMethod(EnableSession = true)]
        public V3.CBotsGroup[] TWS_GetAllBotsGroupsByDomain(string guidDomain)
        {
            try
            {
                checkAuthentication(guidDomain);
                // This listing reads the database directly, matching on DomainGuid.
                CBotsGroup[] botsGroups = CContext.Database.Queryable<CBotsGroup>().Where(bg => bg.DomainGuid == guidDomain).ToArray();
                return _dataConverter.FromV4ToV3<global::V3.CBotsGroup>(botsGroups);
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }
        #endregion
        #endregion

        #region Collaboration Server

        [WebMethod(EnableSession = true)]
        public global::V3.CCollaborationServer[] TWS_GetCollaborationServerByDomainGuid(string guidDomain)

        {
            try
            {
                checkAuthentication(guidDomain);
                // The method returns the domain's whole array of collaboration servers, not a
                // single server.
                return _dataConverter.FromV4ToV3<global::V3.CCollaborationServer>(this._adminClient.TWS_GetCollaborationServersByDomain(guidDomain));
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }

        [WebMethod(EnableSession = true)]
        public int TWS_CreateCollaborationServeur(global::V3.CCollaborationServer collaborationServeur)
        {
            try
            {
                checkAuthentication();

                // Data converter
                var collaborationServeur_V4 = _dataConverter.FromV3ToV4<CCollaborationServer>(collaborationServeur);
                // The saved object is not converted back; the method reports only 0 for success or
                // -10 for an exception.
                collaborationServeur_V4 = _adminClient.TWS_SaveCollaborationServer(collaborationServeur_V4);
                return 0;
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return -10;
            }
        }

        [WebMethod(EnableSession = true)]
        public int TWS_UpdateCollaborationServer(global::V3.CCollaborationServer collaborationServer)
        {
            try
            {
                checkAuthentication();

                // The nested call's integer result is not inspected, so this returns 0 whenever
                // the login check passes; a failure inside the nested save only shows in the log.
                this.TWS_CreateCollaborationServeur(collaborationServer);
                return 0;
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return -10;
            }
        }

        [WebMethod(EnableSession = true)]
        public int TWS_DeleteCollaborationServer(string guidCollaborationServer)
        {
            try
            {
                checkAuthentication();
                // The service's result is not used; 0 is returned once the call completes without
                // an exception.
                this._adminClient.TWS_DeleteCollaborationServers(new string[] { guidCollaborationServer });
                return 0;
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return -10;
            }
        }
        #endregion

        #region Mail Server

        [WebMethod(EnableSession = true)]
        public global::V3.CMailServer[] TWS_GetMailServerByDomainGuid(string guidDomain)

        {
            try
            {
                checkAuthentication(guidDomain);
                // The domain's mail servers come back as an array converted from the service's
                // answer.
                return _dataConverter.FromV4ToV3<global::V3.CMailServer>(this._adminClient.TWS_GetMailServersByDomain(guidDomain));
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }

        [WebMethod(EnableSession = true)]
        public int TWS_CreateMailServeur(global::V3.CMailServer mailServer)
        {
            try
            {
                checkAuthentication();

                // Data converter
                var mailServer_V4 = _dataConverter.FromV3ToV4<CMailServer>(mailServer);
                mailServer_V4 = this._adminClient.TWS_SaveMailServer(mailServer_V4);
                // The converted result is assigned to the local parameter only, so it does not
                // reach the caller; the method reports only 0 or -10.
                mailServer = _dataConverter.FromV4ToV3<global::V3.CMailServer>(mailServer_V4);
                return 0;
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return -10;
            }
        }

        [WebMethod(EnableSession = true)]
        public int TWS_UpdateMailServer(global::V3.CMailServer mailServer)
        {
            try
            {
                checkAuthentication();

                // As with the collaboration server update, the nested result is not inspected and
                // 0 is returned once the login check passes.
                this.TWS_CreateMailServeur(mailServer);
                return 0;
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return -10;
            }
        }

        [WebMethod(EnableSession = true)]
        public int TWS_DeleteMailServer(string guidMailServer)
        {
            try
            {
                checkAuthentication();
                this._adminClient.TWS_DeleteMailServers(new string[] { guidMailServer });
                return 0;
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return -10;
            }
        }
        #endregion

        #region Import User Parameter

        [WebMethod(EnableSession = true)]
        public global::V3.CImportUsersParameter[] TWS_GetImportUsersParameterByDomainGuid(string guidDomain)

        {
            try
            {
                checkAuthentication(guidDomain);
                // These parameters are read through the service's user-import list for the domain.
                return _dataConverter.FromV4ToV3<global::V3.CImportUsersParameter>(this._adminClient.TWS_GetUserImportsByDomain(guidDomain));
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }

        [WebMethod(EnableSession = true)]
        public int TWS_CreateImportUsersParameter(global::V3.CImportUsersParameter importUsersParameter, global::V3.CImportUsersOptions[] importUsersOptions)
        {
            try
            {
                checkAuthentication();

                // Set options
                importUsersParameter.ImportUsersOptions = importUsersOptions;

                // Data converter
                var importUserParameter_V4 = _dataConverter.FromV3ToV4<CDirectory>(importUsersParameter);
                // Import parameters are saved as V4 directories through the directory save call,
                // which is why deleting one goes through the directory delete call as well.
                importUserParameter_V4 = _adminClient.TWS_SaveDirectory(importUserParameter_V4);

                return 0;
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return -10;
            }
        }

        [WebMethod(EnableSession = true)]
        public int TWS_UpdateImportUsersParameter(global::V3.CImportUsersParameter importUsersParameter, global::V3.CImportUsersOptions[] importUsersOptions)
        {
            try
            {
                checkAuthentication();

                // Set options
                importUsersParameter.ImportUsersOptions = importUsersOptions;

                // Update data
                this.TWS_CreateImportUsersParameter(importUsersParameter, importUsersOptions);
                // The options are set here and again inside the nested call; its result is not
                // inspected, so 0 comes back once the login check passes.
                return 0;
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return -10;
            }
        }

        [WebMethod(EnableSession = true)]
        public int TWS_DeleteImportUsersParameter(string guidImportUsersParameter)
        {
            try
            {
                checkAuthentication();
                // Removal goes through the directory bulk delete; its result is not used and 0 is
                // returned.
                this._adminClient.TWS_DeleteDirectories(new string[] { guidImportUsersParameter });
                return 0;
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return -10;
            }
        }

        #endregion

        #region DirectoryConnector

        [WebMethod(Description = "Get all DirectoryConnector in the database", EnableSession = true)]
        public global::V3.CDirectoryConnector[] TWS_GetDirectoryConnectorByDomainGuid(string guidDomain)
        {
            try
            {
                checkAuthentication(guidDomain);
                // Connectors are the domain's V4 directories, shaped as V3 connectors by the
                // converter.
                return _dataConverter.FromV4ToV3<global::V3.CDirectoryConnector>(this._adminClient.TWS_GetDirectoriesByDomain(guidDomain));
            }
            catch (Exception e)
            {
                CLogger.Error(e, true);
                return null;
            }
        }

        [WebMethod(Description = "Get Directory by Guid", EnableSession = true)]
        public V3.CDirectory TWS_GetDirectoryByGuid(string guidDirectory)
        {
            try
            {
                checkAuthentication();
                // A direct database lookup by guid, converted to the V3 directory type.
                CDirectory directoryV4 = CContext.Database.Queryable<CDirectory>().Where(d => d.Guid == guidDirectory).FirstOrDefault();
                global::V3.CDirectory directoryV3 = _dataConverter.FromV4ToV3<global::V3.CDirectory>(directoryV4);
                return directoryV3;
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }

        [WebMethod(Description = "Create a Directory", EnableSession = true)]
        public string TWS_CreateDirectoryConnector(global::V3.CDirectoryConnector directoryConnector)
        {
            try
            {
                checkAuthentication();

                // Data converter
                var DirectoryConnector_V4 = _dataConverter.FromV3ToV4<CDirectory>(directoryConnector);
                DirectoryConnector_V4 = _adminClient.TWS_SaveDirectory(DirectoryConnector_V4);

                // Retour du résultat
                directoryConnector = _dataConverter.FromV4ToV3<global::V3.CDirectoryConnector>(DirectoryConnector_V4);
                // The caller receives only the saved connector's guid; a null conversion result
                // yields null, the same value as a failure.
                if (directoryConnector == null) return null;
                return directoryConnector.Guid;
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }

        [WebMethod(Description = "Update a Directory", EnableSession = true)]
        public string TWS_UpdateDirectoryConnector(global::V3.CDirectoryConnector directoryConnector)
        {
            try
            {
                checkAuthentication();
                // Update returns whatever the create call returns, the saved guid or null.
                return this.TWS_CreateDirectoryConnector(directoryConnector);
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }

        [WebMethod(Description = "Delete a Directory", EnableSession = true)]
        public int TWS_DeleteDirectoryConnector(string guidDirectoryConnector)
        {
            try
            {
                checkAuthentication();
                // Directory connectors and import parameters share this directory delete call.
                return this._adminClient.TWS_DeleteDirectories(new string[] { guidDirectoryConnector });
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return -10;
            }
        }

        [WebMethod(EnableSession = true)]
        public int TWS_DeleteDirectories(string[] guidsDirectories)
        {
            try
            {
                checkAuthentication();
                return this._adminClient.TWS_DeleteDirectories(guidsDirectories);
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return -10;
            }
        }
        #endregion

        #region Callback Group

        [WebMethod(EnableSession = true)]
        public V3.CCallbackGroup TWS_CreateCallbackGroup(string name, string guidDomain)
        {
            try
            {
                checkAuthentication(guidDomain);
                // A new V4 group holding only the name and domain is built here rather than
                // converted from V3 input.
                CCallbackGroup callbackGroup = new CCallbackGroup();
                callbackGroup.Name = name;
                callbackGroup.DomainGuid = guidDomain;
                // The saved group returned by the service is converted back, so the caller
                // receives the stored group.
                callbackGroup = this._adminClient.TWS_SaveCallbackGroup(callbackGroup);
                return _dataConverter.FromV4ToV3<global::V3.CCallbackGroup>(callbackGroup);
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }

        [WebMethod(EnableSession = true)]
        public V3.CCallbackGroup[] TWS_GetCallbackGroupsByDomain(string guidDomain)
        {
            try
            {
                checkAuthentication(guidDomain);
                return _dataConverter.FromV4ToV3<global::V3.CCallbackGroup>(this._adminClient.TWS_GetCallbackGroupsByDomain(guidDomain));
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }

        [WebMethod(EnableSession = true)]
        public int TWS_UpdateCallbackGroup(global::V3.CCallbackGroup callbackGroup, global::V3.CCallbackGroupRule[] callbackGroupRules, global::V3.CDevice[] devices)
        {
            try
            {
                checkAuthentication();
                // Rules and devices arrive as separate parameters and are attached before
                // conversion so they are saved with the group.
                callbackGroup.Rules = callbackGroupRules;
                callbackGroup.Devices = devices;

                // Data converter
                var CallbackGroup_V4 = _dataConverter.FromV3ToV4<CCallbackGroup>(callbackGroup);
                CallbackGroup_V4 = _adminClient.TWS_SaveCallbackGroup(CallbackGroup_V4);

                // Success is reported as 0; the saved group is not returned.
                return 0;
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return -10;
            }
        }

        [WebMethod(EnableSession = true)]
        public int TWS_DeleteCallbackGroup(string guidCallbackGroup)
        {
            try
            {
                checkAuthentication();
                return this._adminClient.TWS_DeleteCallbackGroups(new string[] { guidCallbackGroup });
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return -10;
            }
        }
        #endregion

        #region Parameters

        [WebMethod(EnableSession = true)]
        public string TWS_GetParameterValueByDomain(string guidDomain, string guidApplication, string name)
        {
            try
            {
                checkAuthentication(guidDomain);
                // The value is read for the domain and the parsed application, with string.Empty
                // passed as the default argument.
                return TWS_Context.CContext.Controllers.Parameters.GetValue(name, string.Empty, guidDomain, CTwsApplicationsGuids.Parse(guidApplication));
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }

        [WebMethod(EnableSession = true)]
        public int TWS_SetParameterValueToDomain(string guidDomain, string guidApplication, string name, string value)
        {
            try
            {
                checkAuthentication(guidDomain);
                // The value is written at domain level for the parsed application; note the
                // argument order here: name, domain, value, application.
                CContext.Controllers.Parameters.SetValueForDomain(name, guidDomain, value, CTwsApplicationsGuids.Parse(guidApplication));
                return 0;
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return -10;
            }
        }

        [WebMethod(EnableSession = true)]
        public V3.CParameter[] TWS_GetParametersByApplication(string guidApplication)
        {
            try
            {
                checkAuthentication();
                // The application guid string is parsed before the controller lists that
                // application's parameters.
                CParameter[] parameters = CContext.Controllers.Parameters.GetByApplication(CTwsApplicationsGuids.Parse(guidApplication));
                return _dataConverter.FromV4ToV3<global::V3.CParameter>(parameters);
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }

        [WebMethod(EnableSession = true)]
        public V3.CMiniTargetedParameter[] TWS_GetTargetedParametersByParameter(string guidParameter, string guidDomain)
        {
            try
            {
                checkAuthentication(guidDomain);
                // Targeted values for one parameter within the domain are converted to the reduced
                // V3 shape.
                CTargetedParameter[] targetedPrarameters = CContext.Controllers.Parameters.GetTargetedParametersByParameter(guidParameter, guidDomain);
                return _dataConverter.FromV4ToV3<global::V3.CMiniTargetedParameter>(targetedPrarameters);
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }

        [WebMethod(EnableSession = true)]
        public int TWS_SetParameterDefaultValue(string guidParameter, string newDefaultValue)
        {
            try
            {
                checkAuthentication(true);
                // The parameter's name is looked up from its guid because the controller sets the
                // value by name; an unknown guid yields a null name, which is passed on as is.
                string name = CContext.Database.Queryable<CParameter>().Where(p => p.Guid == guidParameter).Select(p => p.Name).FirstOrDefault();
                CContext.Controllers.Parameters.SetValueForInstall(name, newDefaultValue);
                return 0;
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return -10;
            }
        }

        [WebMethod(EnableSession = true)]
        public int TWS_SetTargetedParameterValue(string guidTargetedParameter, string newValue)
        {
            try
            {
                checkAuthentication();
                // The targeted parameter is loaded, its value replaced and saved straight to the
                // database; an unknown guid gives null, the assignment throws, and -10 is
                // returned.
                CTargetedParameter targetedParameter = CContext.Database.Queryable<CTargetedParameter>().Where(tp => tp.Guid == guidTargetedParameter).FirstOrDefault();
                targetedParameter.Value = newValue;
                CContext.Database.Save(targetedParameter);
                return 0;
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return -10;
            }
        }

        [WebMethod(EnableSession = true)]
        public V3.CMiniTargetedParameter TWS_CreateTargetedParameter(string guidParameter, EGuidType guidWhoType, string guidWho, string value)
        {
            try
            {
                checkAuthentication();
                CTargetedParameter tp = new CTargetedParameter();

                tp.ParameterGuid = guidParameter;
                tp.GuidWho = guidWho;
                tp.GuidWhoType = guidWhoType;
                tp.Value = value;

                // DomainGuid is derived from the target: a contact's or group's own domain, or the
                // guid itself for a domain. Other target types leave DomainGuid unset, and an
                // unknown contact or group guid leaves it null.
                switch (guidWhoType)
                {
                    case EGuidType.Contact:
                        tp.DomainGuid = CContext.Database.Queryable<CContact>().Where(u => u.Guid == guidWho).Select(u => u.DomainGuid).FirstOrDefault();
                        break;
                    case EGuidType.Group:
                        tp.DomainGuid = CContext.Database.Queryable<CGroup>().Where(g => g.Guid == guidWho).Select(g => g.DomainGuid).FirstOrDefault();
                        break;
                    case EGuidType.Domain:
                        tp.DomainGuid = guidWho;
                        break;
                }

                // The database save returns a result wrapper; its Result is the stored parameter,
                // converted to the reduced V3 shape.
                CResult<CTargetedParameter> res = CContext.Database.Save(tp);

                return _dataConverter.FromV4ToV3<global::V3.CMiniTargetedParameter>(res.Result);
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }

        [WebMethod(EnableSession = true)]
        public int TWS_DeleteTargetedParameter(string guidTargetedParameter)
        {
            try
            {
                checkAuthentication();
                // The single guid is wrapped into an array for the service's bulk delete.
                return this._adminClient.TWS_DeleteTargetedParameters(new string[] { guidTargetedParameter });
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return -10;
            }
        }
        #endregion

        #region SMSProvider

        [WebMethod(EnableSession = true)]
        public V3.CSmsProvider TWS_CreateSmsProvider(global::V3.CSmsProvider smsProvider)
        {
            try
            {
                checkAuthentication();

                // Data converter
                var SmsProvider_V4 = _dataConverter.FromV3ToV4<CSmsProvider>(smsProvider);
                SmsProvider_V4 = _adminClient.TWS_SaveSmsProvider(SmsProvider_V4);

                // Retour du résultat
                smsProvider = _dataConverter.FromV4ToV3<global::V3.CSmsProvider>(SmsProvider_V4);

                return smsProvider;
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }

        [WebMethod(EnableSession = true)]
        public V3.CSmsProvider TWS_GetSmsProvider(string guidSmsProvider)
        {
            try
            {
                checkAuthentication();
                CSmsProvider smsProvider_v4 = CContext.Database.Queryable<CSmsProvider>().Where(s => s.Guid == guidSmsProvider).FirstOrDefault();
                return _dataConverter.FromV4ToV3<global::V3.CSmsProvider>(smsProvider_v4);
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }

        [WebMethod(EnableSession = true)]
        public V3.CSmsProvider TWS_UpdateSmsProvider(global::V3.CSmsProvider smsProvider)
        {
            try
            {
                checkAuthentication();
                return this.TWS_CreateSmsProvider(smsProvider);
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }

        [WebMethod(EnableSession = true)]
        public int TWS_DeleteSmsProvider(string guidSmsProvider)
        {
            try
            {
                checkAuthentication();
                // The single guid is wrapped into an array for the service's bulk delete; its
                // integer result is returned.
                return this._adminClient.TWS_DeleteSmsProviders(new string[] { guidSmsProvider });
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return -10;
            }
        }

        [WebMethod(EnableSession = true)]
        public V3.CSmsProvider[] TWS_GetSmsProvidersByDomain(string guidDomain)
        {
            try
            {
                checkAuthentication(guidDomain);
                // The domain's SMS providers come back as an array converted from the service's
                // answer.
                return _dataConverter.FromV4ToV3<global::V3.CSmsProvider>(this._adminClient.TWS_GetSmsProvidersByDomain(guidDomain));
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }
        #endregion

        #region Licences

        [WebMethod(EnableSession = true)]
        public System.Data.DataSet TWS_GetLicencesStatus()
        {
            try
            {
                checkAuthentication();
                // The licence figures are returned as a DataSet rather than V3 objects, so no
                // converter is involved.
                CLicenceInfos[] res = this._adminClient.TWS_GetLicencesStatus();

                DataTable dt = new DataTable();
                dt.TableName = "Licences";

                dt.Columns.Add("Application", typeof(string));
                dt.Columns.Add("AvailableLicences", typeof(int));
                dt.Columns.Add("UsedLicences", typeof(int));
                // FreeLicences is an expression column computed by the DataTable from the other
                // two. Example: 10 available and 4 used give 6 free.
                dt.Columns.Add("FreeLicences", typeof(int), "AvailableLicences - UsedLicences");
                dt.Columns.Add("ApplicationName", typeof(string));

                // A null result from the service makes this loop throw, and null is returned.
                foreach (CLicenceInfos arrayElt in res)
                {
                    // null fills the expression column's slot in the row array because the
                    // DataTable computes that column itself; the value positions must follow the
                    // column order above.
                    dt.Rows.Add(new object[] { arrayElt.Application, arrayElt.AvailableLicences, arrayElt.UsedLicences, null, arrayElt.ApplicationName });
                }

                // The table is wrapped in a DataSet, which the ASMX serializer can write to the
                // SOAP response.
                DataSet ds = new DataSet();
                ds.Tables.Add(dt);

                return ds;
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }
        #endregion
    }
}
