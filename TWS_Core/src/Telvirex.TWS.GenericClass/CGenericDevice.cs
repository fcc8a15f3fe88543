using System;
using System.Collections;
using System.Linq;
using TWS_Constants;

namespace Telvirex.TWS.GenericClass
{
    /// <summary>
    /// A monitored device of a PBX link.
    /// </summary>
    public class CGenericDevice
    {
        public string m_Device;

        /// <summary>Whether the devices send the telephony presence (supervision events) of their calls.</summary>
        public static bool TelephonyPresenceEnabled;

        public EServiceDeviceType m_DeviceType;

        /// <summary>The queue the device serves; null when none.</summary>
        public string queueGuid;

        /// <summary>The numbers whose next call the device answers by itself; null when none.</summary>
        public string m_autoAnswerFrom;
        public string m_autoAnswerFromCaller;

        /// <summary>The calls (CGenericCCo) of the device by CCo id.</summary>
        public Hashtable p_genericCCos;

        /// <summary>The calls of the device, as its call events carry them.</summary>
        public CGenericCCo[] genericCCos => p_genericCCos == null ? new CGenericCCo[0] : p_genericCCos.Values.Cast<CGenericCCo>().ToArray();
    }
}
