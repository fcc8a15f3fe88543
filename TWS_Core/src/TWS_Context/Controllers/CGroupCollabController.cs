using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MongoDB.Driver;
using TWS_Constants;
using TWS_Database;

namespace TWS_Context.Controllers
{
    /// <summary>
    /// Group collaborations: contacts of type GROUP_COLLAB (a group of users) or DUO (two users), whose
    /// participants are the users of their GroupCollab.
    /// </summary>
    public class CGroupCollabController
    {
        static IMongoCollection<CContact> Contacts => CContext.Database.Collection<CContact>();

        static FilterDefinition<CContact> IsGroupCollab(string guid) => Builders<CContact>.Filter.Where(c => c.Guid == guid && (c.Type == EContactType.GROUP_COLLAB || c.Type == EContactType.DUO));

        /// <summary>
        /// The group collaborations and duos the user takes part in.
        /// </summary>
        public async Task<ICollection<CContact>> GetAllGroupCollab(string userGuid)
        {
            return await Contacts.Find(c => (c.Type == EContactType.GROUP_COLLAB || c.Type == EContactType.DUO) && c.GroupCollab.Userguids.Contains(userGuid)).ToListAsync();
        }

        /// <summary>
        /// Makes the owner's contacts list a group collaboration (of the same guid) of its owner and the users among its people.
        /// </summary>
        public async Task<CContactsList> SetCollaborative(string guidContactsList, string ownerGuid)
        {
            CContactsList list = await CContext.Database.Collection<CContactsList>().Find(l => l.Guid == guidContactsList && l.OwnerGuid == ownerGuid).FirstOrDefaultAsync();
            if (list == null)
                return null;
            var people = list.PeopleGuids ?? new List<string>();
            var users = await Contacts.Find(c => c.IsUser && (people.Contains(c.PersonGuid) || people.Contains(c.Guid))).Project(c => c.Guid).ToListAsync();
            var group = new CContact
            {
                Guid = list.Guid, Type = EContactType.GROUP_COLLAB, DomainGuid = list.DomainGuid, Lastname = list.Name,
                GroupCollab = new CGroupCollab { Userguids = new[] { list.OwnerGuid }.Concat(users).Distinct().ToList() }
            };
            CContext.Database.Save(group);
            return list;
        }

        /// <summary>
        /// The duo of the two users, created when they have none.
        /// </summary>
        public async Task<CContact> CreateDuo(string domainGuid, string user1Guid, string user2Guid)
        {
            var duo = await Contacts.Find(c => c.Type == EContactType.DUO && c.GroupCollab.Userguids.Contains(user1Guid) && c.GroupCollab.Userguids.Contains(user2Guid)).FirstOrDefaultAsync();
            if (duo != null)
                return duo;
            duo = new CContact { Type = EContactType.DUO, DomainGuid = domainGuid, GroupCollab = new CGroupCollab { Userguids = new List<string> { user1Guid, user2Guid } } };
            return CContext.Database.Save(duo).Result;
        }

        public async Task<CContact> AddParticipants(string guidGroupCollab, string[] participants)
        {
            return await Contacts.FindOneAndUpdateAsync(IsGroupCollab(guidGroupCollab), Builders<CContact>.Update.AddToSetEach(c => c.GroupCollab.Userguids, participants),
                new FindOneAndUpdateOptions<CContact> { ReturnDocument = ReturnDocument.After });
        }

        public async Task<CContact> RemoveParticipants(string guidGroupCollab, string[] participants)
        {
            return await Contacts.FindOneAndUpdateAsync(IsGroupCollab(guidGroupCollab), Builders<CContact>.Update.PullAll(c => c.GroupCollab.Userguids, participants),
                new FindOneAndUpdateOptions<CContact> { ReturnDocument = ReturnDocument.After });
        }

        public CResult Delete(string guidGroupCollab)
        {
            return new CResult { Ok = true, AffectedDocuments = (int)Contacts.DeleteOne(IsGroupCollab(guidGroupCollab)).DeletedCount };
        }
    }
}
