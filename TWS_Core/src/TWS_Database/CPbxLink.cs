using System;
using System.Collections.Generic;
using TWS_Constants;

namespace TWS_Database
{
    public class CPbxLink
    {
        public string DomainGuid { get; set; }
        public string Guid { get; set; }
        public string Ip { get; set; }
        public EPbxType PbxType { get; set; }
        public EProtocol Protocol { get; set; }
    }
}
