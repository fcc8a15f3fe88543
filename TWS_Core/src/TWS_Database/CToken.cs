/*
 * Holds a token's guid, the user and domain it belongs to, and its expiry time.
 */
using System;
using System.Collections.Generic;
using TWS_Constants;

namespace TWS_Database
{
    public class CToken
    {
        public string DomainGuid { get; set; }
        public string Guid { get; set; }
        public string UserGuid { get; set; }
        public DateTime ExpiresOn { get; set; }
    }
}
