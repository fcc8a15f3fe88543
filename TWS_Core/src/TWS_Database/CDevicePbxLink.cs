/*
 * Pairs a device with a PBX link; its namespace still gets the conventions, but it has no key.
 */
using System;
using System.Collections.Generic;
using TWS_Constants;

namespace TWS_Database.Artifacts
{
    public class CDevicePbxLink
    {
        public CDevice Device { get; set; }
        public CPbxLink PbxLink { get; set; }
    }
}
