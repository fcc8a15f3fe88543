using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Daltatia.Asn1RT.Type;
using PopcV3.MODULEPOPC;
using Telvirex.TWS.GenericClass;
using TWS_Constants;
using TWS_Database;
using TWS_Logger;

namespace Telvirex.TWS.Server.VTI
{
    /// <summary>
    /// The rest of the VTI device that onDeviceTelCom uses: its tables (TelComs, connections, CCos), the state
    /// each TelCom gives them, the events it sends (through its application's event provider) and the call log.
    /// </summary>
    public partial class Device
    {
        /// <summary>The last TelCom of each CCo, by CCo id.</summary>
        Hashtable p_telComs;

        /// <summary>The connections of the device, by id ("Connection1" or "Connection2" and the CCo id).</summary>
        Hashtable p_genericConnections;

        TelComArgument p_activeTelCom;
        TelComArgument p_offeringTelCom;
        string p_activeCCoId;
        CGenericConnection p_genericActiveConnection;

        /// <summary>The connections delivered to the device and not yet over.</summary>
        readonly List<CGenericConnection> m_Delivered = new List<CGenericConnection>();

        readonly CGenericApplication m_genericApplication;
        readonly string m_userGuid;
        readonly string m_domainGuid;

        /// <summary>The last forward or do-not-disturb action asked of the device.</summary>
        public EDeviceAction m_lastDeviceAction = EDeviceAction.dvUnknown;

        /// <summary>Whether a pre-offered call is accepted at once.</summary>
        public bool m_preOfferingAutoAnswer;

        /// <summary>Whether call events carry the CCo of the event only, rather than all the device's CCos.</summary>
        public bool m_sendOnlyOneCCo;

        /// <summary>Whether a call refused by the voice mail is cleared at once.</summary>
        public bool m_disconnectAutoclear;

        /// <summary>Whether the call logs of the device are kept (CGenericConnection.save).</summary>
        public bool isNameServiceEnable;

        /// <summary>The ring tone of an agent's device, sent to its applications with each call event.</summary>
        public string m_currentRingTone;

        /// <summary>The caller of the last call that alerted the device.</summary>
        public string m_lastCalledNumber;

        /// <summary>Gets the device's CCos after each TelCom.</summary>
        public event Action<CGenericCCo[]> OnDeviceEvent;

        /// <summary>
        /// The device of the user, monitored by the provider of the application.
        /// </summary>
        public Device(CContact user, CDevice device, CDomain domain, ref CGenericApplication genericApplication)
        {
            m_Device = device.Number;
            m_userGuid = user.Guid;
            m_domainGuid = domain?.Guid ?? user.DomainGuid;
            m_genericApplication = genericApplication;
        }

        /// <summary>
        /// The state of a call of the device (Call.Status).
        /// </summary>
        static EConnectionState getConnectionState(int callStatus)
        {
            switch (callStatus)
            {
                case 0: return EConnectionState.csInactive;
                case 1: return EConnectionState.csAlerting;
                case 2: return EConnectionState.csActive;
                case 4: return EConnectionState.csReject;
                default: return EConnectionState.csIdle;
            }
        }

        /// <summary>
        /// The reason of a connection's state, from the state of the party at the other end (RemoteUser.Status).
        /// </summary>
        static EStateReason getStateReason(int remoteUserStatus)
        {
            switch (remoteUserStatus)
            {
                case 1: return EStateReason.RemoteAlert;
                case 2: return EStateReason.RemoteAccepted;
                case 3: return EStateReason.RemoteHold;
                case 4: return EStateReason.csForward;
                default: return EStateReason.BlankValue;
            }
        }

        static string getRemoteUserNumber(RemoteUser remoteUser)
        {
            if (remoteUser == null)
                return null;
            byte[] number = ((Asn1OctetStringType)remoteUser.directoryNumber().internalNumber()).ByteArrayValue;
            ToolsBox.ByteToString(out var value, ref number);
            return value;
        }

        static string ccoIdOf(string connectionId) => connectionId.Substring(connectionId.StartsWith(EConnectionNumber.Connection1.ToString()) ? EConnectionNumber.Connection1.ToString().Length : EConnectionNumber.Connection2.ToString().Length);

        CGenericConnection getGenericConnection(string csid)
        {
            return p_genericConnections[csid] as CGenericConnection;
        }

        /// <summary>
        /// The connection of that id, a new one (of the device's user, on the device) when there is none.
        /// </summary>
        CGenericConnection getConnection(string csid)
        {
            CGenericConnection connection = getGenericConnection(csid);
            if (connection == null)
            {
                connection = new CGenericConnection { m_connectionId = csid, m_ccoId = ccoIdOf(csid), m_deviceNumber = m_Device, m_userGuid = m_userGuid, m_domainGuid = m_domainGuid };
                connection.m_connectionDirection = p_offeringTelCom != null && p_offeringTelCom.refCCO().PrintableValue == connection.m_ccoId ? EConnectionDirection.ecInbound : EConnectionDirection.Outgoing;
                p_genericConnections[csid] = connection;
            }
            return connection;
        }

        /// <summary>
        /// Sets the connection of that id from the call of the TelCom: its state, the reason of it and the party
        /// at the other end (remoteNumber, else the call's remote user). A new connection is announced at once
        /// when sendEvent.
        /// </summary>
        CGenericConnection updateConnection(string csid, Com com, string remoteNumber = null, bool sendEvent = true)
        {
            bool isNew = getGenericConnection(csid) == null;
            CGenericConnection connection = getConnection(csid);
            var call = (Call)com.comCall();
            var remoteUser = (RemoteUser)call.remoteUser();
            connection.m_lastState = connection.m_currentState;
            connection.m_currentState = getConnectionState(call.Status);
            connection.m_currentReason = getStateReason(remoteUser?.status() ?? 0);
            string number = remoteNumber ?? getRemoteUserNumber(remoteUser);
            if (number != null)
                connection.setSpeaker(0, m_domainGuid, connection.m_connectionDirection, number);
            if (connection.m_currentState == EConnectionState.csAlerting && !m_Delivered.Contains(connection))
                m_Delivered.Add(connection);
            // the times as the call log reads them: start, answer (start1, the start while unanswered) and end
            if (isNew)
                connection.m_timeStart = connection.m_timeStart1 = connection.m_timeEnd = DateTime.Now;
            if (connection.m_currentState == EConnectionState.csActive && connection.m_timeStart1 == connection.m_timeStart)
                connection.m_timeStart1 = connection.m_timeEnd = DateTime.Now;
            if (isNew && sendEvent)
                WebClientSendConnectionEvent(connection);
            return connection;
        }

        /// <summary>
        /// Sets the CCo from the TelCom: its id, and its state from the TelCom's status.
        /// </summary>
        void updateCCo(ref TelComArgument telCom, ref CGenericCCo genericCCo)
        {
            if (genericCCo.m_ccoId == null)
            {
                genericCCo.m_ccoId = telCom.refCCO().PrintableValue;
                genericCCo.m_ccoType = ECCoType.ecStandard;
            }
            switch (((Asn1EnumeratedType)telCom.telComStatus()).IntValue)
            {
                case 0: genericCCo.m_ccoState = ECCoState.ecInactive; break;
                case 2:
                case 3: genericCCo.m_ccoState = ECCoState.ecOngoing; break;
                case 8: genericCCo.m_ccoState = ECCoState.ecAlertPending; break;
                default: genericCCo.m_ccoState = ECCoState.ecPending; break;
            }
        }

        /// <summary>
        /// The CCo's connections: those of the device in this CCo.
        /// </summary>
        void updateCCoConnections(ref CGenericCCo genericCCo)
        {
            string ccoId = genericCCo.m_ccoId;
            genericCCo.m_Connections = new[] { EConnectionNumber.Connection1, EConnectionNumber.Connection2 }
                .Select(number => getGenericConnection(number + ccoId)).Where(connection => connection != null).ToArray();
        }

        /// <summary>
        /// The actions the user can take on the connection in its state.
        /// </summary>
        void updateConnectionCallAction(CGenericConnection genericConnection, TelComArgument telCom)
        {
            if (genericConnection == null)
                return;
            EConnectionState state = genericConnection.m_currentState;
            bool twoCalls = telCom.HasCom2() && telCom.Com2.IsComCall();
            genericConnection.m_callAction = new CCallAction
            {
                Answer = state == EConnectionState.csAlerting && genericConnection.m_connectionDirection == EConnectionDirection.ecInbound,
                Release = state != EConnectionState.csInactive,
                Hold = state == EConnectionState.csActive,
                UnHold = state == EConnectionState.csIdle,
                Transfer = twoCalls,
                Conference = twoCalls
            };
        }

        /// <summary>
        /// The call-log parties of the connection: who called, who was alerted and who answered.
        /// </summary>
        void setSpeakerCallLogForStats(ref CGenericConnection genericConnection)
        {
            string number = genericConnection.getSpeaker(0)?.m_rawUserNumber;
            EConnectionDirection direction = genericConnection.m_connectionDirection;
            if (direction == EConnectionDirection.ecInbound)
                genericConnection.setCallingSpeakerCallLog(m_domainGuid, direction, number);
            else
                genericConnection.setCalledSpeakerCallLog(m_domainGuid, direction, number);
            if (genericConnection.m_currentState == EConnectionState.csAlerting)
                genericConnection.setAltertingSpeakerCallLog(m_domainGuid, direction, number);
            else if (genericConnection.m_currentState == EConnectionState.csActive)
                genericConnection.setAnsweringSpeakerCallLog(m_domainGuid, direction, number);
        }

        /// <summary>
        /// Resolves the parties of the connection that are not yet (to contacts of the domain).
        /// </summary>
        void updateConversationSpeakers(CGenericConnection genericConnection)
        {
            if (genericConnection.hasSpearkerToUpdate())
                CGenericConnection.updateSpeakerInfo(genericConnection);
        }

        /// <summary>
        /// Writes the call log of a connection that is over, closed (CGenericConnection.save), when the call logs
        /// are kept.
        /// </summary>
        void updateConverssationCallLog(CGenericConnection genericConnection)
        {
            if (!isNameServiceEnable || genericConnection.m_IsSaved)
                return;
            if (genericConnection.m_timeStart1 != genericConnection.m_timeStart)
                genericConnection.m_timeEnd = DateTime.Now;
            EConnectionState state = genericConnection.m_currentState;
            genericConnection.m_currentState = EConnectionState.Remaining;
            try
            {
                CGenericConnection.save(genericConnection, false, EApplication.appVTI, null);
            }
            finally
            {
                genericConnection.m_currentState = state;
            }
        }

        /// <summary>
        /// Whether the TelCom reports the facility action done.
        /// </summary>
        bool isFactelActionOk(ref TelComArgument telCom, int action)
        {
            return telCom.factelAction()?.IntValue == action;
        }

        /// <summary>
        /// Whether the device answers the alerting call of the CCo by itself: it comes from a number it was asked
        /// to answer.
        /// </summary>
        bool shouldAutoAnswer(CGenericCCo genericCCo)
        {
            if (m_autoAnswerFrom == null && m_autoAnswerFromCaller == null)
                return false;
            return (genericCCo.m_Connections ?? new CGenericConnection[0]).Any(connection => connection.m_currentState == EConnectionState.csAlerting
                && (connection.getSpeaker(0)?.m_rawUserNumber is string caller) && (caller == m_autoAnswerFrom || caller == m_autoAnswerFromCaller));
        }

        void sendAutoAnswerEvent()
        {
            CGenericConnection alerting = m_Delivered.LastOrDefault(connection => connection.m_currentState == EConnectionState.csAlerting);
            if (alerting != null)
                m_genericApplication?.m_genericMonitor?.AnswerCall(alerting.m_connectionId, m_Device);
        }

        void onPreOfferingTelCom(TelComArgument telCom)
        {
            m_genericApplication?.m_genericMonitor?.AcceptOfferingCall(EConnectionNumber.Connection1 + telCom.refCCO().PrintableValue, m_Device);
        }

        public EError ClearConnection(string connectionId)
        {
            return m_genericApplication?.m_genericMonitor?.ClearConnection(connectionId, m_Device) ?? EError.WS_NO_MONITOR;
        }

        /// <summary>
        /// A supervisor's view of the device's call of the TelCom (it is kept in no table).
        /// </summary>
        CGenericConnectionSupervision updateSupervisionConnection(string csid, TelComArgument telCom)
        {
            var call = (Call)telCom.com1().comCall();
            var supervision = new CGenericConnectionSupervision { m_connectionId = csid, m_ccoId = ccoIdOf(csid), m_deviceNumber = m_Device, m_userGuid = m_userGuid, m_domainGuid = m_domainGuid };
            supervision.m_currentState = getConnectionState(call?.Status ?? 0);
            supervision.setSpeaker(0, m_domainGuid, supervision.m_connectionDirection, getRemoteUserNumber((RemoteUser)call?.remoteUser()));
            return supervision;
        }

        /// <summary>
        /// The telephony presence of the device's user: its connection, over when its CCo is.
        /// </summary>
        void sendGenericSupervisionEvent(CGenericConnection genericConnection, ECCoState ccoState)
        {
            var supervision = new CGenericConnectionSupervision(ref genericConnection);
            if (ccoState == ECCoState.ecInactive)
                supervision.m_currentState = EConnectionState.csInactive;
            WebClientSendSupervisionEvent(ref supervision);
        }

        void WebClientSendSupervisionEvent(ref CGenericConnectionSupervision supervision)
        {
            send(new CGenericEvent { eventType = EEventType.GENERIC_EVENT_CALL_SUPERVISION.ToString(), genericCallSupervisionEvent = supervision });
        }

        /// <summary>
        /// The connection's CCo to the web clients of the device's user; no CCo for none (no call left).
        /// </summary>
        void WebClientSendConnectionEvent(CGenericConnection genericConnection)
        {
            var ccos = genericConnection == null ? new CGenericCCo[0]
                : new[] { p_genericCCos?[genericConnection.m_ccoId] as CGenericCCo ?? new CGenericCCo { m_ccoId = genericConnection.m_ccoId, m_Connections = new[] { genericConnection } } };
            send(new CGenericEvent { eventType = EEventType.GENERIC_EVENT_CALL.ToString(), genericCallEvent = ccos });
        }

        void sendGenericEvent(CGenericCCo[] genericCCos)
        {
            send(new CGenericEvent { eventType = EEventType.GENERIC_EVENT_CALL.ToString(), genericCallEvent = genericCCos });
        }

        void sendOneGenericEvent(CGenericCCo genericCCo)
        {
            sendGenericEvent(new[] { genericCCo });
        }

        void sendGenericEvent(CGenericSoundEvent genericSound)
        {
            send(new CGenericEvent(m_userGuid, m_Device, m_Device, new CGenericMessageEvent("Sound", "TWS-CAL", genericSound.m_sound)));
        }

        /// <summary>
        /// The connection's CCo to the queue the device serves.
        /// </summary>
        void sendGenericQueueEvent(CGenericConnection genericConnection)
        {
            var ccos = genericConnection == null ? new CGenericCCo[0] : new[] { new CGenericCCo { m_ccoId = genericConnection.m_ccoId, m_Connections = new[] { genericConnection } } };
            send(new CGenericEvent { eventType = EEventType.GENERIC_EVENT_CALL.ToString(), objectGuid = queueGuid, objectName = m_Device, genericCallEvent = ccos });
        }

        /// <summary>
        /// Sends the event (for the device's user, about the device unless it names another object) to the event
        /// server through the application's event provider.
        /// </summary>
        void send(CGenericEvent evt)
        {
            evt.userGuid = evt.userGuid ?? m_userGuid;
            evt.objectName = evt.objectName ?? m_Device;
            evt.objectGuid = evt.objectGuid ?? "";
            if (m_genericApplication?.m_genericEventProvider?.sendGenericEvent(evt, false) != true)
                ClTrace.WriteLine("[{0}] {1} event not sent", m_Device, evt.eventType);
        }

        void writeException(Exception ex, string source)
        {
            ClTrace.WriteLine("[{0}] VTI.Device.{1} Threw Exception: {2}", m_Device, source, ex.Message);
            ClTraceEvt.WriteEvt("VTI.Device." + source + " Threw Exception For : '{0}' Message {1} Source {2} StackTrace {3}", System.Diagnostics.EventLogEntryType.Error, m_Device, ex.Message, ex.Source, ex.StackTrace);
        }
    }
}
