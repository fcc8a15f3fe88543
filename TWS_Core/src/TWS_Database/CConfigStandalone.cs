/*
 * A settings document: one guid and a string-to-string dictionary of settings.
 */
using System;
using System.Collections.Generic;
using TWS_Constants;

namespace TWS_Database
{
    public class CConfigStandalone
    {
        public string Guid { get; set; }
        public Dictionary<string, string> Settings { get; set; }
    }
}
