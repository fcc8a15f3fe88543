/*
 * A group of devices in one domain, bound to an application by its guid and using one codec.
 */
using System;
using System.Collections.Generic;
using TWS_Constants;

namespace TWS_Database
{
    public class CBotsGroup
    {
        public string DomainGuid { get; set; }
        public string Guid { get; set; }
        public string ApplicationGuid { get; set; }
        public List<CDevice> Devices { get; set; }
        public ECodec Codec { get; set; }
    }
}
