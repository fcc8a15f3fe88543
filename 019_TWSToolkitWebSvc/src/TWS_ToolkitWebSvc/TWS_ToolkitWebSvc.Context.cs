using System;
using System.Linq;
using Telvirex.TWS.GenericClass;
using Telvirex.TWS.Toolkit;
using TWS_Constants;
using TWS_Context;
using TWS_Database;

namespace TWS_ToolkitWebSvc
{
    /// <summary>
    /// The helpers the other pieces call and no piece holds: the monitor of a protocol, the number
    /// normalisation, the device check, and the call queries and message events the contract offers.
    /// </summary>
    public partial class TWS_ToolkitWebSvc : IToolkitWebSvc
    {
        /// <summary>
        /// The monitor of the session's default device (InitContext).
        /// </summary>
        private void InitMonitor(EWhereToExecute where)
        {
            if (Protocol == EProtocol.PHONE_TOKEN)
                activeMonitor = GetPhoneTokenMonitor(currentContact.DomainGuid, currentContact.Guid, UserName, currentContact.Devices[0].Guid, DeviceNumber, where);
            else
                activeMonitor = getGenericMonitor(Protocol, currentContact.DomainGuid);
        }

        /// <summary>
        /// The domain's monitor of a PBX link protocol (under either name of the protocol); null for none.
        /// </summary>
        private IGenericMonitor getGenericMonitor(EProtocol protocol, string domainGuid)
        {
            switch (protocol)
            {
                case EProtocol.STANDARD:
                case EProtocol.CSTA_PROTOCOL:
                    return CstaMonitors.getControl(domainGuid);
                case EProtocol.ETHERNET:
                case EProtocol.VTI_PROTOCOL:
                    return VtiXmlMonitors.getControl(domainGuid);
                case EProtocol.ARI_PROTOCOL:
                    return AstAriMonitors.getControl(domainGuid);
                case EProtocol.LOCATEL130:
                    return MonitorSetC?.getControl(domainGuid);
                case EProtocol.PJSIP:
                    return MonitorSetG.getControl(domainGuid);
                default:
                    return null;
            }
        }

        /// <summary>
        /// The softphone monitor of the domain (made on first use), monitoring the device.
        /// </summary>
        private IGenericMonitor GetPhoneTokenMonitor(string domainGuid, string userGuid, string username, string deviceGuid, string deviceNumber, EWhereToExecute where)
        {
            lock (InitLock)
            {
                if (!MonitorSetD.ContainsKey(domainGuid))
                {
                    CDomain domain = CContext.Database.Queryable<CDomain>().FirstOrDefault(d => d.Guid == domainGuid);
                    if (domain == null)
                        return null;
                    var monitor = new CSipTLKMonitor();
                    monitor.Init(EventProvider, domain);
                    MonitorSetD.Add(domainGuid, monitor);
                }
            }
            var softphones = (CSipTLKMonitor)MonitorSetD.getControl(domainGuid);
            softphones.StartSIPMonitor(deviceNumber, "1", username, string.Empty, string.Empty, userGuid, deviceGuid);
            return softphones;
        }

        /// <summary>
        /// A user session acts on the user's own devices only; a session that skips authorization on any.
        /// </summary>
        private bool IsMyDevice(string device)
        {
            return SkipAuthorization || device == DeviceNumber || (currentContact != null && currentContact.Devices.Any(d => d.Number == device));
        }

        /// <summary>
        /// The number as the PBX of the session's domain dials it.
        /// </summary>
        public string NormalizeNumber(string szTo)
        {
            string domainGuid = currentContact != null ? currentContact.DomainGuid : PendingUserGuid;
            return CContext.Controllers.DialingPlan.NormalizeNumberFromCallerToPbx(domainGuid, szTo.Trim());
        }

        private string NormalizeRegExp(string number)
        {
            return string.IsNullOrEmpty(number) ? number : NormalizeNumber(number);
        }

        public string TWS_ResolveNumber(string tokenGuid, string szTo)
        {
            InitContext(tokenGuid, false);
            return NormalizeNumber(szTo);
        }

        public CGenericCCo[] TWS_QueryCCosByDevice(string tokenGuid, string szDevice)
        {
            if (!InitContext(tokenGuid, true).Ok)
                return null;
            if (currentToken != null && !InitDeviceContext(currentToken.DomainGuid, szDevice).Ok)
                return null;
            if (!IsUserAuthorized(tokenGuid, szDevice) || !IsMyDevice(szDevice))
                return null;
            return activeMonitor.QueryGenericCCosByDevice(szDevice);
        }

        /// <summary>
        /// Sends a message event to the user through the event server; an invalid token sends nothing.
        /// </summary>
        public void TWS_SendMessageEvent(string tokenGuid, string _userGuid, string _class, string _application, string _xmlEvent)
        {
            if (!InitContext(tokenGuid, false).Ok)
                return;
            EventProvider.sendGenericEvent(new CGenericEvent(_userGuid, string.Empty, string.Empty, new CGenericMessageEvent(_class, _application, _xmlEvent)), false);
        }
    }
}
