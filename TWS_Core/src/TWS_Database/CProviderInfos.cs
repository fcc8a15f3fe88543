/*
 * A host and its state text for one PBX link; it has no key.
 */
using System;
using System.Collections.Generic;
using TWS_Constants;

namespace TWS_Database
{
    public class CProviderInfos
    {
        public string PbxLinkGuid { get; set; }
        public string Host { get; set; }
        public string State { get; set; }
    }
}
