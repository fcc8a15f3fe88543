/*
 * Only a list of directory names; it has no key.
 */
using System;
using System.Collections.Generic;
using TWS_Constants;

namespace TWS_Database
{
    public class CMergedInfos
    {
        public List<string> DirectoriesNames { get; set; }
    }
}
