using System.Collections.Generic;
using System.Linq;
using TWS_Constants;
using TWS_Context;
using TWS_Database;

namespace EvlaNex
{
    /// <summary>
    /// Contacts as an administrator sees them (every contact of the domain), and the directory templates
    /// the administration offers for a new directory.
    /// </summary>
    public partial class CContactsController
    {
        /// <summary>
        /// The person (its contacts of the domain merged), or null.
        /// </summary>
        public CContact GetPersonForAdmin(string domainGuid, string personGuid)
        {
            var contacts = CContext.Database.Queryable<CContact>().Where(c => c.PersonGuid == personGuid || c.Guid == personGuid).ToList()
                .Where(c => domainGuid == null || c.DomainGuid == null || c.DomainGuid == domainGuid).ToList();
            return contacts.Count == 0 ? null : Merge(null, contacts);
        }

        /// <summary>
        /// The people of the domain (every contact of it) whose text holds every word of the search.
        /// </summary>
        public CSearchResult SearchPeopleForAdmin(string guidDomain, string search, string[] guidsDirectories, bool onlyTwsUsers)
        {
            return Search(null, CContext.Database.Queryable<CContact>().Where(c => c.DomainGuid == guidDomain).ToList(), search, guidsDirectories, onlyTwsUsers);
        }

        /// <summary>
        /// The people of the user's domain, as an administrator sees them.
        /// </summary>
        public CContact[] GetPeopleForAdmin(string userGuid, string[] guidsPeople)
        {
            string domainGuid = DomainOf(userGuid);
            return (guidsPeople ?? new string[0]).Select(g => GetPersonForAdmin(domainGuid, g)).Where(p => p != null).ToArray();
        }

        /// <summary>
        /// A new directory of that server type, its fields named as its reader finds them.
        /// </summary>
        public CDirectory GetDiretoryTemplate(EDirectoryServerType serverType)
        {
            bool ldap = serverType == EDirectoryServerType.LDAP || serverType == EDirectoryServerType.AD || serverType == EDirectoryServerType.ActiveDirectory
                || serverType == EDirectoryServerType.DomainUsers || serverType == EDirectoryServerType.LDAPUSERS;
            var fields = ldap
                ? Fields("objectGUID", "givenName", "sn", "company", "telephoneNumber", "mobile", "homePhone", "mail")
                : Fields("Id", "FirstName", "LastName", "Company", "WorkPhone", "MobilePhone", "HomePhone", "Email");
            return new CDirectory { ServerType = serverType, Type = EDirectoryType.Public, Fields = fields };
        }

        static CContact Fields(string key, string firstname, string lastname, string company, string work, string mobile, string home, string email)
        {
            return new CContact
            {
                Firstname = firstname, Lastname = lastname, Company = company,
                Phones = new List<CContactInfo> { Info("work", work), Info("mobile", mobile), Info("home", home) },
                Emails = new List<CContactInfo> { Info("email", email) },
                DirectoryInfos = new CDirectoryInfos { ExternalKey = key }
            };
        }

        static CContactInfo Info(string key, string value) => new CContactInfo { Key = key, Value = value };
    }
}
