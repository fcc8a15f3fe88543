/*
 * Holds one labeled phone number of a user, keyed by its own guid.
 */
using System;
using System.Collections.Generic;
using TWS_Constants;

namespace TWS_Database
{
    public class CUserPhone
    {
        public string Guid { get; set; }
        public string UserGuid { get; set; }
        public string Number { get; set; }
        public string Label { get; set; }
    }
}
