namespace TWS_AdminWebSvcV5 {
    using System.ServiceModel;
    using System.Threading.Tasks;
    using System;
    using TWS_Constants;
    using System.Xml.Serialization;
    using TWS_Database;
    using TWS_Factory;
    
    
    [System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://telvirex.fr", ConfigurationName="TWS_AdminWebSvcV5.IAdminService")]
    public interface IAdminService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_SaveScript", ReplyAction="http://telvirex.fr/IAdminService/TWS_SaveScriptResponse")]
        TWS_Database.CScript TWS_SaveScript(TWS_Database.CScript script);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_SaveScript", ReplyAction="http://telvirex.fr/IAdminService/TWS_SaveScriptResponse")]
        System.Threading.Tasks.Task<TWS_Database.CScript> TWS_SaveScriptAsync(TWS_Database.CScript script);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_DeleteScripts", ReplyAction="http://telvirex.fr/IAdminService/TWS_DeleteScriptsResponse")]
        int TWS_DeleteScripts(string[] guidsScripts);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_DeleteScripts", ReplyAction="http://telvirex.fr/IAdminService/TWS_DeleteScriptsResponse")]
        System.Threading.Tasks.Task<int> TWS_DeleteScriptsAsync(string[] guidsScripts);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetSmsProvidersByDomain", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetSmsProvidersByDomainResponse")]
        TWS_Database.CSmsProvider[] TWS_GetSmsProvidersByDomain(string guidDomain);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetSmsProvidersByDomain", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetSmsProvidersByDomainResponse")]
        System.Threading.Tasks.Task<TWS_Database.CSmsProvider[]> TWS_GetSmsProvidersByDomainAsync(string guidDomain);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_SaveSmsProvider", ReplyAction="http://telvirex.fr/IAdminService/TWS_SaveSmsProviderResponse")]
        TWS_Database.CSmsProvider TWS_SaveSmsProvider(TWS_Database.CSmsProvider smsProvider);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_SaveSmsProvider", ReplyAction="http://telvirex.fr/IAdminService/TWS_SaveSmsProviderResponse")]
        System.Threading.Tasks.Task<TWS_Database.CSmsProvider> TWS_SaveSmsProviderAsync(TWS_Database.CSmsProvider smsProvider);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_DeleteSmsProviders", ReplyAction="http://telvirex.fr/IAdminService/TWS_DeleteSmsProvidersResponse")]
        int TWS_DeleteSmsProviders(string[] guidsSmsProviders);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_DeleteSmsProviders", ReplyAction="http://telvirex.fr/IAdminService/TWS_DeleteSmsProvidersResponse")]
        System.Threading.Tasks.Task<int> TWS_DeleteSmsProvidersAsync(string[] guidsSmsProviders);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetTelenorLinksByDomain", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetTelenorLinksByDomainResponse")]
        TWS_Database.CTelenorLink[] TWS_GetTelenorLinksByDomain(string guidDomain);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetTelenorLinksByDomain", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetTelenorLinksByDomainResponse")]
        System.Threading.Tasks.Task<TWS_Database.CTelenorLink[]> TWS_GetTelenorLinksByDomainAsync(string guidDomain);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_SaveTelenorLink", ReplyAction="http://telvirex.fr/IAdminService/TWS_SaveTelenorLinkResponse")]
        TWS_Database.CTelenorLink TWS_SaveTelenorLink(TWS_Database.CTelenorLink telenorLink);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_SaveTelenorLink", ReplyAction="http://telvirex.fr/IAdminService/TWS_SaveTelenorLinkResponse")]
        System.Threading.Tasks.Task<TWS_Database.CTelenorLink> TWS_SaveTelenorLinkAsync(TWS_Database.CTelenorLink telenorLink);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_DeleteTelenorLinks", ReplyAction="http://telvirex.fr/IAdminService/TWS_DeleteTelenorLinksResponse")]
        int TWS_DeleteTelenorLinks(string[] guidsTelenorLinks);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_DeleteTelenorLinks", ReplyAction="http://telvirex.fr/IAdminService/TWS_DeleteTelenorLinksResponse")]
        System.Threading.Tasks.Task<int> TWS_DeleteTelenorLinksAsync(string[] guidsTelenorLinks);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetDirectoryServersA5000ByDomain", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetDirectoryServersA5000ByDomainResponse")]
        TWS_Database.CDirectoryServerA5000[] TWS_GetDirectoryServersA5000ByDomain(string guidDomain);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetDirectoryServersA5000ByDomain", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetDirectoryServersA5000ByDomainResponse")]
        System.Threading.Tasks.Task<TWS_Database.CDirectoryServerA5000[]> TWS_GetDirectoryServersA5000ByDomainAsync(string guidDomain);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_SaveDirectoryServerA5000", ReplyAction="http://telvirex.fr/IAdminService/TWS_SaveDirectoryServerA5000Response")]
        TWS_Database.CDirectoryServerA5000 TWS_SaveDirectoryServerA5000(TWS_Database.CDirectoryServerA5000 directoryServerA5000);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_SaveDirectoryServerA5000", ReplyAction="http://telvirex.fr/IAdminService/TWS_SaveDirectoryServerA5000Response")]
        System.Threading.Tasks.Task<TWS_Database.CDirectoryServerA5000> TWS_SaveDirectoryServerA5000Async(TWS_Database.CDirectoryServerA5000 directoryServerA5000);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_DeleteDirectoryServersA5000", ReplyAction="http://telvirex.fr/IAdminService/TWS_DeleteDirectoryServersA5000Response")]
        int TWS_DeleteDirectoryServersA5000(string[] guidsDirectoryServersA5000);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_DeleteDirectoryServersA5000", ReplyAction="http://telvirex.fr/IAdminService/TWS_DeleteDirectoryServersA5000Response")]
        System.Threading.Tasks.Task<int> TWS_DeleteDirectoryServersA5000Async(string[] guidsDirectoryServersA5000);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetDirectoryServersIntelligateByDomain", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetDirectoryServersIntelligateByDomainResponse")]
        TWS_Database.CDirectoryServerIntelligate[] TWS_GetDirectoryServersIntelligateByDomain(string guidDomain);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetDirectoryServersIntelligateByDomain", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetDirectoryServersIntelligateByDomainResponse")]
        System.Threading.Tasks.Task<TWS_Database.CDirectoryServerIntelligate[]> TWS_GetDirectoryServersIntelligateByDomainAsync(string guidDomain);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_SaveDirectoryServerIntelligate", ReplyAction="http://telvirex.fr/IAdminService/TWS_SaveDirectoryServerIntelligateResponse")]
        TWS_Database.CDirectoryServerIntelligate TWS_SaveDirectoryServerIntelligate(TWS_Database.CDirectoryServerIntelligate directoryServerIntelligate);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_SaveDirectoryServerIntelligate", ReplyAction="http://telvirex.fr/IAdminService/TWS_SaveDirectoryServerIntelligateResponse")]
        System.Threading.Tasks.Task<TWS_Database.CDirectoryServerIntelligate> TWS_SaveDirectoryServerIntelligateAsync(TWS_Database.CDirectoryServerIntelligate directoryServerIntelligate);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_DeleteDirectoryServersIntelligate", ReplyAction="http://telvirex.fr/IAdminService/TWS_DeleteDirectoryServersIntelligateResponse")]
        int TWS_DeleteDirectoryServersIntelligate(string[] guidsDirectoryServersIntelligate);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_DeleteDirectoryServersIntelligate", ReplyAction="http://telvirex.fr/IAdminService/TWS_DeleteDirectoryServersIntelligateResponse")]
        System.Threading.Tasks.Task<int> TWS_DeleteDirectoryServersIntelligateAsync(string[] guidsDirectoryServersIntelligate);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetRccConnectionsByDomain", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetRccConnectionsByDomainResponse")]
        TWS_Database.CRccConnection[] TWS_GetRccConnectionsByDomain(string guidDomain);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetRccConnectionsByDomain", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetRccConnectionsByDomainResponse")]
        System.Threading.Tasks.Task<TWS_Database.CRccConnection[]> TWS_GetRccConnectionsByDomainAsync(string guidDomain);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_SaveRccConnection", ReplyAction="http://telvirex.fr/IAdminService/TWS_SaveRccConnectionResponse")]
        TWS_Database.CRccConnection TWS_SaveRccConnection(TWS_Database.CRccConnection rccConnection);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_SaveRccConnection", ReplyAction="http://telvirex.fr/IAdminService/TWS_SaveRccConnectionResponse")]
        System.Threading.Tasks.Task<TWS_Database.CRccConnection> TWS_SaveRccConnectionAsync(TWS_Database.CRccConnection rccConnection);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_DeleteRccConnections", ReplyAction="http://telvirex.fr/IAdminService/TWS_DeleteRccConnectionsResponse")]
        int TWS_DeleteRccConnections(string[] guidsRccConnections);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_DeleteRccConnections", ReplyAction="http://telvirex.fr/IAdminService/TWS_DeleteRccConnectionsResponse")]
        System.Threading.Tasks.Task<int> TWS_DeleteRccConnectionsAsync(string[] guidsRccConnections);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetEmailConfigurationByApplicationShortName", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetEmailConfigurationByApplicationShortNameResponse")]
        TWS_Database.CEmailConfiguration TWS_GetEmailConfigurationByApplicationShortName(string applicationShortName, string guidDomain);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetEmailConfigurationByApplicationShortName", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetEmailConfigurationByApplicationShortNameResponse")]
        System.Threading.Tasks.Task<TWS_Database.CEmailConfiguration> TWS_GetEmailConfigurationByApplicationShortNameAsync(string applicationShortName, string guidDomain);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_SaveEmailConfiguration", ReplyAction="http://telvirex.fr/IAdminService/TWS_SaveEmailConfigurationResponse")]
        TWS_Database.CEmailConfiguration TWS_SaveEmailConfiguration(TWS_Database.CEmailConfiguration emailConfiguration);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_SaveEmailConfiguration", ReplyAction="http://telvirex.fr/IAdminService/TWS_SaveEmailConfigurationResponse")]
        System.Threading.Tasks.Task<TWS_Database.CEmailConfiguration> TWS_SaveEmailConfigurationAsync(TWS_Database.CEmailConfiguration emailConfiguration);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_DeleteEmailConfigurations", ReplyAction="http://telvirex.fr/IAdminService/TWS_DeleteEmailConfigurationsResponse")]
        int TWS_DeleteEmailConfigurations(string[] guidsEmailConfigurations);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_DeleteEmailConfigurations", ReplyAction="http://telvirex.fr/IAdminService/TWS_DeleteEmailConfigurationsResponse")]
        System.Threading.Tasks.Task<int> TWS_DeleteEmailConfigurationsAsync(string[] guidsEmailConfigurations);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetParameterDefaultValue", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetParameterDefaultValueResponse")]
        string TWS_GetParameterDefaultValue(string parameterName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetParameterDefaultValue", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetParameterDefaultValueResponse")]
        System.Threading.Tasks.Task<string> TWS_GetParameterDefaultValueAsync(string parameterName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetParametersByApplication", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetParametersByApplicationResponse")]
        TWS_Database.CParameter[] TWS_GetParametersByApplication(string applicationShortName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetParametersByApplication", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetParametersByApplicationResponse")]
        System.Threading.Tasks.Task<TWS_Database.CParameter[]> TWS_GetParametersByApplicationAsync(string applicationShortName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_SaveParameter", ReplyAction="http://telvirex.fr/IAdminService/TWS_SaveParameterResponse")]
        TWS_Database.CParameter TWS_SaveParameter(TWS_Database.CParameter parameter);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_SaveParameter", ReplyAction="http://telvirex.fr/IAdminService/TWS_SaveParameterResponse")]
        System.Threading.Tasks.Task<TWS_Database.CParameter> TWS_SaveParameterAsync(TWS_Database.CParameter parameter);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetTargetedParametersByParameter", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetTargetedParametersByParameterResponse")]
        TWS_Database.CTargetedParameter[] TWS_GetTargetedParametersByParameter(string guidParameter, string guidDomain);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetTargetedParametersByParameter", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetTargetedParametersByParameterResponse")]
        System.Threading.Tasks.Task<TWS_Database.CTargetedParameter[]> TWS_GetTargetedParametersByParameterAsync(string guidParameter, string guidDomain);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_SaveTargetedParameter", ReplyAction="http://telvirex.fr/IAdminService/TWS_SaveTargetedParameterResponse")]
        TWS_Database.CTargetedParameter TWS_SaveTargetedParameter(TWS_Database.CTargetedParameter targetedParameter);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_SaveTargetedParameter", ReplyAction="http://telvirex.fr/IAdminService/TWS_SaveTargetedParameterResponse")]
        System.Threading.Tasks.Task<TWS_Database.CTargetedParameter> TWS_SaveTargetedParameterAsync(TWS_Database.CTargetedParameter targetedParameter);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_DeleteTargetedParameters", ReplyAction="http://telvirex.fr/IAdminService/TWS_DeleteTargetedParametersResponse")]
        int TWS_DeleteTargetedParameters(string[] guidsTargetedParameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_DeleteTargetedParameters", ReplyAction="http://telvirex.fr/IAdminService/TWS_DeleteTargetedParametersResponse")]
        System.Threading.Tasks.Task<int> TWS_DeleteTargetedParametersAsync(string[] guidsTargetedParameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_SetParameterValueForParametersGroup", ReplyAction="http://telvirex.fr/IAdminService/TWS_SetParameterValueForParametersGroupResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CDevice>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CContact>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<bool>))]
        TWS_Database.CResult TWS_SetParameterValueForParametersGroup(string guidGroup, TWS_Database.CMiniParameter miniParameter);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_SetParameterValueForParametersGroup", ReplyAction="http://telvirex.fr/IAdminService/TWS_SetParameterValueForParametersGroupResponse")]
        System.Threading.Tasks.Task<TWS_Database.CResult> TWS_SetParameterValueForParametersGroupAsync(string guidGroup, TWS_Database.CMiniParameter miniParameter);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_SetParametersValuesForGroup", ReplyAction="http://telvirex.fr/IAdminService/TWS_SetParametersValuesForGroupResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CDevice>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CContact>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<bool>))]
        TWS_Database.CResult TWS_SetParametersValuesForGroup(string guidGroup, TWS_Database.CMiniParameter[] miniParameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_SetParametersValuesForGroup", ReplyAction="http://telvirex.fr/IAdminService/TWS_SetParametersValuesForGroupResponse")]
        System.Threading.Tasks.Task<TWS_Database.CResult> TWS_SetParametersValuesForGroupAsync(string guidGroup, TWS_Database.CMiniParameter[] miniParameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetServicesStatus", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetServicesStatusResponse")]
        TWS_Database.CTwsService[] TWS_GetServicesStatus();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetServicesStatus", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetServicesStatusResponse")]
        System.Threading.Tasks.Task<TWS_Database.CTwsService[]> TWS_GetServicesStatusAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_StartService", ReplyAction="http://telvirex.fr/IAdminService/TWS_StartServiceResponse")]
        int TWS_StartService(string serviceName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_StartService", ReplyAction="http://telvirex.fr/IAdminService/TWS_StartServiceResponse")]
        System.Threading.Tasks.Task<int> TWS_StartServiceAsync(string serviceName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_StopService", ReplyAction="http://telvirex.fr/IAdminService/TWS_StopServiceResponse")]
        int TWS_StopService(string serviceName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_StopService", ReplyAction="http://telvirex.fr/IAdminService/TWS_StopServiceResponse")]
        System.Threading.Tasks.Task<int> TWS_StopServiceAsync(string serviceName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_SetLocalAdminUser", ReplyAction="http://telvirex.fr/IAdminService/TWS_SetLocalAdminUserResponse")]
        void TWS_SetLocalAdminUser(string username, string domain, string password);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_SetLocalAdminUser", ReplyAction="http://telvirex.fr/IAdminService/TWS_SetLocalAdminUserResponse")]
        System.Threading.Tasks.Task TWS_SetLocalAdminUserAsync(string username, string domain, string password);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_RemotingTest", ReplyAction="http://telvirex.fr/IAdminService/TWS_RemotingTestResponse")]
        int TWS_RemotingTest();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_RemotingTest", ReplyAction="http://telvirex.fr/IAdminService/TWS_RemotingTestResponse")]
        System.Threading.Tasks.Task<int> TWS_RemotingTestAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetLicencesStatus", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetLicencesStatusResponse")]
        TWS_Database.CLicenceInfos[] TWS_GetLicencesStatus();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetLicencesStatus", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetLicencesStatusResponse")]
        System.Threading.Tasks.Task<TWS_Database.CLicenceInfos[]> TWS_GetLicencesStatusAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetDongleIdent", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetDongleIdentResponse")]
        string TWS_GetDongleIdent();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetDongleIdent", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetDongleIdentResponse")]
        System.Threading.Tasks.Task<string> TWS_GetDongleIdentAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_SaveLicenceFile", ReplyAction="http://telvirex.fr/IAdminService/TWS_SaveLicenceFileResponse")]
        int TWS_SaveLicenceFile(string content);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_SaveLicenceFile", ReplyAction="http://telvirex.fr/IAdminService/TWS_SaveLicenceFileResponse")]
        System.Threading.Tasks.Task<int> TWS_SaveLicenceFileAsync(string content);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_KeepSessionAlive", ReplyAction="http://telvirex.fr/IAdminService/TWS_KeepSessionAliveResponse")]
        int TWS_KeepSessionAlive();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_KeepSessionAlive", ReplyAction="http://telvirex.fr/IAdminService/TWS_KeepSessionAliveResponse")]
        System.Threading.Tasks.Task<int> TWS_KeepSessionAliveAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetDefaultObject", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetDefaultObjectResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Constants.EScriptStartEvent))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Constants.EScriptType))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Constants.EPbxType))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Constants.EInstallType))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Constants.EParameterType))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Constants.EGuidType))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Constants.ETwsVariant))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Constants.EMediaProtocol))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Constants.EProtocol))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Constants.ECodec[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Constants.ECodec))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Constants.EDtmfMethod))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Constants.EMediaTransport))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Constants.ESipTransport))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Constants.EVideoCodec[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Constants.EVideoCodec))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Constants.EDeviceType))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Constants.EGuidType[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Constants.EContactInfoType))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Constants.EDirectoryServerType))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Constants.EPresenceType))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Constants.EUserType))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Constants.EDisplayContact))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Constants.ESortContact[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Constants.ESortContact))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Constants.ETypeList))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Constants.ERole))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Constants.ERoleType))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Constants.EGroupType))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Constants.EDirectoryUpdateStatus))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Constants.EUserImportSynchroType))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Constants.EDirectoryType))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Constants.EDialingPlanRuleDirection))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Constants.EDialingPlanRuleType))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Constants.ECallbackNumberType))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Constants.EServerType))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CScript))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CSmsProvider[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CSmsProvider))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CTelenorLink[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CTelenorLink))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CDirectoryServerA5000[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CDirectoryServerA5000))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CDirectoryServerIntelligate[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CDirectoryServerIntelligate))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CRccConnection[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CRccConnection))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CEmailConfiguration))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CParameter[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CParameter))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CTargetedParameter[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CTargetedParameter))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CMiniParameter))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CMiniParameter[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CTwsService[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CTwsService))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CLicenceInfos[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CLicenceInfos))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CQuickConfigResult))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CCompany))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CDomain))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CDevice[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CDevice))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CSipConfiguration))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CDevice>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CMiniData[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CMiniData))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CSearchResult))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CContact[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CContact))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CContactInfo[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CContactInfo))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CDirectoryInfos))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CExternalUserInfos[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CExternalUserInfos))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CMergedInfos))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CPersonalInfos))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CPresenceInfo[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CPresenceInfo))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CUserInfos))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CContact>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<bool>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CContactsList))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CAdminUser[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CAdminUser))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CAdminRole))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CRole[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CRole))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CApplication[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CApplication))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CCompany[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CDomain[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CToken))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CGroup[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CGroup))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CDirectory[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CDirectory))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CSyncResult))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CAuthorization[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CAuthorization))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CPbxLink[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CPbxLink))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CDialingPlan))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CDialingPlanRule[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CDialingPlanRule))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CDialingPlan[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CBotsGroup))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CCallbackGroup[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CCallbackGroup))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CCallbackGroupRule[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CCallbackGroupRule))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CCollaborationServer[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CCollaborationServer))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CIntercomGroup[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CIntercomGroup))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CMailServer[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CMailServer))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CPhoneQueue[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CPhoneQueue))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CScript[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(System.ServiceProcess.ServiceControllerStatus))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(string[]))]
        object TWS_GetDefaultObject(string typeName, string parameter, string guidDomain);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetDefaultObject", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetDefaultObjectResponse")]
        System.Threading.Tasks.Task<object> TWS_GetDefaultObjectAsync(string typeName, string parameter, string guidDomain);

        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_InitDefaultData", ReplyAction="http://telvirex.fr/IAdminService/TWS_InitDefaultDataResponse")]
        int TWS_InitDefaultData(TWS_Constants.ETwsVariant variant);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_InitDefaultData", ReplyAction="http://telvirex.fr/IAdminService/TWS_InitDefaultDataResponse")]
        System.Threading.Tasks.Task<int> TWS_InitDefaultDataAsync(TWS_Constants.ETwsVariant variant);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetConfigPath", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetConfigPathResponse")]
        string TWS_GetConfigPath();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetConfigPath", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetConfigPathResponse")]
        System.Threading.Tasks.Task<string> TWS_GetConfigPathAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetVersion", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetVersionResponse")]
        string TWS_GetVersion();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetVersion", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetVersionResponse")]
        System.Threading.Tasks.Task<string> TWS_GetVersionAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetAdminMenu", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetAdminMenuResponse")]
        string TWS_GetAdminMenu();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetAdminMenu", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetAdminMenuResponse")]
        System.Threading.Tasks.Task<string> TWS_GetAdminMenuAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_RunQuickConfig", ReplyAction="http://telvirex.fr/IAdminService/TWS_RunQuickConfigResponse")]
        TWS_Database.CQuickConfigResult TWS_RunQuickConfig(string companyName, string domainName, string pbxType, string pbxIpAddress, int dialingPlanInternalLength, string dialingPlanLocalCountryPrefix, string dialingPlanExternalPrefix, string dialingPlanInternationalPrefix, string username, string encryptedPassword);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_RunQuickConfig", ReplyAction="http://telvirex.fr/IAdminService/TWS_RunQuickConfigResponse")]
        System.Threading.Tasks.Task<TWS_Database.CQuickConfigResult> TWS_RunQuickConfigAsync(string companyName, string domainName, string pbxType, string pbxIpAddress, int dialingPlanInternalLength, string dialingPlanLocalCountryPrefix, string dialingPlanExternalPrefix, string dialingPlanInternationalPrefix, string username, string encryptedPassword);

        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetHiddenItems", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetHiddenItemsResponse")]
        string[] TWS_GetHiddenItems(string guidDomain);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetHiddenItems", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetHiddenItemsResponse")]
        System.Threading.Tasks.Task<string[]> TWS_GetHiddenItemsAsync(string guidDomain);

        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetDevicesByDomain", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetDevicesByDomainResponse")]
        TWS_Database.CDevice[] TWS_GetDevicesByDomain(string guidDomain);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetDevicesByDomain", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetDevicesByDomainResponse")]
        System.Threading.Tasks.Task<TWS_Database.CDevice[]> TWS_GetDevicesByDomainAsync(string guidDomain);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_SaveDevice", ReplyAction="http://telvirex.fr/IAdminService/TWS_SaveDeviceResponse")]
        TWS_Database.CResult<TWS_Database.CDevice> TWS_SaveDevice(TWS_Database.CDevice device);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_SaveDevice", ReplyAction="http://telvirex.fr/IAdminService/TWS_SaveDeviceResponse")]
        System.Threading.Tasks.Task<TWS_Database.CResult<TWS_Database.CDevice>> TWS_SaveDeviceAsync(TWS_Database.CDevice device);

        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GenerateLicencesReport", ReplyAction="http://telvirex.fr/IAdminService/TWS_GenerateLicencesReportResponse")]
        string TWS_GenerateLicencesReport();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GenerateLicencesReport", ReplyAction="http://telvirex.fr/IAdminService/TWS_GenerateLicencesReportResponse")]
        System.Threading.Tasks.Task<string> TWS_GenerateLicencesReportAsync();

        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetAuthorizedMiniDataBySomeone", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetAuthorizedMiniDataBySomeoneResponse")]
        TWS_Database.CMiniData[] TWS_GetAuthorizedMiniDataBySomeone(TWS_Constants.EGuidType guidWhoType, string guidWho, TWS_Constants.EGuidType[] guidWhatTypes, string guidDomain);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetAuthorizedMiniDataBySomeone", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetAuthorizedMiniDataBySomeoneResponse")]
        System.Threading.Tasks.Task<TWS_Database.CMiniData[]> TWS_GetAuthorizedMiniDataBySomeoneAsync(TWS_Constants.EGuidType guidWhoType, string guidWho, TWS_Constants.EGuidType[] guidWhatTypes, string guidDomain);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetUsers", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetUsersResponse")]
        TWS_Database.CSearchResult TWS_GetUsers(string domainGuid, int page, int count, string sortBy, string sortDirection, string search);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetUsers", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetUsersResponse")]
        System.Threading.Tasks.Task<TWS_Database.CSearchResult> TWS_GetUsersAsync(string domainGuid, int page, int count, string sortBy, string sortDirection, string search);

        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetUsersByPbxLink", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetUsersByPbxLinkResponse")]
        TWS_Database.CSearchResult TWS_GetUsersByPbxLink(string domainGuid, string pbxLinkGuid, int page, int count, string sortBy, string sortDirection, string search);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetUsersByPbxLink", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetUsersByPbxLinkResponse")]
        System.Threading.Tasks.Task<TWS_Database.CSearchResult> TWS_GetUsersByPbxLinkAsync(string domainGuid, string pbxLinkGuid, int page, int count, string sortBy, string sortDirection, string search);

        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetUsersByPbxType", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetUsersByPbxTypeResponse")]
        TWS_Database.CSearchResult TWS_GetUsersByPbxType(string domainGuid, TWS_Constants.EPbxType pbxType, int page, int count, string sortBy, string sortDirection, string search);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetUsersByPbxType", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetUsersByPbxTypeResponse")]
        System.Threading.Tasks.Task<TWS_Database.CSearchResult> TWS_GetUsersByPbxTypeAsync(string domainGuid, TWS_Constants.EPbxType pbxType, int page, int count, string sortBy, string sortDirection, string search);

        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetUsersForAdmin", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetUsersForAdminResponse")]
        TWS_Database.CSearchResult TWS_GetUsersForAdmin(string domainGuid, int page, int count, string search);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetUsersForAdmin", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetUsersForAdminResponse")]
        System.Threading.Tasks.Task<TWS_Database.CSearchResult> TWS_GetUsersForAdminAsync(string domainGuid, int page, int count, string search);

        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetUser", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetUserResponse")]
        TWS_Database.CResult<TWS_Database.CContact> TWS_GetUser(string domainGuid, string userGuid);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetUser", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetUserResponse")]
        System.Threading.Tasks.Task<TWS_Database.CResult<TWS_Database.CContact>> TWS_GetUserAsync(string domainGuid, string userGuid);

        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_CheckUniqueUsername", ReplyAction="http://telvirex.fr/IAdminService/TWS_CheckUniqueUsernameResponse")]
        TWS_Database.CResult<bool> TWS_CheckUniqueUsername(string userGuid, string username);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_CheckUniqueUsername", ReplyAction="http://telvirex.fr/IAdminService/TWS_CheckUniqueUsernameResponse")]
        System.Threading.Tasks.Task<TWS_Database.CResult<bool>> TWS_CheckUniqueUsernameAsync(string userGuid, string username);

        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_CheckUniqueDeviceNumber", ReplyAction="http://telvirex.fr/IAdminService/TWS_CheckUniqueDeviceNumberResponse")]
        TWS_Database.CResult<bool> TWS_CheckUniqueDeviceNumber(string userGuid, string domainGuid, string number);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_CheckUniqueDeviceNumber", ReplyAction="http://telvirex.fr/IAdminService/TWS_CheckUniqueDeviceNumberResponse")]
        System.Threading.Tasks.Task<TWS_Database.CResult<bool>> TWS_CheckUniqueDeviceNumberAsync(string userGuid, string domainGuid, string number);

        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetMiniParameter", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetMiniParameterResponse")]
        TWS_Database.CMiniParameter TWS_GetMiniParameter(string parameterName, string userGuid, string domainGuid);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetMiniParameter", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetMiniParameterResponse")]
        System.Threading.Tasks.Task<TWS_Database.CMiniParameter> TWS_GetMiniParameterAsync(string parameterName, string userGuid, string domainGuid);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetParameterValue", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetParameterValueResponse")]
        string TWS_GetParameterValue(string parameterName, string defaultValue, string guidUserOrDomain, string appShortName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetParameterValue", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetParameterValueResponse")]
        System.Threading.Tasks.Task<string> TWS_GetParameterValueAsync(string parameterName, string defaultValue, string guidUserOrDomain, string appShortName);

        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_SetMiniParameter", ReplyAction="http://telvirex.fr/IAdminService/TWS_SetMiniParameterResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CDevice>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CContact>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<bool>))]
        TWS_Database.CResult TWS_SetMiniParameter(string userGuid, TWS_Database.CMiniParameter miniParameter);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_SetMiniParameter", ReplyAction="http://telvirex.fr/IAdminService/TWS_SetMiniParameterResponse")]
        System.Threading.Tasks.Task<TWS_Database.CResult> TWS_SetMiniParameterAsync(string userGuid, TWS_Database.CMiniParameter miniParameter);

        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_CreateContactsList", ReplyAction="http://telvirex.fr/IAdminService/TWS_CreateContactsListResponse")]
        TWS_Database.CContactsList TWS_CreateContactsList(string userGuid, TWS_Database.CContactsList contactsList);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_CreateContactsList", ReplyAction="http://telvirex.fr/IAdminService/TWS_CreateContactsListResponse")]
        System.Threading.Tasks.Task<TWS_Database.CContactsList> TWS_CreateContactsListAsync(string userGuid, TWS_Database.CContactsList contactsList);

        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_AddPersonsInContactsList", ReplyAction="http://telvirex.fr/IAdminService/TWS_AddPersonsInContactsListResponse")]
        TWS_Database.CContact[] TWS_AddPersonsInContactsList(string userGuid, string guidContactsList, string[] guidPersons);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_AddPersonsInContactsList", ReplyAction="http://telvirex.fr/IAdminService/TWS_AddPersonsInContactsListResponse")]
        System.Threading.Tasks.Task<TWS_Database.CContact[]> TWS_AddPersonsInContactsListAsync(string userGuid, string guidContactsList, string[] guidPersons);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetMiniData", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetMiniDataResponse")]
        TWS_Database.CMiniData[] TWS_GetMiniData(TWS_Constants.EGuidType type, string[] guids);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetMiniData", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetMiniDataResponse")]
        System.Threading.Tasks.Task<TWS_Database.CMiniData[]> TWS_GetMiniDataAsync(TWS_Constants.EGuidType type, string[] guids);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetMiniDataByDomain", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetMiniDataByDomainResponse")]
        TWS_Database.CMiniData[] TWS_GetMiniDataByDomain(TWS_Constants.EGuidType[] guidTypes, string guidDomain);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetMiniDataByDomain", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetMiniDataByDomainResponse")]
        System.Threading.Tasks.Task<TWS_Database.CMiniData[]> TWS_GetMiniDataByDomainAsync(TWS_Constants.EGuidType[] guidTypes, string guidDomain);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetDeviceUse", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetDeviceUseResponse")]
        TWS_Database.CMiniData[] TWS_GetDeviceUse(string deviceNumber, string guidDomain);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetDeviceUse", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetDeviceUseResponse")]
        System.Threading.Tasks.Task<TWS_Database.CMiniData[]> TWS_GetDeviceUseAsync(string deviceNumber, string guidDomain);

        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetAllAdminUsers", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetAllAdminUsersResponse")]
        TWS_Database.CAdminUser[] TWS_GetAllAdminUsers();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetAllAdminUsers", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetAllAdminUsersResponse")]
        System.Threading.Tasks.Task<TWS_Database.CAdminUser[]> TWS_GetAllAdminUsersAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_CheckAdminUser", ReplyAction="http://telvirex.fr/IAdminService/TWS_CheckAdminUserResponse")]
        TWS_Database.CAdminUser TWS_CheckAdminUser(string username, string password);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_CheckAdminUser", ReplyAction="http://telvirex.fr/IAdminService/TWS_CheckAdminUserResponse")]
        System.Threading.Tasks.Task<TWS_Database.CAdminUser> TWS_CheckAdminUserAsync(string username, string password);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_SaveAdminUser", ReplyAction="http://telvirex.fr/IAdminService/TWS_SaveAdminUserResponse")]
        TWS_Database.CAdminUser TWS_SaveAdminUser(TWS_Database.CAdminUser adminUser);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_SaveAdminUser", ReplyAction="http://telvirex.fr/IAdminService/TWS_SaveAdminUserResponse")]
        System.Threading.Tasks.Task<TWS_Database.CAdminUser> TWS_SaveAdminUserAsync(TWS_Database.CAdminUser adminUser);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_DeleteAdminUsers", ReplyAction="http://telvirex.fr/IAdminService/TWS_DeleteAdminUsersResponse")]
        int TWS_DeleteAdminUsers(string[] guidsAdminUsers);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_DeleteAdminUsers", ReplyAction="http://telvirex.fr/IAdminService/TWS_DeleteAdminUsersResponse")]
        System.Threading.Tasks.Task<int> TWS_DeleteAdminUsersAsync(string[] guidsAdminUsers);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetAllApplications", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetAllApplicationsResponse")]
        TWS_Database.CApplication[] TWS_GetAllApplications();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetAllApplications", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetAllApplicationsResponse")]
        System.Threading.Tasks.Task<TWS_Database.CApplication[]> TWS_GetAllApplicationsAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetClientApplications", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetClientApplicationsResponse")]
        TWS_Database.CApplication[] TWS_GetClientApplications();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetClientApplications", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetClientApplicationsResponse")]
        System.Threading.Tasks.Task<TWS_Database.CApplication[]> TWS_GetClientApplicationsAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetApplicationByShortName", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetApplicationByShortNameResponse")]
        TWS_Database.CApplication TWS_GetApplicationByShortName(string shortName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetApplicationByShortName", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetApplicationByShortNameResponse")]
        System.Threading.Tasks.Task<TWS_Database.CApplication> TWS_GetApplicationByShortNameAsync(string shortName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_SaveApplication", ReplyAction="http://telvirex.fr/IAdminService/TWS_SaveApplicationResponse")]
        TWS_Database.CApplication TWS_SaveApplication(TWS_Database.CApplication application);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_SaveApplication", ReplyAction="http://telvirex.fr/IAdminService/TWS_SaveApplicationResponse")]
        System.Threading.Tasks.Task<TWS_Database.CApplication> TWS_SaveApplicationAsync(TWS_Database.CApplication application);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_DeleteApplications", ReplyAction="http://telvirex.fr/IAdminService/TWS_DeleteApplicationsResponse")]
        int TWS_DeleteApplications(string[] guidsApplications);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_DeleteApplications", ReplyAction="http://telvirex.fr/IAdminService/TWS_DeleteApplicationsResponse")]
        System.Threading.Tasks.Task<int> TWS_DeleteApplicationsAsync(string[] guidsApplications);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetAllCompanies", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetAllCompaniesResponse")]
        TWS_Database.CCompany[] TWS_GetAllCompanies();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetAllCompanies", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetAllCompaniesResponse")]
        System.Threading.Tasks.Task<TWS_Database.CCompany[]> TWS_GetAllCompaniesAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_SaveCompany", ReplyAction="http://telvirex.fr/IAdminService/TWS_SaveCompanyResponse")]
        TWS_Database.CCompany TWS_SaveCompany(TWS_Database.CCompany company);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_SaveCompany", ReplyAction="http://telvirex.fr/IAdminService/TWS_SaveCompanyResponse")]
        System.Threading.Tasks.Task<TWS_Database.CCompany> TWS_SaveCompanyAsync(TWS_Database.CCompany company);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_DeleteCompanies", ReplyAction="http://telvirex.fr/IAdminService/TWS_DeleteCompaniesResponse")]
        int TWS_DeleteCompanies(string[] guidsCompanies);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_DeleteCompanies", ReplyAction="http://telvirex.fr/IAdminService/TWS_DeleteCompaniesResponse")]
        System.Threading.Tasks.Task<int> TWS_DeleteCompaniesAsync(string[] guidsCompanies);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetCompanyByGuid", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetCompanyByGuidResponse")]
        TWS_Database.CCompany TWS_GetCompanyByGuid(string guidCompany);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetCompanyByGuid", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetCompanyByGuidResponse")]
        System.Threading.Tasks.Task<TWS_Database.CCompany> TWS_GetCompanyByGuidAsync(string guidCompany);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetDomainsByCompany", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetDomainsByCompanyResponse")]
        TWS_Database.CDomain[] TWS_GetDomainsByCompany(string guidCompany);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetDomainsByCompany", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetDomainsByCompanyResponse")]
        System.Threading.Tasks.Task<TWS_Database.CDomain[]> TWS_GetDomainsByCompanyAsync(string guidCompany);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_CreateDomain", ReplyAction="http://telvirex.fr/IAdminService/TWS_CreateDomainResponse")]
        TWS_Database.CDomain TWS_CreateDomain(TWS_Database.CDomain domain, int dialingPlanInternalLength, string dialingPlanLocalCountryPrefix, string dialingPlanExternalPrefix, string dialingPlanInternationalPrefix);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_CreateDomain", ReplyAction="http://telvirex.fr/IAdminService/TWS_CreateDomainResponse")]
        System.Threading.Tasks.Task<TWS_Database.CDomain> TWS_CreateDomainAsync(TWS_Database.CDomain domain, int dialingPlanInternalLength, string dialingPlanLocalCountryPrefix, string dialingPlanExternalPrefix, string dialingPlanInternationalPrefix);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_SaveDomain", ReplyAction="http://telvirex.fr/IAdminService/TWS_SaveDomainResponse")]
        TWS_Database.CDomain TWS_SaveDomain(TWS_Database.CDomain domain);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_SaveDomain", ReplyAction="http://telvirex.fr/IAdminService/TWS_SaveDomainResponse")]
        System.Threading.Tasks.Task<TWS_Database.CDomain> TWS_SaveDomainAsync(TWS_Database.CDomain domain);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_DeleteDomains", ReplyAction="http://telvirex.fr/IAdminService/TWS_DeleteDomainsResponse")]
        int TWS_DeleteDomains(string[] guidsDomains);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_DeleteDomains", ReplyAction="http://telvirex.fr/IAdminService/TWS_DeleteDomainsResponse")]
        System.Threading.Tasks.Task<int> TWS_DeleteDomainsAsync(string[] guidsDomains);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetTokenByUser", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetTokenByUserResponse")]
        TWS_Database.CToken TWS_GetTokenByUser(string guidUser);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetTokenByUser", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetTokenByUserResponse")]
        System.Threading.Tasks.Task<TWS_Database.CToken> TWS_GetTokenByUserAsync(string guidUser);

        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetUserByDeviceNumber", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetUserByDeviceNumberResponse")]
        TWS_Database.CContact TWS_GetUserByDeviceNumber(string deviceNumber, string guidDomain);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetUserByDeviceNumber", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetUserByDeviceNumberResponse")]
        System.Threading.Tasks.Task<TWS_Database.CContact> TWS_GetUserByDeviceNumberAsync(string deviceNumber, string guidDomain);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetUserByUserName", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetUserByUserNameResponse")]
        TWS_Database.CContact TWS_GetUserByUserName(string userName, string guidDomain);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetUserByUserName", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetUserByUserNameResponse")]
        System.Threading.Tasks.Task<TWS_Database.CContact> TWS_GetUserByUserNameAsync(string userName, string guidDomain);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetUsersByDomain", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetUsersByDomainResponse")]
        TWS_Database.CContact[] TWS_GetUsersByDomain(string guidDomain);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetUsersByDomain", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetUsersByDomainResponse")]
        System.Threading.Tasks.Task<TWS_Database.CContact[]> TWS_GetUsersByDomainAsync(string guidDomain);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetUsersByDomainAndPbxLink", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetUsersByDomainAndPbxLinkResponse")]
        TWS_Database.CContact[] TWS_GetUsersByDomainAndPbxLink(string guidDomain, string guidPbxLink);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetUsersByDomainAndPbxLink", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetUsersByDomainAndPbxLinkResponse")]
        System.Threading.Tasks.Task<TWS_Database.CContact[]> TWS_GetUsersByDomainAndPbxLinkAsync(string guidDomain, string guidPbxLink);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_CountUsersByDomain", ReplyAction="http://telvirex.fr/IAdminService/TWS_CountUsersByDomainResponse")]
        int TWS_CountUsersByDomain(string guidDomain);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_CountUsersByDomain", ReplyAction="http://telvirex.fr/IAdminService/TWS_CountUsersByDomainResponse")]
        System.Threading.Tasks.Task<int> TWS_CountUsersByDomainAsync(string guidDomain);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_SaveUser", ReplyAction="http://telvirex.fr/IAdminService/TWS_SaveUserResponse")]
        TWS_Database.CContact TWS_SaveUser(TWS_Database.CContact user);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_SaveUser", ReplyAction="http://telvirex.fr/IAdminService/TWS_SaveUserResponse")]
        System.Threading.Tasks.Task<TWS_Database.CContact> TWS_SaveUserAsync(TWS_Database.CContact user);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_SaveContact", ReplyAction="http://telvirex.fr/IAdminService/TWS_SaveContactResponse")]
        TWS_Database.CContact TWS_SaveContact(TWS_Database.CContact contact);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_SaveContact", ReplyAction="http://telvirex.fr/IAdminService/TWS_SaveContactResponse")]
        System.Threading.Tasks.Task<TWS_Database.CContact> TWS_SaveContactAsync(TWS_Database.CContact contact);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_DeleteUsers", ReplyAction="http://telvirex.fr/IAdminService/TWS_DeleteUsersResponse")]
        int TWS_DeleteUsers(string[] guidsUsers);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_DeleteUsers", ReplyAction="http://telvirex.fr/IAdminService/TWS_DeleteUsersResponse")]
        System.Threading.Tasks.Task<int> TWS_DeleteUsersAsync(string[] guidsUsers);

        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_DeleteDisabledUsers", ReplyAction="http://telvirex.fr/IAdminService/TWS_DeleteDisabledUsersResponse")]
        int TWS_DeleteDisabledUsers(string guidDomain);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_DeleteDisabledUsers", ReplyAction="http://telvirex.fr/IAdminService/TWS_DeleteDisabledUsersResponse")]
        System.Threading.Tasks.Task<int> TWS_DeleteDisabledUsersAsync(string guidDomain);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_DisableUsers", ReplyAction="http://telvirex.fr/IAdminService/TWS_DisableUsersResponse")]
        int TWS_DisableUsers(string guidDomain);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_DisableUsers", ReplyAction="http://telvirex.fr/IAdminService/TWS_DisableUsersResponse")]
        System.Threading.Tasks.Task<int> TWS_DisableUsersAsync(string guidDomain);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_EnableUsers", ReplyAction="http://telvirex.fr/IAdminService/TWS_EnableUsersResponse")]
        int TWS_EnableUsers(string guidDomain);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_EnableUsers", ReplyAction="http://telvirex.fr/IAdminService/TWS_EnableUsersResponse")]
        System.Threading.Tasks.Task<int> TWS_EnableUsersAsync(string guidDomain);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetGroupsByDomain", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetGroupsByDomainResponse")]
        TWS_Database.CGroup[] TWS_GetGroupsByDomain(string guidDomain);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetGroupsByDomain", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetGroupsByDomainResponse")]
        System.Threading.Tasks.Task<TWS_Database.CGroup[]> TWS_GetGroupsByDomainAsync(string guidDomain);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_SaveGroup", ReplyAction="http://telvirex.fr/IAdminService/TWS_SaveGroupResponse")]
        TWS_Database.CGroup TWS_SaveGroup(TWS_Database.CGroup group);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_SaveGroup", ReplyAction="http://telvirex.fr/IAdminService/TWS_SaveGroupResponse")]
        System.Threading.Tasks.Task<TWS_Database.CGroup> TWS_SaveGroupAsync(TWS_Database.CGroup group);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_DeleteGroups", ReplyAction="http://telvirex.fr/IAdminService/TWS_DeleteGroupsResponse")]
        int TWS_DeleteGroups(string[] guidsGroups);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_DeleteGroups", ReplyAction="http://telvirex.fr/IAdminService/TWS_DeleteGroupsResponse")]
        System.Threading.Tasks.Task<int> TWS_DeleteGroupsAsync(string[] guidsGroups);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetUsersGuidsByGroup", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetUsersGuidsByGroupResponse")]
        string[] TWS_GetUsersGuidsByGroup(string guidGroup);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetUsersGuidsByGroup", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetUsersGuidsByGroupResponse")]
        System.Threading.Tasks.Task<string[]> TWS_GetUsersGuidsByGroupAsync(string guidGroup);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetGroupsGuidsByUser", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetGroupsGuidsByUserResponse")]
        string[] TWS_GetGroupsGuidsByUser(string guidUser);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetGroupsGuidsByUser", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetGroupsGuidsByUserResponse")]
        System.Threading.Tasks.Task<string[]> TWS_GetGroupsGuidsByUserAsync(string guidUser);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_AddUsersToGroup", ReplyAction="http://telvirex.fr/IAdminService/TWS_AddUsersToGroupResponse")]
        int TWS_AddUsersToGroup(string[] guidsUsers, string guidGroup);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_AddUsersToGroup", ReplyAction="http://telvirex.fr/IAdminService/TWS_AddUsersToGroupResponse")]
        System.Threading.Tasks.Task<int> TWS_AddUsersToGroupAsync(string[] guidsUsers, string guidGroup);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_AddUserToGroups", ReplyAction="http://telvirex.fr/IAdminService/TWS_AddUserToGroupsResponse")]
        int TWS_AddUserToGroups(string guidUser, string[] guidsGroups);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_AddUserToGroups", ReplyAction="http://telvirex.fr/IAdminService/TWS_AddUserToGroupsResponse")]
        System.Threading.Tasks.Task<int> TWS_AddUserToGroupsAsync(string guidUser, string[] guidsGroups);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_RemoveUsersFromGroup", ReplyAction="http://telvirex.fr/IAdminService/TWS_RemoveUsersFromGroupResponse")]
        int TWS_RemoveUsersFromGroup(string[] guidsUsers, string guidGroup);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_RemoveUsersFromGroup", ReplyAction="http://telvirex.fr/IAdminService/TWS_RemoveUsersFromGroupResponse")]
        System.Threading.Tasks.Task<int> TWS_RemoveUsersFromGroupAsync(string[] guidsUsers, string guidGroup);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_RemoveUserFromGroups", ReplyAction="http://telvirex.fr/IAdminService/TWS_RemoveUserFromGroupsResponse")]
        int TWS_RemoveUserFromGroups(string guidUser, string[] guidsGroups);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_RemoveUserFromGroups", ReplyAction="http://telvirex.fr/IAdminService/TWS_RemoveUserFromGroupsResponse")]
        System.Threading.Tasks.Task<int> TWS_RemoveUserFromGroupsAsync(string guidUser, string[] guidsGroups);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetUserImportsByDomain", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetUserImportsByDomainResponse")]
        TWS_Database.CDirectory[] TWS_GetUserImportsByDomain(string guidDomain);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetUserImportsByDomain", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetUserImportsByDomainResponse")]
        System.Threading.Tasks.Task<TWS_Database.CDirectory[]> TWS_GetUserImportsByDomainAsync(string guidDomain);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetDirectoriesByDomain", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetDirectoriesByDomainResponse")]
        TWS_Database.CDirectory[] TWS_GetDirectoriesByDomain(string guidDomain);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetDirectoriesByDomain", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetDirectoriesByDomainResponse")]
        System.Threading.Tasks.Task<TWS_Database.CDirectory[]> TWS_GetDirectoriesByDomainAsync(string guidDomain);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetDirectoryByGuid", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetDirectoryByGuidResponse")]
        TWS_Database.CDirectory TWS_GetDirectoryByGuid(string guidDirectory);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetDirectoryByGuid", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetDirectoryByGuidResponse")]
        System.Threading.Tasks.Task<TWS_Database.CDirectory> TWS_GetDirectoryByGuidAsync(string guidDirectory);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_SaveDirectory", ReplyAction="http://telvirex.fr/IAdminService/TWS_SaveDirectoryResponse")]
        TWS_Database.CDirectory TWS_SaveDirectory(TWS_Database.CDirectory directory);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_SaveDirectory", ReplyAction="http://telvirex.fr/IAdminService/TWS_SaveDirectoryResponse")]
        System.Threading.Tasks.Task<TWS_Database.CDirectory> TWS_SaveDirectoryAsync(TWS_Database.CDirectory directory);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_SaveDirectoryWithSource", ReplyAction="http://telvirex.fr/IAdminService/TWS_SaveDirectoryWithSourceResponse")]
        TWS_Database.CDirectory TWS_SaveDirectoryWithSource(TWS_Database.CDirectory directory, byte[] dataFile, string fileExtension);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_SaveDirectoryWithSource", ReplyAction="http://telvirex.fr/IAdminService/TWS_SaveDirectoryWithSourceResponse")]
        System.Threading.Tasks.Task<TWS_Database.CDirectory> TWS_SaveDirectoryWithSourceAsync(TWS_Database.CDirectory directory, byte[] dataFile, string fileExtension);

        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_DeleteDirectories", ReplyAction="http://telvirex.fr/IAdminService/TWS_DeleteDirectoriesResponse")]
        int TWS_DeleteDirectories(string[] guidsDirectories);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_DeleteDirectories", ReplyAction="http://telvirex.fr/IAdminService/TWS_DeleteDirectoriesResponse")]
        System.Threading.Tasks.Task<int> TWS_DeleteDirectoriesAsync(string[] guidsDirectories);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetGoogleAppsFile", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetGoogleAppsFileResponse")]
        TWS_Database.CResult<bool> TWS_GetGoogleAppsFile(string guidDirectory, string domainGuid);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetGoogleAppsFile", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetGoogleAppsFileResponse")]
        System.Threading.Tasks.Task<TWS_Database.CResult<bool>> TWS_GetGoogleAppsFileAsync(string guidDirectory, string domainGuid);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetAuthorizedMiniDataBySomething", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetAuthorizedMiniDataBySomethingResponse")]
        TWS_Database.CMiniData[] TWS_GetAuthorizedMiniDataBySomething(TWS_Constants.EGuidType guidWhatType, string guidWhat, TWS_Constants.EGuidType[] guidWhoTypes, string guidDomain);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetAuthorizedMiniDataBySomething", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetAuthorizedMiniDataBySomethingResponse")]
        System.Threading.Tasks.Task<TWS_Database.CMiniData[]> TWS_GetAuthorizedMiniDataBySomethingAsync(TWS_Constants.EGuidType guidWhatType, string guidWhat, TWS_Constants.EGuidType[] guidWhoTypes, string guidDomain);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_AddAuthorizations", ReplyAction="http://telvirex.fr/IAdminService/TWS_AddAuthorizationsResponse")]
        int TWS_AddAuthorizations(TWS_Database.CAuthorization[] authorizations);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_AddAuthorizations", ReplyAction="http://telvirex.fr/IAdminService/TWS_AddAuthorizationsResponse")]
        System.Threading.Tasks.Task<int> TWS_AddAuthorizationsAsync(TWS_Database.CAuthorization[] authorizations);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_RemoveAuthorizations", ReplyAction="http://telvirex.fr/IAdminService/TWS_RemoveAuthorizationsResponse")]
        int TWS_RemoveAuthorizations(string[] guidsWho, string guidWhat, TWS_Constants.EGuidType guidWhatType);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_RemoveAuthorizations", ReplyAction="http://telvirex.fr/IAdminService/TWS_RemoveAuthorizationsResponse")]
        System.Threading.Tasks.Task<int> TWS_RemoveAuthorizationsAsync(string[] guidsWho, string guidWhat, TWS_Constants.EGuidType guidWhatType);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_DeleteAuthorizations", ReplyAction="http://telvirex.fr/IAdminService/TWS_DeleteAuthorizationsResponse")]
        int TWS_DeleteAuthorizations(string[] guidsAuthorizations);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_DeleteAuthorizations", ReplyAction="http://telvirex.fr/IAdminService/TWS_DeleteAuthorizationsResponse")]
        System.Threading.Tasks.Task<int> TWS_DeleteAuthorizationsAsync(string[] guidsAuthorizations);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetPbxLinksByDomain", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetPbxLinksByDomainResponse")]
        TWS_Database.CPbxLink[] TWS_GetPbxLinksByDomain(string guidDomain);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetPbxLinksByDomain", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetPbxLinksByDomainResponse")]
        System.Threading.Tasks.Task<TWS_Database.CPbxLink[]> TWS_GetPbxLinksByDomainAsync(string guidDomain);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetPbxLinksByProtocol", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetPbxLinksByProtocolResponse")]
        TWS_Database.CPbxLink[] TWS_GetPbxLinksByProtocol(string guidDomain, TWS_Constants.EProtocol protocol);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetPbxLinksByProtocol", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetPbxLinksByProtocolResponse")]
        System.Threading.Tasks.Task<TWS_Database.CPbxLink[]> TWS_GetPbxLinksByProtocolAsync(string guidDomain, TWS_Constants.EProtocol protocol);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_SavePbxLink", ReplyAction="http://telvirex.fr/IAdminService/TWS_SavePbxLinkResponse")]
        TWS_Database.CPbxLink TWS_SavePbxLink(TWS_Database.CPbxLink pbxLink);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_SavePbxLink", ReplyAction="http://telvirex.fr/IAdminService/TWS_SavePbxLinkResponse")]
        System.Threading.Tasks.Task<TWS_Database.CPbxLink> TWS_SavePbxLinkAsync(TWS_Database.CPbxLink pbxLink);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_DeletePbxLinks", ReplyAction="http://telvirex.fr/IAdminService/TWS_DeletePbxLinksResponse")]
        int TWS_DeletePbxLinks(string[] guidsPbxLinks);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_DeletePbxLinks", ReplyAction="http://telvirex.fr/IAdminService/TWS_DeletePbxLinksResponse")]
        System.Threading.Tasks.Task<int> TWS_DeletePbxLinksAsync(string[] guidsPbxLinks);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetUsernamesUsedPbxLink", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetUsernamesUsedPbxLinkResponse")]
        string[] TWS_GetUsernamesUsedPbxLink(string guidPbxLink);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetUsernamesUsedPbxLink", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetUsernamesUsedPbxLinkResponse")]
        System.Threading.Tasks.Task<string[]> TWS_GetUsernamesUsedPbxLinkAsync(string guidPbxLink);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetDialingPlanByDomain", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetDialingPlanByDomainResponse")]
        TWS_Database.CDialingPlan TWS_GetDialingPlanByDomain(string guidDomain);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetDialingPlanByDomain", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetDialingPlanByDomainResponse")]
        System.Threading.Tasks.Task<TWS_Database.CDialingPlan> TWS_GetDialingPlanByDomainAsync(string guidDomain);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetDialingPlan", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetDialingPlanResponse")]
        TWS_Database.CDialingPlan TWS_GetDialingPlan(string guidDomain, string guid);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetDialingPlan", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetDialingPlanResponse")]
        System.Threading.Tasks.Task<TWS_Database.CDialingPlan> TWS_GetDialingPlanAsync(string guidDomain, string guid);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetDialingPlansByDomain", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetDialingPlansByDomainResponse")]
        TWS_Database.CDialingPlan[] TWS_GetDialingPlansByDomain(string guidDomain);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetDialingPlansByDomain", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetDialingPlansByDomainResponse")]
        System.Threading.Tasks.Task<TWS_Database.CDialingPlan[]> TWS_GetDialingPlansByDomainAsync(string guidDomain);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_SaveDialingPlan", ReplyAction="http://telvirex.fr/IAdminService/TWS_SaveDialingPlanResponse")]
        TWS_Database.CDialingPlan TWS_SaveDialingPlan(TWS_Database.CDialingPlan dialingPlan);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_SaveDialingPlan", ReplyAction="http://telvirex.fr/IAdminService/TWS_SaveDialingPlanResponse")]
        System.Threading.Tasks.Task<TWS_Database.CDialingPlan> TWS_SaveDialingPlanAsync(TWS_Database.CDialingPlan dialingPlan);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_DeleteDialingPlans", ReplyAction="http://telvirex.fr/IAdminService/TWS_DeleteDialingPlansResponse")]
        int TWS_DeleteDialingPlans(string[] guidsDialingPlans);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_DeleteDialingPlans", ReplyAction="http://telvirex.fr/IAdminService/TWS_DeleteDialingPlansResponse")]
        System.Threading.Tasks.Task<int> TWS_DeleteDialingPlansAsync(string[] guidsDialingPlans);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_ImportDialingPlanRules", ReplyAction="http://telvirex.fr/IAdminService/TWS_ImportDialingPlanRulesResponse")]
        int TWS_ImportDialingPlanRules(string guidDomain, TWS_Constants.EDialingPlanRuleType type, string content);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_ImportDialingPlanRules", ReplyAction="http://telvirex.fr/IAdminService/TWS_ImportDialingPlanRulesResponse")]
        System.Threading.Tasks.Task<int> TWS_ImportDialingPlanRulesAsync(string guidDomain, TWS_Constants.EDialingPlanRuleType type, string content);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_NormalizeNumberByDialingPlan", ReplyAction="http://telvirex.fr/IAdminService/TWS_NormalizeNumberByDialingPlanResponse")]
        string TWS_NormalizeNumberByDialingPlan(string guidDomain, string guidDialingPlan, string number, TWS_Constants.EDialingPlanRuleType type, TWS_Constants.EDialingPlanRuleDirection direction, bool useCache);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_NormalizeNumberByDialingPlan", ReplyAction="http://telvirex.fr/IAdminService/TWS_NormalizeNumberByDialingPlanResponse")]
        System.Threading.Tasks.Task<string> TWS_NormalizeNumberByDialingPlanAsync(string guidDomain, string guidDialingPlan, string number, TWS_Constants.EDialingPlanRuleType type, TWS_Constants.EDialingPlanRuleDirection direction, bool useCache);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_ExportDialingPlanRules", ReplyAction="http://telvirex.fr/IAdminService/TWS_ExportDialingPlanRulesResponse")]
        int TWS_ExportDialingPlanRules(string guidDomain, TWS_Constants.EDialingPlanRuleType type);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_ExportDialingPlanRules", ReplyAction="http://telvirex.fr/IAdminService/TWS_ExportDialingPlanRulesResponse")]
        System.Threading.Tasks.Task<int> TWS_ExportDialingPlanRulesAsync(string guidDomain, TWS_Constants.EDialingPlanRuleType type);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetBotsGroupByApplicationShortName", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetBotsGroupByApplicationShortNameResponse")]
        TWS_Database.CBotsGroup TWS_GetBotsGroupByApplicationShortName(string applicationShortName, string guidDomain);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetBotsGroupByApplicationShortName", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetBotsGroupByApplicationShortNameResponse")]
        System.Threading.Tasks.Task<TWS_Database.CBotsGroup> TWS_GetBotsGroupByApplicationShortNameAsync(string applicationShortName, string guidDomain);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_SaveBotsGroup", ReplyAction="http://telvirex.fr/IAdminService/TWS_SaveBotsGroupResponse")]
        TWS_Database.CBotsGroup TWS_SaveBotsGroup(TWS_Database.CBotsGroup botsGroup);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_SaveBotsGroup", ReplyAction="http://telvirex.fr/IAdminService/TWS_SaveBotsGroupResponse")]
        System.Threading.Tasks.Task<TWS_Database.CBotsGroup> TWS_SaveBotsGroupAsync(TWS_Database.CBotsGroup botsGroup);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_DeleteBotsGroups", ReplyAction="http://telvirex.fr/IAdminService/TWS_DeleteBotsGroupsResponse")]
        int TWS_DeleteBotsGroups(string[] guidsBotsGroups);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_DeleteBotsGroups", ReplyAction="http://telvirex.fr/IAdminService/TWS_DeleteBotsGroupsResponse")]
        System.Threading.Tasks.Task<int> TWS_DeleteBotsGroupsAsync(string[] guidsBotsGroups);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetCallbackGroupsByDomain", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetCallbackGroupsByDomainResponse")]
        TWS_Database.CCallbackGroup[] TWS_GetCallbackGroupsByDomain(string guidDomain);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetCallbackGroupsByDomain", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetCallbackGroupsByDomainResponse")]
        System.Threading.Tasks.Task<TWS_Database.CCallbackGroup[]> TWS_GetCallbackGroupsByDomainAsync(string guidDomain);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_SaveCallbackGroup", ReplyAction="http://telvirex.fr/IAdminService/TWS_SaveCallbackGroupResponse")]
        TWS_Database.CCallbackGroup TWS_SaveCallbackGroup(TWS_Database.CCallbackGroup callbackGroup);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_SaveCallbackGroup", ReplyAction="http://telvirex.fr/IAdminService/TWS_SaveCallbackGroupResponse")]
        System.Threading.Tasks.Task<TWS_Database.CCallbackGroup> TWS_SaveCallbackGroupAsync(TWS_Database.CCallbackGroup callbackGroup);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_DeleteCallbackGroups", ReplyAction="http://telvirex.fr/IAdminService/TWS_DeleteCallbackGroupsResponse")]
        int TWS_DeleteCallbackGroups(string[] guidsCallbackGroups);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_DeleteCallbackGroups", ReplyAction="http://telvirex.fr/IAdminService/TWS_DeleteCallbackGroupsResponse")]
        System.Threading.Tasks.Task<int> TWS_DeleteCallbackGroupsAsync(string[] guidsCallbackGroups);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetCollaborationServersByDomain", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetCollaborationServersByDomainResponse")]
        TWS_Database.CCollaborationServer[] TWS_GetCollaborationServersByDomain(string guidDomain);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetCollaborationServersByDomain", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetCollaborationServersByDomainResponse")]
        System.Threading.Tasks.Task<TWS_Database.CCollaborationServer[]> TWS_GetCollaborationServersByDomainAsync(string guidDomain);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetCollaborationServerByGuid", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetCollaborationServerByGuidResponse")]
        TWS_Database.CCollaborationServer TWS_GetCollaborationServerByGuid(string guidCollaborationServer);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetCollaborationServerByGuid", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetCollaborationServerByGuidResponse")]
        System.Threading.Tasks.Task<TWS_Database.CCollaborationServer> TWS_GetCollaborationServerByGuidAsync(string guidCollaborationServer);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_SaveCollaborationServer", ReplyAction="http://telvirex.fr/IAdminService/TWS_SaveCollaborationServerResponse")]
        TWS_Database.CCollaborationServer TWS_SaveCollaborationServer(TWS_Database.CCollaborationServer collaborationServer);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_SaveCollaborationServer", ReplyAction="http://telvirex.fr/IAdminService/TWS_SaveCollaborationServerResponse")]
        System.Threading.Tasks.Task<TWS_Database.CCollaborationServer> TWS_SaveCollaborationServerAsync(TWS_Database.CCollaborationServer collaborationServer);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_DeleteCollaborationServers", ReplyAction="http://telvirex.fr/IAdminService/TWS_DeleteCollaborationServersResponse")]
        int TWS_DeleteCollaborationServers(string[] guidsCollaborationServers);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_DeleteCollaborationServers", ReplyAction="http://telvirex.fr/IAdminService/TWS_DeleteCollaborationServersResponse")]
        System.Threading.Tasks.Task<int> TWS_DeleteCollaborationServersAsync(string[] guidsCollaborationServers);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetIntercomGroupsByDomain", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetIntercomGroupsByDomainResponse")]
        TWS_Database.CIntercomGroup[] TWS_GetIntercomGroupsByDomain(string guidDomain);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetIntercomGroupsByDomain", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetIntercomGroupsByDomainResponse")]
        System.Threading.Tasks.Task<TWS_Database.CIntercomGroup[]> TWS_GetIntercomGroupsByDomainAsync(string guidDomain);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_SaveIntercomGroup", ReplyAction="http://telvirex.fr/IAdminService/TWS_SaveIntercomGroupResponse")]
        TWS_Database.CIntercomGroup TWS_SaveIntercomGroup(TWS_Database.CIntercomGroup intercomGroup);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_SaveIntercomGroup", ReplyAction="http://telvirex.fr/IAdminService/TWS_SaveIntercomGroupResponse")]
        System.Threading.Tasks.Task<TWS_Database.CIntercomGroup> TWS_SaveIntercomGroupAsync(TWS_Database.CIntercomGroup intercomGroup);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_DeleteIntercomGroups", ReplyAction="http://telvirex.fr/IAdminService/TWS_DeleteIntercomGroupsResponse")]
        int TWS_DeleteIntercomGroups(string[] guidsIntercomGroups);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_DeleteIntercomGroups", ReplyAction="http://telvirex.fr/IAdminService/TWS_DeleteIntercomGroupsResponse")]
        System.Threading.Tasks.Task<int> TWS_DeleteIntercomGroupsAsync(string[] guidsIntercomGroups);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetMailServersByDomain", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetMailServersByDomainResponse")]
        TWS_Database.CMailServer[] TWS_GetMailServersByDomain(string guidDomain);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetMailServersByDomain", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetMailServersByDomainResponse")]
        System.Threading.Tasks.Task<TWS_Database.CMailServer[]> TWS_GetMailServersByDomainAsync(string guidDomain);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_SaveMailServer", ReplyAction="http://telvirex.fr/IAdminService/TWS_SaveMailServerResponse")]
        TWS_Database.CMailServer TWS_SaveMailServer(TWS_Database.CMailServer mailServer);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_SaveMailServer", ReplyAction="http://telvirex.fr/IAdminService/TWS_SaveMailServerResponse")]
        System.Threading.Tasks.Task<TWS_Database.CMailServer> TWS_SaveMailServerAsync(TWS_Database.CMailServer mailServer);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_DeleteMailServers", ReplyAction="http://telvirex.fr/IAdminService/TWS_DeleteMailServersResponse")]
        int TWS_DeleteMailServers(string[] guidsMailServers);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_DeleteMailServers", ReplyAction="http://telvirex.fr/IAdminService/TWS_DeleteMailServersResponse")]
        System.Threading.Tasks.Task<int> TWS_DeleteMailServersAsync(string[] guidsMailServers);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetPhoneQueuesByDomain", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetPhoneQueuesByDomainResponse")]
        TWS_Database.CPhoneQueue[] TWS_GetPhoneQueuesByDomain(string guidDomain);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetPhoneQueuesByDomain", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetPhoneQueuesByDomainResponse")]
        System.Threading.Tasks.Task<TWS_Database.CPhoneQueue[]> TWS_GetPhoneQueuesByDomainAsync(string guidDomain);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_SavePhoneQueue", ReplyAction="http://telvirex.fr/IAdminService/TWS_SavePhoneQueueResponse")]
        TWS_Database.CPhoneQueue TWS_SavePhoneQueue(TWS_Database.CPhoneQueue phoneQueue);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_SavePhoneQueue", ReplyAction="http://telvirex.fr/IAdminService/TWS_SavePhoneQueueResponse")]
        System.Threading.Tasks.Task<TWS_Database.CPhoneQueue> TWS_SavePhoneQueueAsync(TWS_Database.CPhoneQueue phoneQueue);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_DeletePhoneQueues", ReplyAction="http://telvirex.fr/IAdminService/TWS_DeletePhoneQueuesResponse")]
        int TWS_DeletePhoneQueues(string[] guidsPhoneQueues);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_DeletePhoneQueues", ReplyAction="http://telvirex.fr/IAdminService/TWS_DeletePhoneQueuesResponse")]
        System.Threading.Tasks.Task<int> TWS_DeletePhoneQueuesAsync(string[] guidsPhoneQueues);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetScriptsByDomain", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetScriptsByDomainResponse")]
        TWS_Database.CScript[] TWS_GetScriptsByDomain(string guidDomain);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://telvirex.fr/IAdminService/TWS_GetScriptsByDomain", ReplyAction="http://telvirex.fr/IAdminService/TWS_GetScriptsByDomainResponse")]
        System.Threading.Tasks.Task<TWS_Database.CScript[]> TWS_GetScriptsByDomainAsync(string guidDomain);
    }
}
