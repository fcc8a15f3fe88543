using TWS_Database;

namespace BelmeRa
{
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class UserServiceClient : System.ServiceModel.ClientBase<IUserService>, IUserService
    {
        public UserServiceClient()
        {
        }

        public UserServiceClient(string endpointConfigurationName) :
                base(endpointConfigurationName)
        {
        }

        public UserServiceClient(string endpointConfigurationName, string remoteAddress) :
                base(endpointConfigurationName, remoteAddress)
        {
        }

        public UserServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) :
                base(endpointConfigurationName, remoteAddress)
        {
        }

        public UserServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) :
                base(binding, remoteAddress)
        {
        }

        public string TWS_Test(string username)
        {
            return this.Channel.TWS_Test(username);
        }

        public System.Threading.Tasks.Task<string> TWS_TestAsync(string username)
        {
            return this.Channel.TWS_TestAsync(username);
        }

        public CAutoConnectInfos TWS_GetAutoConnectInfos(string username)
        {
            return this.Channel.TWS_GetAutoConnectInfos(username);
        }

        public System.Threading.Tasks.Task<CAutoConnectInfos> TWS_GetAutoConnectInfosAsync(string username)
        {
            return this.Channel.TWS_GetAutoConnectInfosAsync(username);
        }

        public CToken TWS_GetMyToken(string username, string password)
        {
            return this.Channel.TWS_GetMyToken(username, password);
        }

        public System.Threading.Tasks.Task<CToken> TWS_GetMyTokenAsync(string username, string password)
        {
            return this.Channel.TWS_GetMyTokenAsync(username, password);
        }

        public CResult<CToken> TWS_GetMyToken2(string apiKey, string username, string password)
        {
            return this.Channel.TWS_GetMyToken2(apiKey, username, password);
        }

        public System.Threading.Tasks.Task<CResult<CToken>> TWS_GetMyToken2Async(string apiKey, string username, string password)
        {
            return this.Channel.TWS_GetMyToken2Async(apiKey, username, password);
        }

        public CResult<CToken> TWS_GetMyTokenAdmin(string apiKey, string adminUsername, string adminPassword, string username)
        {
            return this.Channel.TWS_GetMyTokenAdmin(apiKey, adminUsername, adminPassword, username);
        }

        public System.Threading.Tasks.Task<CResult<CToken>> TWS_GetMyTokenAdminAsync(string apiKey, string adminUsername, string adminPassword, string username)
        {
            return this.Channel.TWS_GetMyTokenAdminAsync(apiKey, adminUsername, adminPassword, username);
        }

        public CUserProfile TWS_GetMyProfile(string guidToken)
        {
            return this.Channel.TWS_GetMyProfile(guidToken);
        }

        public System.Threading.Tasks.Task<CUserProfile> TWS_GetMyProfileAsync(string guidToken)
        {
            return this.Channel.TWS_GetMyProfileAsync(guidToken);
        }

        public CUserProfile TWS_GetMyProfileByVersion(string guidToken, string appVersion)
        {
            return this.Channel.TWS_GetMyProfileByVersion(guidToken, appVersion);
        }

        public System.Threading.Tasks.Task<CUserProfile> TWS_GetMyProfileByVersionAsync(string guidToken, string appVersion)
        {
            return this.Channel.TWS_GetMyProfileByVersionAsync(guidToken, appVersion);
        }

        public CUserProfile TWS_GetMyPorfileLite(string guidToken)
        {
            return this.Channel.TWS_GetMyPorfileLite(guidToken);
        }

        public System.Threading.Tasks.Task<CUserProfile> TWS_GetMyPorfileLiteAsync(string guidToken)
        {
            return this.Channel.TWS_GetMyPorfileLiteAsync(guidToken);
        }

        public TWS_Database.CContact TWS_GetMyUser(string guidToken)
        {
            return this.Channel.TWS_GetMyUser(guidToken);
        }

        public System.Threading.Tasks.Task<TWS_Database.CContact> TWS_GetMyUserAsync(string guidToken)
        {
            return this.Channel.TWS_GetMyUserAsync(guidToken);
        }

        public string TWS_KeepAlive()
        {
            return this.Channel.TWS_KeepAlive();
        }

        public System.Threading.Tasks.Task<string> TWS_KeepAliveAsync()
        {
            return this.Channel.TWS_KeepAliveAsync();
        }

        public string TWS_GetMyApplicationPages(string guidToken)
        {
            return this.Channel.TWS_GetMyApplicationPages(guidToken);
        }

        public System.Threading.Tasks.Task<string> TWS_GetMyApplicationPagesAsync(string guidToken)
        {
            return this.Channel.TWS_GetMyApplicationPagesAsync(guidToken);
        }

        public int TWS_SetParametersForUser(string guidToken, TWS_Database.CMiniParameter[] miniParameters)
        {
            return this.Channel.TWS_SetParametersForUser(guidToken, miniParameters);
        }

        public System.Threading.Tasks.Task<int> TWS_SetParametersForUserAsync(string guidToken, TWS_Database.CMiniParameter[] miniParameters)
        {
            return this.Channel.TWS_SetParametersForUserAsync(guidToken, miniParameters);
        }

        public TWS_Database.CContactsList[] TWS_GetMyContactsLists(string guidToken)
        {
            return this.Channel.TWS_GetMyContactsLists(guidToken);
        }

        public System.Threading.Tasks.Task<TWS_Database.CContactsList[]> TWS_GetMyContactsListsAsync(string guidToken)
        {
            return this.Channel.TWS_GetMyContactsListsAsync(guidToken);
        }

        public TWS_Database.CContact[] TWS_GetMyPeople(string guidToken)
        {
            return this.Channel.TWS_GetMyPeople(guidToken);
        }

        public System.Threading.Tasks.Task<TWS_Database.CContact[]> TWS_GetMyPeopleAsync(string guidToken)
        {
            return this.Channel.TWS_GetMyPeopleAsync(guidToken);
        }

        public TWS_Database.CDirectory[] TWS_GetMyDirectories(string guidToken)
        {
            return this.Channel.TWS_GetMyDirectories(guidToken);
        }

        public System.Threading.Tasks.Task<TWS_Database.CDirectory[]> TWS_GetMyDirectoriesAsync(string guidToken)
        {
            return this.Channel.TWS_GetMyDirectoriesAsync(guidToken);
        }

        public TWS_Database.CCollaborationServer[] TWS_GetMyCollaborations(string guidToken)
        {
            return this.Channel.TWS_GetMyCollaborations(guidToken);
        }

        public System.Threading.Tasks.Task<TWS_Database.CCollaborationServer[]> TWS_GetMyCollaborationsAsync(string guidToken)
        {
            return this.Channel.TWS_GetMyCollaborationsAsync(guidToken);
        }

        public string TWS_GetMyAlerter(string guidToken)
        {
            return this.Channel.TWS_GetMyAlerter(guidToken);
        }

        public System.Threading.Tasks.Task<string> TWS_GetMyAlerterAsync(string guidToken)
        {
            return this.Channel.TWS_GetMyAlerterAsync(guidToken);
        }

        public TWS_Database.CProfile[] TWS_GetProfiles(string guidToken)
        {
            return this.Channel.TWS_GetProfiles(guidToken);
        }

        public System.Threading.Tasks.Task<TWS_Database.CProfile[]> TWS_GetProfilesAsync(string guidToken)
        {
            return this.Channel.TWS_GetProfilesAsync(guidToken);
        }

        public TWS_Database.CResult TWS_SetActiveProfile(string guidToken, string guidProfile)
        {
            return this.Channel.TWS_SetActiveProfile(guidToken, guidProfile);
        }

        public System.Threading.Tasks.Task<TWS_Database.CResult> TWS_SetActiveProfileAsync(string guidToken, string guidProfile)
        {
            return this.Channel.TWS_SetActiveProfileAsync(guidToken, guidProfile);
        }

        public TWS_Database.CResult<TWS_Database.CProfile> TWS_SaveProfile(string guidToken, TWS_Database.CProfile profile)
        {
            return this.Channel.TWS_SaveProfile(guidToken, profile);
        }

        public System.Threading.Tasks.Task<TWS_Database.CResult<TWS_Database.CProfile>> TWS_SaveProfileAsync(string guidToken, TWS_Database.CProfile profile)
        {
            return this.Channel.TWS_SaveProfileAsync(guidToken, profile);
        }

        public TWS_Database.CResult TWS_DeleteProfile(string guidToken, string guidProfile)
        {
            return this.Channel.TWS_DeleteProfile(guidToken, guidProfile);
        }

        public System.Threading.Tasks.Task<TWS_Database.CResult> TWS_DeleteProfileAsync(string guidToken, string guidProfile)
        {
            return this.Channel.TWS_DeleteProfileAsync(guidToken, guidProfile);
        }

        public TWS_Database.CResult<TWS_Database.CContact> TWS_SaveContact(string guidToken, TWS_Database.CContact contact)
        {
            return this.Channel.TWS_SaveContact(guidToken, contact);
        }

        public System.Threading.Tasks.Task<TWS_Database.CResult<TWS_Database.CContact>> TWS_SaveContactAsync(string guidToken, TWS_Database.CContact contact)
        {
            return this.Channel.TWS_SaveContactAsync(guidToken, contact);
        }

        public TWS_Database.CResult TWS_DeleteContact(string guidToken, string guidContact)
        {
            return this.Channel.TWS_DeleteContact(guidToken, guidContact);
        }

        public System.Threading.Tasks.Task<TWS_Database.CResult> TWS_DeleteContactAsync(string guidToken, string guidContact)
        {
            return this.Channel.TWS_DeleteContactAsync(guidToken, guidContact);
        }

        public TWS_Database.CContact[] TWS_GetContactsByDirectory(string guidToken, string guidDirectory)
        {
            return this.Channel.TWS_GetContactsByDirectory(guidToken, guidDirectory);
        }

        public System.Threading.Tasks.Task<TWS_Database.CContact[]> TWS_GetContactsByDirectoryAsync(string guidToken, string guidDirectory)
        {
            return this.Channel.TWS_GetContactsByDirectoryAsync(guidToken, guidDirectory);
        }

        public TWS_Database.CContact[] TWS_GetPeopleByDirectory(string guidToken, string guidDirectory)
        {
            return this.Channel.TWS_GetPeopleByDirectory(guidToken, guidDirectory);
        }

        public System.Threading.Tasks.Task<TWS_Database.CContact[]> TWS_GetPeopleByDirectoryAsync(string guidToken, string guidDirectory)
        {
            return this.Channel.TWS_GetPeopleByDirectoryAsync(guidToken, guidDirectory);
        }

        public TWS_Database.CResult TWS_SetUserCulture(string guidToken, string newCulture)
        {
            return this.Channel.TWS_SetUserCulture(guidToken, newCulture);
        }

        public System.Threading.Tasks.Task<TWS_Database.CResult> TWS_SetUserCultureAsync(string guidToken, string newCulture)
        {
            return this.Channel.TWS_SetUserCultureAsync(guidToken, newCulture);
        }

        public TWS_Database.CResult TWS_SetUserDevicePassword(string guidToken, string deviceNumber, string newPassword)
        {
            return this.Channel.TWS_SetUserDevicePassword(guidToken, deviceNumber, newPassword);
        }

        public System.Threading.Tasks.Task<TWS_Database.CResult> TWS_SetUserDevicePasswordAsync(string guidToken, string deviceNumber, string newPassword)
        {
            return this.Channel.TWS_SetUserDevicePasswordAsync(guidToken, deviceNumber, newPassword);
        }

        public TWS_Database.CResult<TWS_Database.CDeviceInfos> TWS_GetUserDevicePassword(string guidToken, string deviceNumber, string newPassword)
        {
            return this.Channel.TWS_GetUserDevicePassword(guidToken, deviceNumber, newPassword);
        }

        public System.Threading.Tasks.Task<TWS_Database.CResult<TWS_Database.CDeviceInfos>> TWS_GetUserDevicePasswordAsync(string guidToken, string deviceNumber, string newPassword)
        {
            return this.Channel.TWS_GetUserDevicePasswordAsync(guidToken, deviceNumber, newPassword);
        }

        public TWS_Database.Artifacts.CDevicePbxLink TWS_GetDevicePbxLink(string guidToken)
        {
            return this.Channel.TWS_GetDevicePbxLink(guidToken);
        }

        public System.Threading.Tasks.Task<TWS_Database.Artifacts.CDevicePbxLink> TWS_GetDevicePbxLinkAsync(string guidToken)
        {
            return this.Channel.TWS_GetDevicePbxLinkAsync(guidToken);
        }

        public TWS_Database.CResult TWS_SetUserPassword(string guidToken, string newPassword)
        {
            return this.Channel.TWS_SetUserPassword(guidToken, newPassword);
        }

        public System.Threading.Tasks.Task<TWS_Database.CResult> TWS_SetUserPasswordAsync(string guidToken, string newPassword)
        {
            return this.Channel.TWS_SetUserPasswordAsync(guidToken, newPassword);
        }

        public TWS_Database.CResult TWS_GenerateUserPassword(string username)
        {
            return this.Channel.TWS_GenerateUserPassword(username);
        }

        public System.Threading.Tasks.Task<TWS_Database.CResult> TWS_GenerateUserPasswordAsync(string username)
        {
            return this.Channel.TWS_GenerateUserPasswordAsync(username);
        }

        public TWS_Database.CResult TWS_SetUserVoicemailPassword(string guidToken, string newVoiceMailPassword)
        {
            return this.Channel.TWS_SetUserVoicemailPassword(guidToken, newVoiceMailPassword);
        }

        public System.Threading.Tasks.Task<TWS_Database.CResult> TWS_SetUserVoicemailPasswordAsync(string guidToken, string newVoiceMailPassword)
        {
            return this.Channel.TWS_SetUserVoicemailPasswordAsync(guidToken, newVoiceMailPassword);
        }

        public TWS_Database.CResult TWS_SetUserPresence(string guidToken, CPresenceInfo presence)
        {
            return this.Channel.TWS_SetUserPresence(guidToken, presence);
        }

        public System.Threading.Tasks.Task<TWS_Database.CResult> TWS_SetUserPresenceAsync(string guidToken, CPresenceInfo presence)
        {
            return this.Channel.TWS_SetUserPresenceAsync(guidToken, presence);
        }

        public string TWS_SetUserPicture2(string guidToken, CContactPicture picture)
        {
            return this.Channel.TWS_SetUserPicture2(guidToken, picture);
        }

        public System.Threading.Tasks.Task<string> TWS_SetUserPicture2Async(string guidToken, CContactPicture picture)
        {
            return this.Channel.TWS_SetUserPicture2Async(guidToken, picture);
        }

        public string TWS_SetUserPicture(string guidToken, byte[] picture)
        {
            return this.Channel.TWS_SetUserPicture(guidToken, picture);
        }

        public System.Threading.Tasks.Task<string> TWS_SetUserPictureAsync(string guidToken, byte[] picture)
        {
            return this.Channel.TWS_SetUserPictureAsync(guidToken, picture);
        }

        public string TWS_SetContactPicture(string guidToken, string guidContact, byte[] pictureData, string format)
        {
            return this.Channel.TWS_SetContactPicture(guidToken, guidContact, pictureData, format);
        }

        public System.Threading.Tasks.Task<string> TWS_SetContactPictureAsync(string guidToken, string guidContact, byte[] pictureData, string format)
        {
            return this.Channel.TWS_SetContactPictureAsync(guidToken, guidContact, pictureData, format);
        }

        public TWS_Database.CContactPicture[] TWS_GetPictures(string guidToken, string guidPerson)
        {
            return this.Channel.TWS_GetPictures(guidToken, guidPerson);
        }

        public System.Threading.Tasks.Task<TWS_Database.CContactPicture[]> TWS_GetPicturesAsync(string guidToken, string guidPerson)
        {
            return this.Channel.TWS_GetPicturesAsync(guidToken, guidPerson);
        }

        public TWS_Database.CResult TWS_SetDefaultPhone(string guidToken, string guidPerson, string defaultPhoneKey)
        {
            return this.Channel.TWS_SetDefaultPhone(guidToken, guidPerson, defaultPhoneKey);
        }

        public System.Threading.Tasks.Task<TWS_Database.CResult> TWS_SetDefaultPhoneAsync(string guidToken, string guidPerson, string defaultPhoneKey)
        {
            return this.Channel.TWS_SetDefaultPhoneAsync(guidToken, guidPerson, defaultPhoneKey);
        }

        public TWS_Database.CCollaborationInfos[] TWS_GetCollaborationInfos(string guidToken)
        {
            return this.Channel.TWS_GetCollaborationInfos(guidToken);
        }

        public System.Threading.Tasks.Task<TWS_Database.CCollaborationInfos[]> TWS_GetCollaborationInfosAsync(string guidToken)
        {
            return this.Channel.TWS_GetCollaborationInfosAsync(guidToken);
        }

        public TWS_Database.CResult TWS_SetCollaborationInfos(string guidToken, TWS_Database.CCollaborationInfos collaborationInfos)
        {
            return this.Channel.TWS_SetCollaborationInfos(guidToken, collaborationInfos);
        }

        public System.Threading.Tasks.Task<TWS_Database.CResult> TWS_SetCollaborationInfosAsync(string guidToken, TWS_Database.CCollaborationInfos collaborationInfos)
        {
            return this.Channel.TWS_SetCollaborationInfosAsync(guidToken, collaborationInfos);
        }

        public TWS_Database.CContactsList TWS_SaveContactsList(string guidToken, TWS_Database.CContactsList contactsList)
        {
            return this.Channel.TWS_SaveContactsList(guidToken, contactsList);
        }

        public System.Threading.Tasks.Task<TWS_Database.CContactsList> TWS_SaveContactsListAsync(string guidToken, TWS_Database.CContactsList contactsList)
        {
            return this.Channel.TWS_SaveContactsListAsync(guidToken, contactsList);
        }

        public TWS_Database.CContactsList[] TWS_SaveContactsLists(string guidToken, TWS_Database.CContactsList[] contactsLists)
        {
            return this.Channel.TWS_SaveContactsLists(guidToken, contactsLists);
        }

        public System.Threading.Tasks.Task<TWS_Database.CContactsList[]> TWS_SaveContactsListsAsync(string guidToken, TWS_Database.CContactsList[] contactsLists)
        {
            return this.Channel.TWS_SaveContactsListsAsync(guidToken, contactsLists);
        }

        public TWS_Database.CResult TWS_DeleteContactsLists(string guidToken, string[] guidsContactsLists)
        {
            return this.Channel.TWS_DeleteContactsLists(guidToken, guidsContactsLists);
        }

        public System.Threading.Tasks.Task<TWS_Database.CResult> TWS_DeleteContactsListsAsync(string guidToken, string[] guidsContactsLists)
        {
            return this.Channel.TWS_DeleteContactsListsAsync(guidToken, guidsContactsLists);
        }

        public TWS_Database.CResult TWS_SetContactsListsPositions(string guidToken, string[] orderedGuidsContactsLists)
        {
            return this.Channel.TWS_SetContactsListsPositions(guidToken, orderedGuidsContactsLists);
        }

        public System.Threading.Tasks.Task<TWS_Database.CResult> TWS_SetContactsListsPositionsAsync(string guidToken, string[] orderedGuidsContactsLists)
        {
            return this.Channel.TWS_SetContactsListsPositionsAsync(guidToken, orderedGuidsContactsLists);
        }

        public TWS_Database.CContactsList[] TWS_GetPublicContactsLists(string guidToken)
        {
            return this.Channel.TWS_GetPublicContactsLists(guidToken);
        }

        public System.Threading.Tasks.Task<TWS_Database.CContactsList[]> TWS_GetPublicContactsListsAsync(string guidToken)
        {
            return this.Channel.TWS_GetPublicContactsListsAsync(guidToken);
        }

        public TWS_Database.CContact[] TWS_GetPeopleByContactsList(string guidToken, string guidContactsList)
        {
            return this.Channel.TWS_GetPeopleByContactsList(guidToken, guidContactsList);
        }

        public System.Threading.Tasks.Task<TWS_Database.CContact[]> TWS_GetPeopleByContactsListAsync(string guidToken, string guidContactsList)
        {
            return this.Channel.TWS_GetPeopleByContactsListAsync(guidToken, guidContactsList);
        }

        public TWS_Database.CContact TWS_AddPersonToContactsList(string guidToken, string guidContactsList, string guidPerson)
        {
            return this.Channel.TWS_AddPersonToContactsList(guidToken, guidContactsList, guidPerson);
        }

        public System.Threading.Tasks.Task<TWS_Database.CContact> TWS_AddPersonToContactsListAsync(string guidToken, string guidContactsList, string guidPerson)
        {
            return this.Channel.TWS_AddPersonToContactsListAsync(guidToken, guidContactsList, guidPerson);
        }

        public TWS_Database.CContact TWS_SetPersonContactsLists(string guidToken, string[] guidContactsLists, string guidPerson)
        {
            return this.Channel.TWS_SetPersonContactsLists(guidToken, guidContactsLists, guidPerson);
        }

        public System.Threading.Tasks.Task<TWS_Database.CContact> TWS_SetPersonContactsListsAsync(string guidToken, string[] guidContactsLists, string guidPerson)
        {
            return this.Channel.TWS_SetPersonContactsListsAsync(guidToken, guidContactsLists, guidPerson);
        }

        public TWS_Database.CContact[] TWS_SetPersonsContactsLists(string guidToken, string[] guidContactsLists, string[] guidPersons)
        {
            return this.Channel.TWS_SetPersonsContactsLists(guidToken, guidContactsLists, guidPersons);
        }

        public System.Threading.Tasks.Task<TWS_Database.CContact[]> TWS_SetPersonsContactsListsAsync(string guidToken, string[] guidContactsLists, string[] guidPersons)
        {
            return this.Channel.TWS_SetPersonsContactsListsAsync(guidToken, guidContactsLists, guidPersons);
        }

        public TWS_Database.CContact[] TWS_AddPersonsInContactsLists(string guidToken, string[] guidContactsLists, string[] guidPersons)
        {
            return this.Channel.TWS_AddPersonsInContactsLists(guidToken, guidContactsLists, guidPersons);
        }

        public System.Threading.Tasks.Task<TWS_Database.CContact[]> TWS_AddPersonsInContactsListsAsync(string guidToken, string[] guidContactsLists, string[] guidPersons)
        {
            return this.Channel.TWS_AddPersonsInContactsListsAsync(guidToken, guidContactsLists, guidPersons);
        }

        public int TWS_RemovePersonFromContactsList(string guidToken, string guidContactsList, string guidPerson)
        {
            return this.Channel.TWS_RemovePersonFromContactsList(guidToken, guidContactsList, guidPerson);
        }

        public System.Threading.Tasks.Task<int> TWS_RemovePersonFromContactsListAsync(string guidToken, string guidContactsList, string guidPerson)
        {
            return this.Channel.TWS_RemovePersonFromContactsListAsync(guidToken, guidContactsList, guidPerson);
        }

        public int TWS_SavePersonDefaultPhone(string guidToken, string guidPerson, string defaultPhone)
        {
            return this.Channel.TWS_SavePersonDefaultPhone(guidToken, guidPerson, defaultPhone);
        }

        public System.Threading.Tasks.Task<int> TWS_SavePersonDefaultPhoneAsync(string guidToken, string guidPerson, string defaultPhone)
        {
            return this.Channel.TWS_SavePersonDefaultPhoneAsync(guidToken, guidPerson, defaultPhone);
        }

        public int TWS_SavePersonDisplayName(string guidToken, string guidPerson, string displayName)
        {
            return this.Channel.TWS_SavePersonDisplayName(guidToken, guidPerson, displayName);
        }

        public System.Threading.Tasks.Task<int> TWS_SavePersonDisplayNameAsync(string guidToken, string guidPerson, string displayName)
        {
            return this.Channel.TWS_SavePersonDisplayNameAsync(guidToken, guidPerson, displayName);
        }

        public TWS_Database.CSearchResult TWS_SearchPeople(string guidToken, string search)
        {
            return this.Channel.TWS_SearchPeople(guidToken, search);
        }

        public System.Threading.Tasks.Task<TWS_Database.CSearchResult> TWS_SearchPeopleAsync(string guidToken, string search)
        {
            return this.Channel.TWS_SearchPeopleAsync(guidToken, search);
        }

        public TWS_Database.CSearchResult TWS_SearchPeopleShrinked(string guidToken, string search, string[] keepProperties)
        {
            return this.Channel.TWS_SearchPeopleShrinked(guidToken, search, keepProperties);
        }

        public System.Threading.Tasks.Task<TWS_Database.CSearchResult> TWS_SearchPeopleShrinkedAsync(string guidToken, string search, string[] keepProperties)
        {
            return this.Channel.TWS_SearchPeopleShrinkedAsync(guidToken, search, keepProperties);
        }

        public TWS_Database.CSearchResult TWS_SearchPeopleAdvanced(string guidToken, string search, string[] guidsDirectories)
        {
            return this.Channel.TWS_SearchPeopleAdvanced(guidToken, search, guidsDirectories);
        }

        public System.Threading.Tasks.Task<TWS_Database.CSearchResult> TWS_SearchPeopleAdvancedAsync(string guidToken, string search, string[] guidsDirectories)
        {
            return this.Channel.TWS_SearchPeopleAdvancedAsync(guidToken, search, guidsDirectories);
        }

        public CContact TWS_GetPerson(string guidToken, string guidPerson)
        {
            return this.Channel.TWS_GetPerson(guidToken, guidPerson);
        }

        public System.Threading.Tasks.Task<CContact> TWS_GetPersonAsync(string guidToken, string guidPerson)
        {
            return this.Channel.TWS_GetPersonAsync(guidToken, guidPerson);
        }

        public CContact[] TWS_GetPeople(string guidToken, string[] guidsPeople)
        {
            return this.Channel.TWS_GetPeople(guidToken, guidsPeople);
        }

        public System.Threading.Tasks.Task<CContact[]> TWS_GetPeopleAsync(string guidToken, string[] guidsPeople)
        {
            return this.Channel.TWS_GetPeopleAsync(guidToken, guidsPeople);
        }

        public CContact[] TWS_GetContactsByPerson(string guidToken, string guidPerson)
        {
            return this.Channel.TWS_GetContactsByPerson(guidToken, guidPerson);
        }

        public System.Threading.Tasks.Task<CContact[]> TWS_GetContactsByPersonAsync(string guidToken, string guidPerson)
        {
            return this.Channel.TWS_GetContactsByPersonAsync(guidToken, guidPerson);
        }

        public CUserPhone[] TWS_GetUserPhones(string guidToken)
        {
            return this.Channel.TWS_GetUserPhones(guidToken);
        }

        public System.Threading.Tasks.Task<CUserPhone[]> TWS_GetUserPhonesAsync(string guidToken)
        {
            return this.Channel.TWS_GetUserPhonesAsync(guidToken);
        }

        public TWS_Database.CResult<CUserPhone> TWS_SaveUserPhone(string guidToken, CUserPhone userPhone)
        {
            return this.Channel.TWS_SaveUserPhone(guidToken, userPhone);
        }

        public System.Threading.Tasks.Task<TWS_Database.CResult<CUserPhone>> TWS_SaveUserPhoneAsync(string guidToken, CUserPhone userPhone)
        {
            return this.Channel.TWS_SaveUserPhoneAsync(guidToken, userPhone);
        }

        public TWS_Database.CResult TWS_DeleteUserPhone(string guidToken, string guidUserPhone)
        {
            return this.Channel.TWS_DeleteUserPhone(guidToken, guidUserPhone);
        }

        public System.Threading.Tasks.Task<TWS_Database.CResult> TWS_DeleteUserPhoneAsync(string guidToken, string guidUserPhone)
        {
            return this.Channel.TWS_DeleteUserPhoneAsync(guidToken, guidUserPhone);
        }

        public CNotification[] TWS_GetMyNotifications(string guidToken)
        {
            return this.Channel.TWS_GetMyNotifications(guidToken);
        }

        public System.Threading.Tasks.Task<CNotification[]> TWS_GetMyNotificationsAsync(string guidToken)
        {
            return this.Channel.TWS_GetMyNotificationsAsync(guidToken);
        }

        public CDocument[] TWS_GetNewDocuments(string guidToken)
        {
            return this.Channel.TWS_GetNewDocuments(guidToken);
        }

        public System.Threading.Tasks.Task<CDocument[]> TWS_GetNewDocumentsAsync(string guidToken)
        {
            return this.Channel.TWS_GetNewDocumentsAsync(guidToken);
        }

        public CNotification[] TWS_GetNotificationViews(string guidToken)
        {
            return this.Channel.TWS_GetNotificationViews(guidToken);
        }

        public System.Threading.Tasks.Task<CNotification[]> TWS_GetNotificationViewsAsync(string guidToken)
        {
            return this.Channel.TWS_GetNotificationViewsAsync(guidToken);
        }

        public CResult TWS_AcknowledgeNotifications(string guidToken, string[] guidsNotifications)
        {
            return this.Channel.TWS_AcknowledgeNotifications(guidToken, guidsNotifications);
        }

        public System.Threading.Tasks.Task<TWS_Database.CResult> TWS_AcknowledgeNotificationsAsync(string guidToken, string[] guidsNotifications)
        {
            return this.Channel.TWS_AcknowledgeNotificationsAsync(guidToken, guidsNotifications);
        }

        public TWS_Database.CResult TWS_SendNotification(string guidToken, CNotification notification, bool includeOwner)
        {
            return this.Channel.TWS_SendNotification(guidToken, notification, includeOwner);
        }

        public System.Threading.Tasks.Task<TWS_Database.CResult> TWS_SendNotificationAsync(string guidToken, CNotification notification, bool includeOwner)
        {
            return this.Channel.TWS_SendNotificationAsync(guidToken, notification, includeOwner);
        }

        public CUserPresence[] TWS_GetUserPresences(string guidToken)
        {
            return this.Channel.TWS_GetUserPresences(guidToken);
        }

        public System.Threading.Tasks.Task<CUserPresence[]> TWS_GetUserPresencesAsync(string guidToken)
        {
            return this.Channel.TWS_GetUserPresencesAsync(guidToken);
        }

        public TWS_Database.CResult<CUserPresence> TWS_SaveUserPresence(string guidToken, CUserPresence userPresence)
        {
            return this.Channel.TWS_SaveUserPresence(guidToken, userPresence);
        }

        public System.Threading.Tasks.Task<TWS_Database.CResult<CUserPresence>> TWS_SaveUserPresenceAsync(string guidToken, CUserPresence userPresence)
        {
            return this.Channel.TWS_SaveUserPresenceAsync(guidToken, userPresence);
        }

        public TWS_Database.CResult TWS_DeleteUserPresences(string guidToken, string[] guidsUserPresences)
        {
            return this.Channel.TWS_DeleteUserPresences(guidToken, guidsUserPresences);
        }

        public System.Threading.Tasks.Task<TWS_Database.CResult> TWS_DeleteUserPresencesAsync(string guidToken, string[] guidsUserPresences)
        {
            return this.Channel.TWS_DeleteUserPresencesAsync(guidToken, guidsUserPresences);
        }

        public bool TWS_IsUserAuthorizedToCallLog(string guidUserRequester, string guidPerson)
        {
            return this.Channel.TWS_IsUserAuthorizedToCallLog(guidUserRequester, guidPerson);
        }

        public System.Threading.Tasks.Task<bool> TWS_IsUserAuthorizedToCallLogAsync(string guidUserRequester, string guidPerson)
        {
            return this.Channel.TWS_IsUserAuthorizedToCallLogAsync(guidUserRequester, guidPerson);
        }

        public TWS_Database.CResult<CConfigStandalone> TWS_SaveConfigStandalone(CConfigStandalone config)
        {
            return this.Channel.TWS_SaveConfigStandalone(config);
        }

        public System.Threading.Tasks.Task<TWS_Database.CResult<CConfigStandalone>> TWS_SaveConfigStandaloneAsync(CConfigStandalone config)
        {
            return this.Channel.TWS_SaveConfigStandaloneAsync(config);
        }

        public CConfigStandalone TWS_GetConfigStandalone()
        {
            return this.Channel.TWS_GetConfigStandalone();
        }

        public System.Threading.Tasks.Task<CConfigStandalone> TWS_GetConfigStandaloneAsync()
        {
            return this.Channel.TWS_GetConfigStandaloneAsync();
        }

        public TWS_Database.CResult TWS_StoreFile(string guid, string filePath)
        {
            return this.Channel.TWS_StoreFile(guid, filePath);
        }

        public System.Threading.Tasks.Task<TWS_Database.CResult> TWS_StoreFileAsync(string guid, string filePath)
        {
            return this.Channel.TWS_StoreFileAsync(guid, filePath);
        }

        public CResult<string> TWS_GetFile(string guid)
        {
            return this.Channel.TWS_GetFile(guid);
        }

        public System.Threading.Tasks.Task<TWS_Database.CResult<string>> TWS_GetFileAsync(string guid)
        {
            return this.Channel.TWS_GetFileAsync(guid);
        }

        public CResult<CPbxLink> TWS_GetPbxLinkByGuid(string pbxLinkGuid)
        {
            return this.Channel.TWS_GetPbxLinkByGuid(pbxLinkGuid);
        }

        public System.Threading.Tasks.Task<TWS_Database.CResult<CPbxLink>> TWS_GetPbxLinkByGuidAsync(string pbxLinkGuid)
        {
            return this.Channel.TWS_GetPbxLinkByGuidAsync(pbxLinkGuid);
        }

        public TWS_Database.CResult TWS_SetDeviceAdminInfo(string guidToken, string deviceNumber, string adminUsername, string adminPassword)
        {
            return this.Channel.TWS_SetDeviceAdminInfo(guidToken, deviceNumber, adminUsername, adminPassword);
        }

        public System.Threading.Tasks.Task<TWS_Database.CResult> TWS_SetDeviceAdminInfoAsync(string guidToken, string deviceNumber, string adminUsername, string adminPassword)
        {
            return this.Channel.TWS_SetDeviceAdminInfoAsync(guidToken, deviceNumber, adminUsername, adminPassword);
        }

        public TWS_Database.CResult TWS_SetDeviceIp(string guidToken, string deviceNumber, string ip)
        {
            return this.Channel.TWS_SetDeviceIp(guidToken, deviceNumber, ip);
        }

        public System.Threading.Tasks.Task<TWS_Database.CResult> TWS_SetDeviceIpAsync(string guidToken, string deviceNumber, string ip)
        {
            return this.Channel.TWS_SetDeviceIpAsync(guidToken, deviceNumber, ip);
        }

        public string TWS_GetVersion()
        {
            return this.Channel.TWS_GetVersion();
        }

        public System.Threading.Tasks.Task<string> TWS_GetVersionAsync()
        {
            return this.Channel.TWS_GetVersionAsync();
        }

        public TWS_Database.CApplication[] TWS_GetAllApplications(string guidToken)
        {
            return this.Channel.TWS_GetAllApplications(guidToken);
        }

        public System.Threading.Tasks.Task<TWS_Database.CApplication[]> TWS_GetAllApplicationsAsync(string guidToken)
        {
            return this.Channel.TWS_GetAllApplicationsAsync(guidToken);
        }

        public TWS_Database.CMiniParameter TWS_GetMiniParameter(string guidToken, string parameterName, string domainGuid)
        {
            return this.Channel.TWS_GetMiniParameter(guidToken, parameterName, domainGuid);
        }

        public System.Threading.Tasks.Task<TWS_Database.CMiniParameter> TWS_GetMiniParameterAsync(string guidToken, string parameterName, string domainGuid)
        {
            return this.Channel.TWS_GetMiniParameterAsync(guidToken, parameterName, domainGuid);
        }

        public TWS_Database.CResult TWS_SetMiniParameter(string guidToken, TWS_Database.CMiniParameter miniParameter)
        {
            return this.Channel.TWS_SetMiniParameter(guidToken, miniParameter);
        }

        public System.Threading.Tasks.Task<TWS_Database.CResult> TWS_SetMiniParameterAsync(string guidToken, TWS_Database.CMiniParameter miniParameter)
        {
            return this.Channel.TWS_SetMiniParameterAsync(guidToken, miniParameter);
        }
    }
}
