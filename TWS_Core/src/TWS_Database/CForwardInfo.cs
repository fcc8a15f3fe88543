using System;
using System.Collections.Generic;
using TWS_Constants;

namespace TWS_Database
{
    public class CForwardInfo
    {
        public bool IsSoftPhone { get; set; }
        public string ForwardNumber { get; set; }
    }
}
