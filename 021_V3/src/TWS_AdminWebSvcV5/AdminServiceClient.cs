namespace TWS_AdminWebSvcV5
{
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class AdminServiceClient : System.ServiceModel.ClientBase<IAdminService>, IAdminService
    {
        
        public AdminServiceClient()
        {
        }
        
        public AdminServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName)
        {
        }
        
        public AdminServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress)
        {
        }
        
        public AdminServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress)
        {
        }
        
        public AdminServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress)
        {
        }
        
        public TWS_Database.CScript TWS_SaveScript(TWS_Database.CScript script)
        {
            return base.Channel.TWS_SaveScript(script);
        }
        
        public System.Threading.Tasks.Task<TWS_Database.CScript> TWS_SaveScriptAsync(TWS_Database.CScript script)
        {
            return base.Channel.TWS_SaveScriptAsync(script);
        }
        
        public int TWS_DeleteScripts(string[] guidsScripts)
        {
            return base.Channel.TWS_DeleteScripts(guidsScripts);
        }
        
        public System.Threading.Tasks.Task<int> TWS_DeleteScriptsAsync(string[] guidsScripts)
        {
            return base.Channel.TWS_DeleteScriptsAsync(guidsScripts);
        }
        
        public TWS_Database.CSmsProvider[] TWS_GetSmsProvidersByDomain(string guidDomain)
        {
            return base.Channel.TWS_GetSmsProvidersByDomain(guidDomain);
        }
        
        public System.Threading.Tasks.Task<TWS_Database.CSmsProvider[]> TWS_GetSmsProvidersByDomainAsync(string guidDomain)
        {
            return base.Channel.TWS_GetSmsProvidersByDomainAsync(guidDomain);
        }
        
        public TWS_Database.CSmsProvider TWS_SaveSmsProvider(TWS_Database.CSmsProvider smsProvider)
        {
            return base.Channel.TWS_SaveSmsProvider(smsProvider);
        }
        
        public System.Threading.Tasks.Task<TWS_Database.CSmsProvider> TWS_SaveSmsProviderAsync(TWS_Database.CSmsProvider smsProvider)
        {
            return base.Channel.TWS_SaveSmsProviderAsync(smsProvider);
        }
        
        public int TWS_DeleteSmsProviders(string[] guidsSmsProviders)
        {
            return base.Channel.TWS_DeleteSmsProviders(guidsSmsProviders);
        }
        
        public System.Threading.Tasks.Task<int> TWS_DeleteSmsProvidersAsync(string[] guidsSmsProviders)
        {
            return base.Channel.TWS_DeleteSmsProvidersAsync(guidsSmsProviders);
        }
        
        public TWS_Database.CTelenorLink[] TWS_GetTelenorLinksByDomain(string guidDomain)
        {
            return base.Channel.TWS_GetTelenorLinksByDomain(guidDomain);
        }
        
        public System.Threading.Tasks.Task<TWS_Database.CTelenorLink[]> TWS_GetTelenorLinksByDomainAsync(string guidDomain)
        {
            return base.Channel.TWS_GetTelenorLinksByDomainAsync(guidDomain);
        }
        
        public TWS_Database.CTelenorLink TWS_SaveTelenorLink(TWS_Database.CTelenorLink telenorLink)
        {
            return base.Channel.TWS_SaveTelenorLink(telenorLink);
        }
        
        public System.Threading.Tasks.Task<TWS_Database.CTelenorLink> TWS_SaveTelenorLinkAsync(TWS_Database.CTelenorLink telenorLink)
        {
            return base.Channel.TWS_SaveTelenorLinkAsync(telenorLink);
        }
        
        public int TWS_DeleteTelenorLinks(string[] guidsTelenorLinks)
        {
            return base.Channel.TWS_DeleteTelenorLinks(guidsTelenorLinks);
        }
        
        public System.Threading.Tasks.Task<int> TWS_DeleteTelenorLinksAsync(string[] guidsTelenorLinks)
        {
            return base.Channel.TWS_DeleteTelenorLinksAsync(guidsTelenorLinks);
        }
        
        public TWS_Database.CDirectoryServerA5000[] TWS_GetDirectoryServersA5000ByDomain(string guidDomain)
        {
            return base.Channel.TWS_GetDirectoryServersA5000ByDomain(guidDomain);
        }
        
        public System.Threading.Tasks.Task<TWS_Database.CDirectoryServerA5000[]> TWS_GetDirectoryServersA5000ByDomainAsync(string guidDomain)
        {
            return base.Channel.TWS_GetDirectoryServersA5000ByDomainAsync(guidDomain);
        }
        
        public TWS_Database.CDirectoryServerA5000 TWS_SaveDirectoryServerA5000(TWS_Database.CDirectoryServerA5000 directoryServerA5000)
        {
            return base.Channel.TWS_SaveDirectoryServerA5000(directoryServerA5000);
        }
        
        public System.Threading.Tasks.Task<TWS_Database.CDirectoryServerA5000> TWS_SaveDirectoryServerA5000Async(TWS_Database.CDirectoryServerA5000 directoryServerA5000)
        {
            return base.Channel.TWS_SaveDirectoryServerA5000Async(directoryServerA5000);
        }
        
        public int TWS_DeleteDirectoryServersA5000(string[] guidsDirectoryServersA5000)
        {
            return base.Channel.TWS_DeleteDirectoryServersA5000(guidsDirectoryServersA5000);
        }
        
        public System.Threading.Tasks.Task<int> TWS_DeleteDirectoryServersA5000Async(string[] guidsDirectoryServersA5000)
        {
            return base.Channel.TWS_DeleteDirectoryServersA5000Async(guidsDirectoryServersA5000);
        }
        
        public TWS_Database.CDirectoryServerIntelligate[] TWS_GetDirectoryServersIntelligateByDomain(string guidDomain)
        {
            return base.Channel.TWS_GetDirectoryServersIntelligateByDomain(guidDomain);
        }
        
        public System.Threading.Tasks.Task<TWS_Database.CDirectoryServerIntelligate[]> TWS_GetDirectoryServersIntelligateByDomainAsync(string guidDomain)
        {
            return base.Channel.TWS_GetDirectoryServersIntelligateByDomainAsync(guidDomain);
        }
        
        public TWS_Database.CDirectoryServerIntelligate TWS_SaveDirectoryServerIntelligate(TWS_Database.CDirectoryServerIntelligate directoryServerIntelligate)
        {
            return base.Channel.TWS_SaveDirectoryServerIntelligate(directoryServerIntelligate);
        }
        
        public System.Threading.Tasks.Task<TWS_Database.CDirectoryServerIntelligate> TWS_SaveDirectoryServerIntelligateAsync(TWS_Database.CDirectoryServerIntelligate directoryServerIntelligate)
        {
            return base.Channel.TWS_SaveDirectoryServerIntelligateAsync(directoryServerIntelligate);
        }
        
        public int TWS_DeleteDirectoryServersIntelligate(string[] guidsDirectoryServersIntelligate)
        {
            return base.Channel.TWS_DeleteDirectoryServersIntelligate(guidsDirectoryServersIntelligate);
        }
        
        public System.Threading.Tasks.Task<int> TWS_DeleteDirectoryServersIntelligateAsync(string[] guidsDirectoryServersIntelligate)
        {
            return base.Channel.TWS_DeleteDirectoryServersIntelligateAsync(guidsDirectoryServersIntelligate);
        }
        
        public TWS_Database.CRccConnection[] TWS_GetRccConnectionsByDomain(string guidDomain)
        {
            return base.Channel.TWS_GetRccConnectionsByDomain(guidDomain);
        }
        
        public System.Threading.Tasks.Task<TWS_Database.CRccConnection[]> TWS_GetRccConnectionsByDomainAsync(string guidDomain)
        {
            return base.Channel.TWS_GetRccConnectionsByDomainAsync(guidDomain);
        }
        
        public TWS_Database.CRccConnection TWS_SaveRccConnection(TWS_Database.CRccConnection rccConnection)
        {
            return base.Channel.TWS_SaveRccConnection(rccConnection);
        }
        
        public System.Threading.Tasks.Task<TWS_Database.CRccConnection> TWS_SaveRccConnectionAsync(TWS_Database.CRccConnection rccConnection)
        {
            return base.Channel.TWS_SaveRccConnectionAsync(rccConnection);
        }
        
        public int TWS_DeleteRccConnections(string[] guidsRccConnections)
        {
            return base.Channel.TWS_DeleteRccConnections(guidsRccConnections);
        }
        
        public System.Threading.Tasks.Task<int> TWS_DeleteRccConnectionsAsync(string[] guidsRccConnections)
        {
            return base.Channel.TWS_DeleteRccConnectionsAsync(guidsRccConnections);
        }
        
        public TWS_Database.CEmailConfiguration TWS_GetEmailConfigurationByApplicationShortName(string applicationShortName, string guidDomain)
        {
            return base.Channel.TWS_GetEmailConfigurationByApplicationShortName(applicationShortName, guidDomain);
        }
        
        public System.Threading.Tasks.Task<TWS_Database.CEmailConfiguration> TWS_GetEmailConfigurationByApplicationShortNameAsync(string applicationShortName, string guidDomain)
        {
            return base.Channel.TWS_GetEmailConfigurationByApplicationShortNameAsync(applicationShortName, guidDomain);
        }
        
        public TWS_Database.CEmailConfiguration TWS_SaveEmailConfiguration(TWS_Database.CEmailConfiguration emailConfiguration)
        {
            return base.Channel.TWS_SaveEmailConfiguration(emailConfiguration);
        }
        
        public System.Threading.Tasks.Task<TWS_Database.CEmailConfiguration> TWS_SaveEmailConfigurationAsync(TWS_Database.CEmailConfiguration emailConfiguration)
        {
            return base.Channel.TWS_SaveEmailConfigurationAsync(emailConfiguration);
        }
        
        public int TWS_DeleteEmailConfigurations(string[] guidsEmailConfigurations)
        {
            return base.Channel.TWS_DeleteEmailConfigurations(guidsEmailConfigurations);
        }
        
        public System.Threading.Tasks.Task<int> TWS_DeleteEmailConfigurationsAsync(string[] guidsEmailConfigurations)
        {
            return base.Channel.TWS_DeleteEmailConfigurationsAsync(guidsEmailConfigurations);
        }
        
        public string TWS_GetParameterDefaultValue(string parameterName)
        {
            return base.Channel.TWS_GetParameterDefaultValue(parameterName);
        }
        
        public System.Threading.Tasks.Task<string> TWS_GetParameterDefaultValueAsync(string parameterName)
        {
            return base.Channel.TWS_GetParameterDefaultValueAsync(parameterName);
        }
        
        public TWS_Database.CParameter[] TWS_GetParametersByApplication(string applicationShortName)
        {
            return base.Channel.TWS_GetParametersByApplication(applicationShortName);
        }
        
        public System.Threading.Tasks.Task<TWS_Database.CParameter[]> TWS_GetParametersByApplicationAsync(string applicationShortName)
        {
            return base.Channel.TWS_GetParametersByApplicationAsync(applicationShortName);
        }
        
        public TWS_Database.CParameter TWS_SaveParameter(TWS_Database.CParameter parameter)
        {
            return base.Channel.TWS_SaveParameter(parameter);
        }
        
        public System.Threading.Tasks.Task<TWS_Database.CParameter> TWS_SaveParameterAsync(TWS_Database.CParameter parameter)
        {
            return base.Channel.TWS_SaveParameterAsync(parameter);
        }
        
        public TWS_Database.CTargetedParameter[] TWS_GetTargetedParametersByParameter(string guidParameter, string guidDomain)
        {
            return base.Channel.TWS_GetTargetedParametersByParameter(guidParameter, guidDomain);
        }
        
        public System.Threading.Tasks.Task<TWS_Database.CTargetedParameter[]> TWS_GetTargetedParametersByParameterAsync(string guidParameter, string guidDomain)
        {
            return base.Channel.TWS_GetTargetedParametersByParameterAsync(guidParameter, guidDomain);
        }
        
        public TWS_Database.CTargetedParameter TWS_SaveTargetedParameter(TWS_Database.CTargetedParameter targetedParameter)
        {
            return base.Channel.TWS_SaveTargetedParameter(targetedParameter);
        }
        
        public System.Threading.Tasks.Task<TWS_Database.CTargetedParameter> TWS_SaveTargetedParameterAsync(TWS_Database.CTargetedParameter targetedParameter)
        {
            return base.Channel.TWS_SaveTargetedParameterAsync(targetedParameter);
        }
        
        public int TWS_DeleteTargetedParameters(string[] guidsTargetedParameters)
        {
            return base.Channel.TWS_DeleteTargetedParameters(guidsTargetedParameters);
        }
        
        public System.Threading.Tasks.Task<int> TWS_DeleteTargetedParametersAsync(string[] guidsTargetedParameters)
        {
            return base.Channel.TWS_DeleteTargetedParametersAsync(guidsTargetedParameters);
        }
        
        public TWS_Database.CResult TWS_SetParameterValueForParametersGroup(string guidGroup, TWS_Database.CMiniParameter miniParameter)
        {
            return base.Channel.TWS_SetParameterValueForParametersGroup(guidGroup, miniParameter);
        }
        
        public System.Threading.Tasks.Task<TWS_Database.CResult> TWS_SetParameterValueForParametersGroupAsync(string guidGroup, TWS_Database.CMiniParameter miniParameter)
        {
            return base.Channel.TWS_SetParameterValueForParametersGroupAsync(guidGroup, miniParameter);
        }
        
        public TWS_Database.CResult TWS_SetParametersValuesForGroup(string guidGroup, TWS_Database.CMiniParameter[] miniParameters)
        {
            return base.Channel.TWS_SetParametersValuesForGroup(guidGroup, miniParameters);
        }
        
        public System.Threading.Tasks.Task<TWS_Database.CResult> TWS_SetParametersValuesForGroupAsync(string guidGroup, TWS_Database.CMiniParameter[] miniParameters)
        {
            return base.Channel.TWS_SetParametersValuesForGroupAsync(guidGroup, miniParameters);
        }
        
        public TWS_Database.CTwsService[] TWS_GetServicesStatus()
        {
            return base.Channel.TWS_GetServicesStatus();
        }
        
        public System.Threading.Tasks.Task<TWS_Database.CTwsService[]> TWS_GetServicesStatusAsync()
        {
            return base.Channel.TWS_GetServicesStatusAsync();
        }
        
        public int TWS_StartService(string serviceName)
        {
            return base.Channel.TWS_StartService(serviceName);
        }
        
        public System.Threading.Tasks.Task<int> TWS_StartServiceAsync(string serviceName)
        {
            return base.Channel.TWS_StartServiceAsync(serviceName);
        }
        
        public int TWS_StopService(string serviceName)
        {
            return base.Channel.TWS_StopService(serviceName);
        }
        
        public System.Threading.Tasks.Task<int> TWS_StopServiceAsync(string serviceName)
        {
            return base.Channel.TWS_StopServiceAsync(serviceName);
        }

        
        public void TWS_SetLocalAdminUser(string username, string domain, string password) {
            base.Channel.TWS_SetLocalAdminUser(username, domain, password);
        }
        
        public System.Threading.Tasks.Task TWS_SetLocalAdminUserAsync(string username, string domain, string password)
        {
            return base.Channel.TWS_SetLocalAdminUserAsync(username, domain, password);
        }
        
        public int TWS_RemotingTest() {
            return base.Channel.TWS_RemotingTest();
        }
        
        public System.Threading.Tasks.Task<int> TWS_RemotingTestAsync()
        {
            return base.Channel.TWS_RemotingTestAsync();
        }
        
        public TWS_Database.CLicenceInfos[] TWS_GetLicencesStatus()
        {
            return base.Channel.TWS_GetLicencesStatus();
        }
        
        public System.Threading.Tasks.Task<TWS_Database.CLicenceInfos[]> TWS_GetLicencesStatusAsync()
        {
            return base.Channel.TWS_GetLicencesStatusAsync();
        }
        
        public string TWS_GetDongleIdent()
        {
            return base.Channel.TWS_GetDongleIdent();
        }
        
        public System.Threading.Tasks.Task<string> TWS_GetDongleIdentAsync()
        {
            return base.Channel.TWS_GetDongleIdentAsync();
        }
        
        public int TWS_SaveLicenceFile(string content)
        {
            return base.Channel.TWS_SaveLicenceFile(content);
        }
        
        public System.Threading.Tasks.Task<int> TWS_SaveLicenceFileAsync(string content)
        {
            return base.Channel.TWS_SaveLicenceFileAsync(content);
        }
        
        public int TWS_KeepSessionAlive()
        {
            return base.Channel.TWS_KeepSessionAlive();
        }
        
        public System.Threading.Tasks.Task<int> TWS_KeepSessionAliveAsync()
        {
            return base.Channel.TWS_KeepSessionAliveAsync();
        }
        
        public object TWS_GetDefaultObject(string typeName, string parameter, string guidDomain)
        {
            return base.Channel.TWS_GetDefaultObject(typeName, parameter, guidDomain);
        }
        
        public System.Threading.Tasks.Task<object> TWS_GetDefaultObjectAsync(string typeName, string parameter, string guidDomain)
        {
            return base.Channel.TWS_GetDefaultObjectAsync(typeName, parameter, guidDomain);
        }
        
        public int TWS_InitDefaultData(TWS_Constants.ETwsVariant variant)
        {
            return base.Channel.TWS_InitDefaultData(variant);
        }
        
        public System.Threading.Tasks.Task<int> TWS_InitDefaultDataAsync(TWS_Constants.ETwsVariant variant)
        {
            return base.Channel.TWS_InitDefaultDataAsync(variant);
        }
        
        public string TWS_GetConfigPath()
        {
            return base.Channel.TWS_GetConfigPath();
        }
        
        public System.Threading.Tasks.Task<string> TWS_GetConfigPathAsync()
        {
            return base.Channel.TWS_GetConfigPathAsync();
        }
        
        public string TWS_GetVersion()
        {
            return base.Channel.TWS_GetVersion();
        }
        
        public System.Threading.Tasks.Task<string> TWS_GetVersionAsync()
        {
            return base.Channel.TWS_GetVersionAsync();
        }
        
        public string TWS_GetAdminMenu()
        {
            return base.Channel.TWS_GetAdminMenu();
        }
        
        public System.Threading.Tasks.Task<string> TWS_GetAdminMenuAsync()
        {
            return base.Channel.TWS_GetAdminMenuAsync();
        }
        
        public TWS_Database.CQuickConfigResult TWS_RunQuickConfig(string companyName, string domainName, string pbxType, string pbxIpAddress, int dialingPlanInternalLength, string dialingPlanLocalCountryPrefix, string dialingPlanExternalPrefix, string dialingPlanInternationalPrefix, string username, string encryptedPassword)
        {
            return base.Channel.TWS_RunQuickConfig(companyName, domainName, pbxType, pbxIpAddress, dialingPlanInternalLength, dialingPlanLocalCountryPrefix, dialingPlanExternalPrefix, dialingPlanInternationalPrefix, username, encryptedPassword);
        }
        
        public System.Threading.Tasks.Task<TWS_Database.CQuickConfigResult> TWS_RunQuickConfigAsync(string companyName, string domainName, string pbxType, string pbxIpAddress, int dialingPlanInternalLength, string dialingPlanLocalCountryPrefix, string dialingPlanExternalPrefix, string dialingPlanInternationalPrefix, string username, string encryptedPassword)
        {
            return base.Channel.TWS_RunQuickConfigAsync(companyName, domainName, pbxType, pbxIpAddress, dialingPlanInternalLength, dialingPlanLocalCountryPrefix, dialingPlanExternalPrefix, dialingPlanInternationalPrefix, username, encryptedPassword);
        }
        
        public string[] TWS_GetHiddenItems(string guidDomain)
        {
            return base.Channel.TWS_GetHiddenItems(guidDomain);
        }
        
        public System.Threading.Tasks.Task<string[]> TWS_GetHiddenItemsAsync(string guidDomain)
        {
            return base.Channel.TWS_GetHiddenItemsAsync(guidDomain);
        }
        
        public TWS_Database.CDevice[] TWS_GetDevicesByDomain(string guidDomain)
        {
            return base.Channel.TWS_GetDevicesByDomain(guidDomain);
        }
        
        public System.Threading.Tasks.Task<TWS_Database.CDevice[]> TWS_GetDevicesByDomainAsync(string guidDomain)
        {
            return base.Channel.TWS_GetDevicesByDomainAsync(guidDomain);
        }
        
        public TWS_Database.CResult<TWS_Database.CDevice> TWS_SaveDevice(TWS_Database.CDevice device)
        {
            return base.Channel.TWS_SaveDevice(device);
        }
        
        public System.Threading.Tasks.Task<TWS_Database.CResult<TWS_Database.CDevice>> TWS_SaveDeviceAsync(TWS_Database.CDevice device)
        {
            return base.Channel.TWS_SaveDeviceAsync(device);
        }
        
        public string TWS_GenerateLicencesReport()
        {
            return base.Channel.TWS_GenerateLicencesReport();
        }
        
        public System.Threading.Tasks.Task<string> TWS_GenerateLicencesReportAsync()
        {
            return base.Channel.TWS_GenerateLicencesReportAsync();
        }
        
        public TWS_Database.CMiniData[] TWS_GetAuthorizedMiniDataBySomeone(TWS_Constants.EGuidType guidWhoType, string guidWho, TWS_Constants.EGuidType[] guidWhatTypes, string guidDomain)
        {
            return base.Channel.TWS_GetAuthorizedMiniDataBySomeone(guidWhoType, guidWho, guidWhatTypes, guidDomain);
        }
        
        public System.Threading.Tasks.Task<TWS_Database.CMiniData[]> TWS_GetAuthorizedMiniDataBySomeoneAsync(TWS_Constants.EGuidType guidWhoType, string guidWho, TWS_Constants.EGuidType[] guidWhatTypes, string guidDomain)
        {
            return base.Channel.TWS_GetAuthorizedMiniDataBySomeoneAsync(guidWhoType, guidWho, guidWhatTypes, guidDomain);
        }
        
        public TWS_Database.CSearchResult TWS_GetUsers(string domainGuid, int page, int count, string sortBy, string sortDirection, string search)
        {
            return base.Channel.TWS_GetUsers(domainGuid, page, count, sortBy, sortDirection, search);
        }
        
        public System.Threading.Tasks.Task<TWS_Database.CSearchResult> TWS_GetUsersAsync(string domainGuid, int page, int count, string sortBy, string sortDirection, string search)
        {
            return base.Channel.TWS_GetUsersAsync(domainGuid, page, count, sortBy, sortDirection, search);
        }
        
        public TWS_Database.CSearchResult TWS_GetUsersByPbxLink(string domainGuid, string pbxLinkGuid, int page, int count, string sortBy, string sortDirection, string search)
        {
            return base.Channel.TWS_GetUsersByPbxLink(domainGuid, pbxLinkGuid, page, count, sortBy, sortDirection, search);
        }
        
        public System.Threading.Tasks.Task<TWS_Database.CSearchResult> TWS_GetUsersByPbxLinkAsync(string domainGuid, string pbxLinkGuid, int page, int count, string sortBy, string sortDirection, string search)
        {
            return base.Channel.TWS_GetUsersByPbxLinkAsync(domainGuid, pbxLinkGuid, page, count, sortBy, sortDirection, search);
        }
        
        public TWS_Database.CSearchResult TWS_GetUsersByPbxType(string domainGuid, TWS_Constants.EPbxType pbxType, int page, int count, string sortBy, string sortDirection, string search)
        {
            return base.Channel.TWS_GetUsersByPbxType(domainGuid, pbxType, page, count, sortBy, sortDirection, search);
        }
        
        public System.Threading.Tasks.Task<TWS_Database.CSearchResult> TWS_GetUsersByPbxTypeAsync(string domainGuid, TWS_Constants.EPbxType pbxType, int page, int count, string sortBy, string sortDirection, string search)
        {
            return base.Channel.TWS_GetUsersByPbxTypeAsync(domainGuid, pbxType, page, count, sortBy, sortDirection, search);
        }
        
        public TWS_Database.CSearchResult TWS_GetUsersForAdmin(string domainGuid, int page, int count, string search)
        {
            return base.Channel.TWS_GetUsersForAdmin(domainGuid, page, count, search);
        }
        
        public System.Threading.Tasks.Task<TWS_Database.CSearchResult> TWS_GetUsersForAdminAsync(string domainGuid, int page, int count, string search)
        {
            return base.Channel.TWS_GetUsersForAdminAsync(domainGuid, page, count, search);
        }
        
        public TWS_Database.CResult<TWS_Database.CContact> TWS_GetUser(string domainGuid, string userGuid)
        {
            return base.Channel.TWS_GetUser(domainGuid, userGuid);
        }
        
        public System.Threading.Tasks.Task<TWS_Database.CResult<TWS_Database.CContact>> TWS_GetUserAsync(string domainGuid, string userGuid)
        {
            return base.Channel.TWS_GetUserAsync(domainGuid, userGuid);
        }
        
        public TWS_Database.CResult<bool> TWS_CheckUniqueUsername(string userGuid, string username)
        {
            return base.Channel.TWS_CheckUniqueUsername(userGuid, username);
        }
        
        public System.Threading.Tasks.Task<TWS_Database.CResult<bool>> TWS_CheckUniqueUsernameAsync(string userGuid, string username)
        {
            return base.Channel.TWS_CheckUniqueUsernameAsync(userGuid, username);
        }
        
        public TWS_Database.CResult<bool> TWS_CheckUniqueDeviceNumber(string userGuid, string domainGuid, string number)
        {
            return base.Channel.TWS_CheckUniqueDeviceNumber(userGuid, domainGuid, number);
        }
        
        public System.Threading.Tasks.Task<TWS_Database.CResult<bool>> TWS_CheckUniqueDeviceNumberAsync(string userGuid, string domainGuid, string number)
        {
            return base.Channel.TWS_CheckUniqueDeviceNumberAsync(userGuid, domainGuid, number);
        }
        
        public TWS_Database.CMiniParameter TWS_GetMiniParameter(string parameterName, string userGuid, string domainGuid)
        {
            return base.Channel.TWS_GetMiniParameter(parameterName, userGuid, domainGuid);
        }
        
        public System.Threading.Tasks.Task<TWS_Database.CMiniParameter> TWS_GetMiniParameterAsync(string parameterName, string userGuid, string domainGuid)
        {
            return base.Channel.TWS_GetMiniParameterAsync(parameterName, userGuid, domainGuid);
        }
        
        public string TWS_GetParameterValue(string parameterName, string defaultValue, string guidUserOrDomain, string appShortName)
        {
            return base.Channel.TWS_GetParameterValue(parameterName, defaultValue, guidUserOrDomain, appShortName);
        }
        
        public System.Threading.Tasks.Task<string> TWS_GetParameterValueAsync(string parameterName, string defaultValue, string guidUserOrDomain, string appShortName)
        {
            return base.Channel.TWS_GetParameterValueAsync(parameterName, defaultValue, guidUserOrDomain, appShortName);
        }
        
        public TWS_Database.CResult TWS_SetMiniParameter(string userGuid, TWS_Database.CMiniParameter miniParameter)
        {
            return base.Channel.TWS_SetMiniParameter(userGuid, miniParameter);
        }
        
        public System.Threading.Tasks.Task<TWS_Database.CResult> TWS_SetMiniParameterAsync(string userGuid, TWS_Database.CMiniParameter miniParameter)
        {
            return base.Channel.TWS_SetMiniParameterAsync(userGuid, miniParameter);
        }
        
        public TWS_Database.CContactsList TWS_CreateContactsList(string userGuid, TWS_Database.CContactsList contactsList)
        {
            return base.Channel.TWS_CreateContactsList(userGuid, contactsList);
        }
        
        public System.Threading.Tasks.Task<TWS_Database.CContactsList> TWS_CreateContactsListAsync(string userGuid, TWS_Database.CContactsList contactsList)
        {
            return base.Channel.TWS_CreateContactsListAsync(userGuid, contactsList);
        }
        
        public TWS_Database.CContact[] TWS_AddPersonsInContactsList(string userGuid, string guidContactsList, string[] guidPersons)
        {
            return base.Channel.TWS_AddPersonsInContactsList(userGuid, guidContactsList, guidPersons);
        }
        
        public System.Threading.Tasks.Task<TWS_Database.CContact[]> TWS_AddPersonsInContactsListAsync(string userGuid, string guidContactsList, string[] guidPersons)
        {
            return base.Channel.TWS_AddPersonsInContactsListAsync(userGuid, guidContactsList, guidPersons);
        }
        
        public TWS_Database.CMiniData[] TWS_GetMiniData(TWS_Constants.EGuidType type, string[] guids)
        {
            return base.Channel.TWS_GetMiniData(type, guids);
        }
        
        public System.Threading.Tasks.Task<TWS_Database.CMiniData[]> TWS_GetMiniDataAsync(TWS_Constants.EGuidType type, string[] guids)
        {
            return base.Channel.TWS_GetMiniDataAsync(type, guids);
        }
        
        public TWS_Database.CMiniData[] TWS_GetMiniDataByDomain(TWS_Constants.EGuidType[] guidTypes, string guidDomain)
        {
            return base.Channel.TWS_GetMiniDataByDomain(guidTypes, guidDomain);
        }
        
        public System.Threading.Tasks.Task<TWS_Database.CMiniData[]> TWS_GetMiniDataByDomainAsync(TWS_Constants.EGuidType[] guidTypes, string guidDomain)
        {
            return base.Channel.TWS_GetMiniDataByDomainAsync(guidTypes, guidDomain);
        }
        
        public TWS_Database.CMiniData[] TWS_GetDeviceUse(string deviceNumber, string guidDomain)
        {
            return base.Channel.TWS_GetDeviceUse(deviceNumber, guidDomain);
        }
        
        public System.Threading.Tasks.Task<TWS_Database.CMiniData[]> TWS_GetDeviceUseAsync(string deviceNumber, string guidDomain)
        {
            return base.Channel.TWS_GetDeviceUseAsync(deviceNumber, guidDomain);
        }
        
        public TWS_Database.CAdminUser[] TWS_GetAllAdminUsers()
        {
            return base.Channel.TWS_GetAllAdminUsers();
        }
        
        public System.Threading.Tasks.Task<TWS_Database.CAdminUser[]> TWS_GetAllAdminUsersAsync()
        {
            return base.Channel.TWS_GetAllAdminUsersAsync();
        }
        
        public TWS_Database.CAdminUser TWS_CheckAdminUser(string username, string password)
        {
            return base.Channel.TWS_CheckAdminUser(username, password);
        }
        
        public System.Threading.Tasks.Task<TWS_Database.CAdminUser> TWS_CheckAdminUserAsync(string username, string password)
        {
            return base.Channel.TWS_CheckAdminUserAsync(username, password);
        }
        
        public TWS_Database.CAdminUser TWS_SaveAdminUser(TWS_Database.CAdminUser adminUser)
        {
            return base.Channel.TWS_SaveAdminUser(adminUser);
        }
        
        public System.Threading.Tasks.Task<TWS_Database.CAdminUser> TWS_SaveAdminUserAsync(TWS_Database.CAdminUser adminUser)
        {
            return base.Channel.TWS_SaveAdminUserAsync(adminUser);
        }
        
        public int TWS_DeleteAdminUsers(string[] guidsAdminUsers)
        {
            return base.Channel.TWS_DeleteAdminUsers(guidsAdminUsers);
        }
        
        public System.Threading.Tasks.Task<int> TWS_DeleteAdminUsersAsync(string[] guidsAdminUsers)
        {
            return base.Channel.TWS_DeleteAdminUsersAsync(guidsAdminUsers);
        }
        
        public TWS_Database.CApplication[] TWS_GetAllApplications()
        {
            return base.Channel.TWS_GetAllApplications();
        }
        
        public System.Threading.Tasks.Task<TWS_Database.CApplication[]> TWS_GetAllApplicationsAsync()
        {
            return base.Channel.TWS_GetAllApplicationsAsync();
        }
        
        public TWS_Database.CApplication[] TWS_GetClientApplications()
        {
            return base.Channel.TWS_GetClientApplications();
        }
        
        public System.Threading.Tasks.Task<TWS_Database.CApplication[]> TWS_GetClientApplicationsAsync()
        {
            return base.Channel.TWS_GetClientApplicationsAsync();
        }
        
        public TWS_Database.CApplication TWS_GetApplicationByShortName(string shortName)
        {
            return base.Channel.TWS_GetApplicationByShortName(shortName);
        }
        
        public System.Threading.Tasks.Task<TWS_Database.CApplication> TWS_GetApplicationByShortNameAsync(string shortName)
        {
            return base.Channel.TWS_GetApplicationByShortNameAsync(shortName);
        }
        
        public TWS_Database.CApplication TWS_SaveApplication(TWS_Database.CApplication application)
        {
            return base.Channel.TWS_SaveApplication(application);
        }
        
        public System.Threading.Tasks.Task<TWS_Database.CApplication> TWS_SaveApplicationAsync(TWS_Database.CApplication application)
        {
            return base.Channel.TWS_SaveApplicationAsync(application);
        }
        
        public int TWS_DeleteApplications(string[] guidsApplications)
        {
            return base.Channel.TWS_DeleteApplications(guidsApplications);
        }
        
        public System.Threading.Tasks.Task<int> TWS_DeleteApplicationsAsync(string[] guidsApplications)
        {
            return base.Channel.TWS_DeleteApplicationsAsync(guidsApplications);
        }
        
        public TWS_Database.CCompany[] TWS_GetAllCompanies()
        {
            return base.Channel.TWS_GetAllCompanies();
        }
        
        public System.Threading.Tasks.Task<TWS_Database.CCompany[]> TWS_GetAllCompaniesAsync()
        {
            return base.Channel.TWS_GetAllCompaniesAsync();
        }
        
        public TWS_Database.CCompany TWS_SaveCompany(TWS_Database.CCompany company)
        {
            return base.Channel.TWS_SaveCompany(company);
        }
        
        public System.Threading.Tasks.Task<TWS_Database.CCompany> TWS_SaveCompanyAsync(TWS_Database.CCompany company)
        {
            return base.Channel.TWS_SaveCompanyAsync(company);
        }
        
        public int TWS_DeleteCompanies(string[] guidsCompanies)
        {
            return base.Channel.TWS_DeleteCompanies(guidsCompanies);
        }
        
        public System.Threading.Tasks.Task<int> TWS_DeleteCompaniesAsync(string[] guidsCompanies)
        {
            return base.Channel.TWS_DeleteCompaniesAsync(guidsCompanies);
        }
        
        public TWS_Database.CCompany TWS_GetCompanyByGuid(string guidCompany)
        {
            return base.Channel.TWS_GetCompanyByGuid(guidCompany);
        }
        
        public System.Threading.Tasks.Task<TWS_Database.CCompany> TWS_GetCompanyByGuidAsync(string guidCompany)
        {
            return base.Channel.TWS_GetCompanyByGuidAsync(guidCompany);
        }
        
        public TWS_Database.CDomain[] TWS_GetDomainsByCompany(string guidCompany)
        {
            return base.Channel.TWS_GetDomainsByCompany(guidCompany);
        }
        
        public System.Threading.Tasks.Task<TWS_Database.CDomain[]> TWS_GetDomainsByCompanyAsync(string guidCompany)
        {
            return base.Channel.TWS_GetDomainsByCompanyAsync(guidCompany);
        }
        
        public TWS_Database.CDomain TWS_CreateDomain(TWS_Database.CDomain domain, int dialingPlanInternalLength, string dialingPlanLocalCountryPrefix, string dialingPlanExternalPrefix, string dialingPlanInternationalPrefix)
        {
            return base.Channel.TWS_CreateDomain(domain, dialingPlanInternalLength, dialingPlanLocalCountryPrefix, dialingPlanExternalPrefix, dialingPlanInternationalPrefix);
        }
        
        public System.Threading.Tasks.Task<TWS_Database.CDomain> TWS_CreateDomainAsync(TWS_Database.CDomain domain, int dialingPlanInternalLength, string dialingPlanLocalCountryPrefix, string dialingPlanExternalPrefix, string dialingPlanInternationalPrefix)
        {
            return base.Channel.TWS_CreateDomainAsync(domain, dialingPlanInternalLength, dialingPlanLocalCountryPrefix, dialingPlanExternalPrefix, dialingPlanInternationalPrefix);
        }
        
        public TWS_Database.CDomain TWS_SaveDomain(TWS_Database.CDomain domain)
        {
            return base.Channel.TWS_SaveDomain(domain);
        }
        
        public System.Threading.Tasks.Task<TWS_Database.CDomain> TWS_SaveDomainAsync(TWS_Database.CDomain domain)
        {
            return base.Channel.TWS_SaveDomainAsync(domain);
        }
        
        public int TWS_DeleteDomains(string[] guidsDomains)
        {
            return base.Channel.TWS_DeleteDomains(guidsDomains);
        }
        
        public System.Threading.Tasks.Task<int> TWS_DeleteDomainsAsync(string[] guidsDomains)
        {
            return base.Channel.TWS_DeleteDomainsAsync(guidsDomains);
        }
        
        public TWS_Database.CToken TWS_GetTokenByUser(string guidUser) {
            return base.Channel.TWS_GetTokenByUser(guidUser);
        }
        
        public System.Threading.Tasks.Task<TWS_Database.CToken> TWS_GetTokenByUserAsync(string guidUser)
        {
            return base.Channel.TWS_GetTokenByUserAsync(guidUser);
        }
        
        public TWS_Database.CContact TWS_GetUserByDeviceNumber(string deviceNumber, string guidDomain)
        {
            return base.Channel.TWS_GetUserByDeviceNumber(deviceNumber, guidDomain);
        }
        
        public System.Threading.Tasks.Task<TWS_Database.CContact> TWS_GetUserByDeviceNumberAsync(string deviceNumber, string guidDomain)
        {
            return base.Channel.TWS_GetUserByDeviceNumberAsync(deviceNumber, guidDomain);
        }
        
        public TWS_Database.CContact TWS_GetUserByUserName(string userName, string guidDomain)
        {
            return base.Channel.TWS_GetUserByUserName(userName, guidDomain);
        }
        
        public System.Threading.Tasks.Task<TWS_Database.CContact> TWS_GetUserByUserNameAsync(string userName, string guidDomain)
        {
            return base.Channel.TWS_GetUserByUserNameAsync(userName, guidDomain);
        }
        
        public TWS_Database.CContact[] TWS_GetUsersByDomain(string guidDomain)
        {
            return base.Channel.TWS_GetUsersByDomain(guidDomain);
        }
        
        public System.Threading.Tasks.Task<TWS_Database.CContact[]> TWS_GetUsersByDomainAsync(string guidDomain)
        {
            return base.Channel.TWS_GetUsersByDomainAsync(guidDomain);
        }
        
        public TWS_Database.CContact[] TWS_GetUsersByDomainAndPbxLink(string guidDomain, string guidPbxLink)
        {
            return base.Channel.TWS_GetUsersByDomainAndPbxLink(guidDomain, guidPbxLink);
        }
        
        public System.Threading.Tasks.Task<TWS_Database.CContact[]> TWS_GetUsersByDomainAndPbxLinkAsync(string guidDomain, string guidPbxLink)
        {
            return base.Channel.TWS_GetUsersByDomainAndPbxLinkAsync(guidDomain, guidPbxLink);
        }
        
        public int TWS_CountUsersByDomain(string guidDomain)
        {
            return base.Channel.TWS_CountUsersByDomain(guidDomain);
        }
        
        public System.Threading.Tasks.Task<int> TWS_CountUsersByDomainAsync(string guidDomain)
        {
            return base.Channel.TWS_CountUsersByDomainAsync(guidDomain);
        }
        
        public TWS_Database.CContact TWS_SaveUser(TWS_Database.CContact user) {
            return base.Channel.TWS_SaveUser(user);
        }
        
        public System.Threading.Tasks.Task<TWS_Database.CContact> TWS_SaveUserAsync(TWS_Database.CContact user)
        {
            return base.Channel.TWS_SaveUserAsync(user);
        }
        
        public TWS_Database.CContact TWS_SaveContact(TWS_Database.CContact contact)
        {
            return base.Channel.TWS_SaveContact(contact);
        }
        
        public System.Threading.Tasks.Task<TWS_Database.CContact> TWS_SaveContactAsync(TWS_Database.CContact contact)
        {
            return base.Channel.TWS_SaveContactAsync(contact);
        }
        
        public int TWS_DeleteUsers(string[] guidsUsers)
        {
            return base.Channel.TWS_DeleteUsers(guidsUsers);
        }
        
        public System.Threading.Tasks.Task<int> TWS_DeleteUsersAsync(string[] guidsUsers)
        {
            return base.Channel.TWS_DeleteUsersAsync(guidsUsers);
        }
        
        public int TWS_DeleteDisabledUsers(string guidDomain)
        {
            return base.Channel.TWS_DeleteDisabledUsers(guidDomain);
        }
        
        public System.Threading.Tasks.Task<int> TWS_DeleteDisabledUsersAsync(string guidDomain)
        {
            return base.Channel.TWS_DeleteDisabledUsersAsync(guidDomain);
        }
        
        public int TWS_DisableUsers(string guidDomain)
        {
            return base.Channel.TWS_DisableUsers(guidDomain);
        }
        
        public System.Threading.Tasks.Task<int> TWS_DisableUsersAsync(string guidDomain)
        {
            return base.Channel.TWS_DisableUsersAsync(guidDomain);
        }
        
        public int TWS_EnableUsers(string guidDomain)
        {
            return base.Channel.TWS_EnableUsers(guidDomain);
        }
        
        public System.Threading.Tasks.Task<int> TWS_EnableUsersAsync(string guidDomain)
        {
            return base.Channel.TWS_EnableUsersAsync(guidDomain);
        }
        
        public TWS_Database.CGroup[] TWS_GetGroupsByDomain(string guidDomain) {
            return base.Channel.TWS_GetGroupsByDomain(guidDomain);
        }
        
        public System.Threading.Tasks.Task<TWS_Database.CGroup[]> TWS_GetGroupsByDomainAsync(string guidDomain)
        {
            return base.Channel.TWS_GetGroupsByDomainAsync(guidDomain);
        }
        
        public TWS_Database.CGroup TWS_SaveGroup(TWS_Database.CGroup group)
        {
            return base.Channel.TWS_SaveGroup(group);
        }
        
        public System.Threading.Tasks.Task<TWS_Database.CGroup> TWS_SaveGroupAsync(TWS_Database.CGroup group)
        {
            return base.Channel.TWS_SaveGroupAsync(group);
        }
        
        public int TWS_DeleteGroups(string[] guidsGroups)
        {
            return base.Channel.TWS_DeleteGroups(guidsGroups);
        }
        
        public System.Threading.Tasks.Task<int> TWS_DeleteGroupsAsync(string[] guidsGroups)
        {
            return base.Channel.TWS_DeleteGroupsAsync(guidsGroups);
        }
        
        public string[] TWS_GetUsersGuidsByGroup(string guidGroup) {
            return base.Channel.TWS_GetUsersGuidsByGroup(guidGroup);
        }
        
        public System.Threading.Tasks.Task<string[]> TWS_GetUsersGuidsByGroupAsync(string guidGroup)
        {
            return base.Channel.TWS_GetUsersGuidsByGroupAsync(guidGroup);
        }
        
        public string[] TWS_GetGroupsGuidsByUser(string guidUser) {
            return base.Channel.TWS_GetGroupsGuidsByUser(guidUser);
        }
        
        public System.Threading.Tasks.Task<string[]> TWS_GetGroupsGuidsByUserAsync(string guidUser)
        {
            return base.Channel.TWS_GetGroupsGuidsByUserAsync(guidUser);
        }
        
        public int TWS_AddUsersToGroup(string[] guidsUsers, string guidGroup)
        {
            return base.Channel.TWS_AddUsersToGroup(guidsUsers, guidGroup);
        }
        
        public System.Threading.Tasks.Task<int> TWS_AddUsersToGroupAsync(string[] guidsUsers, string guidGroup)
        {
            return base.Channel.TWS_AddUsersToGroupAsync(guidsUsers, guidGroup);
        }
        
        public int TWS_AddUserToGroups(string guidUser, string[] guidsGroups)
        {
            return base.Channel.TWS_AddUserToGroups(guidUser, guidsGroups);
        }
        
        public System.Threading.Tasks.Task<int> TWS_AddUserToGroupsAsync(string guidUser, string[] guidsGroups)
        {
            return base.Channel.TWS_AddUserToGroupsAsync(guidUser, guidsGroups);
        }
        
        public int TWS_RemoveUsersFromGroup(string[] guidsUsers, string guidGroup)
        {
            return base.Channel.TWS_RemoveUsersFromGroup(guidsUsers, guidGroup);
        }
        
        public System.Threading.Tasks.Task<int> TWS_RemoveUsersFromGroupAsync(string[] guidsUsers, string guidGroup)
        {
            return base.Channel.TWS_RemoveUsersFromGroupAsync(guidsUsers, guidGroup);
        }
        
        public int TWS_RemoveUserFromGroups(string guidUser, string[] guidsGroups)
        {
            return base.Channel.TWS_RemoveUserFromGroups(guidUser, guidsGroups);
        }
        
        public System.Threading.Tasks.Task<int> TWS_RemoveUserFromGroupsAsync(string guidUser, string[] guidsGroups)
        {
            return base.Channel.TWS_RemoveUserFromGroupsAsync(guidUser, guidsGroups);
        }
        
        public TWS_Database.CDirectory[] TWS_GetUserImportsByDomain(string guidDomain)
        {
            return base.Channel.TWS_GetUserImportsByDomain(guidDomain);
        }
        
        public System.Threading.Tasks.Task<TWS_Database.CDirectory[]> TWS_GetUserImportsByDomainAsync(string guidDomain)
        {
            return base.Channel.TWS_GetUserImportsByDomainAsync(guidDomain);
        }
        
        public TWS_Database.CDirectory[] TWS_GetDirectoriesByDomain(string guidDomain)
        {
            return base.Channel.TWS_GetDirectoriesByDomain(guidDomain);
        }
        
        public System.Threading.Tasks.Task<TWS_Database.CDirectory[]> TWS_GetDirectoriesByDomainAsync(string guidDomain)
        {
            return base.Channel.TWS_GetDirectoriesByDomainAsync(guidDomain);
        }
        
        public TWS_Database.CDirectory TWS_GetDirectoryByGuid(string guidDirectory)
        {
            return base.Channel.TWS_GetDirectoryByGuid(guidDirectory);
        }
        
        public System.Threading.Tasks.Task<TWS_Database.CDirectory> TWS_GetDirectoryByGuidAsync(string guidDirectory)
        {
            return base.Channel.TWS_GetDirectoryByGuidAsync(guidDirectory);
        }
        
        public TWS_Database.CDirectory TWS_SaveDirectory(TWS_Database.CDirectory directory)
        {
            return base.Channel.TWS_SaveDirectory(directory);
        }
        
        public System.Threading.Tasks.Task<TWS_Database.CDirectory> TWS_SaveDirectoryAsync(TWS_Database.CDirectory directory)
        {
            return base.Channel.TWS_SaveDirectoryAsync(directory);
        }
        
        public TWS_Database.CDirectory TWS_SaveDirectoryWithSource(TWS_Database.CDirectory directory, byte[] dataFile, string fileExtension)
        {
            return base.Channel.TWS_SaveDirectoryWithSource(directory, dataFile, fileExtension);
        }
        
        public System.Threading.Tasks.Task<TWS_Database.CDirectory> TWS_SaveDirectoryWithSourceAsync(TWS_Database.CDirectory directory, byte[] dataFile, string fileExtension)
        {
            return base.Channel.TWS_SaveDirectoryWithSourceAsync(directory, dataFile, fileExtension);
        }
        
        public int TWS_DeleteDirectories(string[] guidsDirectories)
        {
            return base.Channel.TWS_DeleteDirectories(guidsDirectories);
        }
        
        public System.Threading.Tasks.Task<int> TWS_DeleteDirectoriesAsync(string[] guidsDirectories)
        {
            return base.Channel.TWS_DeleteDirectoriesAsync(guidsDirectories);
        }
        
        public TWS_Database.CResult<bool> TWS_GetGoogleAppsFile(string guidDirectory, string domainGuid)
        {
            return base.Channel.TWS_GetGoogleAppsFile(guidDirectory, domainGuid);
        }
        
        public System.Threading.Tasks.Task<TWS_Database.CResult<bool>> TWS_GetGoogleAppsFileAsync(string guidDirectory, string domainGuid)
        {
            return base.Channel.TWS_GetGoogleAppsFileAsync(guidDirectory, domainGuid);
        }
        
        public TWS_Database.CMiniData[] TWS_GetAuthorizedMiniDataBySomething(TWS_Constants.EGuidType guidWhatType, string guidWhat, TWS_Constants.EGuidType[] guidWhoTypes, string guidDomain)
        {
            return base.Channel.TWS_GetAuthorizedMiniDataBySomething(guidWhatType, guidWhat, guidWhoTypes, guidDomain);
        }
        
        public System.Threading.Tasks.Task<TWS_Database.CMiniData[]> TWS_GetAuthorizedMiniDataBySomethingAsync(TWS_Constants.EGuidType guidWhatType, string guidWhat, TWS_Constants.EGuidType[] guidWhoTypes, string guidDomain)
        {
            return base.Channel.TWS_GetAuthorizedMiniDataBySomethingAsync(guidWhatType, guidWhat, guidWhoTypes, guidDomain);
        }
        
        public int TWS_AddAuthorizations(TWS_Database.CAuthorization[] authorizations)
        {
            return base.Channel.TWS_AddAuthorizations(authorizations);
        }
        
        public System.Threading.Tasks.Task<int> TWS_AddAuthorizationsAsync(TWS_Database.CAuthorization[] authorizations)
        {
            return base.Channel.TWS_AddAuthorizationsAsync(authorizations);
        }
        
        public int TWS_RemoveAuthorizations(string[] guidsWho, string guidWhat, TWS_Constants.EGuidType guidWhatType)
        {
            return base.Channel.TWS_RemoveAuthorizations(guidsWho, guidWhat, guidWhatType);
        }
        
        public System.Threading.Tasks.Task<int> TWS_RemoveAuthorizationsAsync(string[] guidsWho, string guidWhat, TWS_Constants.EGuidType guidWhatType)
        {
            return base.Channel.TWS_RemoveAuthorizationsAsync(guidsWho, guidWhat, guidWhatType);
        }
        
        public int TWS_DeleteAuthorizations(string[] guidsAuthorizations)
        {
            return base.Channel.TWS_DeleteAuthorizations(guidsAuthorizations);
        }
        
        public System.Threading.Tasks.Task<int> TWS_DeleteAuthorizationsAsync(string[] guidsAuthorizations)
        {
            return base.Channel.TWS_DeleteAuthorizationsAsync(guidsAuthorizations);
        }
        
        public TWS_Database.CPbxLink[] TWS_GetPbxLinksByDomain(string guidDomain) {
            return base.Channel.TWS_GetPbxLinksByDomain(guidDomain);
        }
        
        public System.Threading.Tasks.Task<TWS_Database.CPbxLink[]> TWS_GetPbxLinksByDomainAsync(string guidDomain)
        {
            return base.Channel.TWS_GetPbxLinksByDomainAsync(guidDomain);
        }
        
        public TWS_Database.CPbxLink[] TWS_GetPbxLinksByProtocol(string guidDomain, TWS_Constants.EProtocol protocol)
        {
            return base.Channel.TWS_GetPbxLinksByProtocol(guidDomain, protocol);
        }
        
        public System.Threading.Tasks.Task<TWS_Database.CPbxLink[]> TWS_GetPbxLinksByProtocolAsync(string guidDomain, TWS_Constants.EProtocol protocol)
        {
            return base.Channel.TWS_GetPbxLinksByProtocolAsync(guidDomain, protocol);
        }
        
        public TWS_Database.CPbxLink TWS_SavePbxLink(TWS_Database.CPbxLink pbxLink)
        {
            return base.Channel.TWS_SavePbxLink(pbxLink);
        }
        
        public System.Threading.Tasks.Task<TWS_Database.CPbxLink> TWS_SavePbxLinkAsync(TWS_Database.CPbxLink pbxLink)
        {
            return base.Channel.TWS_SavePbxLinkAsync(pbxLink);
        }
        
        public int TWS_DeletePbxLinks(string[] guidsPbxLinks)
        {
            return base.Channel.TWS_DeletePbxLinks(guidsPbxLinks);
        }
        
        public System.Threading.Tasks.Task<int> TWS_DeletePbxLinksAsync(string[] guidsPbxLinks)
        {
            return base.Channel.TWS_DeletePbxLinksAsync(guidsPbxLinks);
        }
        
        public string[] TWS_GetUsernamesUsedPbxLink(string guidPbxLink)
        {
            return base.Channel.TWS_GetUsernamesUsedPbxLink(guidPbxLink);
        }
        
        public System.Threading.Tasks.Task<string[]> TWS_GetUsernamesUsedPbxLinkAsync(string guidPbxLink)
        {
            return base.Channel.TWS_GetUsernamesUsedPbxLinkAsync(guidPbxLink);
        }

        public TWS_Database.CDialingPlan TWS_GetDialingPlanByDomain(string guidDomain) {
            return base.Channel.TWS_GetDialingPlanByDomain(guidDomain);
        }
        
        public System.Threading.Tasks.Task<TWS_Database.CDialingPlan> TWS_GetDialingPlanByDomainAsync(string guidDomain)
        {
            return base.Channel.TWS_GetDialingPlanByDomainAsync(guidDomain);
        }
        
        public TWS_Database.CDialingPlan TWS_GetDialingPlan(string guidDomain, string guid)
        {
            return base.Channel.TWS_GetDialingPlan(guidDomain, guid);
        }
        
        public System.Threading.Tasks.Task<TWS_Database.CDialingPlan> TWS_GetDialingPlanAsync(string guidDomain, string guid)
        {
            return base.Channel.TWS_GetDialingPlanAsync(guidDomain, guid);
        }
        
        public TWS_Database.CDialingPlan[] TWS_GetDialingPlansByDomain(string guidDomain)
        {
            return base.Channel.TWS_GetDialingPlansByDomain(guidDomain);
        }
        
        public System.Threading.Tasks.Task<TWS_Database.CDialingPlan[]> TWS_GetDialingPlansByDomainAsync(string guidDomain)
        {
            return base.Channel.TWS_GetDialingPlansByDomainAsync(guidDomain);
        }
        
        public TWS_Database.CDialingPlan TWS_SaveDialingPlan(TWS_Database.CDialingPlan dialingPlan)
        {
            return base.Channel.TWS_SaveDialingPlan(dialingPlan);
        }
        
        public System.Threading.Tasks.Task<TWS_Database.CDialingPlan> TWS_SaveDialingPlanAsync(TWS_Database.CDialingPlan dialingPlan)
        {
            return base.Channel.TWS_SaveDialingPlanAsync(dialingPlan);
        }
        
        public int TWS_DeleteDialingPlans(string[] guidsDialingPlans)
        {
            return base.Channel.TWS_DeleteDialingPlans(guidsDialingPlans);
        }
        
        public System.Threading.Tasks.Task<int> TWS_DeleteDialingPlansAsync(string[] guidsDialingPlans)
        {
            return base.Channel.TWS_DeleteDialingPlansAsync(guidsDialingPlans);
        }
        
        public int TWS_ImportDialingPlanRules(string guidDomain, TWS_Constants.EDialingPlanRuleType type, string content)
        {
            return base.Channel.TWS_ImportDialingPlanRules(guidDomain, type, content);
        }
        
        public System.Threading.Tasks.Task<int> TWS_ImportDialingPlanRulesAsync(string guidDomain, TWS_Constants.EDialingPlanRuleType type, string content)
        {
            return base.Channel.TWS_ImportDialingPlanRulesAsync(guidDomain, type, content);
        }
        
        public string TWS_NormalizeNumberByDialingPlan(string guidDomain, string guidDialingPlan, string number, TWS_Constants.EDialingPlanRuleType type, TWS_Constants.EDialingPlanRuleDirection direction, bool useCache)
        {
            return base.Channel.TWS_NormalizeNumberByDialingPlan(guidDomain, guidDialingPlan, number, type, direction, useCache);
        }
        
        public System.Threading.Tasks.Task<string> TWS_NormalizeNumberByDialingPlanAsync(string guidDomain, string guidDialingPlan, string number, TWS_Constants.EDialingPlanRuleType type, TWS_Constants.EDialingPlanRuleDirection direction, bool useCache)
        {
            return base.Channel.TWS_NormalizeNumberByDialingPlanAsync(guidDomain, guidDialingPlan, number, type, direction, useCache);
        }
        
        public int TWS_ExportDialingPlanRules(string guidDomain, TWS_Constants.EDialingPlanRuleType type)
        {
            return base.Channel.TWS_ExportDialingPlanRules(guidDomain, type);
        }
        
        public System.Threading.Tasks.Task<int> TWS_ExportDialingPlanRulesAsync(string guidDomain, TWS_Constants.EDialingPlanRuleType type)
        {
            return base.Channel.TWS_ExportDialingPlanRulesAsync(guidDomain, type);
        }

        public TWS_Database.CBotsGroup TWS_GetBotsGroupByApplicationShortName(string applicationShortName, string guidDomain) {
            return base.Channel.TWS_GetBotsGroupByApplicationShortName(applicationShortName, guidDomain);
        }
        
        public System.Threading.Tasks.Task<TWS_Database.CBotsGroup> TWS_GetBotsGroupByApplicationShortNameAsync(string applicationShortName, string guidDomain)
        {
            return base.Channel.TWS_GetBotsGroupByApplicationShortNameAsync(applicationShortName, guidDomain);
        }
        
        public TWS_Database.CBotsGroup TWS_SaveBotsGroup(TWS_Database.CBotsGroup botsGroup)
        {
            return base.Channel.TWS_SaveBotsGroup(botsGroup);
        }
        
        public System.Threading.Tasks.Task<TWS_Database.CBotsGroup> TWS_SaveBotsGroupAsync(TWS_Database.CBotsGroup botsGroup)
        {
            return base.Channel.TWS_SaveBotsGroupAsync(botsGroup);
        }
        
        public int TWS_DeleteBotsGroups(string[] guidsBotsGroups)
        {
            return base.Channel.TWS_DeleteBotsGroups(guidsBotsGroups);
        }
        
        public System.Threading.Tasks.Task<int> TWS_DeleteBotsGroupsAsync(string[] guidsBotsGroups)
        {
            return base.Channel.TWS_DeleteBotsGroupsAsync(guidsBotsGroups);
        }

        public TWS_Database.CCallbackGroup[] TWS_GetCallbackGroupsByDomain(string guidDomain) {
            return base.Channel.TWS_GetCallbackGroupsByDomain(guidDomain);
        }
        
        public System.Threading.Tasks.Task<TWS_Database.CCallbackGroup[]> TWS_GetCallbackGroupsByDomainAsync(string guidDomain)
        {
            return base.Channel.TWS_GetCallbackGroupsByDomainAsync(guidDomain);
        }
        
        public TWS_Database.CCallbackGroup TWS_SaveCallbackGroup(TWS_Database.CCallbackGroup callbackGroup)
        {
            return base.Channel.TWS_SaveCallbackGroup(callbackGroup);
        }
        
        public System.Threading.Tasks.Task<TWS_Database.CCallbackGroup> TWS_SaveCallbackGroupAsync(TWS_Database.CCallbackGroup callbackGroup)
        {
            return base.Channel.TWS_SaveCallbackGroupAsync(callbackGroup);
        }
        
        public int TWS_DeleteCallbackGroups(string[] guidsCallbackGroups)
        {
            return base.Channel.TWS_DeleteCallbackGroups(guidsCallbackGroups);
        }
        
        public System.Threading.Tasks.Task<int> TWS_DeleteCallbackGroupsAsync(string[] guidsCallbackGroups)
        {
            return base.Channel.TWS_DeleteCallbackGroupsAsync(guidsCallbackGroups);
        }

        public TWS_Database.CCollaborationServer[] TWS_GetCollaborationServersByDomain(string guidDomain) {
            return base.Channel.TWS_GetCollaborationServersByDomain(guidDomain);
        }
        
        public System.Threading.Tasks.Task<TWS_Database.CCollaborationServer[]> TWS_GetCollaborationServersByDomainAsync(string guidDomain)
        {
            return base.Channel.TWS_GetCollaborationServersByDomainAsync(guidDomain);
        }
        
        public TWS_Database.CCollaborationServer TWS_GetCollaborationServerByGuid(string guidCollaborationServer)
        {
            return base.Channel.TWS_GetCollaborationServerByGuid(guidCollaborationServer);
        }
        
        public System.Threading.Tasks.Task<TWS_Database.CCollaborationServer> TWS_GetCollaborationServerByGuidAsync(string guidCollaborationServer)
        {
            return base.Channel.TWS_GetCollaborationServerByGuidAsync(guidCollaborationServer);
        }
        
        public TWS_Database.CCollaborationServer TWS_SaveCollaborationServer(TWS_Database.CCollaborationServer collaborationServer)
        {
            return base.Channel.TWS_SaveCollaborationServer(collaborationServer);
        }
        
        public System.Threading.Tasks.Task<TWS_Database.CCollaborationServer> TWS_SaveCollaborationServerAsync(TWS_Database.CCollaborationServer collaborationServer)
        {
            return base.Channel.TWS_SaveCollaborationServerAsync(collaborationServer);
        }

        public int TWS_DeleteCollaborationServers(string[] guidsCollaborationServers)
        {
            return base.Channel.TWS_DeleteCollaborationServers(guidsCollaborationServers);
        }
        
        public System.Threading.Tasks.Task<int> TWS_DeleteCollaborationServersAsync(string[] guidsCollaborationServers)
        {
            return base.Channel.TWS_DeleteCollaborationServersAsync(guidsCollaborationServers);
        }

        public TWS_Database.CIntercomGroup[] TWS_GetIntercomGroupsByDomain(string guidDomain) {
            return base.Channel.TWS_GetIntercomGroupsByDomain(guidDomain);
        }
        
        public System.Threading.Tasks.Task<TWS_Database.CIntercomGroup[]> TWS_GetIntercomGroupsByDomainAsync(string guidDomain)
        {
            return base.Channel.TWS_GetIntercomGroupsByDomainAsync(guidDomain);
        }
        
        public TWS_Database.CIntercomGroup TWS_SaveIntercomGroup(TWS_Database.CIntercomGroup intercomGroup)
        {
            return base.Channel.TWS_SaveIntercomGroup(intercomGroup);
        }
        
        public System.Threading.Tasks.Task<TWS_Database.CIntercomGroup> TWS_SaveIntercomGroupAsync(TWS_Database.CIntercomGroup intercomGroup)
        {
            return base.Channel.TWS_SaveIntercomGroupAsync(intercomGroup);
        }
        
        public int TWS_DeleteIntercomGroups(string[] guidsIntercomGroups)
        {
            return base.Channel.TWS_DeleteIntercomGroups(guidsIntercomGroups);
        }
        
        public System.Threading.Tasks.Task<int> TWS_DeleteIntercomGroupsAsync(string[] guidsIntercomGroups)
        {
            return base.Channel.TWS_DeleteIntercomGroupsAsync(guidsIntercomGroups);
        }

        public TWS_Database.CMailServer[] TWS_GetMailServersByDomain(string guidDomain) {
            return base.Channel.TWS_GetMailServersByDomain(guidDomain);
        }
        
        public System.Threading.Tasks.Task<TWS_Database.CMailServer[]> TWS_GetMailServersByDomainAsync(string guidDomain)
        {
            return base.Channel.TWS_GetMailServersByDomainAsync(guidDomain);
        }
        
        public TWS_Database.CMailServer TWS_SaveMailServer(TWS_Database.CMailServer mailServer)
        {
            return base.Channel.TWS_SaveMailServer(mailServer);
        }
        
        public System.Threading.Tasks.Task<TWS_Database.CMailServer> TWS_SaveMailServerAsync(TWS_Database.CMailServer mailServer)
        {
            return base.Channel.TWS_SaveMailServerAsync(mailServer);
        }
        
        public int TWS_DeleteMailServers(string[] guidsMailServers)
        {
            return base.Channel.TWS_DeleteMailServers(guidsMailServers);
        }
        
        public System.Threading.Tasks.Task<int> TWS_DeleteMailServersAsync(string[] guidsMailServers)
        {
            return base.Channel.TWS_DeleteMailServersAsync(guidsMailServers);
        }

        public TWS_Database.CPhoneQueue[] TWS_GetPhoneQueuesByDomain(string guidDomain) {
            return base.Channel.TWS_GetPhoneQueuesByDomain(guidDomain);
        }
        
        public System.Threading.Tasks.Task<TWS_Database.CPhoneQueue[]> TWS_GetPhoneQueuesByDomainAsync(string guidDomain)
        {
            return base.Channel.TWS_GetPhoneQueuesByDomainAsync(guidDomain);
        }
        
        public TWS_Database.CPhoneQueue TWS_SavePhoneQueue(TWS_Database.CPhoneQueue phoneQueue)
        {
            return base.Channel.TWS_SavePhoneQueue(phoneQueue);
        }
        
        public System.Threading.Tasks.Task<TWS_Database.CPhoneQueue> TWS_SavePhoneQueueAsync(TWS_Database.CPhoneQueue phoneQueue)
        {
            return base.Channel.TWS_SavePhoneQueueAsync(phoneQueue);
        }
        
        public int TWS_DeletePhoneQueues(string[] guidsPhoneQueues)
        {
            return base.Channel.TWS_DeletePhoneQueues(guidsPhoneQueues);
        }
        
        public System.Threading.Tasks.Task<int> TWS_DeletePhoneQueuesAsync(string[] guidsPhoneQueues)
        {
            return base.Channel.TWS_DeletePhoneQueuesAsync(guidsPhoneQueues);
        }

        public TWS_Database.CScript[] TWS_GetScriptsByDomain(string guidDomain) {
            return base.Channel.TWS_GetScriptsByDomain(guidDomain);
        }
        
        public System.Threading.Tasks.Task<TWS_Database.CScript[]> TWS_GetScriptsByDomainAsync(string guidDomain)
        {
            return base.Channel.TWS_GetScriptsByDomainAsync(guidDomain);
        }
    }
}
