using System;
using System.Collections.Generic;
using TWS_Constants;

namespace TWS_Database
{
    public class CCollaborationServer
    {
        public string DomainGuid { get; set; }
        public string Guid { get; set; }
        public EServerType ServerType { get; set; }
    }
}
