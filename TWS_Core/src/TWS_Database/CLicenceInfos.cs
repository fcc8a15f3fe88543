/*
 * Licence counts of one application (available, free and used), kept as three numbers that nothing
 * here derives from one another.
 */
using System;
using System.Collections.Generic;
using TWS_Constants;

namespace TWS_Database
{
    public class CLicenceInfos
    {
        public string Application { get; set; }
        public string ApplicationName { get; set; }
        public int AvailableLicences { get; set; }
        public int FreeLicenced { get; set; }
        public int UsedLicences { get; set; }
    }
}
