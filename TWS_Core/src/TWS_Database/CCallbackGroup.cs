using System;
using System.Collections.Generic;
using TWS_Constants;

namespace TWS_Database
{
    public class CCallbackGroup
    {
        public List<string> Devices { get; set; }
        public string DomainGuid { get; set; }
        public string Name { get; set; }
    }
}
