/*
 * Settings of one device, keyed by its string Guid: RegisterClassMaps makes Guid the id member,
 * and Save fills in a new Guid when it is empty. Devices are stored on their own in a collection
 * named CDevice, and are also embedded whole in CIntercomGroup.Devices and CPhoneQueue.Device.
 * Null members are left out when a device is written, and stored fields it lacks are skipped when
 * it is read.
 */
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
        /// <summary>
        /// The IP is a plain string that nothing here parses or checks.
        /// </summary>
        public string Ip { get; set; }
        public EDeviceType Type { get; set; }
        public bool IsOneNumber { get; set; }
        public EMediaProtocol MediaProtocole { get; set; }
        public string Number { get; set; }
        public string PbxLinkGuid { get; set; }
        public EProtocol Protocole { get; set; }
        public CSipConfiguration SipConfiguration { get; set; }
        public string PbxDomain { get; set; }
        public string Stun { get; set; }
        public bool UseG729 { get; set; }
        public bool UseH264 { get; set; }
        public bool Tls { get; set; }
        public string Realm { get; set; }
        public int ExpireInterval { get; set; }
        public bool IsVirtual { get; set; }
        public int Cco { get; set; }
        public string Pass { get; set; }
        public int AutoStart { get; set; }
        public string Alias { get; set; }
        /// <summary>A softphone the CTI server does not supervise (its calls are told by the softphone).</summary>
        public bool IsSoftphoneNotSupervised { get; set; }
    }
}
