/*
 * A named group of devices in a domain, with its list of callback rules.
 */
using System;
using System.Collections.Generic;
using TWS_Constants;

namespace TWS_Database
{
    public class CCallbackGroup
    {
        public string Guid { get; set; }
        public List<CDevice> Devices { get; set; }
        public string DomainGuid { get; set; }
        public string Name { get; set; }
        public List<CCallbackGroupRule> Rules { get; set; }
    }
}
