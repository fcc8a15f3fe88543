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
            string domainGuid = CContext.Database.Queryable<CContact>().Where(c => c.Guid == userGuid).Select(c => c.DomainGuid).FirstOrDefault();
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

        public string[] GetAuthorizedSomethingsGuidsByUser(string userGuid, EGuidType somethingType)
        {
            var someones = Someones(userGuid);
            return CContext.Database.Queryable<CAuthorization>().Where(a => a.GuidWhatType == somethingType && someones.Contains(a.GuidWho)).Select(a => a.GuidWhat).ToList().Distinct().ToArray();
        }
    }
}
