using System;
using System.Collections.Generic;
using TWS_Constants;

namespace TWS_Database
{
    /// <summary>
    /// Same shape as CDirectoryServerA5000, but stored in its own collection named
    /// CDirectoryServerIntelligate, since collections take the type's name.
    /// </summary>
    public class CDirectoryServerIntelligate
    {
        public string Guid { get; set; }
        public string Ip { get; set; }
        public int Port { get; set; }
        public string DomainGuid { get; set; }
    }
}
