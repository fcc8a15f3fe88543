using System.Collections.Generic;
using System.Linq;
using TWS_Constants;

namespace TWS_Database
{
    public partial class CDatabase
    {
        /// <summary>
        /// The documents of that type readable with the given access list (the user's, its groups' ...), newest
        /// first, by pages of lenght (page 1 is the first).
        /// </summary>
        public List<CDocument> GetMyDocumentsByTypeWithAcls(string userGuid, string personGuid, string[] acls, int page, int lenght, EActionType type, bool withChildren = false)
        {
            return Queryable<CDocument>().Where(d => d.ActionType == type && d.Acls.Any(a => acls.Contains(a))).ToList()
                .OrderByDescending(d => d.UpdateOn).Skip((page - 1) * lenght).Take(lenght).ToList();
        }
    }
}
