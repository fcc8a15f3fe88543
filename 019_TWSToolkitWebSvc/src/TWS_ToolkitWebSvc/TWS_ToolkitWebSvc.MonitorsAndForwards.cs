/*
 * Starts monitoring, runs diagnostics and sets call forwards on the service's per-protocol
 * monitors. Each token-based operation first checks the token through InitContext, and stops with
 * an error code or null when that check fails. After that it reads the session state the service
 * keeps, such as activeMonitor, DeviceNumber and currentContact. The syslog, PDU-trace and state
 * operations take no token. They take a domain and a protocol, look up the monitor through
 * getGenericMonitor, and do nothing or return null when no monitor is found.
 */
using System;
using Telvirex.TWS.GenericClass;
using Telvirex.TWS.Toolkit;
using TWS_Constants;
using TWS_Database;

namespace TWS_ToolkitWebSvc
{
    /// <summary>
    /// The operations the V3 toolkit facade (021 TWS_V3WebSvc.TWS_Toolkit) and the forward clients call, as the
    /// Web API toolkit (011 TWS_ToolkitWebApiController) does them, on this service's monitors.
    /// </summary>
    public partial class TWS_ToolkitWebSvc : IToolkitWebSvc
    {
        /// <summary>
        /// Returns an EError cast to int. It is WS_INVALID_LOGIN for a bad token, the parsed
        /// device-context error, AUTHORIZATION_ERROR, the monitor's own start result, or
        /// WS_START_MONITOR_ERROR when the start throws.
        /// </summary>
        public int TWS_WebStartMonitor(string tokenGuid, string szApp, string szDevice)
        {
            if (!InitContext(tokenGuid, true).Ok)
                return (int)EError.WS_INVALID_LOGIN;

            // When a token is loaded, the device has to resolve in that token's domain, and the
            // resulting error message is parsed back into an EError code. This runs before the
            // null default below, so InitDeviceContext can receive a null device.
            if (currentToken != null)
            {
                var lContext = InitDeviceContext(currentToken.DomainGuid, szDevice);
                if (!lContext.Ok)
                    return (int)EErrorParser.Parse(lContext.ErrorMessage);
            }

            // A null device means the session's default device, DeviceNumber.
            if (szDevice == null)
                szDevice = DeviceNumber;
            // Both checks must pass: the user must be authorized for this token and device, and
            // the device must belong to the session unless authorization is skipped.
            if (!IsUserAuthorized(tokenGuid, szDevice) || !IsMyDevice(szDevice))
                return (int)EError.AUTHORIZATION_ERROR;

            try
            {
                // The "0000" device and sessions that skip authorization may monitor any device.
                bool anyDevice = DeviceNumber == "0000" || SkipAuthorization;
                // RTP_XLAW sessions, and the TWS-aTLK app on an any-device session, start a VoIP
                // monitor instead of a CTI one. That monitor always gets the app name TWS-TLK,
                // codec G711Mu and the value 20.
                if (MediaProtocol == EMediaProtocol.RTP_XLAW || (szApp == "TWS-aTLK" && anyDevice))
                {
                    // The RTP address is the session's DeviceIp, or the client's address when
                    // DeviceIp is empty.
                    string localIp = string.IsNullOrEmpty(DeviceIp) ? GetClientIpAddress0() : DeviceIp;
                    EError started = activeMonitor.WebStartVoipMonitor("TWS-TLK", szDevice, localIp, SipPort, "G711Mu", 20);
                    // The StartMedia event, carrying the RTP address and SipPort, goes only to a
                    // known contact outside the TWS-aTLK any-device case. For example, TWS-aTLK on
                    // device "0000" starts VoIP but sends no event.
                    if (currentContact != null && !(szApp == "TWS-aTLK" && anyDevice))
                        activeMonitor.SendMessageEvent(currentContact.Guid, "LocalManager", "VoipManager",
                            "<root><ModuleEvent>VoipManagerEvent</ModuleEvent><Function>StartMedia</Function><localRTPIp>" + localIp
                            + "</localRTPIp><LocalRTPPort>" + SipPort + "</LocalRTPPort></root>");
                    return (int)started;
                }
                // Only an any-device session using TWS-TLK monitors the named device. Every other
                // case starts monitoring by token, and szDevice plays no part in the start call.
                if (szApp == "TWS-TLK" && anyDevice)
                    return (int)activeMonitor.WebStartCTIMonitor(szApp, szDevice);
                return (int)activeMonitor.WebStartCTIMonitorByToken(tokenGuid, szApp);
            }
            catch (Exception)
            {
                // Any exception raised while starting, such as one from a session with no monitor,
                // becomes WS_START_MONITOR_ERROR instead of reaching the caller.
                return (int)EError.WS_START_MONITOR_ERROR;
            }
        }

        /// <summary>
        /// The domain's monitor of the protocol named; null for an unknown name.
        /// </summary>
        private IGenericMonitor getGenericMonitor(string protocol, string domainGuid)
        {
            // Enum.TryParse is case-sensitive here and also accepts numeric strings. A numeric
            // value that matches no protocol case falls to the default branch and gives null.
            return Enum.TryParse(protocol, out EProtocol value) ? getGenericMonitor(value, domainGuid) : null;
        }

        /// <summary>
        /// Syslog and PDU-trace calls act on the domain's shared monitor without any token check.
        /// They silently do nothing when no monitor is found.
        /// </summary>
        public void TWS_StartSysLog(string domainGuid, string protocol, string Ip)
        {
            getGenericMonitor(protocol, domainGuid)?.StartSysLog(Ip);
        }

        public void TWS_StopSysLog(string domainGuid, string protocol)
        {
            getGenericMonitor(protocol, domainGuid)?.StopSysLog();
        }

        public void TWS_StartPduTrace(string domainGuid, string protocol, string device)
        {
            getGenericMonitor(protocol, domainGuid)?.TWS_StartPduTrace(device);
        }

        public void TWS_StopPduTrace(string domainGuid, string protocol)
        {
            getGenericMonitor(protocol, domainGuid)?.TWS_StopPduTrace();
        }

        /// <summary>
        /// The state queries take the protocol as an enum and return null when no monitor is found.
        /// </summary>
        public CProviderInfos[] TWS_GetProvidersState(string domainGuid, EProtocol protocol)
        {
            return getGenericMonitor(protocol, domainGuid)?.GetProvidersState();
        }

        public CDeviceInfos[] TWS_GetDevicesState(string domainGuid, EProtocol protocol, string firstNumber, string lastNumber)
        {
            return getGenericMonitor(protocol, domainGuid)?.GetDevicesState(firstNumber, lastNumber);
        }

        /// <summary>
        /// Forwards the calls of the session's default device (intType: the kind of forward) to szTo.
        /// </summary>
        public int TWS_SetForwardOn(string tokenGuid, string userGuid, string szTo, short intType)
        {
            if (!InitContext(tokenGuid, true).Ok)
                return (int)EError.WS_INVALID_LOGIN;
            // TWS_ResolveNumber runs InitContext again and then normalises the number through the
            // dialing plan of the session's domain. An empty result returns -251, a value not
            // taken from EError here.
            szTo = TWS_ResolveNumber(tokenGuid, szTo);
            if (string.IsNullOrEmpty(szTo))
                return -251;
            // The forward is set on the session's DeviceNumber with the fixed value 2 and the
            // caller's intType, and the monitor's EError is returned as an int.
            return (int)activeMonitor.SetForward(DeviceNumber, 2, intType, szTo, out long refNum);
        }

        public int TWS_SetForwardOff(string tokenGuid, string userGuid, short intType)
        {
            if (!InitContext(tokenGuid, true).Ok)
                return (int)EError.WS_INVALID_LOGIN;
            // Turning a forward off uses the same call with an empty destination.
            return (int)activeMonitor.SetForward(DeviceNumber, 2, intType, string.Empty, out long refNum);
        }

        public CForwardInfo TWS_QueryDeviceForwardInfo(string tokenGuid, string userGuid)
        {
            // Unlike the other token operations, this one also checks for a missing monitor and
            // returns null in that case.
            if (!InitContext(tokenGuid, true).Ok || activeMonitor == null)
                return null;
            CForwardInfo info = activeMonitor.QueryDeviceForwardInfo(DeviceNumber);
            // IsSoftPhone is forced to false on any result the monitor returns.
            if (info != null)
                info.IsSoftPhone = false;
            return info;
        }
    }
}
