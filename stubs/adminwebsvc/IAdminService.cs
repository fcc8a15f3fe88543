// Stand-in for the product's administration WCF service (/tws/tws_adminwebsvc/tws_adminwebsvc.svc), another
// service that is not in this source: its server contract, taken from the client's (021_V3/src/TWS_AdminWebSvcV5/
// IAdminService.cs: names, namespace and actions as the client sends them), with only the operations 021 calls.
using System.ServiceModel;
using TWS_Constants;
using TWS_Database;

namespace TWS_AdminWebSvc
{
    // Each operation's action is the client's: http://telvirex.fr/IAdminService/<name> (and <name>Response).
    [ServiceContract(Namespace = "http://telvirex.fr", Name = "IAdminService")]
    public interface IAdminService
    {
        [OperationContract]
        int TWS_AddAuthorizations(CAuthorization[] authorizations);

        [OperationContract]
        int TWS_AddUsersToGroup(string[] guidsUsers, string guidGroup);

        [OperationContract]
        CAdminUser TWS_CheckAdminUser(string username, string password);

        [OperationContract]
        CDomain TWS_CreateDomain(CDomain domain, int dialingPlanInternalLength, string dialingPlanLocalCountryPrefix, string dialingPlanExternalPrefix, string dialingPlanInternationalPrefix);

        [OperationContract]
        int TWS_DeleteAdminUsers(string[] guidsAdminUsers);

        [OperationContract]
        int TWS_DeleteApplications(string[] guidsApplications);

        [OperationContract]
        int TWS_DeleteBotsGroups(string[] guidsBotsGroups);

        [OperationContract]
        int TWS_DeleteCallbackGroups(string[] guidsCallbackGroups);

        [OperationContract]
        int TWS_DeleteCollaborationServers(string[] guidsCollaborationServers);

        [OperationContract]
        int TWS_DeleteCompanies(string[] guidsCompanies);

        [OperationContract]
        int TWS_DeleteDialingPlans(string[] guidsDialingPlans);

        [OperationContract]
        int TWS_DeleteDirectories(string[] guidsDirectories);

        [OperationContract]
        int TWS_DeleteDirectoryServersA5000(string[] guidsDirectoryServersA5000);

        [OperationContract]
        int TWS_DeleteDirectoryServersIntelligate(string[] guidsDirectoryServersIntelligate);

        [OperationContract]
        int TWS_DeleteDisabledUsers(string guidDomain);

        [OperationContract]
        int TWS_DeleteDomains(string[] guidsDomains);

        [OperationContract]
        int TWS_DeleteEmailConfigurations(string[] guidsEmailConfigurations);

        [OperationContract]
        int TWS_DeleteGroups(string[] guidsGroups);

        [OperationContract]
        int TWS_DeleteIntercomGroups(string[] guidsIntercomGroups);

        [OperationContract]
        int TWS_DeleteMailServers(string[] guidsMailServers);

        [OperationContract]
        int TWS_DeletePbxLinks(string[] guidsPbxLinks);

        [OperationContract]
        int TWS_DeletePhoneQueues(string[] guidsPhoneQueues);

        [OperationContract]
        int TWS_DeleteRccConnections(string[] guidsRccConnections);

        [OperationContract]
        int TWS_DeleteScripts(string[] guidsScripts);

        [OperationContract]
        int TWS_DeleteSmsProviders(string[] guidsSmsProviders);

        [OperationContract]
        int TWS_DeleteTargetedParameters(string[] guidsTargetedParameters);

        [OperationContract]
        int TWS_DeleteTelenorLinks(string[] guidsTelenorLinks);

        [OperationContract]
        int TWS_DeleteUsers(string[] guidsUsers);

        [OperationContract]
        int TWS_ExportDialingPlanRules(string guidDomain, EDialingPlanRuleType type);

        [OperationContract]
        CAdminUser[] TWS_GetAllAdminUsers();

        [OperationContract]
        CApplication[] TWS_GetAllApplications();

        [OperationContract]
        CCompany[] TWS_GetAllCompanies();

        [OperationContract]
        CApplication TWS_GetApplicationByShortName(string shortName);

        [OperationContract]
        CBotsGroup TWS_GetBotsGroupByApplicationShortName(string applicationShortName, string guidDomain);

        [OperationContract]
        CCallbackGroup[] TWS_GetCallbackGroupsByDomain(string guidDomain);

        [OperationContract]
        CCollaborationServer[] TWS_GetCollaborationServersByDomain(string guidDomain);

        [OperationContract]
        CDevice[] TWS_GetDevicesByDomain(string guidDomain);

        [OperationContract]
        CDialingPlan TWS_GetDialingPlanByDomain(string guidDomain);

        [OperationContract]
        CDirectory[] TWS_GetDirectoriesByDomain(string guidDomain);

        [OperationContract]
        CDirectoryServerA5000[] TWS_GetDirectoryServersA5000ByDomain(string guidDomain);

        [OperationContract]
        CDirectoryServerIntelligate[] TWS_GetDirectoryServersIntelligateByDomain(string guidDomain);

        [OperationContract]
        CDomain[] TWS_GetDomainsByCompany(string guidCompany);

        [OperationContract]
        string TWS_GetDongleIdent();

        [OperationContract]
        CEmailConfiguration TWS_GetEmailConfigurationByApplicationShortName(string applicationShortName, string guidDomain);

        [OperationContract]
        CGroup[] TWS_GetGroupsByDomain(string guidDomain);

        [OperationContract]
        string[] TWS_GetGroupsGuidsByUser(string guidUser);

        [OperationContract]
        string[] TWS_GetHiddenItems(string guidDomain);

        [OperationContract]
        CIntercomGroup[] TWS_GetIntercomGroupsByDomain(string guidDomain);

        [OperationContract]
        CLicenceInfos[] TWS_GetLicencesStatus();

        [OperationContract]
        CMailServer[] TWS_GetMailServersByDomain(string guidDomain);

        [OperationContract]
        CPbxLink[] TWS_GetPbxLinksByProtocol(string guidDomain, EProtocol protocol);

        [OperationContract]
        CPhoneQueue[] TWS_GetPhoneQueuesByDomain(string guidDomain);

        [OperationContract]
        CRccConnection[] TWS_GetRccConnectionsByDomain(string guidDomain);

        [OperationContract]
        CScript[] TWS_GetScriptsByDomain(string guidDomain);

        [OperationContract]
        CSmsProvider[] TWS_GetSmsProvidersByDomain(string guidDomain);

        [OperationContract]
        CTelenorLink[] TWS_GetTelenorLinksByDomain(string guidDomain);

        [OperationContract]
        CContact TWS_GetUserByUserName(string userName, string guidDomain);

        [OperationContract]
        CDirectory[] TWS_GetUserImportsByDomain(string guidDomain);

        [OperationContract]
        CContact[] TWS_GetUsersByDomain(string guidDomain);

        [OperationContract]
        CSearchResult TWS_GetUsersForAdmin(string domainGuid, int page, int count, string search);

        [OperationContract]
        string[] TWS_GetUsersGuidsByGroup(string guidGroup);

        [OperationContract]
        int TWS_ImportDialingPlanRules(string guidDomain, EDialingPlanRuleType type, string content);

        [OperationContract]
        int TWS_RemotingTest();

        [OperationContract]
        int TWS_RemoveUsersFromGroup(string[] guidsUsers, string guidGroup);

        [OperationContract]
        CAdminUser TWS_SaveAdminUser(CAdminUser adminUser);

        [OperationContract]
        CApplication TWS_SaveApplication(CApplication application);

        [OperationContract]
        CBotsGroup TWS_SaveBotsGroup(CBotsGroup botsGroup);

        [OperationContract]
        CCallbackGroup TWS_SaveCallbackGroup(CCallbackGroup callbackGroup);

        [OperationContract]
        CCollaborationServer TWS_SaveCollaborationServer(CCollaborationServer collaborationServer);

        [OperationContract]
        CCompany TWS_SaveCompany(CCompany company);

        [OperationContract]
        CResult<CDevice> TWS_SaveDevice(CDevice device);

        [OperationContract]
        CDialingPlan TWS_SaveDialingPlan(CDialingPlan dialingPlan);

        [OperationContract]
        CDirectory TWS_SaveDirectory(CDirectory directory);

        [OperationContract]
        CDirectoryServerA5000 TWS_SaveDirectoryServerA5000(CDirectoryServerA5000 directoryServerA5000);

        [OperationContract]
        CDirectoryServerIntelligate TWS_SaveDirectoryServerIntelligate(CDirectoryServerIntelligate directoryServerIntelligate);

        [OperationContract]
        CDomain TWS_SaveDomain(CDomain domain);

        [OperationContract]
        CEmailConfiguration TWS_SaveEmailConfiguration(CEmailConfiguration emailConfiguration);

        [OperationContract]
        CGroup TWS_SaveGroup(CGroup group);

        [OperationContract]
        CIntercomGroup TWS_SaveIntercomGroup(CIntercomGroup intercomGroup);

        [OperationContract]
        int TWS_SaveLicenceFile(string content);

        [OperationContract]
        CMailServer TWS_SaveMailServer(CMailServer mailServer);

        [OperationContract]
        CPbxLink TWS_SavePbxLink(CPbxLink pbxLink);

        [OperationContract]
        CPhoneQueue TWS_SavePhoneQueue(CPhoneQueue phoneQueue);

        [OperationContract]
        CRccConnection TWS_SaveRccConnection(CRccConnection rccConnection);

        [OperationContract]
        CScript TWS_SaveScript(CScript script);

        [OperationContract]
        CSmsProvider TWS_SaveSmsProvider(CSmsProvider smsProvider);

        [OperationContract]
        CTelenorLink TWS_SaveTelenorLink(CTelenorLink telenorLink);

        [OperationContract]
        CContact TWS_SaveUser(CContact user);
    }
}
