using System.Collections.Generic;
using System.Linq;
using TWS_Constants;
using TWS_Database;

namespace TWS_Context.Controllers
{
    /// <summary>
    /// Authorizations: a CAuthorization lets someone (a user, or a group or domain it is in) reach something
    /// (an application, a directory, a person's call log ...).
    /// </summary>
    public class CAuthorizationsController
    {
        /// <summary>
        /// The guids that authorize for the user: its own, its groups' and its domain's.
        /// </summary>
        IList<string> Someones(string userGuid)
        {
            var someones = new List<string> { userGuid };
            someones.AddRange(CContext.Controllers.Admin.GetGroupsGuidsByUser(userGuid));
            string domainGuid = CContext.Database.QueriesUsers.GetDomainGuid(userGuid);
            if (domainGuid != null)
                someones.Add(domainGuid);
            return someones;
        }

        public bool IsUserAuthorizedTo(string userGuid, string somethingGuid)
        {
            var someones = Someones(userGuid);
            return CContext.Database.Queryable<CAuthorization>().Any(a => a.GuidWhat == somethingGuid && someones.Contains(a.GuidWho));
        }

        public bool IsUserAuthorizedToApplication(string applicationGuid, string userGuid) => IsUserAuthorizedTo(userGuid, applicationGuid);

        /// <summary>
        /// Whether the user may use the call applications (make calls), or the "open make call" one.
        /// </summary>
        public bool IsUserAuthorizedToClientApplications(string userGuid, bool isOpenMakeCall)
        {
            return IsUserAuthorizedToApplication(isOpenMakeCall ? CTwsApplicationsGuids.OMK : CTwsApplicationsGuids.CAL, userGuid);
        }

        /// <summary>
        /// A user sees its own call log, and those of the people it is authorized to.
        /// </summary>
        public bool IsUserAuthorizedToCallLog(string userGuid, string personGuid)
        {
            return !string.IsNullOrEmpty(userGuid) && (userGuid == personGuid || IsUserAuthorizedTo(userGuid, personGuid));
        }

        /// <summary>
        /// The someones of those types in the domain (any domain when none is given) directly authorized to something, each
        /// with its name (the parameters of the admin service's TWS_GetAuthorizedMiniDataBySomething: what, then who).
        /// </summary>
        public CMiniData[] GetAuthorizedMiniDataBySomething(EGuidType somethingType, string somethingGuid, EGuidType[] someoneTypes, string domainGuid)
        {
            bool anyDomain = string.IsNullOrEmpty(domainGuid);
            var authorizations = CContext.Database.Queryable<CAuthorization>().Where(a => a.GuidWhat == somethingGuid && a.GuidWhatType == somethingType
                && someoneTypes.Contains(a.GuidWhoType) && (anyDomain || a.DomainGuid == null || a.DomainGuid == domainGuid)).ToList();
            return authorizations.GroupBy(a => a.GuidWho).Select(g => new CMiniData { Guid = g.Key, Type = g.First().GuidWhoType, Label = LabelOf(g.Key, g.First().GuidWhoType) }).ToArray();
        }

        internal static string LabelOf(string guid, EGuidType type)
        {
            if (type == EGuidType.GROUP)
                return CContext.Database.Queryable<CGroup>().Where(g => g.Guid == guid).Select(g => g.Name).FirstOrDefault();
            if (type == EGuidType.DIRECTORY)
                return CContext.Database.Queryable<CDirectory>().Where(d => d.Guid == guid).Select(d => d.Name).FirstOrDefault();
            CContact contact = CContext.Database.Queryable<CContact>().FirstOrDefault(c => c.Guid == guid);
            return contact == null ? null : contact.IsUser ? contact.UserInfos?.Username : (contact.Firstname + " " + contact.Lastname).Trim();
        }

        /// <summary>
        /// Removes the authorizations of the someones to something.
        /// </summary>
        public CResult RemoveAuthorizations(string[] guidsSomeones, string guidSomething, EGuidType somethingType)
        {
            var someones = guidsSomeones ?? new string[0];
            var guids = CContext.Database.Queryable<CAuthorization>().Where(a => a.GuidWhat == guidSomething && a.GuidWhatType == somethingType && someones.Contains(a.GuidWho))
                .Select(a => a.Guid).ToList();
            return CContext.Database.Delete<CAuthorization>(guids);
        }

        /// <summary>
        /// The authorizations are read from the database at each call: there is no cache to clear.
        /// </summary>
        public void ClearAuthorizationsCache() { }

        public string[] GetAuthorizedSomethingsGuidsByUser(string userGuid, EGuidType somethingType)
        {
            var someones = Someones(userGuid);
            return CContext.Database.Queryable<CAuthorization>().Where(a => a.GuidWhatType == somethingType && someones.Contains(a.GuidWho)).Select(a => a.GuidWhat).ToList().Distinct().ToArray();
        }
    }
}
