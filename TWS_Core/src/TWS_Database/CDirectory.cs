using System;
using System.Collections.Generic;
using TWS_Constants;

namespace TWS_Database
{
    public class CDirectory
    {
        public string DomainGuid { get; set; }
        public CContact Fields { get; set; }
        public string Guid { get; set; }
        public CSyncResult LastSync { get; set; }
        public string Name { get; set; }
        public string Password { get; set; }
        public int Priority { get; set; }
        /// <summary>
        /// What its reader queries: LDAP, the search filter; ODBC and GenericQuery, the SELECT.
        /// </summary>
        public string Query { get; set; }
        /// <summary>
        /// Where its reader reads: LDAP, the ADsPath (LDAP://host:port/base DN); ODBC and GenericQuery, the connection string.
        /// </summary>
        public string Server { get; set; }
        public EDirectoryServerType ServerType { get; set; }
        public EDirectoryType Type { get; set; }
        public bool UseDialingPlan { get; set; }
        public string Username { get; set; }
        public string Host { get; set; }
        public int Port { get; set; }
        public bool IsAllContacts { get; set; }
    }
}
