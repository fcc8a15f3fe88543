using System;
using System.Collections.Generic;
using System.Linq;
using MongoDB.Driver;

namespace TWS_Database
{
    /// <summary>
    /// The data access of CContext.Database: LINQ over each entity's collection, save by Guid, delete by
    /// Guid, and the named queries.
    /// </summary>
    public partial class CDatabase
    {
        readonly CDatabaseMongo m_mongo = new CDatabaseMongo();

        public CDatabase()
        {
            QueriesContacts = new CQueriesContacts(this);
            QueriesUsers = new CQueriesUsers(this);
        }

        public CQueriesContacts QueriesContacts { get; }

        public CQueriesUsers QueriesUsers { get; }

        public IMongoCollection<T> Collection<T>() => m_mongo.getCollection<T>();

        public IQueryable<T> Queryable<T>() => Collection<T>().AsQueryable();

        /// <summary>
        /// Inserts the item, or replaces the stored one with the same Guid; an item without a Guid gets a new one.
        /// </summary>
        public CResult<T> Save<T>(T item)
        {
            var result = new CResult<T> { Result = item };
            var key = CDatabaseMongo.KeyOf<T>();
            string guid = (string)key.Getter(item);
            if (string.IsNullOrEmpty(guid))
            {
                guid = System.Guid.NewGuid().ToString();
                key.Setter(item, guid);
            }
            var reply = Collection<T>().ReplaceOne(Builders<T>.Filter.Eq("_id", guid), item, new ReplaceOptions { IsUpsert = true });
            result.WasNew = reply.UpsertedId != null;
            result.AffectedDocuments = result.WasNew ? 1 : (int)reply.MatchedCount;
            result.Ok = true;
            return result;
        }

        /// <summary>
        /// The open conversation (a document) between exactly these persons, the latest one; null when none.
        /// </summary>
        public string GetCurrentConversationIdByPersonGuids(string[] personGuids)
        {
            var persons = new HashSet<string>(personGuids ?? new string[0]);
            var first = personGuids?.FirstOrDefault();
            return Queryable<CDocument>().Where(d => d.IsOpen && d.Acls.Contains(first)).ToList()
                .Where(d => persons.SetEquals(d.Acls)).OrderByDescending(d => d.UpdateOn).Select(d => d.Guid).FirstOrDefault();
        }

        public CResult Delete<T>(string guid) => Delete<T>(new[] { guid });

        public CResult Delete<T>(IEnumerable<string> guids)
        {
            var reply = Collection<T>().DeleteMany(Builders<T>.Filter.In("_id", guids));
            return new CResult { Ok = true, AffectedDocuments = (int)reply.DeletedCount };
        }

        /// <summary>
        /// Deletes by batches of batchSize guids.
        /// </summary>
        public CResult Delete<T>(string[] guids, int batchSize)
        {
            var result = new CResult { Ok = true };
            for (int i = 0; i < guids.Length; i += batchSize)
                result.AffectedDocuments += Delete<T>(guids.Skip(i).Take(batchSize)).AffectedDocuments;
            return result;
        }
    }

    public class CQueriesContacts
    {
        readonly CDatabase m_database;

        public CQueriesContacts(CDatabase database) { m_database = database; }

        /// <summary>
        /// Stores the presence as the contact's presence of its type (replacing the one it had).
        /// </summary>
        public void SetPresenceContact(string guid, CPresenceInfo presence, bool forced)
        {
            var contacts = m_database.Collection<CContact>();
            contacts.UpdateOne(Builders<CContact>.Filter.Eq(c => c.Guid, guid), Builders<CContact>.Update.PullFilter(c => c.Presences, p => p.Type == presence.Type));
            contacts.UpdateOne(Builders<CContact>.Filter.Eq(c => c.Guid, guid), Builders<CContact>.Update.Push(c => c.Presences, presence));
        }

        /// <summary>
        /// The user of the domain with that e-mail (ignoring case); Result is null when none.
        /// </summary>
        public CResult<CContact> GetUserByEmail(string domainGuid, string email)
        {
            return new CResult<CContact> { Result = m_database.Queryable<CContact>().Where(c => c.IsUser && c.DomainGuid == domainGuid).ToList()
                .FirstOrDefault(c => CQueriesUsers.HasEmail(c, email)) };
        }

        /// <summary>
        /// The user of the domain that has a device with that number.
        /// </summary>
        public CResult<CContact> GetUserByPhoneNumber(string domainGuid, string number)
        {
            CContact user = m_database.Queryable<CContact>().Where(c => c.DomainGuid == domainGuid && c.IsUser).ToList()
                .FirstOrDefault(c => c.Devices != null && c.Devices.Any(d => d.Number == number));
            return user == null ? new CResult<CContact> { ErrorMessage = TWS_Constants.EError.UnknownContact.ToString() } : new CResult<CContact> { Ok = true, Result = user };
        }
    }

    public class CQueriesUsers
    {
        readonly CDatabase m_database;

        public CQueriesUsers(CDatabase database) { m_database = database; }

        public CContact GetUserByEmail(string email)
        {
            return m_database.Queryable<CContact>().Where(c => c.IsUser).ToList().FirstOrDefault(c => HasEmail(c, email));
        }

        /// <summary>
        /// Whether one of the contact's e-mails is that one (ignoring case).
        /// </summary>
        internal static bool HasEmail(CContact contact, string email)
        {
            return contact.Emails != null && contact.Emails.Any(e => e.Value != null && string.Equals(e.Value, email, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// The domain of the user (or contact); null for an unknown one.
        /// </summary>
        public string GetDomainGuid(string userGuid)
        {
            return m_database.Queryable<CContact>().Where(c => c.Guid == userGuid).Select(c => c.DomainGuid).FirstOrDefault();
        }
    }
}
