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

        /// <summary>
        /// The users, groups and directories of the domain, as the types ask, each with its name.
        /// </summary>
        public CMiniData[] GetMiniDataByDomain(EGuidType[] types, string domainGuid)
        {
            var data = new List<CMiniData>();
            if (types.Contains(EGuidType.USER))
                data.AddRange(CContext.Database.Queryable<CContact>().Where(c => c.DomainGuid == domainGuid && c.IsUser).Select(c => c.Guid).ToList()
                    .Select(g => new CMiniData { Guid = g, Type = EGuidType.USER }));
            if (types.Contains(EGuidType.GROUP))
                data.AddRange(CContext.Database.Queryable<CGroup>().Where(g => g.DomainGuid == domainGuid).Select(g => g.Guid).ToList()
                    .Select(g => new CMiniData { Guid = g, Type = EGuidType.GROUP }));
            if (types.Contains(EGuidType.DIRECTORY))
                data.AddRange(CContext.Database.Queryable<CDirectory>().Where(d => d.DomainGuid == domainGuid).Select(d => d.Guid).ToList()
                    .Select(g => new CMiniData { Guid = g, Type = EGuidType.DIRECTORY }));
            foreach (CMiniData item in data)
                item.Label = CAuthorizationsController.LabelOf(item.Guid, item.Type);
            return data.ToArray();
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
    }
}
