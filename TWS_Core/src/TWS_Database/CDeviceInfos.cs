/*
 * A device number with its monitored and busy flags; it has no Guid, so no key is mapped for it.
 */
using System;
using System.Collections.Generic;
using TWS_Constants;

namespace TWS_Database
{
    public class CDeviceInfos
    {
        public string Number { get; set; }
        public bool Monitored { get; set; }
        public bool Busy { get; set; }
    }
}
