#pragma warning disable 1591

namespace BelmeRa {
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="BelmeRa.IUserService")]
    public interface IUserService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_Test", ReplyAction="http://tempuri.org/IUserService/TWS_TestResponse")]
        string TWS_Test(string username);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_Test", ReplyAction="http://tempuri.org/IUserService/TWS_TestResponse")]
        System.Threading.Tasks.Task<string> TWS_TestAsync(string username);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_GetAutoConnectInfos", ReplyAction="http://tempuri.org/IUserService/TWS_GetAutoConnectInfosResponse")]
        TWS_Database.CAutoConnectInfos TWS_GetAutoConnectInfos(string username);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_GetAutoConnectInfos", ReplyAction="http://tempuri.org/IUserService/TWS_GetAutoConnectInfosResponse")]
        System.Threading.Tasks.Task<TWS_Database.CAutoConnectInfos> TWS_GetAutoConnectInfosAsync(string username);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_GetMyToken", ReplyAction="http://tempuri.org/IUserService/TWS_GetMyTokenResponse")]
        TWS_Database.CToken TWS_GetMyToken(string username, string password);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_GetMyToken", ReplyAction="http://tempuri.org/IUserService/TWS_GetMyTokenResponse")]
        System.Threading.Tasks.Task<TWS_Database.CToken> TWS_GetMyTokenAsync(string username, string password);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_GetMyToken2", ReplyAction="http://tempuri.org/IUserService/TWS_GetMyToken2Response")]
        TWS_Database.CResult<TWS_Database.CToken> TWS_GetMyToken2(string apiKey, string username, string password);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_GetMyToken2", ReplyAction="http://tempuri.org/IUserService/TWS_GetMyToken2Response")]
        System.Threading.Tasks.Task<TWS_Database.CResult<TWS_Database.CToken>> TWS_GetMyToken2Async(string apiKey, string username, string password);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_GetMyTokenAdmin", ReplyAction="http://tempuri.org/IUserService/TWS_GetMyTokenAdminResponse")]
        TWS_Database.CResult<TWS_Database.CToken> TWS_GetMyTokenAdmin(string apiKey, string adminUsername, string adminPassword, string username);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_GetMyTokenAdmin", ReplyAction="http://tempuri.org/IUserService/TWS_GetMyTokenAdminResponse")]
        System.Threading.Tasks.Task<TWS_Database.CResult<TWS_Database.CToken>> TWS_GetMyTokenAdminAsync(string apiKey, string adminUsername, string adminPassword, string username);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_GetMyProfile", ReplyAction="http://tempuri.org/IUserService/TWS_GetMyProfileResponse")]
        TWS_Database.CUserProfile TWS_GetMyProfile(string guidToken);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_GetMyProfile", ReplyAction="http://tempuri.org/IUserService/TWS_GetMyProfileResponse")]
        System.Threading.Tasks.Task<TWS_Database.CUserProfile> TWS_GetMyProfileAsync(string guidToken);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_GetMyProfileByVersion", ReplyAction="http://tempuri.org/IUserService/TWS_GetMyProfileByVersionResponse")]
        TWS_Database.CUserProfile TWS_GetMyProfileByVersion(string guidToken, string appVersion);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_GetMyProfileByVersion", ReplyAction="http://tempuri.org/IUserService/TWS_GetMyProfileByVersionResponse")]
        System.Threading.Tasks.Task<TWS_Database.CUserProfile> TWS_GetMyProfileByVersionAsync(string guidToken, string appVersion);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_GetMyPorfileLite", ReplyAction="http://tempuri.org/IUserService/TWS_GetMyPorfileLiteResponse")]
        TWS_Database.CUserProfile TWS_GetMyPorfileLite(string guidToken);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_GetMyPorfileLite", ReplyAction="http://tempuri.org/IUserService/TWS_GetMyPorfileLiteResponse")]
        System.Threading.Tasks.Task<TWS_Database.CUserProfile> TWS_GetMyPorfileLiteAsync(string guidToken);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_GetMyUser", ReplyAction="http://tempuri.org/IUserService/TWS_GetMyUserResponse")]
        TWS_Database.CContact TWS_GetMyUser(string guidToken);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_GetMyUser", ReplyAction="http://tempuri.org/IUserService/TWS_GetMyUserResponse")]
        System.Threading.Tasks.Task<TWS_Database.CContact> TWS_GetMyUserAsync(string guidToken);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_KeepAlive", ReplyAction="http://tempuri.org/IUserService/TWS_KeepAliveResponse")]
        string TWS_KeepAlive();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_KeepAlive", ReplyAction="http://tempuri.org/IUserService/TWS_KeepAliveResponse")]
        System.Threading.Tasks.Task<string> TWS_KeepAliveAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_GetMyApplicationPages", ReplyAction="http://tempuri.org/IUserService/TWS_GetMyApplicationPagesResponse")]
        string TWS_GetMyApplicationPages(string guidToken);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_GetMyApplicationPages", ReplyAction="http://tempuri.org/IUserService/TWS_GetMyApplicationPagesResponse")]
        System.Threading.Tasks.Task<string> TWS_GetMyApplicationPagesAsync(string guidToken);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_SetParametersForUser", ReplyAction="http://tempuri.org/IUserService/TWS_SetParametersForUserResponse")]
        int TWS_SetParametersForUser(string guidToken, TWS_Database.CMiniParameter[] miniParameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_SetParametersForUser", ReplyAction="http://tempuri.org/IUserService/TWS_SetParametersForUserResponse")]
        System.Threading.Tasks.Task<int> TWS_SetParametersForUserAsync(string guidToken, TWS_Database.CMiniParameter[] miniParameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_GetMyContactsLists", ReplyAction="http://tempuri.org/IUserService/TWS_GetMyContactsListsResponse")]
        TWS_Database.CContactsList[] TWS_GetMyContactsLists(string guidToken);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_GetMyContactsLists", ReplyAction="http://tempuri.org/IUserService/TWS_GetMyContactsListsResponse")]
        System.Threading.Tasks.Task<TWS_Database.CContactsList[]> TWS_GetMyContactsListsAsync(string guidToken);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_GetMyPeople", ReplyAction="http://tempuri.org/IUserService/TWS_GetMyPeopleResponse")]
        TWS_Database.CContact[] TWS_GetMyPeople(string guidToken);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_GetMyPeople", ReplyAction="http://tempuri.org/IUserService/TWS_GetMyPeopleResponse")]
        System.Threading.Tasks.Task<TWS_Database.CContact[]> TWS_GetMyPeopleAsync(string guidToken);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_GetMyDirectories", ReplyAction="http://tempuri.org/IUserService/TWS_GetMyDirectoriesResponse")]
        TWS_Database.CDirectory[] TWS_GetMyDirectories(string guidToken);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_GetMyDirectories", ReplyAction="http://tempuri.org/IUserService/TWS_GetMyDirectoriesResponse")]
        System.Threading.Tasks.Task<TWS_Database.CDirectory[]> TWS_GetMyDirectoriesAsync(string guidToken);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_GetMyCollaborations", ReplyAction="http://tempuri.org/IUserService/TWS_GetMyCollaborationsResponse")]
        TWS_Database.CCollaborationServer[] TWS_GetMyCollaborations(string guidToken);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_GetMyCollaborations", ReplyAction="http://tempuri.org/IUserService/TWS_GetMyCollaborationsResponse")]
        System.Threading.Tasks.Task<TWS_Database.CCollaborationServer[]> TWS_GetMyCollaborationsAsync(string guidToken);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_GetMyAlerter", ReplyAction="http://tempuri.org/IUserService/TWS_GetMyAlerterResponse")]
        string TWS_GetMyAlerter(string guidToken);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_GetMyAlerter", ReplyAction="http://tempuri.org/IUserService/TWS_GetMyAlerterResponse")]
        System.Threading.Tasks.Task<string> TWS_GetMyAlerterAsync(string guidToken);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_GetProfiles", ReplyAction="http://tempuri.org/IUserService/TWS_GetProfilesResponse")]
        TWS_Database.CProfile[] TWS_GetProfiles(string guidToken);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_GetProfiles", ReplyAction="http://tempuri.org/IUserService/TWS_GetProfilesResponse")]
        System.Threading.Tasks.Task<TWS_Database.CProfile[]> TWS_GetProfilesAsync(string guidToken);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_SetActiveProfile", ReplyAction="http://tempuri.org/IUserService/TWS_SetActiveProfileResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CProfile>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CContact>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CDeviceInfos>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CUserPhone>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CUserPresence>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CConfigStandalone>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<string>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CPbxLink>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CToken>))]
        TWS_Database.CResult TWS_SetActiveProfile(string guidToken, string guidProfile);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_SetActiveProfile", ReplyAction="http://tempuri.org/IUserService/TWS_SetActiveProfileResponse")]
        System.Threading.Tasks.Task<TWS_Database.CResult> TWS_SetActiveProfileAsync(string guidToken, string guidProfile);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_SaveProfile", ReplyAction="http://tempuri.org/IUserService/TWS_SaveProfileResponse")]
        TWS_Database.CResult<TWS_Database.CProfile> TWS_SaveProfile(string guidToken, TWS_Database.CProfile profile);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_SaveProfile", ReplyAction="http://tempuri.org/IUserService/TWS_SaveProfileResponse")]
        System.Threading.Tasks.Task<TWS_Database.CResult<TWS_Database.CProfile>> TWS_SaveProfileAsync(string guidToken, TWS_Database.CProfile profile);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_DeleteProfile", ReplyAction="http://tempuri.org/IUserService/TWS_DeleteProfileResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CProfile>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CContact>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CDeviceInfos>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CUserPhone>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CUserPresence>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CConfigStandalone>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<string>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CPbxLink>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CToken>))]
        TWS_Database.CResult TWS_DeleteProfile(string guidToken, string guidProfile);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_DeleteProfile", ReplyAction="http://tempuri.org/IUserService/TWS_DeleteProfileResponse")]
        System.Threading.Tasks.Task<TWS_Database.CResult> TWS_DeleteProfileAsync(string guidToken, string guidProfile);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_SaveContact", ReplyAction="http://tempuri.org/IUserService/TWS_SaveContactResponse")]
        TWS_Database.CResult<TWS_Database.CContact> TWS_SaveContact(string guidToken, TWS_Database.CContact contact);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_SaveContact", ReplyAction="http://tempuri.org/IUserService/TWS_SaveContactResponse")]
        System.Threading.Tasks.Task<TWS_Database.CResult<TWS_Database.CContact>> TWS_SaveContactAsync(string guidToken, TWS_Database.CContact contact);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_DeleteContact", ReplyAction="http://tempuri.org/IUserService/TWS_DeleteContactResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CProfile>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CContact>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CDeviceInfos>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CUserPhone>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CUserPresence>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CConfigStandalone>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<string>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CPbxLink>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CToken>))]
        TWS_Database.CResult TWS_DeleteContact(string guidToken, string guidContact);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_DeleteContact", ReplyAction="http://tempuri.org/IUserService/TWS_DeleteContactResponse")]
        System.Threading.Tasks.Task<TWS_Database.CResult> TWS_DeleteContactAsync(string guidToken, string guidContact);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_GetContactsByDirectory", ReplyAction="http://tempuri.org/IUserService/TWS_GetContactsByDirectoryResponse")]
        TWS_Database.CContact[] TWS_GetContactsByDirectory(string guidToken, string guidDirectory);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_GetContactsByDirectory", ReplyAction="http://tempuri.org/IUserService/TWS_GetContactsByDirectoryResponse")]
        System.Threading.Tasks.Task<TWS_Database.CContact[]> TWS_GetContactsByDirectoryAsync(string guidToken, string guidDirectory);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_GetPeopleByDirectory", ReplyAction="http://tempuri.org/IUserService/TWS_GetPeopleByDirectoryResponse")]
        TWS_Database.CContact[] TWS_GetPeopleByDirectory(string guidToken, string guidDirectory);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_GetPeopleByDirectory", ReplyAction="http://tempuri.org/IUserService/TWS_GetPeopleByDirectoryResponse")]
        System.Threading.Tasks.Task<TWS_Database.CContact[]> TWS_GetPeopleByDirectoryAsync(string guidToken, string guidDirectory);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_SetUserCulture", ReplyAction="http://tempuri.org/IUserService/TWS_SetUserCultureResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CProfile>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CContact>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CDeviceInfos>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CUserPhone>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CUserPresence>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CConfigStandalone>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<string>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CPbxLink>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CToken>))]
        TWS_Database.CResult TWS_SetUserCulture(string guidToken, string newCulture);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_SetUserCulture", ReplyAction="http://tempuri.org/IUserService/TWS_SetUserCultureResponse")]
        System.Threading.Tasks.Task<TWS_Database.CResult> TWS_SetUserCultureAsync(string guidToken, string newCulture);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_SetUserDevicePassword", ReplyAction="http://tempuri.org/IUserService/TWS_SetUserDevicePasswordResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CProfile>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CContact>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CDeviceInfos>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CUserPhone>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CUserPresence>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CConfigStandalone>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<string>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CPbxLink>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CToken>))]
        TWS_Database.CResult TWS_SetUserDevicePassword(string guidToken, string deviceNumber, string newPassword);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_SetUserDevicePassword", ReplyAction="http://tempuri.org/IUserService/TWS_SetUserDevicePasswordResponse")]
        System.Threading.Tasks.Task<TWS_Database.CResult> TWS_SetUserDevicePasswordAsync(string guidToken, string deviceNumber, string newPassword);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_GetUserDevicePassword", ReplyAction="http://tempuri.org/IUserService/TWS_GetUserDevicePasswordResponse")]
        TWS_Database.CResult<TWS_Database.CDeviceInfos> TWS_GetUserDevicePassword(string guidToken, string deviceNumber, string newPassword);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_GetUserDevicePassword", ReplyAction="http://tempuri.org/IUserService/TWS_GetUserDevicePasswordResponse")]
        System.Threading.Tasks.Task<TWS_Database.CResult<TWS_Database.CDeviceInfos>> TWS_GetUserDevicePasswordAsync(string guidToken, string deviceNumber, string newPassword);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_GetDevicePbxLink", ReplyAction="http://tempuri.org/IUserService/TWS_GetDevicePbxLinkResponse")]
        TWS_Database.Artifacts.CDevicePbxLink TWS_GetDevicePbxLink(string guidToken);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_GetDevicePbxLink", ReplyAction="http://tempuri.org/IUserService/TWS_GetDevicePbxLinkResponse")]
        System.Threading.Tasks.Task<TWS_Database.Artifacts.CDevicePbxLink> TWS_GetDevicePbxLinkAsync(string guidToken);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_SetUserPassword", ReplyAction="http://tempuri.org/IUserService/TWS_SetUserPasswordResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CProfile>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CContact>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CDeviceInfos>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CUserPhone>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CUserPresence>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CConfigStandalone>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<string>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CPbxLink>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CToken>))]
        TWS_Database.CResult TWS_SetUserPassword(string guidToken, string newPassword);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_SetUserPassword", ReplyAction="http://tempuri.org/IUserService/TWS_SetUserPasswordResponse")]
        System.Threading.Tasks.Task<TWS_Database.CResult> TWS_SetUserPasswordAsync(string guidToken, string newPassword);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_GenerateUserPassword", ReplyAction="http://tempuri.org/IUserService/TWS_GenerateUserPasswordResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CProfile>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CContact>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CDeviceInfos>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CUserPhone>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CUserPresence>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CConfigStandalone>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<string>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CPbxLink>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CToken>))]
        TWS_Database.CResult TWS_GenerateUserPassword(string username);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_GenerateUserPassword", ReplyAction="http://tempuri.org/IUserService/TWS_GenerateUserPasswordResponse")]
        System.Threading.Tasks.Task<TWS_Database.CResult> TWS_GenerateUserPasswordAsync(string username);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_SetUserVoicemailPassword", ReplyAction="http://tempuri.org/IUserService/TWS_SetUserVoicemailPasswordResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CProfile>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CContact>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CDeviceInfos>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CUserPhone>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CUserPresence>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CConfigStandalone>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<string>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CPbxLink>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CToken>))]
        TWS_Database.CResult TWS_SetUserVoicemailPassword(string guidToken, string newVoiceMailPassword);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_SetUserVoicemailPassword", ReplyAction="http://tempuri.org/IUserService/TWS_SetUserVoicemailPasswordResponse")]
        System.Threading.Tasks.Task<TWS_Database.CResult> TWS_SetUserVoicemailPasswordAsync(string guidToken, string newVoiceMailPassword);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_SetUserPresence", ReplyAction="http://tempuri.org/IUserService/TWS_SetUserPresenceResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CProfile>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CContact>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CDeviceInfos>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CUserPhone>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CUserPresence>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CConfigStandalone>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<string>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CPbxLink>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CToken>))]
        TWS_Database.CResult TWS_SetUserPresence(string guidToken, TWS_Database.CPresenceInfo presence);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_SetUserPresence", ReplyAction="http://tempuri.org/IUserService/TWS_SetUserPresenceResponse")]
        System.Threading.Tasks.Task<TWS_Database.CResult> TWS_SetUserPresenceAsync(string guidToken, TWS_Database.CPresenceInfo presence);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_SetUserPicture2", ReplyAction="http://tempuri.org/IUserService/TWS_SetUserPicture2Response")]
        string TWS_SetUserPicture2(string guidToken, TWS_Database.CContactPicture picture);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_SetUserPicture2", ReplyAction="http://tempuri.org/IUserService/TWS_SetUserPicture2Response")]
        System.Threading.Tasks.Task<string> TWS_SetUserPicture2Async(string guidToken, TWS_Database.CContactPicture picture);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_SetUserPicture", ReplyAction="http://tempuri.org/IUserService/TWS_SetUserPictureResponse")]
        string TWS_SetUserPicture(string guidToken, byte[] picture);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_SetUserPicture", ReplyAction="http://tempuri.org/IUserService/TWS_SetUserPictureResponse")]
        System.Threading.Tasks.Task<string> TWS_SetUserPictureAsync(string guidToken, byte[] picture);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_SetContactPicture", ReplyAction="http://tempuri.org/IUserService/TWS_SetContactPictureResponse")]
        string TWS_SetContactPicture(string guidToken, string guidContact, byte[] pictureData, string format);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_SetContactPicture", ReplyAction="http://tempuri.org/IUserService/TWS_SetContactPictureResponse")]
        System.Threading.Tasks.Task<string> TWS_SetContactPictureAsync(string guidToken, string guidContact, byte[] pictureData, string format);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_GetPictures", ReplyAction="http://tempuri.org/IUserService/TWS_GetPicturesResponse")]
        TWS_Database.CContactPicture[] TWS_GetPictures(string guidToken, string guidPerson);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_GetPictures", ReplyAction="http://tempuri.org/IUserService/TWS_GetPicturesResponse")]
        System.Threading.Tasks.Task<TWS_Database.CContactPicture[]> TWS_GetPicturesAsync(string guidToken, string guidPerson);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_SetDefaultPhone", ReplyAction="http://tempuri.org/IUserService/TWS_SetDefaultPhoneResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CProfile>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CContact>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CDeviceInfos>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CUserPhone>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CUserPresence>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CConfigStandalone>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<string>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CPbxLink>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CToken>))]
        TWS_Database.CResult TWS_SetDefaultPhone(string guidToken, string guidPerson, string defaultPhoneKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_SetDefaultPhone", ReplyAction="http://tempuri.org/IUserService/TWS_SetDefaultPhoneResponse")]
        System.Threading.Tasks.Task<TWS_Database.CResult> TWS_SetDefaultPhoneAsync(string guidToken, string guidPerson, string defaultPhoneKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_GetCollaborationInfos", ReplyAction="http://tempuri.org/IUserService/TWS_GetCollaborationInfosResponse")]
        TWS_Database.CCollaborationInfos[] TWS_GetCollaborationInfos(string guidToken);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_GetCollaborationInfos", ReplyAction="http://tempuri.org/IUserService/TWS_GetCollaborationInfosResponse")]
        System.Threading.Tasks.Task<TWS_Database.CCollaborationInfos[]> TWS_GetCollaborationInfosAsync(string guidToken);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_SetCollaborationInfos", ReplyAction="http://tempuri.org/IUserService/TWS_SetCollaborationInfosResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CProfile>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CContact>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CDeviceInfos>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CUserPhone>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CUserPresence>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CConfigStandalone>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<string>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CPbxLink>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CToken>))]
        TWS_Database.CResult TWS_SetCollaborationInfos(string guidToken, TWS_Database.CCollaborationInfos collaborationInfos);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_SetCollaborationInfos", ReplyAction="http://tempuri.org/IUserService/TWS_SetCollaborationInfosResponse")]
        System.Threading.Tasks.Task<TWS_Database.CResult> TWS_SetCollaborationInfosAsync(string guidToken, TWS_Database.CCollaborationInfos collaborationInfos);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_SaveContactsList", ReplyAction="http://tempuri.org/IUserService/TWS_SaveContactsListResponse")]
        TWS_Database.CContactsList TWS_SaveContactsList(string guidToken, TWS_Database.CContactsList contactsList);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_SaveContactsList", ReplyAction="http://tempuri.org/IUserService/TWS_SaveContactsListResponse")]
        System.Threading.Tasks.Task<TWS_Database.CContactsList> TWS_SaveContactsListAsync(string guidToken, TWS_Database.CContactsList contactsList);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_SaveContactsLists", ReplyAction="http://tempuri.org/IUserService/TWS_SaveContactsListsResponse")]
        TWS_Database.CContactsList[] TWS_SaveContactsLists(string guidToken, TWS_Database.CContactsList[] contactsLists);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_SaveContactsLists", ReplyAction="http://tempuri.org/IUserService/TWS_SaveContactsListsResponse")]
        System.Threading.Tasks.Task<TWS_Database.CContactsList[]> TWS_SaveContactsListsAsync(string guidToken, TWS_Database.CContactsList[] contactsLists);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_DeleteContactsLists", ReplyAction="http://tempuri.org/IUserService/TWS_DeleteContactsListsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CProfile>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CContact>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CDeviceInfos>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CUserPhone>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CUserPresence>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CConfigStandalone>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<string>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CPbxLink>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CToken>))]
        TWS_Database.CResult TWS_DeleteContactsLists(string guidToken, string[] guidsContactsLists);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_DeleteContactsLists", ReplyAction="http://tempuri.org/IUserService/TWS_DeleteContactsListsResponse")]
        System.Threading.Tasks.Task<TWS_Database.CResult> TWS_DeleteContactsListsAsync(string guidToken, string[] guidsContactsLists);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_SetContactsListsPositions", ReplyAction="http://tempuri.org/IUserService/TWS_SetContactsListsPositionsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CProfile>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CContact>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CDeviceInfos>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CUserPhone>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CUserPresence>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CConfigStandalone>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<string>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CPbxLink>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CToken>))]
        TWS_Database.CResult TWS_SetContactsListsPositions(string guidToken, string[] orderedGuidsContactsLists);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_SetContactsListsPositions", ReplyAction="http://tempuri.org/IUserService/TWS_SetContactsListsPositionsResponse")]
        System.Threading.Tasks.Task<TWS_Database.CResult> TWS_SetContactsListsPositionsAsync(string guidToken, string[] orderedGuidsContactsLists);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_GetPublicContactsLists", ReplyAction="http://tempuri.org/IUserService/TWS_GetPublicContactsListsResponse")]
        TWS_Database.CContactsList[] TWS_GetPublicContactsLists(string guidToken);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_GetPublicContactsLists", ReplyAction="http://tempuri.org/IUserService/TWS_GetPublicContactsListsResponse")]
        System.Threading.Tasks.Task<TWS_Database.CContactsList[]> TWS_GetPublicContactsListsAsync(string guidToken);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_GetPeopleByContactsList", ReplyAction="http://tempuri.org/IUserService/TWS_GetPeopleByContactsListResponse")]
        TWS_Database.CContact[] TWS_GetPeopleByContactsList(string guidToken, string guidContactsList);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_GetPeopleByContactsList", ReplyAction="http://tempuri.org/IUserService/TWS_GetPeopleByContactsListResponse")]
        System.Threading.Tasks.Task<TWS_Database.CContact[]> TWS_GetPeopleByContactsListAsync(string guidToken, string guidContactsList);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_AddPersonToContactsList", ReplyAction="http://tempuri.org/IUserService/TWS_AddPersonToContactsListResponse")]
        TWS_Database.CContact TWS_AddPersonToContactsList(string guidToken, string guidContactsList, string guidPerson);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_AddPersonToContactsList", ReplyAction="http://tempuri.org/IUserService/TWS_AddPersonToContactsListResponse")]
        System.Threading.Tasks.Task<TWS_Database.CContact> TWS_AddPersonToContactsListAsync(string guidToken, string guidContactsList, string guidPerson);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_SetPersonContactsLists", ReplyAction="http://tempuri.org/IUserService/TWS_SetPersonContactsListsResponse")]
        TWS_Database.CContact TWS_SetPersonContactsLists(string guidToken, string[] guidContactsLists, string guidPerson);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_SetPersonContactsLists", ReplyAction="http://tempuri.org/IUserService/TWS_SetPersonContactsListsResponse")]
        System.Threading.Tasks.Task<TWS_Database.CContact> TWS_SetPersonContactsListsAsync(string guidToken, string[] guidContactsLists, string guidPerson);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_SetPersonsContactsLists", ReplyAction="http://tempuri.org/IUserService/TWS_SetPersonsContactsListsResponse")]
        TWS_Database.CContact[] TWS_SetPersonsContactsLists(string guidToken, string[] guidContactsLists, string[] guidPersons);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_SetPersonsContactsLists", ReplyAction="http://tempuri.org/IUserService/TWS_SetPersonsContactsListsResponse")]
        System.Threading.Tasks.Task<TWS_Database.CContact[]> TWS_SetPersonsContactsListsAsync(string guidToken, string[] guidContactsLists, string[] guidPersons);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_AddPersonsInContactsLists", ReplyAction="http://tempuri.org/IUserService/TWS_AddPersonsInContactsListsResponse")]
        TWS_Database.CContact[] TWS_AddPersonsInContactsLists(string guidToken, string[] guidContactsLists, string[] guidPersons);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_AddPersonsInContactsLists", ReplyAction="http://tempuri.org/IUserService/TWS_AddPersonsInContactsListsResponse")]
        System.Threading.Tasks.Task<TWS_Database.CContact[]> TWS_AddPersonsInContactsListsAsync(string guidToken, string[] guidContactsLists, string[] guidPersons);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_RemovePersonFromContactsList", ReplyAction="http://tempuri.org/IUserService/TWS_RemovePersonFromContactsListResponse")]
        int TWS_RemovePersonFromContactsList(string guidToken, string guidContactsList, string guidPerson);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_RemovePersonFromContactsList", ReplyAction="http://tempuri.org/IUserService/TWS_RemovePersonFromContactsListResponse")]
        System.Threading.Tasks.Task<int> TWS_RemovePersonFromContactsListAsync(string guidToken, string guidContactsList, string guidPerson);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_SavePersonDefaultPhone", ReplyAction="http://tempuri.org/IUserService/TWS_SavePersonDefaultPhoneResponse")]
        int TWS_SavePersonDefaultPhone(string guidToken, string guidPerson, string defaultPhone);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_SavePersonDefaultPhone", ReplyAction="http://tempuri.org/IUserService/TWS_SavePersonDefaultPhoneResponse")]
        System.Threading.Tasks.Task<int> TWS_SavePersonDefaultPhoneAsync(string guidToken, string guidPerson, string defaultPhone);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_SavePersonDisplayName", ReplyAction="http://tempuri.org/IUserService/TWS_SavePersonDisplayNameResponse")]
        int TWS_SavePersonDisplayName(string guidToken, string guidPerson, string displayName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_SavePersonDisplayName", ReplyAction="http://tempuri.org/IUserService/TWS_SavePersonDisplayNameResponse")]
        System.Threading.Tasks.Task<int> TWS_SavePersonDisplayNameAsync(string guidToken, string guidPerson, string displayName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_SearchPeople", ReplyAction="http://tempuri.org/IUserService/TWS_SearchPeopleResponse")]
        TWS_Database.CSearchResult TWS_SearchPeople(string guidToken, string search);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_SearchPeople", ReplyAction="http://tempuri.org/IUserService/TWS_SearchPeopleResponse")]
        System.Threading.Tasks.Task<TWS_Database.CSearchResult> TWS_SearchPeopleAsync(string guidToken, string search);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_SearchPeopleShrinked", ReplyAction="http://tempuri.org/IUserService/TWS_SearchPeopleShrinkedResponse")]
        TWS_Database.CSearchResult TWS_SearchPeopleShrinked(string guidToken, string search, string[] keepProperties);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_SearchPeopleShrinked", ReplyAction="http://tempuri.org/IUserService/TWS_SearchPeopleShrinkedResponse")]
        System.Threading.Tasks.Task<TWS_Database.CSearchResult> TWS_SearchPeopleShrinkedAsync(string guidToken, string search, string[] keepProperties);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_SearchPeopleAdvanced", ReplyAction="http://tempuri.org/IUserService/TWS_SearchPeopleAdvancedResponse")]
        TWS_Database.CSearchResult TWS_SearchPeopleAdvanced(string guidToken, string search, string[] guidsDirectories);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_SearchPeopleAdvanced", ReplyAction="http://tempuri.org/IUserService/TWS_SearchPeopleAdvancedResponse")]
        System.Threading.Tasks.Task<TWS_Database.CSearchResult> TWS_SearchPeopleAdvancedAsync(string guidToken, string search, string[] guidsDirectories);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_GetPerson", ReplyAction="http://tempuri.org/IUserService/TWS_GetPersonResponse")]
        TWS_Database.CContact TWS_GetPerson(string guidToken, string guidPerson);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_GetPerson", ReplyAction="http://tempuri.org/IUserService/TWS_GetPersonResponse")]
        System.Threading.Tasks.Task<TWS_Database.CContact> TWS_GetPersonAsync(string guidToken, string guidPerson);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_GetPeople", ReplyAction="http://tempuri.org/IUserService/TWS_GetPeopleResponse")]
        TWS_Database.CContact[] TWS_GetPeople(string guidToken, string[] guidsPeople);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_GetPeople", ReplyAction="http://tempuri.org/IUserService/TWS_GetPeopleResponse")]
        System.Threading.Tasks.Task<TWS_Database.CContact[]> TWS_GetPeopleAsync(string guidToken, string[] guidsPeople);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_GetContactsByPerson", ReplyAction="http://tempuri.org/IUserService/TWS_GetContactsByPersonResponse")]
        TWS_Database.CContact[] TWS_GetContactsByPerson(string guidToken, string guidPerson);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_GetContactsByPerson", ReplyAction="http://tempuri.org/IUserService/TWS_GetContactsByPersonResponse")]
        System.Threading.Tasks.Task<TWS_Database.CContact[]> TWS_GetContactsByPersonAsync(string guidToken, string guidPerson);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_GetUserPhones", ReplyAction="http://tempuri.org/IUserService/TWS_GetUserPhonesResponse")]
        TWS_Database.CUserPhone[] TWS_GetUserPhones(string guidToken);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_GetUserPhones", ReplyAction="http://tempuri.org/IUserService/TWS_GetUserPhonesResponse")]
        System.Threading.Tasks.Task<TWS_Database.CUserPhone[]> TWS_GetUserPhonesAsync(string guidToken);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_SaveUserPhone", ReplyAction="http://tempuri.org/IUserService/TWS_SaveUserPhoneResponse")]
        TWS_Database.CResult<TWS_Database.CUserPhone> TWS_SaveUserPhone(string guidToken, TWS_Database.CUserPhone userPhone);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_SaveUserPhone", ReplyAction="http://tempuri.org/IUserService/TWS_SaveUserPhoneResponse")]
        System.Threading.Tasks.Task<TWS_Database.CResult<TWS_Database.CUserPhone>> TWS_SaveUserPhoneAsync(string guidToken, TWS_Database.CUserPhone userPhone);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_DeleteUserPhone", ReplyAction="http://tempuri.org/IUserService/TWS_DeleteUserPhoneResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CProfile>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CContact>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CDeviceInfos>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CUserPhone>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CUserPresence>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CConfigStandalone>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<string>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CPbxLink>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CToken>))]
        TWS_Database.CResult TWS_DeleteUserPhone(string guidToken, string guidUserPhone);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_DeleteUserPhone", ReplyAction="http://tempuri.org/IUserService/TWS_DeleteUserPhoneResponse")]
        System.Threading.Tasks.Task<TWS_Database.CResult> TWS_DeleteUserPhoneAsync(string guidToken, string guidUserPhone);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_GetMyNotifications", ReplyAction="http://tempuri.org/IUserService/TWS_GetMyNotificationsResponse")]
        TWS_Database.CNotification[] TWS_GetMyNotifications(string guidToken);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_GetMyNotifications", ReplyAction="http://tempuri.org/IUserService/TWS_GetMyNotificationsResponse")]
        System.Threading.Tasks.Task<TWS_Database.CNotification[]> TWS_GetMyNotificationsAsync(string guidToken);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_GetNewDocuments", ReplyAction="http://tempuri.org/IUserService/TWS_GetNewDocumentsResponse")]
        TWS_Database.CDocument[] TWS_GetNewDocuments(string guidToken);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_GetNewDocuments", ReplyAction="http://tempuri.org/IUserService/TWS_GetNewDocumentsResponse")]
        System.Threading.Tasks.Task<TWS_Database.CDocument[]> TWS_GetNewDocumentsAsync(string guidToken);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_GetNotificationViews", ReplyAction="http://tempuri.org/IUserService/TWS_GetNotificationViewsResponse")]
        TWS_Database.CNotification[] TWS_GetNotificationViews(string guidToken);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_GetNotificationViews", ReplyAction="http://tempuri.org/IUserService/TWS_GetNotificationViewsResponse")]
        System.Threading.Tasks.Task<TWS_Database.CNotification[]> TWS_GetNotificationViewsAsync(string guidToken);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_AcknowledgeNotifications", ReplyAction="http://tempuri.org/IUserService/TWS_AcknowledgeNotificationsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CProfile>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CContact>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CDeviceInfos>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CUserPhone>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CUserPresence>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CConfigStandalone>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<string>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CPbxLink>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CToken>))]
        TWS_Database.CResult TWS_AcknowledgeNotifications(string guidToken, string[] guidsNotifications);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_AcknowledgeNotifications", ReplyAction="http://tempuri.org/IUserService/TWS_AcknowledgeNotificationsResponse")]
        System.Threading.Tasks.Task<TWS_Database.CResult> TWS_AcknowledgeNotificationsAsync(string guidToken, string[] guidsNotifications);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_SendNotification", ReplyAction="http://tempuri.org/IUserService/TWS_SendNotificationResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CProfile>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CContact>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CDeviceInfos>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CUserPhone>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CUserPresence>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CConfigStandalone>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<string>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CPbxLink>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CToken>))]
        TWS_Database.CResult TWS_SendNotification(string guidToken, TWS_Database.CNotification notification, bool includeOwner);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_SendNotification", ReplyAction="http://tempuri.org/IUserService/TWS_SendNotificationResponse")]
        System.Threading.Tasks.Task<TWS_Database.CResult> TWS_SendNotificationAsync(string guidToken, TWS_Database.CNotification notification, bool includeOwner);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_GetUserPresences", ReplyAction="http://tempuri.org/IUserService/TWS_GetUserPresencesResponse")]
        TWS_Database.CUserPresence[] TWS_GetUserPresences(string guidToken);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_GetUserPresences", ReplyAction="http://tempuri.org/IUserService/TWS_GetUserPresencesResponse")]
        System.Threading.Tasks.Task<TWS_Database.CUserPresence[]> TWS_GetUserPresencesAsync(string guidToken);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_SaveUserPresence", ReplyAction="http://tempuri.org/IUserService/TWS_SaveUserPresenceResponse")]
        TWS_Database.CResult<TWS_Database.CUserPresence> TWS_SaveUserPresence(string guidToken, TWS_Database.CUserPresence userPresence);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_SaveUserPresence", ReplyAction="http://tempuri.org/IUserService/TWS_SaveUserPresenceResponse")]
        System.Threading.Tasks.Task<TWS_Database.CResult<TWS_Database.CUserPresence>> TWS_SaveUserPresenceAsync(string guidToken, TWS_Database.CUserPresence userPresence);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_DeleteUserPresences", ReplyAction="http://tempuri.org/IUserService/TWS_DeleteUserPresencesResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CProfile>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CContact>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CDeviceInfos>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CUserPhone>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CUserPresence>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CConfigStandalone>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<string>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CPbxLink>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CToken>))]
        TWS_Database.CResult TWS_DeleteUserPresences(string guidToken, string[] guidsUserPresences);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_DeleteUserPresences", ReplyAction="http://tempuri.org/IUserService/TWS_DeleteUserPresencesResponse")]
        System.Threading.Tasks.Task<TWS_Database.CResult> TWS_DeleteUserPresencesAsync(string guidToken, string[] guidsUserPresences);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_IsUserAuthorizedToCallLog", ReplyAction="http://tempuri.org/IUserService/TWS_IsUserAuthorizedToCallLogResponse")]
        bool TWS_IsUserAuthorizedToCallLog(string guidUserRequester, string guidPerson);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_IsUserAuthorizedToCallLog", ReplyAction="http://tempuri.org/IUserService/TWS_IsUserAuthorizedToCallLogResponse")]
        System.Threading.Tasks.Task<bool> TWS_IsUserAuthorizedToCallLogAsync(string guidUserRequester, string guidPerson);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_SaveConfigStandalone", ReplyAction="http://tempuri.org/IUserService/TWS_SaveConfigStandaloneResponse")]
        TWS_Database.CResult<TWS_Database.CConfigStandalone> TWS_SaveConfigStandalone(TWS_Database.CConfigStandalone config);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_SaveConfigStandalone", ReplyAction="http://tempuri.org/IUserService/TWS_SaveConfigStandaloneResponse")]
        System.Threading.Tasks.Task<TWS_Database.CResult<TWS_Database.CConfigStandalone>> TWS_SaveConfigStandaloneAsync(TWS_Database.CConfigStandalone config);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_GetConfigStandalone", ReplyAction="http://tempuri.org/IUserService/TWS_GetConfigStandaloneResponse")]
        TWS_Database.CConfigStandalone TWS_GetConfigStandalone();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_GetConfigStandalone", ReplyAction="http://tempuri.org/IUserService/TWS_GetConfigStandaloneResponse")]
        System.Threading.Tasks.Task<TWS_Database.CConfigStandalone> TWS_GetConfigStandaloneAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_StoreFile", ReplyAction="http://tempuri.org/IUserService/TWS_StoreFileResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CProfile>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CContact>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CDeviceInfos>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CUserPhone>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CUserPresence>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CConfigStandalone>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<string>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CPbxLink>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CToken>))]
        TWS_Database.CResult TWS_StoreFile(string guid, string filePath);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_StoreFile", ReplyAction="http://tempuri.org/IUserService/TWS_StoreFileResponse")]
        System.Threading.Tasks.Task<TWS_Database.CResult> TWS_StoreFileAsync(string guid, string filePath);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_GetFile", ReplyAction="http://tempuri.org/IUserService/TWS_GetFileResponse")]
        TWS_Database.CResult<string> TWS_GetFile(string guid);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_GetFile", ReplyAction="http://tempuri.org/IUserService/TWS_GetFileResponse")]
        System.Threading.Tasks.Task<TWS_Database.CResult<string>> TWS_GetFileAsync(string guid);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_GetPbxLinkByGuid", ReplyAction="http://tempuri.org/IUserService/TWS_GetPbxLinkByGuidResponse")]
        TWS_Database.CResult<TWS_Database.CPbxLink> TWS_GetPbxLinkByGuid(string pbxLinkGuid);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_GetPbxLinkByGuid", ReplyAction="http://tempuri.org/IUserService/TWS_GetPbxLinkByGuidResponse")]
        System.Threading.Tasks.Task<TWS_Database.CResult<TWS_Database.CPbxLink>> TWS_GetPbxLinkByGuidAsync(string pbxLinkGuid);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_SetDeviceAdminInfo", ReplyAction="http://tempuri.org/IUserService/TWS_SetDeviceAdminInfoResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CProfile>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CContact>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CDeviceInfos>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CUserPhone>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CUserPresence>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CConfigStandalone>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<string>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CPbxLink>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CToken>))]
        TWS_Database.CResult TWS_SetDeviceAdminInfo(string guidToken, string deviceNumber, string adminUsername, string adminPassword);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_SetDeviceAdminInfo", ReplyAction="http://tempuri.org/IUserService/TWS_SetDeviceAdminInfoResponse")]
        System.Threading.Tasks.Task<TWS_Database.CResult> TWS_SetDeviceAdminInfoAsync(string guidToken, string deviceNumber, string adminUsername, string adminPassword);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_SetDeviceIp", ReplyAction="http://tempuri.org/IUserService/TWS_SetDeviceIpResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CProfile>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CContact>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CDeviceInfos>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CUserPhone>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CUserPresence>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CConfigStandalone>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<string>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CPbxLink>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CToken>))]
        TWS_Database.CResult TWS_SetDeviceIp(string guidToken, string deviceNumber, string ip);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_SetDeviceIp", ReplyAction="http://tempuri.org/IUserService/TWS_SetDeviceIpResponse")]
        System.Threading.Tasks.Task<TWS_Database.CResult> TWS_SetDeviceIpAsync(string guidToken, string deviceNumber, string ip);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_GetVersion", ReplyAction="http://tempuri.org/IUserService/TWS_GetVersionResponse")]
        string TWS_GetVersion();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_GetVersion", ReplyAction="http://tempuri.org/IUserService/TWS_GetVersionResponse")]
        System.Threading.Tasks.Task<string> TWS_GetVersionAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_GetAllApplications", ReplyAction="http://tempuri.org/IUserService/TWS_GetAllApplicationsResponse")]
        TWS_Database.CApplication[] TWS_GetAllApplications(string guidToken);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_GetAllApplications", ReplyAction="http://tempuri.org/IUserService/TWS_GetAllApplicationsResponse")]
        System.Threading.Tasks.Task<TWS_Database.CApplication[]> TWS_GetAllApplicationsAsync(string guidToken);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_GetMiniParameter", ReplyAction="http://tempuri.org/IUserService/TWS_GetMiniParameterResponse")]
        TWS_Database.CMiniParameter TWS_GetMiniParameter(string guidToken, string parameterName, string domainGuid);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_GetMiniParameter", ReplyAction="http://tempuri.org/IUserService/TWS_GetMiniParameterResponse")]
        System.Threading.Tasks.Task<TWS_Database.CMiniParameter> TWS_GetMiniParameterAsync(string guidToken, string parameterName, string domainGuid);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_SetMiniParameter", ReplyAction="http://tempuri.org/IUserService/TWS_SetMiniParameterResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CProfile>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CContact>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CDeviceInfos>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CUserPhone>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CUserPresence>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CConfigStandalone>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<string>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CPbxLink>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CToken>))]
        TWS_Database.CResult TWS_SetMiniParameter(string guidToken, TWS_Database.CMiniParameter miniParameter);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUserService/TWS_SetMiniParameter", ReplyAction="http://tempuri.org/IUserService/TWS_SetMiniParameterResponse")]
        System.Threading.Tasks.Task<TWS_Database.CResult> TWS_SetMiniParameterAsync(string guidToken, TWS_Database.CMiniParameter miniParameter);
    }
}

#pragma warning restore 1591
