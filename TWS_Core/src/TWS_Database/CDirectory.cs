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
        public EDirectoryServerType ServerType { get; set; }
        public EDirectoryType Type { get; set; }
        public bool UseDialingPlan { get; set; }
        public string Username { get; set; }
    }
}
