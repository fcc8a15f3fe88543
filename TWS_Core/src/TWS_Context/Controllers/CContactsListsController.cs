/*
 * Each public method resolves the caller from a token through Tokens, then reads or writes the
 * CContactsList documents that user owns. People turns person guids into contacts and marks on
 * each one which of the given lists contain it. Per-person settings are kept in one
 * CPersonalContact for each owner and person, which is created when absent.
 */
using System.Collections.Generic;
using System.Linq;
using TWS_Constants;
using TWS_Database;

namespace TWS_Context.Controllers
{
    /// <summary>
    /// The user's contacts lists (its "people"), ordered by Position; public lists are seen by the whole domain.
    /// A person's own settings for a user (default phone, display name) are its CPersonalContact.
    /// </summary>
    public class CContactsListsController
    {
        /// <summary>
        /// Sorting by Position happens in memory after ToList. The database query only filters, to
        /// the user's own lists plus, when withPublic is set, its domain's public lists.
        /// </summary>
        public ICollection<CContactsList> Get(string guidToken, bool withPublic)
        {
            CContact user = CContext.Controllers.Tokens.GetUserByToken(guidToken);
            // Plain string locals are captured by the query rather than the user object.
            string userGuid = user.Guid, domainGuid = user.DomainGuid;
            return CContext.Database.Queryable<CContactsList>().Where(l => l.OwnerGuid == userGuid || (withPublic && l.IsPublic && l.DomainGuid == domainGuid))
                .ToList().OrderBy(l => l.Position).ToList();
        }

        public ICollection<CContactsList> GetPublic(string guidToken)
        {
            // Includes the user's own public lists, since only IsPublic and the domain are
            // checked.
            string domainGuid = CContext.Controllers.Tokens.GetUserByToken(guidToken).DomainGuid;
            return CContext.Database.Queryable<CContactsList>().Where(l => l.IsPublic && l.DomainGuid == domainGuid).ToList().OrderBy(l => l.Position).ToList();
        }

        /// <summary>
        /// The people of all the user's lists.
        /// </summary>
        public ICollection<CContact> GetPeople(string guidToken)
        {
            // Distinct keeps a person who is in several lists to a single entry. For example, P in
            // lists A and B gives one contact whose ContactsListsGuids is [A, B].
            string userGuid = CContext.Controllers.Tokens.GetUserGuidByToken(guidToken);
            var lists = CContext.Database.Queryable<CContactsList>().Where(l => l.OwnerGuid == userGuid).ToList();
            return People(userGuid, lists.SelectMany(l => l.PeopleGuids ?? new List<string>()).Distinct(), lists);
        }

        public ICollection<CContact> GetPeopleByContactsList(string guidToken, string guidContactsList)
        {
            string userGuid = CContext.Controllers.Tokens.GetUserGuidByToken(guidToken);
            // Visible also accepts a public list of the domain. An unknown or unseen list gives an
            // empty collection.
            CContactsList list = Visible(guidToken, guidContactsList);
            // Only this list is passed to People, so each returned person's ContactsListsGuids
            // names just this list.
            return list == null ? new List<CContact>() : People(userGuid, list.PeopleGuids ?? new List<string>(), new List<CContactsList> { list });
        }

        public CContactsList Save(string guidToken, CContactsList contactsList)
        {
            CContact user = CContext.Controllers.Tokens.GetUserByToken(guidToken);
            string guid = contactsList.Guid;
            // An empty guid means a new list, so no lookup is made.
            CContactsList stored = string.IsNullOrEmpty(guid) ? null : CContext.Database.Queryable<CContactsList>().FirstOrDefault(l => l.Guid == guid);
            // Saving over another user's list throws. Lists owned by the caller, or not yet
            // stored, go on.
            if (stored != null && stored.OwnerGuid != user.Guid)
                throw new CTwsException(EError.VAERR_NO_AUTHORIZATION.ToString());
            // Owner and domain always come from the token, whatever the caller put in the list.
            contactsList.OwnerGuid = user.Guid;
            contactsList.DomainGuid = user.DomainGuid;
            return CContext.Database.Save(contactsList).Result;
        }

        /// <summary>
        /// Numbers the user's lists in the given order.
        /// </summary>
        public CResult SetPositions(string guidToken, string[] orderedGuidsContactsLists)
        {
            string userGuid = CContext.Controllers.Tokens.GetUserGuidByToken(guidToken);
            var result = new CResult { Ok = true };
            var lists = CContext.Database.Queryable<CContactsList>().Where(l => l.OwnerGuid == userGuid).ToList();
            foreach (CContactsList list in lists)
            {
                // A list's Position is its index in the given array. For example, ["B", "A"] gives
                // B 0 and A 1. Lists missing from the array keep their position, and guids of
                // lists the user does not own are ignored.
                int position = System.Array.IndexOf(orderedGuidsContactsLists, list.Guid);
                if (position < 0)
                    continue;
                list.Position = position;
                CContext.Database.Save(list);
                // Counts only the lists that were actually renumbered and saved.
                result.AffectedDocuments++;
            }
            return result;
        }

        public CResult Delete(string guidToken, string[] guidsContactsLists)
        {
            string userGuid = CContext.Controllers.Tokens.GetUserGuidByToken(guidToken);
            // Only guids of the user's own lists survive this filter. Other guids in the array are
            // dropped silently.
            var own = CContext.Database.Queryable<CContactsList>().Where(l => l.OwnerGuid == userGuid && guidsContactsLists.Contains(l.Guid)).Select(l => l.Guid).ToList();
            return CContext.Database.Delete<CContactsList>(own);
        }

        /// <summary>
        /// Adds the person to one of the user's lists and gives the person back with the lists it is in.
        /// </summary>
        public CContact AddPerson(string guidToken, string guidContactsList, string guidPerson)
        {
            string userGuid = CContext.Controllers.Tokens.GetUserGuidByToken(guidToken);
            CContactsList list = CContext.Database.Queryable<CContactsList>().FirstOrDefault(l => l.Guid == guidContactsList && l.OwnerGuid == userGuid);
            CContact person = CContext.Controllers.Contacts.GetPerson(userGuid, guidPerson);
            // Null when the list is not the user's or GetPerson finds no such person for the user.
            if (list == null || person == null)
                return null;
            list.PeopleGuids = list.PeopleGuids ?? new List<string>();
            // Adding a person already in the list neither duplicates it nor saves.
            if (!list.PeopleGuids.Contains(guidPerson))
            {
                list.PeopleGuids.Add(guidPerson);
                CContext.Database.Save(list);
            }
            // The user's lists are read again after the save, so the returned contact lists every
            // list of the user the person is now in.
            return People(userGuid, new[] { guidPerson }, CContext.Database.Queryable<CContactsList>().Where(l => l.OwnerGuid == userGuid).ToList()).FirstOrDefault();
        }

        /// <summary>
        /// 0 when the person is taken out of the user's list, -1 when the list or the person is not there.
        /// </summary>
        public int RemovePerson(string guidToken, string guidContactsList, string guidPerson)
        {
            string userGuid = CContext.Controllers.Tokens.GetUserGuidByToken(guidToken);
            CContactsList list = CContext.Database.Queryable<CContactsList>().FirstOrDefault(l => l.Guid == guidContactsList && l.OwnerGuid == userGuid);
            // Remove returns false when the person is not in the list, which gives -1 without
            // saving.
            if (list?.PeopleGuids == null || !list.PeopleGuids.Remove(guidPerson))
                return -1;
            CContext.Database.Save(list);
            return 0;
        }

        public int SavePersonDefaultPhone(string guidToken, string guidPerson, string defaultPhone)
        {
            // This and SavePersonDisplayName share SavePersonal, each changing one field of the
            // same CPersonalContact.
            return SavePersonal(guidToken, guidPerson, p => p.DefaultPhone = defaultPhone);
        }

        public int SavePersonDisplayName(string guidToken, string guidPerson, string displayName)
        {
            return SavePersonal(guidToken, guidPerson, p => p.DisplayName = displayName);
        }

        /// <summary>
        /// 0 when the user's own settings of the person are saved, -1 when there is no such person.
        /// </summary>
        int SavePersonal(string guidToken, string guidPerson, System.Action<CPersonalContact> change)
        {
            CContact user = CContext.Controllers.Tokens.GetUserByToken(guidToken);
            string userGuid = user.Guid;
            if (CContext.Controllers.Contacts.GetPerson(userGuid, guidPerson) == null)
                return -1;
            // When the user has no record for the person, a new one is made with the owner's
            // domain.
            CPersonalContact personal = CContext.Database.Queryable<CPersonalContact>().FirstOrDefault(p => p.OwnerGuid == userGuid && p.PersonGuid == guidPerson)
                ?? new CPersonalContact { OwnerGuid = userGuid, OwnerDomainGuid = user.DomainGuid, PersonGuid = guidPerson };
            // The change applies to a new or a stored record alike, before it is saved.
            change(personal);
            CContext.Database.Save(personal);
            return 0;
        }

        CContactsList Visible(string guidToken, string guidContactsList)
        {
            // Reuses Get with public lists, so a domain's public list counts as visible.
            return Get(guidToken, true).FirstOrDefault(l => l.Guid == guidContactsList);
        }

        /// <summary>
        /// The people, each with the lists of the user it is in and the user's own settings of it.
        /// </summary>
        static ICollection<CContact> People(string userGuid, IEnumerable<string> guidsPeople, IList<CContactsList> lists)
        {
            var people = new List<CContact>();
            foreach (string guidPerson in guidsPeople)
            {
                CContact person = CContext.Controllers.Contacts.GetPerson(userGuid, guidPerson);
                // People that GetPerson does not find are skipped, so the result can be shorter
                // than the guids given.
                if (person == null)
                    continue;
                person.PersonalInfos = person.PersonalInfos ?? new CPersonalInfos();
                // ContactsListsGuids is replaced, not merged, and counts only the lists passed in.
                person.PersonalInfos.ContactsListsGuids = lists.Where(l => l.PeopleGuids != null && l.PeopleGuids.Contains(guidPerson)).Select(l => l.Guid).ToList();
                people.Add(person);
            }
            return people;
        }
    }
}
