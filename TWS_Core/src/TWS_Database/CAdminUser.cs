/*
 * A server administrator account. GetMyTokenAdmin accepts it for a key whose AdminUserGuid equals
 * its Guid, or for any key when IsSuperUser is set.
 */
using System;
using System.Collections.Generic;
using TWS_Constants;

namespace TWS_Database
{
    public class CAdminUser
    {
        public string Guid { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public bool IsSuperUser { get; set; }
        public List<string> CompaniesGuids { get; set; }
    }
}
