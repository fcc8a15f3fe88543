/*
 * Two plain values: authentication methods held in one string, and a user flag.
 */
using System;
using System.Collections.Generic;
using TWS_Constants;

namespace TWS_Database
{
    public class CAutoConnectInfos
    {
        public string AuthMethods { get; set; }
        public bool IsUser { get; set; }
    }
}
