/*
 * Holds a SIP account's connection settings: the client and proxy ports, proxy, transport, DTMF
 * method, credentials, and whether the server monitors it.
 */
using System;
using System.Collections.Generic;
using TWS_Constants;

namespace TWS_Database
{
    public class CSipConfiguration
    {
        public int ClientPort { get; set; }
        public EDtmfMethod DtmfMethod { get; set; }
        public bool IsMonitoredByServer { get; set; }
        public string Password { get; set; }
        public string Proxy { get; set; }
        public int ProxyPort { get; set; }
        public ESipTransport SipTransport { get; set; }
        public string Username { get; set; }
    }
}
