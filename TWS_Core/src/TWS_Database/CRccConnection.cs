/*
 * A domain's RCC connection, made of an OCS IP and a local port, keyed by its Guid.
 */
using System;
using System.Collections.Generic;
using TWS_Constants;

namespace TWS_Database
{
    public class CRccConnection
    {
        public string Guid { get; set; }
        public string OcsIp { get; set; }
        public int LocalPort { get; set; }
        public string DomainGuid { get; set; }
    }
}
