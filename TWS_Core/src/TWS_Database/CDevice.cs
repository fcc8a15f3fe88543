using System;
using System.Collections.Generic;
using TWS_Constants;

namespace TWS_Database
{
    public class CDevice
    {
        public string AdminPassword { get; set; }
        public string AdminUsername { get; set; }
        public string DomainGuid { get; set; }
        public string Guid { get; set; }
        public string Ip { get; set; }
        public EDeviceType Type { get; set; }
        public bool IsOneNumber { get; set; }
        public EMediaProtocol MediaProtocole { get; set; }
        public string Number { get; set; }
        public string PbxLinkGuid { get; set; }
        public EProtocol Protocole { get; set; }
        public CSipConfiguration SipConfiguration { get; set; }
        /// <summary>A softphone the CTI server does not supervise (its calls are told by the softphone).</summary>
        public bool IsSoftphoneNotSupervised { get; set; }
    }
}
