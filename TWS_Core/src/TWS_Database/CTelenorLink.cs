/*
 * Holds the settings of one PBX link: credentials, an application id, the addresses of three web
 * services (CSTA line, basic and event), and the PBX type and domain.
 */
using System;
using System.Collections.Generic;
using TWS_Constants;

namespace TWS_Database
{
    public class CTelenorLink
    {
        public string Guid { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public string ApplicationId { get; set; }
        public string CSTALineWebSvc { get; set; }
        public string TSGBasicWebSvc { get; set; }
        public string EventWebSvc { get; set; }
        public EPbxType PbxType { get; set; }
        public string DomainGuid { get; set; }
    }
}
