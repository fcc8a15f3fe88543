/*
 * Forwarding state of one device: its forward type as a short, the forward number, the message
 * light and the softphone flag.
 */
using System;
using System.Collections.Generic;
using TWS_Constants;

namespace TWS_Database
{
    public class CForwardInfo
    {
        public bool IsSoftPhone { get; set; }
        public string Device { get; set; }
        public short ForwardType { get; set; }
        public string ForwardNumber { get; set; }
        public bool MessageLight { get; set; }
    }
}
