/*
 * A collaboration server of one domain: its name, type and port, an MsDomain value, and a login
 * with its Pwd.
 */
using System;
using System.Collections.Generic;
using TWS_Constants;

namespace TWS_Database
{
    public class CCollaborationServer
    {
        public string DomainGuid { get; set; }
        public string Guid { get; set; }
        public string ServerName { get; set; }
        public EServerType ServerType { get; set; }
        public int Port { get; set; }
        public string MsDomain { get; set; }
        public string Login { get; set; }
        public string Pwd { get; set; }
    }
}
