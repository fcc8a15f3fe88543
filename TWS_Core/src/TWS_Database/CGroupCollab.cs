/*
 * Only a list of user Guids, with no key of its own.
 */
using System.Collections.Generic;

namespace TWS_Database
{
    public class CGroupCollab
    {
        public List<string> Userguids { get; set; }
    }
}
