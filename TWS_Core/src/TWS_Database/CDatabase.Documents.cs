using System;
using System.Collections.Generic;
using System.Linq;
using MongoDB.Driver;
using TWS_Constants;

namespace TWS_Database
{
    /// <summary>
    /// The document queries. A document is seen through its Acls: entries "u|user", "g|group", "d|domain"
    /// (or a plain guid); a caller passes the entries it holds, and also sees the documents owned by the
    /// users of those entries. Results are newest first, by pages of lenght documents (page 1 first).
    /// An SMS document (a chat with a phone number) is left out unless the caller asks for mobile numbers.
    /// </summary>
    public partial class CDatabase
    {
        public CQueriesDocuments QueriesDocuments => new CQueriesDocuments(this);

        /// <summary>
        /// The documents of the user (owned by it or its person, or shared with its Acls), matching search.
        /// </summary>
        public List<CDocument> GetMyDocumentsWithAcls(string userGuid, string personGuid, string[] acls, int page, int lenght, string search, bool addMobileNumbers)
        {
            return Page(Documents(acls, new[] { userGuid, personGuid }), search, addMobileNumbers, page, lenght);
        }

        /// <summary>
        /// The user's documents of one type.
        /// </summary>
        public List<CDocument> GetMyDocumentsByTypeWithAcls(string userGuid, string personGuid, string[] acls, int page, int lenght, EActionType type, bool addMobileNumbers = false)
        {
            return Page(Documents(acls, new[] { userGuid, personGuid }).Where(d => d.ActionType == type), null, addMobileNumbers, page, lenght);
        }

        /// <summary>
        /// The documents to the person (or to one of its mobile numbers) that the Acls see, matching search.
        /// </summary>
        public List<CDocument> GetPersonDocumentsWithAcls(string personGuid, string[] acls, int page, int lenght, string search, string[] mobileNumbers = null)
        {
            return Page(Documents(acls, null).Where(d => ToPerson(d, personGuid, mobileNumbers)), search, mobileNumbers != null, page, lenght);
        }

        /// <summary>
        /// The documents of one type to the person that the Acls, the user or the person's own user see.
        /// </summary>
        public List<CDocument> GetPersonDocumentsByTypeWithAcls(string userGuid, string userPersonGuid, string personGuid, string[] acls, int page, int lenght, EActionType type, string[] mobileNumbers)
        {
            return Page(Documents(acls, new[] { userGuid, userPersonGuid }).Where(d => d.ActionType == type && ToPerson(d, personGuid, mobileNumbers)), null, mobileNumbers != null, page, lenght);
        }

        /// <summary>
        /// The documents that the acls see, or of the owners.
        /// </summary>
        IEnumerable<CDocument> Documents(string[] acls, string[] owners)
        {
            acls = acls ?? new string[0];
            var users = acls.Where(a => !a.StartsWith("g|") && !a.StartsWith("d|")).Select(a => a.StartsWith("u|") ? a.Substring(2) : a);
            var builder = Builders<CDocument>.Filter;
            var filter = builder.AnyIn(d => d.Acls, acls) | builder.In(d => d.OwnerGuid, users.Concat(owners ?? new string[0]).Where(o => o != null));
            return Collection<CDocument>().Find(filter).ToList();
        }

        static bool ToPerson(CDocument document, string personGuid, string[] mobileNumbers)
        {
            return document.ToGuid == personGuid || (mobileNumbers != null && document.ToPhone != null && mobileNumbers.Contains(document.ToPhone));
        }

        static bool IsSms(CDocument document) => document.ActionType == EActionType.reschat && !string.IsNullOrEmpty(document.ToPhone);

        static List<CDocument> Page(IEnumerable<CDocument> documents, string search, bool withSms, int page, int lenght)
        {
            string text = string.IsNullOrEmpty(search) ? null : search.ToLower();
            return documents.Where(d => (withSms || !IsSms(d)) && (text == null || new[] { d.Subject, d.Text, d.ToPhone, d.OwnerFirstName, d.OwnerLastName, d.ToFirstName, d.ToLastName }
                    .Any(s => s != null && s.ToLower().Contains(text))))
                .OrderByDescending(d => d.UpdateOn).ThenByDescending(d => d.CreateOn).Skip((Math.Max(page, 1) - 1) * lenght).Take(lenght).ToList();
        }
    }

    public class CQueriesDocuments
    {
        readonly CDatabase m_database;

        public CQueriesDocuments(CDatabase database) { m_database = database; }

        /// <summary>
        /// The documents to the person that the user sees as itself (its "u|" Acls, not its groups' or domain's).
        /// </summary>
        public List<CDocument> GetMyPersonDocumentsWithAcls(string personGuid, string[] acls, int page, int lenght, string search, string[] mobileNumbers)
        {
            return m_database.GetPersonDocumentsWithAcls(personGuid, acls?.Where(a => a.StartsWith("u|")).ToArray(), page, lenght, search, mobileNumbers);
        }
    }
}
