/*
 * Holds the connection details of an SMS provider within a domain: host, port, login and password,
 * plus its guid and name.
 */
using System;
using System.Collections.Generic;
using TWS_Constants;

namespace TWS_Database
{
    public class CSmsProvider
    {
        public string DomainGuid { get; set; }
        public string Guid { get; set; }
        public int Port { get; set; }
        public string Name { get; set; }
        public string Host { get; set; }
        public string Login { get; set; }
        public string Pwd { get; set; }
    }
}
