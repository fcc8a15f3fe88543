// Stand-in for the product's administration WCF service (another service, not in this source), as far as the V3
// services (021) call it: each operation reads or writes the datastore through TWS_Core (CContext.Database and
// its controllers). It holds no licence: the licence status has none available, a licence file is refused and
// there is no dongle.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MongoDB.Bson;
using MongoDB.Driver;
using TWS_Constants;
using TWS_Context;
using TWS_Context.Controllers;
using TWS_Database;
using TWS_Logger;

namespace TWS_AdminWebSvc
{
    public class AdminService : IAdminService
    {
        #region Datastore

        static T Save<T>(T item) => CContext.Database.Save(item).Result;

        static T[] All<T>() => CContext.Database.Queryable<T>().ToArray();

        static T[] Where<T>(string member, object value) => CContext.Database.Collection<T>().Find(Builders<T>.Filter.Eq(member, value)).ToList().ToArray();

        static T[] ByDomain<T>(string guidDomain) => Where<T>("DomainGuid", guidDomain);

        /// <summary>
        /// 0 when every one was deleted, -1 when some were not found.
        /// </summary>
        static int Delete<T>(string[] guids)
        {
            guids = guids ?? new string[0];
            return CContext.Database.Delete<T>(guids).AffectedDocuments == guids.Distinct().Count() ? 0 : -1;
        }

        /// <summary>
        /// A password given in clear (not the stored hash) is stored hashed, as the accounts are checked.
        /// </summary>
        static string Hashed(string password, string storedHash)
        {
            return password == null || password == storedHash ? password : CTokensController.HashPassword(password);
        }

        static string ApplicationGuid(string applicationShortName) => CTwsApplicationsGuids.Get(applicationShortName);

        #endregion

        #region Administrators

        public CAdminUser TWS_CheckAdminUser(string username, string password) => CContext.Controllers.Admin.Authenticate(username, password);

        public CAdminUser[] TWS_GetAllAdminUsers() => All<CAdminUser>();

        public CAdminUser TWS_SaveAdminUser(CAdminUser adminUser)
        {
            CAdminUser stored = Where<CAdminUser>("_id", adminUser.Guid ?? "").FirstOrDefault();
            adminUser.Password = Hashed(adminUser.Password, stored?.Password);
            return Save(adminUser);
        }

        public int TWS_DeleteAdminUsers(string[] guidsAdminUsers) => Delete<CAdminUser>(guidsAdminUsers);

        public string[] TWS_GetHiddenItems(string guidDomain)
        {
            string items = CContext.Controllers.Parameters.GetValue("ADMIN_HIDDEN_ITEMS", "", guidDomain);
            return items.Split(new[] { CConstantValues.SPLIT_STR }, StringSplitOptions.RemoveEmptyEntries);
        }

        #endregion

        #region Users, groups, devices

        /// <summary>
        /// Stored as a user (type USER, read by the clean-up and the statistics) that is its own person when it has
        /// none, as the calls find users by person.
        /// </summary>
        public CContact TWS_SaveUser(CContact user)
        {
            CContact stored = Where<CContact>("_id", user.Guid ?? "").FirstOrDefault();
            user.IsUser = true;
            user.Type = EContactType.USER;
            if (string.IsNullOrEmpty(user.Guid))
                user.Guid = Guid.NewGuid().ToString();
            if (string.IsNullOrEmpty(user.PersonGuid))
                user.PersonGuid = user.Guid;
            if (user.UserInfos != null)
                user.UserInfos.Password = Hashed(user.UserInfos.Password, stored?.UserInfos?.Password);
            return Save(user);
        }

        public CContact[] TWS_GetUsersByDomain(string guidDomain) => ByDomain<CContact>(guidDomain).Where(c => c.IsUser).ToArray();

        public CContact TWS_GetUserByUserName(string userName, string guidDomain)
        {
            return TWS_GetUsersByDomain(guidDomain).FirstOrDefault(c => c.UserInfos?.Username == userName);
        }

        /// <summary>
        /// The page (from 0) of count users of the domain whose name, username or e-mail holds search.
        /// </summary>
        public CSearchResult TWS_GetUsersForAdmin(string domainGuid, int page, int count, string search)
        {
            var users = TWS_GetUsersByDomain(domainGuid).Where(c => string.IsNullOrEmpty(search)
                || new[] { c.Firstname, c.Lastname, c.Email, c.UserInfos?.Username }.Any(t => t != null && t.IndexOf(search, StringComparison.OrdinalIgnoreCase) >= 0))
                .OrderBy(c => c.Lastname).ThenBy(c => c.Firstname).ToList();
            return new CSearchResult { Count = users.Count, Results = users.Skip(page * count).Take(count).ToList() };
        }

        public int TWS_DeleteUsers(string[] guidsUsers) => Delete<CContact>(guidsUsers);

        /// <summary>
        /// The number of disabled users of the domain deleted.
        /// </summary>
        public int TWS_DeleteDisabledUsers(string guidDomain)
        {
            var guids = TWS_GetUsersByDomain(guidDomain).Where(c => c.UserInfos != null && !c.UserInfos.Enabled).Select(c => c.Guid).ToArray();
            return CContext.Database.Delete<CContact>(guids).AffectedDocuments;
        }

        public CGroup TWS_SaveGroup(CGroup group) => Save(group);

        public CGroup[] TWS_GetGroupsByDomain(string guidDomain) => ByDomain<CGroup>(guidDomain);

        public int TWS_DeleteGroups(string[] guidsGroups) => Delete<CGroup>(guidsGroups);

        public string[] TWS_GetUsersGuidsByGroup(string guidGroup) => CContext.Controllers.Admin.GetUsersGuidsByGroup(guidGroup);

        public string[] TWS_GetGroupsGuidsByUser(string guidUser) => CContext.Controllers.Admin.GetGroupsGuidsByUser(guidUser);

        public int TWS_AddUsersToGroup(string[] guidsUsers, string guidGroup) => ChangeGroup(guidGroup, users => users.Union(guidsUsers ?? new string[0]));

        public int TWS_RemoveUsersFromGroup(string[] guidsUsers, string guidGroup) => ChangeGroup(guidGroup, users => users.Except(guidsUsers ?? new string[0]));

        static int ChangeGroup(string guidGroup, Func<IEnumerable<string>, IEnumerable<string>> change)
        {
            CGroup group = Where<CGroup>("_id", guidGroup ?? "").FirstOrDefault();
            if (group == null)
                return -1;
            group.UsersGuids = change(group.UsersGuids ?? new List<string>()).ToList();
            Save(group);
            return 0;
        }

        /// <summary>
        /// The devices of the domain: those saved alone and those of its users.
        /// </summary>
        public CDevice[] TWS_GetDevicesByDomain(string guidDomain)
        {
            var devices = ByDomain<CDevice>(guidDomain).ToList();
            devices.AddRange(TWS_GetUsersByDomain(guidDomain).SelectMany(c => c.Devices ?? new List<CDevice>()).Where(d => !devices.Any(s => s.Guid == d.Guid)));
            return devices.ToArray();
        }

        /// <summary>
        /// Saves the device, and the users holding it with it.
        /// </summary>
        public CResult<CDevice> TWS_SaveDevice(CDevice device)
        {
            CResult<CDevice> result = CContext.Database.Save(device);
            foreach (CContact user in CContext.Database.Queryable<CContact>().Where(c => c.Devices.Any(d => d.Guid == device.Guid)).ToList())
            {
                user.Devices = user.Devices.Select(d => d.Guid == device.Guid ? device : d).ToList();
                CContext.Database.Save(user);
            }
            return result;
        }

        public int TWS_AddAuthorizations(CAuthorization[] authorizations)
        {
            foreach (CAuthorization authorization in authorizations ?? new CAuthorization[0])
                Save(authorization);
            return 0;
        }

        #endregion

        #region Companies, domains, applications

        public CCompany[] TWS_GetAllCompanies() => All<CCompany>();

        public CCompany TWS_SaveCompany(CCompany company) => Save(company);

        public int TWS_DeleteCompanies(string[] guidsCompanies) => Delete<CCompany>(guidsCompanies);

        public CDomain[] TWS_GetDomainsByCompany(string guidCompany) => Where<CDomain>("CompanyGuid", guidCompany);

        /// <summary>
        /// Saves the domain with its dialing plan.
        /// </summary>
        public CDomain TWS_CreateDomain(CDomain domain, int dialingPlanInternalLength, string dialingPlanLocalCountryPrefix, string dialingPlanExternalPrefix, string dialingPlanInternationalPrefix)
        {
            domain = Save(domain);
            CDialingPlan dialingPlan = CContext.Controllers.DialingPlan.GetByDomain(domain.Guid) ?? new CDialingPlan { DomainGuid = domain.Guid, DialingPlanRules = new List<CDialingPlanRule>() };
            dialingPlan.InternalLength = dialingPlanInternalLength;
            dialingPlan.LocalCountryPrefix = dialingPlanLocalCountryPrefix;
            dialingPlan.ExternalPrefix = dialingPlanExternalPrefix;
            dialingPlan.InternationalPrefix = dialingPlanInternationalPrefix;
            CContext.Controllers.DialingPlan.Save(dialingPlan);
            return domain;
        }

        public CDomain TWS_SaveDomain(CDomain domain) => Save(domain);

        public int TWS_DeleteDomains(string[] guidsDomains)
        {
            CContext.Database.Delete<CDialingPlan>(All<CDialingPlan>().Where(d => (guidsDomains ?? new string[0]).Contains(d.DomainGuid)).Select(d => d.Guid));
            return Delete<CDomain>(guidsDomains);
        }

        public CApplication[] TWS_GetAllApplications() => All<CApplication>();

        public CApplication TWS_GetApplicationByShortName(string shortName) => CContext.Controllers.Admin.GetApplicationByShortName(shortName);

        public CApplication TWS_SaveApplication(CApplication application) => Save(application);

        public int TWS_DeleteApplications(string[] guidsApplications) => Delete<CApplication>(guidsApplications);

        #endregion

        #region PBX links, directory servers, connections

        public CPbxLink[] TWS_GetPbxLinksByProtocol(string guidDomain, EProtocol protocol) => ByDomain<CPbxLink>(guidDomain).Where(p => p.Protocol == protocol).ToArray();

        public CPbxLink TWS_SavePbxLink(CPbxLink pbxLink) => Save(pbxLink);

        public int TWS_DeletePbxLinks(string[] guidsPbxLinks) => Delete<CPbxLink>(guidsPbxLinks);

        public CTelenorLink[] TWS_GetTelenorLinksByDomain(string guidDomain) => ByDomain<CTelenorLink>(guidDomain);

        public CTelenorLink TWS_SaveTelenorLink(CTelenorLink telenorLink) => Save(telenorLink);

        public int TWS_DeleteTelenorLinks(string[] guidsTelenorLinks) => Delete<CTelenorLink>(guidsTelenorLinks);

        public CDirectoryServerA5000[] TWS_GetDirectoryServersA5000ByDomain(string guidDomain) => ByDomain<CDirectoryServerA5000>(guidDomain);

        public CDirectoryServerA5000 TWS_SaveDirectoryServerA5000(CDirectoryServerA5000 directoryServerA5000) => Save(directoryServerA5000);

        public int TWS_DeleteDirectoryServersA5000(string[] guidsDirectoryServersA5000) => Delete<CDirectoryServerA5000>(guidsDirectoryServersA5000);

        public CDirectoryServerIntelligate[] TWS_GetDirectoryServersIntelligateByDomain(string guidDomain) => ByDomain<CDirectoryServerIntelligate>(guidDomain);

        public CDirectoryServerIntelligate TWS_SaveDirectoryServerIntelligate(CDirectoryServerIntelligate directoryServerIntelligate) => Save(directoryServerIntelligate);

        public int TWS_DeleteDirectoryServersIntelligate(string[] guidsDirectoryServersIntelligate) => Delete<CDirectoryServerIntelligate>(guidsDirectoryServersIntelligate);

        public CRccConnection[] TWS_GetRccConnectionsByDomain(string guidDomain) => ByDomain<CRccConnection>(guidDomain);

        public CRccConnection TWS_SaveRccConnection(CRccConnection rccConnection) => Save(rccConnection);

        public int TWS_DeleteRccConnections(string[] guidsRccConnections) => Delete<CRccConnection>(guidsRccConnections);

        public CIntercomGroup[] TWS_GetIntercomGroupsByDomain(string guidDomain) => ByDomain<CIntercomGroup>(guidDomain);

        public CIntercomGroup TWS_SaveIntercomGroup(CIntercomGroup intercomGroup) => Save(intercomGroup);

        public int TWS_DeleteIntercomGroups(string[] guidsIntercomGroups) => Delete<CIntercomGroup>(guidsIntercomGroups);

        public CPhoneQueue[] TWS_GetPhoneQueuesByDomain(string guidDomain) => ByDomain<CPhoneQueue>(guidDomain);

        public CPhoneQueue TWS_SavePhoneQueue(CPhoneQueue phoneQueue) => Save(phoneQueue);

        public int TWS_DeletePhoneQueues(string[] guidsPhoneQueues) => Delete<CPhoneQueue>(guidsPhoneQueues);

        public CCallbackGroup[] TWS_GetCallbackGroupsByDomain(string guidDomain) => ByDomain<CCallbackGroup>(guidDomain);

        public CCallbackGroup TWS_SaveCallbackGroup(CCallbackGroup callbackGroup) => Save(callbackGroup);

        public int TWS_DeleteCallbackGroups(string[] guidsCallbackGroups) => Delete<CCallbackGroup>(guidsCallbackGroups);

        public CSmsProvider[] TWS_GetSmsProvidersByDomain(string guidDomain) => ByDomain<CSmsProvider>(guidDomain);

        public CSmsProvider TWS_SaveSmsProvider(CSmsProvider smsProvider) => Save(smsProvider);

        public int TWS_DeleteSmsProviders(string[] guidsSmsProviders) => Delete<CSmsProvider>(guidsSmsProviders);

        #endregion

        #region Directories

        /// <summary>
        /// The user imports of the domain: its directories whose fields map users.
        /// </summary>
        public CDirectory[] TWS_GetUserImportsByDomain(string guidDomain) => ByDomain<CDirectory>(guidDomain).Where(d => d.Fields?.IsUser == true).ToArray();

        public CDirectory[] TWS_GetDirectoriesByDomain(string guidDomain) => ByDomain<CDirectory>(guidDomain).Where(d => d.Fields?.IsUser != true).ToArray();

        public CDirectory TWS_SaveDirectory(CDirectory directory) => Save(directory);

        public int TWS_DeleteDirectories(string[] guidsDirectories) => Delete<CDirectory>(guidsDirectories);

        #endregion

        #region Dialing plans

        public CDialingPlan TWS_GetDialingPlanByDomain(string guidDomain) => CContext.Controllers.DialingPlan.GetByDomain(guidDomain);

        public CDialingPlan TWS_SaveDialingPlan(CDialingPlan dialingPlan) => Save(dialingPlan);

        public int TWS_DeleteDialingPlans(string[] guidsDialingPlans) => Delete<CDialingPlan>(guidsDialingPlans);

        /// <summary>
        /// Adds to the domain's dialing plan one rule of that type per CSV line "pattern;value;direction[;priority[;name]]"
        /// (',' also separates): the number of rules added, -1 for a domain without a dialing plan, -2 for a bad line.
        /// </summary>
        public int TWS_ImportDialingPlanRules(string guidDomain, EDialingPlanRuleType type, string content)
        {
            CDialingPlan dialingPlan = CContext.Controllers.DialingPlan.GetByDomain(guidDomain);
            if (dialingPlan == null)
                return -1;
            var rules = new List<CDialingPlanRule>();
            foreach (string line in (content ?? "").Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0))
            {
                string[] cells = line.Split(';', ',').Select(c => c.Trim()).ToArray();
                if (cells.Length < 3 || !Enum.TryParse(cells[2], true, out EDialingPlanRuleDirection direction))
                    return -2;
                int priority = cells.Length > 3 && int.TryParse(cells[3], out int p) ? p : 0;
                rules.Add(new CDialingPlanRule { Guid = Guid.NewGuid().ToString(), Pattern = cells[0], Value = cells[1], Direction = direction, Type = type, Priority = priority, Name = cells.Length > 4 ? cells[4] : null });
            }
            dialingPlan.DialingPlanRules = (dialingPlan.DialingPlanRules ?? new List<CDialingPlanRule>()).Concat(rules).ToList();
            CContext.Controllers.DialingPlan.Save(dialingPlan);
            return rules.Count;
        }

        /// <summary>
        /// Writes the domain's rules of that type as the import reads them, to dialingplans/DOMAIN_TYPE.csv under
        /// the data path: the number of rules written, -1 for a domain without a dialing plan.
        /// </summary>
        public int TWS_ExportDialingPlanRules(string guidDomain, EDialingPlanRuleType type)
        {
            CDialingPlan dialingPlan = CContext.Controllers.DialingPlan.GetByDomain(guidDomain);
            if (dialingPlan == null)
                return -1;
            var rules = (dialingPlan.DialingPlanRules ?? new List<CDialingPlanRule>()).Where(r => r.Type == type).OrderBy(r => r.Priority).ToList();
            string folder = Path.Combine(CContext.DataPath, "dialingplans");
            Directory.CreateDirectory(folder);
            File.WriteAllLines(Path.Combine(folder, guidDomain + "_" + type + ".csv"), rules.Select(r => string.Join(";", r.Pattern, r.Value, r.Direction, r.Priority, r.Name)));
            return rules.Count;
        }

        #endregion

        #region Bots, scripts, e-mail, collaboration and mail servers

        public CScript[] TWS_GetScriptsByDomain(string guidDomain) => ByDomain<CScript>(guidDomain);

        public CScript TWS_SaveScript(CScript script) => Save(script);

        public int TWS_DeleteScripts(string[] guidsScripts) => Delete<CScript>(guidsScripts);

        public CEmailConfiguration TWS_GetEmailConfigurationByApplicationShortName(string applicationShortName, string guidDomain)
        {
            return ByDomain<CEmailConfiguration>(guidDomain).FirstOrDefault(e => e.ApplicationGuid == ApplicationGuid(applicationShortName));
        }

        public CEmailConfiguration TWS_SaveEmailConfiguration(CEmailConfiguration emailConfiguration) => Save(emailConfiguration);

        public int TWS_DeleteEmailConfigurations(string[] guidsEmailConfigurations) => Delete<CEmailConfiguration>(guidsEmailConfigurations);

        public CBotsGroup TWS_GetBotsGroupByApplicationShortName(string applicationShortName, string guidDomain)
        {
            return ByDomain<CBotsGroup>(guidDomain).FirstOrDefault(b => b.ApplicationGuid == ApplicationGuid(applicationShortName));
        }

        public CBotsGroup TWS_SaveBotsGroup(CBotsGroup botsGroup) => Save(botsGroup);

        public int TWS_DeleteBotsGroups(string[] guidsBotsGroups) => Delete<CBotsGroup>(guidsBotsGroups);

        public CCollaborationServer[] TWS_GetCollaborationServersByDomain(string guidDomain) => ByDomain<CCollaborationServer>(guidDomain);

        public CCollaborationServer TWS_SaveCollaborationServer(CCollaborationServer collaborationServer) => Save(collaborationServer);

        public int TWS_DeleteCollaborationServers(string[] guidsCollaborationServers) => Delete<CCollaborationServer>(guidsCollaborationServers);

        public CMailServer[] TWS_GetMailServersByDomain(string guidDomain) => ByDomain<CMailServer>(guidDomain);

        public CMailServer TWS_SaveMailServer(CMailServer mailServer) => Save(mailServer);

        public int TWS_DeleteMailServers(string[] guidsMailServers) => Delete<CMailServer>(guidsMailServers);

        public int TWS_DeleteTargetedParameters(string[] guidsTargetedParameters) => Delete<CTargetedParameter>(guidsTargetedParameters);

        #endregion

        #region Licences

        /// <summary>
        /// 0 when the datastore answers, -1 otherwise.
        /// </summary>
        public int TWS_RemotingTest()
        {
            try
            {
                CContext.Database.Collection<CApplication>().Database.RunCommand<BsonDocument>(new BsonDocument("ping", 1));
                return 0;
            }
            catch (Exception exception)
            {
                CLogger.Error(exception);
                return -1;
            }
        }

        /// <summary>
        /// The licences of each application: none available, as no licence is held here.
        /// </summary>
        public CLicenceInfos[] TWS_GetLicencesStatus()
        {
            return All<CApplication>().Select(a => new CLicenceInfos { Application = a.ShortName, ApplicationName = a.Name, AvailableLicences = 0, UsedLicences = 0, FreeLicenced = 0 }).ToArray();
        }

        /// <summary>
        /// No dongle is plugged here.
        /// </summary>
        public string TWS_GetDongleIdent() => null;

        /// <summary>
        /// A licence file is refused: -1.
        /// </summary>
        public int TWS_SaveLicenceFile(string content)
        {
            CLogger.Error("TWS Admin : licence file refused, no licence can be installed here");
            return -1;
        }

        #endregion
    }
}
