using System;

namespace Telvirex.TWS.GenericClass
{
    /// <summary>
    /// A monitored device of a PBX link.
    /// </summary>
    public class CGenericDevice
    {
        public string m_Device;
    }
}
