using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TWS_Constants;
using TWS_Context;
using TWS_Database;

namespace EvlaNex
{
    /// <summary>
    /// Contacts as a user sees them: the contacts of its domain's directories it may read, the users of its
    /// domain and its own favourites (contacts it owns). Contacts of one person share its PersonGuid.
    /// </summary>
    public partial class CContactsController
    {
        /// <summary>
        /// The directories of the user's domain that are public, or that it is authorized to.
        /// </summary>
        public ICollection<CDirectory> GetDirectories(string userGuid)
        {
            string domainGuid = DomainOf(userGuid);
            var authorized = CContext.Controllers.Authorizations.GetAuthorizedSomethingsGuidsByUser(userGuid, EGuidType.DIRECTORY);
            return CContext.Database.Queryable<CDirectory>().Where(d => d.DomainGuid == domainGuid).ToList()
                .Where(d => d.Type == EDirectoryType.Public || authorized.Contains(d.Guid)).OrderBy(d => d.Priority).ToList();
        }

        public ICollection<CContact> GetByDirectory(string userGuid, string guidDirectory)
        {
            if (!GetDirectories(userGuid).Any(d => d.Guid == guidDirectory))
                return new List<CContact>();
            return Visible(userGuid, CContext.Database.Queryable<CContact>().Where(c => c.DirectoryInfos.DirectoryGuid == guidDirectory).ToList());
        }

        /// <summary>
        /// The people of a directory: its contacts merged by person.
        /// </summary>
        public ICollection<CContact> GetPeopleByDirectory(string userGuid, string guidDirectory)
        {
            return GetByDirectory(userGuid, guidDirectory).GroupBy(PersonOf).Select(g => Merge(userGuid, g.ToList())).ToList();
        }

        /// <summary>
        /// The contacts of the person that the user may see.
        /// </summary>
        public CContact[] GetByPerson(string userGuid, string guidPerson)
        {
            return Visible(userGuid, CContext.Database.Queryable<CContact>().Where(c => c.PersonGuid == guidPerson || c.Guid == guidPerson).ToList());
        }

        /// <summary>
        /// The person as the user sees it: its contacts merged, with the user's own default phone and name for it.
        /// </summary>
        public CContact GetPerson(string ownerGuid, string personGuid)
        {
            var contacts = GetByPerson(ownerGuid, personGuid);
            return contacts.Length == 0 ? null : Merge(ownerGuid, contacts.ToList());
        }

        public ICollection<CContact> GetPeople(string userGuid, string[] guidsPeople, string[] guidsDirectories = null)
        {
            return (guidsPeople ?? new string[0]).Select(g => GetPerson(userGuid, g)).Where(p => p != null
                && (guidsDirectories == null || guidsDirectories.Contains(p.DirectoryInfos?.DirectoryGuid))).ToList();
        }

        /// <summary>
        /// The people whose name, company, e-mail or number holds every word of the search, among the
        /// directories given (all the user's when null).
        /// </summary>
        public CSearchResult SearchPeople(string guidToken, string search, string[] guidsDirectories, bool onlyTwsUsers)
        {
            CContact user = CContext.Controllers.Tokens.GetUserByToken(guidToken);
            string domainGuid = user.DomainGuid;
            return Search(user.Guid, Visible(user.Guid, CContext.Database.Queryable<CContact>().Where(c => c.DomainGuid == domainGuid).ToList()), search, guidsDirectories, onlyTwsUsers);
        }

        /// <summary>
        /// The people among the contacts whose text holds every word of the search, merged for the owner.
        /// </summary>
        static CSearchResult Search(string ownerGuid, IEnumerable<CContact> contacts, string search, string[] guidsDirectories, bool onlyTwsUsers)
        {
            var words = (search ?? "").ToLower().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            var found = contacts
                .Where(c => (!onlyTwsUsers || c.IsUser) && (guidsDirectories == null || guidsDirectories.Contains(c.DirectoryInfos?.DirectoryGuid))
                    && words.All(w => Text(c).Contains(w)))
                .GroupBy(PersonOf).Select(g => Merge(ownerGuid, g.ToList())).OrderBy(c => c.Lastname).ThenBy(c => c.Firstname).ToList();
            return new CSearchResult { Count = found.Count, Results = found };
        }

        /// <summary>
        /// The contacts of the domain with that number (its digits, ignoring a leading 0 or +).
        /// </summary>
        public CContact[] GetByPhoneNumber(string number, string domainGuid, bool onlyTwsUsers = false, string userGuid = null)
        {
            string digits = Digits(number);
            if (digits.Length == 0)
                return new CContact[0];
            var contacts = CContext.Database.Queryable<CContact>().Where(c => c.DomainGuid == domainGuid).ToList()
                .Where(c => (!onlyTwsUsers || c.IsUser) && Numbers(c).Any(n => n == digits));
            if (userGuid != null)
                contacts = Visible(userGuid, contacts.ToList());
            return contacts.OrderByDescending(c => c.IsUser).ToArray();
        }

        /// <summary>
        /// Fills contact with the contact that has the number (a user first), as the user sees it.
        /// </summary>
        public void Resolve(ref CContact contact, string publicUserNumber, string userGuid, string domainGuid)
        {
            CContact found = GetByPhoneNumber(publicUserNumber, domainGuid, false, userGuid).FirstOrDefault();
            if (found == null)
                return;
            if (contact == null)
                contact = new CContact();
            foreach (var property in typeof(CContact).GetProperties().Where(p => p.CanWrite))
                property.SetValue(contact, property.GetValue(found));
        }

        /// <summary>
        /// Saves one of the user's own contacts (a favourite).
        /// </summary>
        public CResult<CContact> SaveFavorite(string guidToken, CContact contact)
        {
            CContact user = CContext.Controllers.Tokens.GetUserByToken(guidToken);
            string guid = contact.Guid;
            CContact stored = string.IsNullOrEmpty(guid) ? null : CContext.Database.Queryable<CContact>().FirstOrDefault(c => c.Guid == guid);
            if (stored != null && stored.DirectoryInfos?.OwnerGuid != user.Guid)
                return new CResult<CContact> { ErrorMessage = EError.VAERR_NO_AUTHORIZATION.ToString() };
            contact.DomainGuid = user.DomainGuid;
            contact.IsUser = false;
            contact.DirectoryInfos = contact.DirectoryInfos ?? new CDirectoryInfos();
            contact.DirectoryInfos.OwnerGuid = user.Guid;
            contact.DirectoryInfos.DirectoryGuid = null;
            var result = CContext.Database.Save(contact);
            if (string.IsNullOrEmpty(contact.PersonGuid))
            {
                contact.PersonGuid = contact.Guid;
                result = CContext.Database.Save(contact);
            }
            return result;
        }

        public CResult DeleteFavorite(string guidToken, string guidContact)
        {
            string userGuid = CContext.Controllers.Tokens.GetUserGuidByToken(guidToken);
            if (!CContext.Database.Queryable<CContact>().Any(c => c.Guid == guidContact && c.DirectoryInfos.OwnerGuid == userGuid))
                return new CResult { ErrorMessage = EError.VAERR_NO_AUTHORIZATION.ToString() };
            return CContext.Database.Delete<CContact>(guidContact);
        }

        /// <summary>
        /// The pictures of the person's contacts, read from the files their Picture names.
        /// </summary>
        public CContactPicture[] GetPictures(string userGuid, string guidPerson)
        {
            return GetByPerson(userGuid, guidPerson).Where(c => !string.IsNullOrEmpty(c.Picture)).Select(c => c.Picture).Distinct()
                .Select(p => new { Url = p, File = PictureFile(p) }).Where(p => File.Exists(p.File))
                .Select(p => new CContactPicture { Guid = Path.GetFileNameWithoutExtension(p.File), Url = p.Url, Data = File.ReadAllBytes(p.File), ImageFormat = Path.GetExtension(p.File).TrimStart('.') }).ToArray();
        }

        /// <summary>
        /// Stores the picture under the data path and gives it to the contact (the user's own, or one of its
        /// favourites); returns the picture's guid, null when the user may not change that contact.
        /// </summary>
        public string SetPicture(string userGuid, string guidContact, CContactPicture picture)
        {
            CContact contact = CContext.Database.Queryable<CContact>().FirstOrDefault(c => c.Guid == guidContact);
            if (contact == null || picture?.Data == null || (contact.Guid != userGuid && contact.DirectoryInfos?.OwnerGuid != userGuid))
                return null;
            string guid = Guid.NewGuid().ToString();
            string name = guid + "." + (string.IsNullOrEmpty(picture.ImageFormat) ? "png" : picture.ImageFormat.ToLower());
            Directory.CreateDirectory(Path.Combine(CContext.DataPath, PICTURES_FOLDER));
            File.WriteAllBytes(Path.Combine(CContext.DataPath, PICTURES_FOLDER, name), picture.Data);
            contact.Picture = PICTURE_URL + name + "?v=" + DateTime.UtcNow.Ticks;
            CContext.Database.Save(contact);
            return guid;
        }

        public const string PICTURES_FOLDER = "pictures";
        public const string PICTURE_URL = "/pictures/";

        /// <summary>
        /// The file of a picture URL, as CContactsReaderBase names them: /pictures/NAME?v=TICKS, a JPEG when NAME has no extension.
        /// </summary>
        static string PictureFile(string picture)
        {
            string name = Path.GetFileName(picture.Split('?')[0]);
            return Path.Combine(CContext.DataPath, PICTURES_FOLDER, Path.HasExtension(name) ? name : name + ".jpg");
        }

        /// <summary>
        /// The stored presence of that type of the contact.
        /// </summary>
        public CResult<CPresenceInfo> GetContactActualPresenceByType(string guidContact, EPresenceType type)
        {
            CResult<CPresenceInfo[]> presences = GetContactActualPresence(guidContact);
            return new CResult<CPresenceInfo> { ErrorMessage = presences.ErrorMessage, Result = presences.Result?.FirstOrDefault(p => p.Type == type) };
        }

        static string DomainOf(string userGuid)
        {
            return CContext.Database.QueriesUsers.GetDomainGuid(userGuid);
        }

        /// <summary>
        /// The contacts the user may see: users and directory contacts of its domain's readable directories, and its own.
        /// </summary>
        CContact[] Visible(string userGuid, IList<CContact> contacts)
        {
            string domainGuid = DomainOf(userGuid);
            var directories = new HashSet<string>(GetDirectories(userGuid).Select(d => d.Guid));
            return contacts.Where(c => c.DomainGuid == domainGuid && (c.IsUser
                || (c.DirectoryInfos?.OwnerGuid != null ? c.DirectoryInfos.OwnerGuid == userGuid : directories.Contains(c.DirectoryInfos?.DirectoryGuid)))).ToArray();
        }

        static string PersonOf(CContact contact) => string.IsNullOrEmpty(contact.PersonGuid) ? contact.Guid : contact.PersonGuid;

        /// <summary>
        /// One contact for the person (PersonGuid set): the user's contact first, then by directory priority; with the
        /// names of the directories it comes from, and the owner's settings of it and lists it is in.
        /// </summary>
        static CContact Merge(string ownerGuid, IList<CContact> contacts)
        {
            CContact person = contacts.OrderByDescending(c => c.IsUser).ThenBy(c => c.DirectoryInfos?.Priority ?? 0).First();
            if (person.UserInfos != null)
                person.UserInfos.Password = null;
            var directoryGuids = contacts.Select(c => c.DirectoryInfos?.DirectoryGuid).Where(g => g != null).Distinct().ToList();
            var names = CContext.Database.Queryable<CDirectory>().Where(d => directoryGuids.Contains(d.Guid)).Select(d => d.Name).ToList();
            person.MergedInfos = new CMergedInfos { DirectoriesNames = names };
            string personGuid = person.PersonGuid = PersonOf(person);
            CPersonalContact personal = CContext.Database.Queryable<CPersonalContact>().FirstOrDefault(p => p.OwnerGuid == ownerGuid && p.PersonGuid == personGuid);
            var lists = CContext.Database.Queryable<CContactsList>().Where(l => l.OwnerGuid == ownerGuid && l.PeopleGuids.Contains(personGuid)).Select(l => l.Guid).ToList();
            person.PersonalInfos = new CPersonalInfos { DefaultPhone = personal?.DefaultPhone, DisplayName = personal?.DisplayName, ContactsListsGuids = lists };
            return person;
        }

        static string Text(CContact c)
        {
            return string.Join(" ", new[] { c.Firstname, c.Lastname, c.Company }.Concat((c.Emails ?? new List<CContactInfo>()).Select(e => e.Value))
                .Concat((c.Phones ?? new List<CContactInfo>()).Select(p => p.Value)).Concat(c.Devices?.Select(d => d.Number) ?? new string[0])).ToLower();
        }

        static IEnumerable<string> Numbers(CContact c)
        {
            return (c.Phones ?? new List<CContactInfo>()).Select(p => p.Value).Concat(c.Devices?.Select(d => d.Number) ?? new string[0]).Select(Digits).Where(n => n.Length > 0);
        }

        static string Digits(string number) => new string((number ?? "").Where(char.IsDigit).ToArray()).TrimStart('0');
    }
}
