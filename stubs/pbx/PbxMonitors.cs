// Stand-in for the PBX monitors of the CTI server, another program of the product that commands the PBXs
// and is reached over .NET Remoting. Here the monitors live in-process: each keeps, per device of its
// domain, the calls it was asked to make and their state, the forwards, the agent states and the device
// sets, so that a call-control request changes what the queries return. No PBX is commanded.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Telvirex.TWS.GenericClass;
using TWS_Constants;
using TWS_Context;
using TWS_Database;

namespace Telvirex.TWS.Toolkit
{
    /// <summary>
    /// The monitors of one kind of PBX link, one per domain, made on first use.
    /// </summary>
    public abstract class CPbxMonitors : MarshalByRefObject, IGenericMonitors
    {
        readonly ConcurrentDictionary<string, IGenericMonitor> m_monitors = new ConcurrentDictionary<string, IGenericMonitor>();

        public virtual IGenericMonitor getControl(string domainGuid) => m_monitors.GetOrAdd(domainGuid, d => new CPbxMonitor(d));

        public bool ContainsKey(string domainGuid) => m_monitors.ContainsKey(domainGuid);

        public void Add(string domainGuid, IGenericMonitor monitor) => m_monitors[domainGuid] = monitor;

        protected IGenericMonitor Find(string domainGuid) => m_monitors.TryGetValue(domainGuid, out IGenericMonitor monitor) ? monitor : null;
    }

    public class CCSTAMonitors : CPbxMonitors { }

    public class CVTIXMLMonitors : CPbxMonitors { }

    public class CASTMonitors : CPbxMonitors { }

    public class CASTARIMonitors : CPbxMonitors { }

    public class CPJSIPMonitors : CPbxMonitors { }

    /// <summary>
    /// The softphone monitors: only those added (one CSipTLKMonitor per domain).
    /// </summary>
    public class CSIPMonitors : CPbxMonitors
    {
        public override IGenericMonitor getControl(string domainGuid) => Find(domainGuid);
    }

    /// <summary>
    /// The monitor of the softphones of a domain.
    /// </summary>
    public class CSipTLKMonitor : CPbxMonitor
    {
        public CSipTLKMonitor() : base(null) { }

        public override EMonitorType MonitorType => EMonitorType.Softphone;

        public void Init(CGenericEventProvider provider, CDomain domain) => DomainGuid = domain.Guid;

        public void StartSIPMonitor(string deviceNumber, string line, string username, string password, string proxy, string userGuid, string deviceGuid)
            => Device(deviceNumber).Monitored = true;
    }

    /// <summary>
    /// The calls, forwards and states of the devices of one domain.
    /// </summary>
    public class CPbxMonitor : MarshalByRefObject, IGenericMonitor
    {
        /// <summary>
        /// What the monitor keeps for one device.
        /// </summary>
        protected class CDeviceState
        {
            public bool Monitored, MessageLight, VirtualSip;
            public short ForwardType;
            public string ForwardTo, LastDialed, ActiveDeviceSet = "0";
            public int AgentState;
            public readonly Dictionary<string, string> NextActions = new Dictionary<string, string>();
        }

        readonly object m_lock = new object();
        readonly Dictionary<string, CDeviceState> m_devices = new Dictionary<string, CDeviceState>();
        readonly List<CGenericCCo> m_calls = new List<CGenericCCo>();
        readonly HashSet<string> m_traces = new HashSet<string>();

        public CPbxMonitor(string domainGuid) { DomainGuid = domainGuid; }

        public string DomainGuid { get; protected set; }

        public virtual EMonitorType MonitorType => EMonitorType.CTI;

        protected CDeviceState Device(string device)
        {
            lock (m_lock)
            {
                if (!m_devices.TryGetValue(device ?? "", out CDeviceState state))
                    m_devices[device ?? ""] = state = new CDeviceState();
                return state;
            }
        }

        #region calls

        /// <summary>
        /// The device's connection in the call, the other party's number as its speaker.
        /// </summary>
        CGenericConnection Leg(CGenericCCo cco, string device, EConnectionState state, EConnectionDirection direction, string other)
        {
            string connectionId = Guid.NewGuid().ToString("N").Substring(0, 8);
            var leg = new CGenericConnection(DomainGuid, UserOf(device), connectionId)
            {
                m_connectionId = connectionId, m_ccoId = cco.m_ccoId, m_deviceNumber = device, m_currentState = state, m_connectionDirection = direction
            };
            leg.setSpeaker(0, DomainGuid, direction, other);
            return leg;
        }

        /// <summary>
        /// The user of the domain whose device has that number.
        /// </summary>
        string UserOf(string device)
        {
            return CContext.Database.QueriesContacts.GetUserByPhoneNumber(DomainGuid, device).Result?.Guid;
        }

        CGenericConnection Connection(string call, string device)
            => m_calls.Where(c => c.m_ccoId == call || call == null).SelectMany(c => c.m_Connections).FirstOrDefault(l => l.m_deviceNumber == device && (call == null || l.m_ccoId == call));

        /// <summary>
        /// The device's connection that is talking (alone or in a conference).
        /// </summary>
        CGenericConnection ActiveConnection(string device)
            => m_calls.SelectMany(c => c.m_Connections).FirstOrDefault(l => l.m_deviceNumber == device
                && (l.m_currentState == EConnectionState.ECONNECTION_STATE_CONNECTED || l.m_currentState == EConnectionState.ECONNECTION_STATE_CONFERENCING));

        CGenericConnection HeldConnection(string device)
            => m_calls.SelectMany(c => c.m_Connections).FirstOrDefault(l => l.m_deviceNumber == device && l.m_currentState == EConnectionState.ECONNECTION_STATE_HELD);

        CGenericConnection AlertingConnection(string device)
            => m_calls.SelectMany(c => c.m_Connections).FirstOrDefault(l => l.m_deviceNumber == device && l.m_currentState == EConnectionState.ECONNECTION_STATE_ALERTING);

        CGenericCCo Call(string ccoId) => m_calls.FirstOrDefault(c => c.m_ccoId == ccoId);

        /// <summary>
        /// A new call from the device to the number; a number that is a device of the monitor's domain (or
        /// one it has seen) rings there, forwarded when that device forwards.
        /// </summary>
        EError NewCall(string device, string number, ECCoType type = ECCoType.GENERIC_TYPE_CALL)
        {
            if (string.IsNullOrEmpty(device) || string.IsNullOrEmpty(number))
                return EError.BadParam;
            lock (m_lock)
            {
                Device(device).LastDialed = number;
                string to = Device(number).ForwardType != 0 && !string.IsNullOrEmpty(Device(number).ForwardTo) ? Device(number).ForwardTo : number;
                var cco = new CGenericCCo { m_ccoId = Guid.NewGuid().ToString("N").Substring(0, 8), m_ccoState = ECCoState.ECCO_STATE_ALERTING, m_ccoType = type };
                var legs = new List<CGenericConnection> { Leg(cco, device, EConnectionState.ECONNECTION_STATE_CONNECTED, EConnectionDirection.OUT, to) };
                if (IsDevice(to))
                    legs.Add(Leg(cco, to, EConnectionState.ECONNECTION_STATE_ALERTING, EConnectionDirection.IN, device));
                else
                    cco.m_ccoState = ECCoState.ECCO_STATE_ACTIVE;
                cco.m_Connections = legs.ToArray();
                m_calls.Add(cco);
                return EError.NO_ERROR;
            }
        }

        bool IsDevice(string number) => m_devices.ContainsKey(number) || UserOf(number) != null;

        EError SetState(CGenericConnection leg, EConnectionState state)
        {
            if (leg == null)
                return EError.EER_NO_OPENED_CONNEXION;
            lock (m_lock)
            {
                leg.m_lastState = leg.m_currentState;
                leg.m_currentState = state;
                CGenericCCo cco = Call(leg.m_ccoId);
                if (cco != null && state == EConnectionState.ECONNECTION_STATE_CONNECTED && cco.m_Connections.All(l => l.m_currentState != EConnectionState.ECONNECTION_STATE_ALERTING))
                    cco.m_ccoState = ECCoState.ECCO_STATE_ACTIVE;
            }
            return EError.NO_ERROR;
        }

        /// <summary>
        /// Takes the device out of its call; a call with one party left ends.
        /// </summary>
        EError Clear(CGenericConnection leg)
        {
            if (leg == null)
                return EError.EER_NO_OPENED_CONNEXION;
            lock (m_lock)
            {
                CGenericCCo cco = Call(leg.m_ccoId);
                cco.m_Connections = cco.m_Connections.Where(l => l != leg).ToArray();
                if (cco.m_Connections.Length < 2 && (cco.m_Connections.Length == 0 || cco.m_ccoType != ECCoType.CONFERENCE))
                {
                    cco.m_ccoState = ECCoState.CALL_CLEARED;
                    m_calls.Remove(cco);
                }
            }
            return EError.NO_ERROR;
        }

        /// <summary>
        /// Joins the parties of the call held by the device to its active call (as a conference when
        /// keepDevice), the device leaving both when it transfers.
        /// </summary>
        EError Join(CGenericConnection active, CGenericConnection held, bool keepDevice)
        {
            if (active == null || held == null || active.m_ccoId == held.m_ccoId)
                return EError.EER_NO_OPENED_CONNEXION;
            lock (m_lock)
            {
                CGenericCCo into = Call(active.m_ccoId), from = Call(held.m_ccoId);
                var legs = into.m_Connections.Concat(from.m_Connections.Where(l => l != held)).Where(l => keepDevice || l != active).ToArray();
                foreach (CGenericConnection leg in legs)
                {
                    leg.m_ccoId = into.m_ccoId;
                    if (keepDevice)
                        leg.m_currentState = EConnectionState.ECONNECTION_STATE_CONFERENCING;
                }
                into.m_Connections = legs;
                into.m_ccoType = keepDevice ? ECCoType.CONFERENCE : into.m_ccoType;
                m_calls.Remove(from);
            }
            return EError.NO_ERROR;
        }

        public EError MakeCall(string szDevice, string szTo) => NewCall(szDevice, szTo);

        public EError OpenMakeCall(string szDevice, string szTo) => NewCall(szDevice, szTo);

        /// <summary>
        /// Calls the first number, then transfers it to the second: 0 when done.
        /// </summary>
        public int Make2CallTransfer(string szDevice, string szNum1S, string szNum2S)
        {
            EError result = NewCall(szDevice, szNum1S);
            if (result == EError.NO_ERROR)
                result = SingleStepTransferActive(szDevice, szNum2S);
            return (int)result;
        }

        public EError AnswerCall(string szCall, string szDevice) => Answer(Connection(szCall, szDevice));

        public EError AcceptOfferingCall(string szCall, string szDevice) => Answer(Connection(szCall, szDevice));

        public EError AnswerCallQueued(string szDevice) => Answer(AlertingConnection(szDevice));

        public EError AutoAnswerCallFrom(string szDevice, string szFrom)
        {
            var leg = AlertingConnection(szDevice);
            return leg != null && Call(leg.m_ccoId).m_Connections.Any(l => l.m_deviceNumber == szFrom) ? Answer(leg) : EError.EER_NO_OPENED_CONNEXION;
        }

        EError Answer(CGenericConnection leg)
        {
            if (leg == null || leg.m_currentState != EConnectionState.ECONNECTION_STATE_ALERTING)
                return EError.EER_NO_OPENED_CONNEXION;
            return SetState(leg, EConnectionState.ECONNECTION_STATE_CONNECTED);
        }

        public EError AutoAnswerCallFrom2(string szDevice, string szFrom, string szCaller) => AutoAnswerCallFrom(szDevice, szFrom);

        public EError HoldCall(string szCall, string szDevice) => SetState(Connection(szCall, szDevice), EConnectionState.ECONNECTION_STATE_HELD);

        public EError HoldCallActive(string szDevice) => SetState(ActiveConnection(szDevice), EConnectionState.ECONNECTION_STATE_HELD);

        public EError RetrieveCall(string szCall, string szDevice) => SetState(Connection(szCall, szDevice), EConnectionState.ECONNECTION_STATE_CONNECTED);

        public EError RetrieveCallHeld(string szDevice) => SetState(HeldConnection(szDevice), EConnectionState.ECONNECTION_STATE_CONNECTED);

        public EError AlternateCall(string szActiveCall, string szActiveDev, string szHeldCall, string szHeldDev)
            => Alternate(Connection(szActiveCall, szActiveDev), Connection(szHeldCall, szHeldDev));

        public EError AlternateCallActive(string szDevice) => Alternate(ActiveConnection(szDevice), HeldConnection(szDevice));

        EError Alternate(CGenericConnection active, CGenericConnection held)
        {
            if (active == null || held == null)
                return EError.EER_NO_OPENED_CONNEXION;
            SetState(active, EConnectionState.ECONNECTION_STATE_HELD);
            return SetState(held, EConnectionState.ECONNECTION_STATE_CONNECTED);
        }

        public EError ReconnectCall(string szCall, string szDevice) => Reconnect(Connection(szCall, szDevice), szDevice);

        public EError ReconnectCallActive(string szDevice) => Reconnect(ActiveConnection(szDevice), szDevice);

        /// <summary>
        /// Clears the active call and takes back the held one.
        /// </summary>
        EError Reconnect(CGenericConnection active, string device)
        {
            EError result = Clear(active);
            return result == EError.NO_ERROR ? SetState(HeldConnection(device), EConnectionState.ECONNECTION_STATE_CONNECTED) : result;
        }

        public EError ClearConnection(string szCall, string szDevice) => Clear(Connection(szCall, szDevice));

        public EError ClearConnectionActive(string szDevice) => Clear(ActiveConnection(szDevice) ?? AlertingConnection(szDevice));

        public EError ConferenceClearConnection(string szCall, string szDevice, string szOtherDevice) => Clear(Connection(szCall, szOtherDevice));

        public EError ConsultationCall(string szCall, string szDevice, string szTo) => Consult(Connection(szCall, szDevice), szDevice, szTo);

        public EError ConsultationCallActive(string szDevice, string szTo) => Consult(ActiveConnection(szDevice), szDevice, szTo);

        EError Consult(CGenericConnection active, string device, string to)
        {
            EError result = SetState(active, EConnectionState.ECONNECTION_STATE_HELD);
            return result == EError.NO_ERROR ? NewCall(device, to, ECCoType.CCO_CONSULTATION) : result;
        }

        public EError ConferenceCall(string szActiveCall, string szActiveDev, string szHeldCall, string szHeldDev)
            => Join(Connection(szActiveCall, szActiveDev), Connection(szHeldCall, szHeldDev), true);

        public EError ConferenceCallActive(string szDevice) => Join(ActiveConnection(szDevice), HeldConnection(szDevice), true);

        public EError TransferCall(string szCall, string szDevice, string szHeldCall, string szHeldDev)
            => Join(Connection(szCall, szDevice), Connection(szHeldCall, szHeldDev), false);

        public EError TransferCallActive(string szDevice) => Join(ActiveConnection(szDevice), HeldConnection(szDevice), false);

        public EError SingleStepTransfer(string szCall, string szDevice, string szTo) => Redirect(Connection(szCall, szDevice), szTo);

        public EError SingleStepTransferActive(string szDevice, string szTo) => Redirect(ActiveConnection(szDevice), szTo);

        public EError DivertCall(string szCall, string szDevice, string szTo) => Redirect(Connection(szCall, szDevice), szTo);

        public EError DivertCallActive(string szDevice, string szTo) => Redirect(AlertingConnection(szDevice) ?? ActiveConnection(szDevice), szTo);

        public EError DivertCallQueued(string szDevice, string szTo) => Redirect(AlertingConnection(szDevice), szTo);

        public EError DivertCallFromQueue(string szCall, string szDevice, string szTo) => Redirect(Connection(szCall, szDevice), szTo);

        public EError ParkCall(string szCall, string szDevice, string szTo) => Redirect(Connection(szCall, szDevice), szTo);

        public EError ParkCallActive(string szDevice, string szTo) => Redirect(ActiveConnection(szDevice), szTo);

        /// <summary>
        /// The device hands its place in the call to the number (ringing there when it is a device).
        /// </summary>
        EError Redirect(CGenericConnection leg, string to)
        {
            if (leg == null || string.IsNullOrEmpty(to))
                return leg == null ? EError.EER_NO_OPENED_CONNEXION : EError.BadParam;
            lock (m_lock)
            {
                CGenericCCo cco = Call(leg.m_ccoId);
                var legs = cco.m_Connections.Where(l => l != leg).ToList();
                if (IsDevice(to))
                    legs.Add(Leg(cco, to, EConnectionState.ECONNECTION_STATE_ALERTING, EConnectionDirection.IN, leg.m_deviceNumber));
                foreach (CGenericConnection other in legs.Where(l => l.m_deviceNumber != to))
                    other.setSpeaker(0, null, other.m_connectionDirection, to);
                cco.m_Connections = legs.ToArray();
            }
            return EError.NO_ERROR;
        }

        /// <summary>
        /// Takes the alerting call of another device of the domain.
        /// </summary>
        public EError InterceptCall(string szDevice, string sznTo)
        {
            CGenericConnection ringing = AlertingConnection(sznTo);
            if (ringing == null)
                return EError.EER_NO_OPENED_CONNEXION;
            lock (m_lock)
                ringing.m_deviceNumber = szDevice;
            return SetState(ringing, EConnectionState.ECONNECTION_STATE_CONNECTED);
        }

        public EError CallbackConnection(string szCall, string szDevice) => Connection(szCall, szDevice) == null ? EError.EER_NO_OPENED_CONNEXION : EError.NO_ERROR;

        public EError CallbackConnectionActive(string szDevice) => ActiveConnection(szDevice) == null ? EError.EER_NO_OPENED_CONNEXION : EError.NO_ERROR;

        public EError ActionSendDTMFCallActive(string szDevice, string szDTMF)
            => ActiveConnection(szDevice) == null ? EError.EER_NO_OPENED_CONNEXION : string.IsNullOrEmpty(szDTMF) ? EError.BadParam : EError.NO_ERROR;

        public EError SendFacility(string szDevice, string szPrefix, string szArg) => NewCall(szDevice, szPrefix + szArg);

        public void SetNextActionCall(string szCall, string szDevice, string szAction) { lock (m_lock) Device(szDevice).NextActions[szCall] = szAction; }

        public void SetNextActionCallActive(string szDevice, string szAction) => SetNextActionCall(ActiveConnection(szDevice)?.m_ccoId ?? "", szDevice, szAction);

        public string GetNextActionCall(string szCall, string szDevice) { lock (m_lock) return Device(szDevice).NextActions.TryGetValue(szCall ?? "", out string action) ? action : null; }

        public string GetNextActionCallActive(string szDevice) => GetNextActionCall(ActiveConnection(szDevice)?.m_ccoId ?? "", szDevice);

        #endregion

        #region queries

        public CGenericConnection GetActiveConnection(string szDevice) { lock (m_lock) return ActiveConnection(szDevice); }

        public CGenericCCo GetActiveCCo(string szDevice)
        {
            lock (m_lock)
            {
                CGenericConnection leg = ActiveConnection(szDevice);
                return leg == null ? null : Call(leg.m_ccoId)?.Copy();
            }
        }

        public CGenericCCo[] QueryGenericCCosByDevice(string szDevice)
        {
            lock (m_lock)
                return m_calls.Where(c => c.m_Connections.Any(l => l.m_deviceNumber == szDevice)).Select(c => c.Copy()).ToArray();
        }

        public EError SnapshotDevice(string szDevice) => QueryGenericCCosByDevice(szDevice).Length > 0 ? EError.NO_ERROR : EError.EER_NO_OPENED_CONNEXION;

        /// <summary>
        /// The voice mail number of the device: the VoicemailNumber parameter of the domain.
        /// </summary>
        public string GetDevicevmNumber(string szDevice) => CContext.Controllers.Parameters.GetValue("VoicemailNumber", "", DomainGuid);

        public string GetBisNumber(string szDevice) { lock (m_lock) return Device(szDevice).LastDialed; }

        public CProviderInfos[] GetProvidersState()
        {
            return CContext.Database.Queryable<CPbxLink>().Where(p => p.DomainGuid == DomainGuid).ToList()
                .Select(p => new CProviderInfos { PbxLinkGuid = p.Guid, Host = p.Ip, State = "InService" }).ToArray();
        }

        public CDeviceInfos[] GetDevicesState(string firstNumber, string lastNumber)
        {
            lock (m_lock)
                return m_devices.Where(d => string.CompareOrdinal(d.Key, firstNumber) >= 0 && string.CompareOrdinal(d.Key, lastNumber) <= 0)
                    .Select(d => new CDeviceInfos { Number = d.Key, Monitored = d.Value.Monitored, Busy = ActiveConnection(d.Key) != null }).ToArray();
        }

        #endregion

        #region forwards, agents, device sets, monitoring

        /// <summary>
        /// Sets the device's forward of that type to the number; an empty number cancels it.
        /// </summary>
        public EError SetForward(string szDevice, short action, short forwardType, string szTo, out long refNum)
        {
            refNum = 0;
            lock (m_lock)
            {
                CDeviceState device = Device(szDevice);
                if (string.IsNullOrEmpty(szTo))
                {
                    if (device.ForwardType == forwardType)
                        device.ForwardType = 0;
                }
                else
                {
                    device.ForwardType = forwardType;
                    device.ForwardTo = szTo;
                }
                refNum = device.ForwardType;
            }
            return EError.NO_ERROR;
        }

        /// <summary>
        /// The type of the device's forward in refNum (0: none).
        /// </summary>
        public EError QueryDevice(string szDevice, short f, out long refNum)
        {
            refNum = Device(szDevice).ForwardType;
            return EError.NO_ERROR;
        }

        public EError waitResponseEvent(long refNum) => EError.NO_ERROR;

        public CForwardInfo QueryDeviceForwardInfo(string szDevice)
        {
            CDeviceState device = Device(szDevice);
            return new CForwardInfo { Device = szDevice, ForwardType = device.ForwardType, ForwardNumber = device.ForwardType == 0 ? "" : device.ForwardTo, MessageLight = device.MessageLight };
        }

        public EError ForwardUpdate(string szDevice) => EError.NO_ERROR;

        public EError SetMessageLight(string szDevice, bool bState)
        {
            Device(szDevice).MessageLight = bState;
            return EError.NO_ERROR;
        }

        public EError SetAgentState(string szDevice, string agentId, int state)
        {
            Device(szDevice).AgentState = state;
            return EError.NO_ERROR;
        }

        public EError AgentLogin(string szDevice, string agentDevice, string agentID, string agentGroup, string password) => SetAgentState(szDevice, agentID, 1);

        public EError AgentLogout(string szDevice, string agentID, string password) => SetAgentState(szDevice, agentID, 0);

        public int QueryAgentState(string szDevice) => Device(szDevice).AgentState;

        public CGenericDeviceSet[] getMyDeviceSetList(string szDevice)
        {
            string active = Device(szDevice).ActiveDeviceSet;
            return new[] { new CGenericDeviceSet("0", "CTI", EPbxType.SIP, EProtocol.CSTA_PROTOCOL, szDevice, active == "0", ""),
                new CGenericDeviceSet("1", "Softphone", EPbxType.SIP, EProtocol.SIP_PROTOCOL, szDevice, active == "1", "") };
        }

        public EError setMyActiveDeviceSet(string szDevice, string szId)
        {
            if (!getMyDeviceSetList(szDevice).Any(s => s.m_id == szId))
                return EError.BadParam;
            Device(szDevice).ActiveDeviceSet = szId;
            return EError.NO_ERROR;
        }

        public EError setMyActiveDeviceSetByName(string szDevice, string szName)
        {
            CGenericDeviceSet set = getMyDeviceSetList(szDevice).FirstOrDefault(s => s.m_name == szName);
            return set == null ? EError.BadParam : setMyActiveDeviceSet(szDevice, set.m_id);
        }

        public EError WebStartCTIMonitor(string szApp, string szDevice)
        {
            Device(szDevice).Monitored = true;
            return EError.NO_ERROR;
        }

        public EError WebStopCTIMonitor(string szApp, string szDevice)
        {
            Device(szDevice).Monitored = false;
            return EError.NO_ERROR;
        }

        public EError StopMonitor(string szDevice) => WebStopCTIMonitor(null, szDevice);

        public EError WebStartCTIMonitorByToken(string tokenGuid, string szApp) => ByToken(tokenGuid, d => WebStartCTIMonitor(szApp, d));

        public EError WebStopCTIMonitorByToken(string tokenGuid, string szApp) => ByToken(tokenGuid, d => WebStopCTIMonitor(szApp, d));

        public EError WebResetCTIMonitorByToken(string tokenGuid, string szApp) => ByToken(tokenGuid, d => WebStartCTIMonitor(szApp, d));

        EError ByToken(string tokenGuid, Func<string, EError> action)
        {
            string device = CContext.Controllers.Tokens.GetUserByToken(tokenGuid, true)?.Devices?.FirstOrDefault()?.Number;
            return device == null ? EError.DEVICE_NOT_FOUND : action(device);
        }

        public EError WebStartVoipMonitor(string szApp, string szDevice, string szLocalIp, int rtpPort, string codec, int packetTime) => WebStartCTIMonitor(szApp, szDevice);

        public EError WebRegisterVirtualSip(string szApp, string szDevice)
        {
            Device(szDevice).VirtualSip = true;
            return EError.NO_ERROR;
        }

        public EError WebUnRegisterVirtualSip(string szApp, string szDevice)
        {
            Device(szDevice).VirtualSip = false;
            return EError.NO_ERROR;
        }

        /// <summary>
        /// The message for the device's user, sent on as a message event.
        /// </summary>
        public void WebClientSendUdpMessage(string szDevice, string szSender, string szMessage, string szApp)
        {
            SendMessageEvent(UserOf(szDevice), szSender, szDevice, szMessage);
        }

        public void SendMessageEvent(string userGuid, string objectGuid, string objectName, string message)
        {
            CGenericSocketClient.SendGenericEventAndClose(new CGenericEvent(userGuid ?? "", objectGuid, objectName, new CGenericMessageEvent("Message", objectName, message)));
        }

        public void StartSysLog(string ip) { lock (m_lock) m_traces.Add("SysLog"); }

        public void StopSysLog() { lock (m_lock) m_traces.Remove("SysLog"); }

        public void TWS_StartPduTrace(string device) { lock (m_lock) m_traces.Add("Pdu"); }

        public void TWS_StopPduTrace() { lock (m_lock) m_traces.Remove("Pdu"); }

        public void TWS_StartRawPduTrace() { lock (m_lock) m_traces.Add("RawPdu"); }

        public void TWS_StopRawPduTrace() { lock (m_lock) m_traces.Remove("RawPdu"); }

        #endregion
    }
}
