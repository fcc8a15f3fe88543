/*
 * Mail account settings of a domain (address, server, port, login and password) tied to an
 * application Guid. It is keyed by its Guid, and null members are left out when it is written.
 */
using System;
using System.Collections.Generic;
using TWS_Constants;

namespace TWS_Database
{
    public class CEmailConfiguration
    {
        public string DomainGuid { get; set; }
        public string Guid { get; set; }
        public string Address { get; set; }
        public string ServerName { get; set; }
        public int Port { get; set; }
        public string Login { get; set; }
        public string Pwd { get; set; }
        public string ApplicationGuid { get; set; }
    }
}
