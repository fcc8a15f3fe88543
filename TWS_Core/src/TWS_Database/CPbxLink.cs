/*
 * Connection settings of a PBX link of a domain: address, port, PBX type, protocol and its
 * version, capacity, audit, site and frame length. It is keyed by its Guid in the CPbxLink
 * collection.
 */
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
        public int Port { get; set; }
        public int Capacity { get; set; }
        public int Audit { get; set; }
        public string ProtocoleVersion { get; set; }
        public string SiteGrappe { get; set; }
        public int FrameLength { get; set; }
    }
}
