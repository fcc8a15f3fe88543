/*
 * A named intercom group of a domain, holding its CDevice entries embedded in its own document.
 */
using System;
using System.Collections.Generic;
using TWS_Constants;

namespace TWS_Database
{
    public class CIntercomGroup
    {
        public string Guid { get; set; }
        public string Name { get; set; }
        public string DomainGuid { get; set; }
        public List<CDevice> Devices { get; set; }
    }
}
