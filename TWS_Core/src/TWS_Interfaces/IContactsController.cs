/*
 * Declares the contacts contract: reading and setting presence, finding users by username, email
 * or number, directory and people queries, favorites, pictures, directory synchronization and
 * import, and indexing. Admin variants take a domain guid where the others take a user or token.
 * Results come back either wrapped in CResult or as plain contacts, arrays and collections.
 */
using System.Collections.Generic;
using TWS_Constants;
using TWS_Database;

namespace TWS_Interfaces
{
    /// <summary>
    /// The contacts controller as its callers use it (CContext.Controllers.Contacts).
    /// </summary>
    public interface IContactsController
    {
        CResult<CPresenceInfo[]> GetContactActualPresence(string guidContact);
        CResult<CPresenceInfo> UserIsConnectedByPresence(string guidContact);
        /// <summary>
        /// Both flags default to false, so a caller that passes only the guid gets neither a forced
        /// event nor the inactivity case.
        /// </summary>
        CResult SetUserClientConnectedPresence(string guidContact, bool forceSendEventIfNot = false, bool isInInactivity = false);
        /// <summary>
        /// The last two arguments are optional; when the caller already holds the stored presence,
        /// it can pass it as existingPresence.
        /// </summary>
        CResult SetPresence(string guidContact, CPresenceInfo presence, bool isEventSvcUpdate = false, CPresenceInfo existingPresence = null);
        CResult SetDefaultPhone(string guidToken, string guidPerson, string defaultPhoneKey);
        CContact GetUserByUsername(string username);
        CContact GetUserByEmail(string email);
        ICollection<CDirectory> GetDirectories(string userGuid);
        ICollection<CContact> GetByDirectory(string userGuid, string guidDirectory);
        ICollection<CContact> GetPeopleByDirectory(string userGuid, string guidDirectory);
        /// <summary>
        /// Returns an array rather than a collection, so one person guid may yield several
        /// contacts.
        /// </summary>
        CContact[] GetByPerson(string userGuid, string guidPerson);
        CContact GetPerson(string ownerGuid, string personGuid);
        /// <summary>
        /// guidsDirectories is optional and null by default.
        /// </summary>
        ICollection<CContact> GetPeople(string userGuid, string[] guidsPeople, string[] guidsDirectories = null);
        /// <summary>
        /// Takes a token guid, not a user guid as GetPeople does.
        /// </summary>
        CSearchResult SearchPeople(string guidToken, string search, string[] guidsDirectories, bool onlyTwsUsers);
        /// <summary>
        /// onlyTwsUsers and userGuid are optional (false and null); the domain guid is required.
        /// </summary>
        CContact[] GetByPhoneNumber(string number, string domainGuid, bool onlyTwsUsers = false, string userGuid = null);
        /// <summary>
        /// Works through a ref parameter, so the implementation may replace the caller's contact
        /// object instead of returning a new one.
        /// </summary>
        void Resolve(ref CContact contact, string publicUserNumber, string userGuid, string domainGuid);
        CResult<CContact> SaveFavorite(string guidToken, CContact contact);
        CResult DeleteFavorite(string guidToken, string guidContact);
        CContactPicture[] GetPictures(string userGuid, string guidPerson);
        string SetPicture(string userGuid, string guidContact, CContactPicture picture);
        /// <summary>
        /// There are two overloads: one takes only a directory guid, the other a guid together with
        /// the user's guid.
        /// </summary>
        CResult SyncDirectory(string guidDirectory);
        CResult SyncDirectory(string guid, string userGuid);
        CResult ImportContacts(string guidDirectory, string guidUser, List<object> contacts, bool isFirstCall, bool isLastCall);
        CSyncResult[] GetSyncsResults();
        CSyncResult[] GetSyncsResultByUser(string userGuid, EDirectoryServerType serverType);
        CResult<CSyncResult> GetSyncsResultByDirectory(string userGuid, string directoryGuid);
        CResult IndexContact(string guidContact);
        CResult IndexDirectory(string guidDirectory);
        CContact GetPersonForAdmin(string domainGuid, string personGuid);
        CDirectory GetDiretoryTemplate(EDirectoryServerType serverType);
        /// <summary>
        /// Admin counterpart of SearchPeople, keyed by a domain guid instead of a token.
        /// </summary>
        CSearchResult SearchPeopleForAdmin(string guidDomain, string search, string[] guidsDirectories, bool onlyTwsUsers);
        CContact[] GetPeopleForAdmin(string userGuid, string[] guidsPeople);
    }
}
