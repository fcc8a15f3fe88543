using System.Linq;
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
    }
}
