using System.Collections.Generic;
using System.Linq;
using TWS_Constants;
using TWS_Database;

namespace TWS_Context.Controllers
{
    /// <summary>
    /// Administration data: administrators, groups, the standalone configuration.
    /// </summary>
    public class CAdminController
    {
        /// <summary>
        /// The administrator with that name and password, or null.
        /// </summary>
        public CAdminUser Authenticate(string username, string password)
        {
            if (string.IsNullOrEmpty(username))
                return null;
            string hash = CTokensController.HashPassword(password);
            return CContext.Database.Queryable<CAdminUser>().FirstOrDefault(a => a.Username == username && a.Password == hash);
        }

        /// <summary>
        /// The device of the domain with that number (the devices are those of its users).
        /// </summary>
        public CDevice GetDeviceByNumber(string deviceNumber, string domainGuid, EGuidType deviceType = EGuidType.DEVICE)
        {
            return CContext.Database.QueriesContacts.GetUserByPhoneNumber(domainGuid, deviceNumber).Result?.Devices.First(d => d.Number == deviceNumber);
        }

        /// <summary>
        /// Stores the applications of the product that are not stored yet: 0 when done.
        /// </summary>
        public int InitDefaultData(ETwsVariant variant)
        {
            foreach (string shortName in CTwsApplicationsGuids.ShortNames)
                if (GetApplicationByShortName(shortName) == null)
                    CContext.Database.Save(new CApplication { Guid = CTwsApplicationsGuids.Get(shortName), ShortName = shortName, Name = shortName });
            return 0;
        }

        public CPbxLink[] GetPbxLinksByDomain(string domainGuid)
        {
            return CContext.Database.Queryable<CPbxLink>().Where(p => p.DomainGuid == domainGuid).ToArray();
        }

        public string[] GetGroupsGuidsByUser(string userGuid)
        {
            return CContext.Database.Queryable<CGroup>().Where(g => g.UsersGuids.Contains(userGuid)).Select(g => g.Guid).ToArray();
        }

        public string[] GetUsersGuidsByGroup(string groupGuid)
        {
            return CContext.Database.Queryable<CGroup>().Where(g => g.Guid == groupGuid).Select(g => g.UsersGuids).FirstOrDefault()?.ToArray() ?? new string[0];
        }

        public CApplication GetApplicationByShortName(string shortName)
        {
            return CContext.Database.Queryable<CApplication>().FirstOrDefault(a => a.ShortName == shortName);
        }

        /// <summary>
        /// The configuration of a standalone installation: one document.
        /// </summary>
        public CConfigStandalone GetConfigStandalone()
        {
            return CContext.Database.Queryable<CConfigStandalone>().FirstOrDefault();
        }

        public CResult<CConfigStandalone> SaveConfigStandalone(CConfigStandalone config)
        {
            config.Guid = GetConfigStandalone()?.Guid ?? config.Guid;
            return CContext.Database.Save(config);
        }

        /// <summary>
        /// The users, the groups and the domain itself, as far as their types are asked, each with its name.
        /// </summary>
        public CMiniData[] GetMiniDataByDomain(EGuidType[] guidTypes, string guidDomain)
        {
            var data = new List<CMiniData>();
            if (guidTypes.Contains(EGuidType.USER))
                data.AddRange(CContext.Database.Queryable<CContact>().Where(c => c.DomainGuid == guidDomain && c.IsUser).ToList()
                    .Select(c => new CMiniData { Guid = c.Guid, Label = c.UserInfos?.Username, Type = EGuidType.USER }));
            if (guidTypes.Contains(EGuidType.GROUP))
                data.AddRange(CContext.Database.Queryable<CGroup>().Where(g => g.DomainGuid == guidDomain).ToList()
                    .Select(g => new CMiniData { Guid = g.Guid, Label = g.Name, Type = EGuidType.GROUP }));
            if (guidTypes.Contains(EGuidType.DOMAIN))
                data.AddRange(CContext.Database.Queryable<CDomain>().Where(d => d.Guid == guidDomain).ToList()
                    .Select(d => new CMiniData { Guid = d.Guid, Label = d.Name, Type = EGuidType.DOMAIN }));
            return data.ToArray();
        }
    }
}
