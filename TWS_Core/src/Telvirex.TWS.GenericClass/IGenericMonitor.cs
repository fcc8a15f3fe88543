/*
 * Declares the call-control contract of a PBX link and a registry of these contracts keyed by
 * domain guid; only signatures are given here, no behaviour. Devices are passed as number strings.
 * Many call requests come in two forms: one names the call (szCall plus its device), and the
 * other, ending in Active, Queued or Held, takes only the device. Most requests answer with an
 * EError, while a few return a number, a string or a snapshot object. IGenericMonitors is filled
 * through ContainsKey and Add and read through getControl.
 */
using TWS_Constants;
using TWS_Database;

namespace Telvirex.TWS.GenericClass
{
    /// <summary>
    /// The call control of the devices of one domain on one kind of PBX link, as the applications call it.
    /// The EError results are NO_ERROR when the PBX took the request.
    /// </summary>
    public interface IGenericMonitor
    {
        EError MakeCall(string szDevice, string szTo);
        EError AutoAnswerCallFrom(string szDevice, string szFrom);
        EError AutoAnswerCallFrom2(string szDevice, string szFrom, string szCaller);
        EError ConsultationCallActive(string szDevice, string szTo);
        /// <summary>
        /// The out refNum is a long, the type waitResponseEvent takes. SetForward and QueryDevice
        /// are the only members here that hand one out.
        /// </summary>
        EError SetForward(string szDevice, short action, short forwardType, string szTo, out long refNum);
        CGenericConnection GetActiveConnection(string szDevice);
        CGenericCCo GetActiveCCo(string szDevice);
        EError ClearConnectionActive(string szDevice);
        EError DivertCallActive(string szDevice, string szTo);
        CForwardInfo QueryDeviceForwardInfo(string szDevice);
        CGenericCCo[] QueryGenericCCosByDevice(string szDevice);
        EError AlternateCallActive(string szDevice);
        EError AnswerCallQueued(string szDevice);
        EError ConferenceCallActive(string szDevice);
        EError DivertCall(string szCall, string szDevice, string szTo);
        EError DivertCallQueued(string szDevice, string szTo);
        EError HoldCallActive(string szDevice);
        EError InterceptCall(string szDevice, string sznTo);
        EMonitorType MonitorType { get; }
        EError DivertCallFromQueue(string szCall, string szDevice, string szTo);
        /// <summary>
        /// Returns an int rather than an EError, unlike the other transfer requests of this
        /// interface.
        /// </summary>
        int Make2CallTransfer(string szDevice, string szNum1S, string szNum2S);
        string GetDevicevmNumber(string szDevice);
        EError WebStartCTIMonitorByToken(string tokenGuid, string szApp);
        string GetBisNumber(string szDevice);
        EError AnswerCall(string szCall, string szDevice);
        EError CallbackConnection(string szCall, string szDevice);
        EError CallbackConnectionActive(string szDevice);
        EError ClearConnection(string szCall, string szDevice);
        EError ConferenceClearConnection(string szCall, string szDevice, string szOtherDevice);
        /// <summary>
        /// Both calls are given as call-and-device pairs, the active pair first and the held pair
        /// second. AlternateCall and TransferCall keep the same order of arguments.
        /// </summary>
        EError ConferenceCall(string szActiveCall, string szActiveDev, string szHeldCall, string szHeldDev);
        EError ConsultationCall(string szCall, string szDevice, string szTo);
        EError HoldCall(string szCall, string szDevice);
        EError ReconnectCallActive(string szDevice);
        EError RetrieveCallHeld(string szDevice);
        EError SingleStepTransferActive(string szDevice, string szTo);
        EError TransferCallActive(string szDevice);
        /// <summary>
        /// The agent state comes back as a plain int, the same type SetAgentState takes for its
        /// state argument.
        /// </summary>
        int QueryAgentState(string szDevice);
        EError OpenMakeCall(string szDevice, string szTo);
        void StartSysLog(string ip);
        void StopSysLog();
        void TWS_StartPduTrace(string device);
        void TWS_StopPduTrace();
        void TWS_StartRawPduTrace();
        void TWS_StopRawPduTrace();
        void SetNextActionCall(string szCall, string szDevice, string szAction);
        void SetNextActionCallActive(string szDevice, string szAction);
        string GetNextActionCall(string szCall, string szDevice);
        string GetNextActionCallActive(string szDevice);
        void WebClientSendUdpMessage(string szDevice, string szSender, string szMessage, string szApp);
        EError WebStartVoipMonitor(string szApp, string szDevice, string szLocalIp, int rtpPort, string codec, int packetTime);
        /// <summary>
        /// Takes one plain message string and returns nothing, so the caller gets no result to
        /// check. A CGenericMessageEvent also carries a class and an application. The order
        /// userGuid, objectGuid, objectName matches the message-event constructor of CGenericEvent.
        /// </summary>
        void SendMessageEvent(string userGuid, string objectGuid, string objectName, string message);
        EError WebStartCTIMonitor(string szApp, string szDevice);
        EError WebStopCTIMonitor(string szApp, string szDevice);
        EError WebStopCTIMonitorByToken(string tokenGuid, string szApp);
        EError StopMonitor(string szDevice);
        EError WebResetCTIMonitorByToken(string tokenGuid, string szApp);
        EError WebRegisterVirtualSip(string szApp, string szDevice);
        EError WebUnRegisterVirtualSip(string szApp, string szDevice);
        EError ActionSendDTMFCallActive(string szDevice, string szDTMF);
        EError AcceptOfferingCall(string szCall, string szDevice);
        EError AlternateCall(string szActiveCall, string szActiveDev, string szHeldCall, string szHeldDev);
        EError QueryDevice(string szDevice, short f, out long refNum);
        EError waitResponseEvent(long refNum);
        EError ForwardUpdate(string szDevice);
        EError SetMessageLight(string szDevice, bool bState);
        EError SnapshotDevice(string szDevice);
        EError ReconnectCall(string szCall, string szDevice);
        EError RetrieveCall(string szCall, string szDevice);
        EError SingleStepTransfer(string szCall, string szDevice, string szTo);
        EError TransferCall(string szCall, string szDevice, string szHeldCall, string szHeldDev);
        EError ParkCall(string szCall, string szDevice, string szTo);
        EError ParkCallActive(string szDevice, string szTo);
        EError SendFacility(string szDevice, string szPrefix, string szArg);
        EError SetAgentState(string szDevice, string agentId, int state);
        EError AgentLogin(string szDevice, string agentDevice, string agentID, string agentGroup, string password);
        EError AgentLogout(string szDevice, string agentID, string password);
        /// <summary>
        /// The two setters below pick a set either by an id string or by a name string.
        /// CGenericDeviceSet carries both values, as m_id and m_name.
        /// </summary>
        CGenericDeviceSet[] getMyDeviceSetList(string szDevice);
        EError setMyActiveDeviceSet(string szDevice, string szId);
        EError setMyActiveDeviceSetByName(string szDevice, string szName);
        CProviderInfos[] GetProvidersState();
        /// <summary>
        /// Takes a first and a last number, so it covers a range of devices rather than a single
        /// device.
        /// </summary>
        CDeviceInfos[] GetDevicesState(string firstNumber, string lastNumber);
        
    }

    /// <summary>
    /// The monitors of one kind of PBX link, one per domain.
    /// </summary>
    public interface IGenericMonitors
    {
        /// <summary>
        /// Looks up the monitor stored under the domainGuid given to Add. ContainsKey lets a caller
        /// test for a domain before calling getControl or Add.
        /// </summary>
        IGenericMonitor getControl(string domainGuid);
        bool ContainsKey(string domainGuid);
        void Add(string domainGuid, IGenericMonitor monitor);
    }
}
