// Stand-ins for classes of the CTI server (another program, not rebuilt) that 005's and 007's pieces use: the
// devices of its AST and SIP providers and the SIP provider. Plain values, no PBX is commanded.
using Telvirex.TWS.GenericClass;
using TWS_Constants;
using TWS_Database;

namespace Telvirex.TWS.Server
{
    /// <summary>
    /// A device of a provider: its number, its type and the queue it serves.
    /// </summary>
    public class CProviderDevice : CGenericDevice, IGenericDevice
    {
        protected CProviderDevice(string number, EServiceDeviceType deviceType, string phoneQueueGuid)
        {
            m_Device = number;
            m_DeviceType = deviceType;
            queueGuid = phoneQueueGuid;
        }
    }
}

namespace Telvirex.TWS.Server.AST
{
    public class Device : CProviderDevice
    {
        public Device(string szDevice, CDomain domain, EServiceDeviceType deviceType, ref CGenericApplication genericApplication) : base(szDevice, deviceType, null) { }
        public Device(CContact user, CDevice device, CDomain domain, ref CGenericApplication genericApplication) : base(device.Number, default, null) { }
        public Device(CPhoneQueue phoneQueue, CDomain domain, ref CGenericApplication genericApplication) : base(phoneQueue.Device?.Number, default, phoneQueue.Guid) { }
    }
}

namespace Telvirex.TWS.Server.SIP
{
    public class Device : CProviderDevice
    {
        public Device(string szDevice, CDomain domain, EServiceDeviceType deviceType, ref CGenericApplication genericApplication) : base(szDevice, deviceType, null) { }
        public Device(CContact user, CDevice device, CDomain domain, ref CGenericApplication genericApplication) : base(device.Number, default, null) { }
        public Device(CPhoneQueue phoneQueue, CDomain domain, ref CGenericApplication genericApplication) : base(phoneQueue.Device?.Number, default, phoneQueue.Guid) { }
    }

    public class CSIPProvider
    {
        /// <summary>The address of the SIP server.</summary>
        public string host;
    }
}
