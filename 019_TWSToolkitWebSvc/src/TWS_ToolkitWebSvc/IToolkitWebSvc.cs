using Telvirex.TWS.GenericClass;

namespace TWS_ToolkitWebSvc
{
    /// <summary>
    /// The server contract of the toolkit service, as its clients call it (021's TWS_ToolkitWebSvcV5.IToolkitWebSvc:
    /// same names, actions and data contracts, sync forms only): the operations this service implements.
    /// </summary>
    [System.ServiceModel.ServiceContractAttribute]
    public interface IToolkitWebSvc
    {
        /// <summary>
        /// Takes only the token; unlike TWS_HoldCall it names neither a call nor a device.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IToolkitWebSvc/TWS_HoldCallActiveByDefaultDevice", ReplyAction="http://tempuri.org/IToolkitWebSvc/TWS_HoldCallActiveByDefaultDeviceResponse")]
        int TWS_HoldCallActiveByDefaultDevice(string tokenGuid);

        /// <summary>
        /// Device and target both come as strings; TWS_InterceptCallByDefaultDevice drops szDevice.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IToolkitWebSvc/TWS_InterceptCall", ReplyAction="http://tempuri.org/IToolkitWebSvc/TWS_InterceptCallResponse")]
        int TWS_InterceptCall(string tokenGuid, string szDevice, string szTo);

        /// <summary>
        /// The parameter list of TWS_InterceptCall without szDevice, under its own Action.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IToolkitWebSvc/TWS_InterceptCallByDefaultDevice", ReplyAction="http://tempuri.org/IToolkitWebSvc/TWS_InterceptCallByDefaultDeviceResponse")]
        int TWS_InterceptCallByDefaultDevice(string tokenGuid, string szTo);

        /// <summary>
        /// Takes the same token, device and target strings as TWS_InterceptCall; its Action lacks
        /// the TWS_ prefix most others carry.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IToolkitWebSvc/EvriTia", ReplyAction="http://tempuri.org/IToolkitWebSvc/EvriTiaResponse")]
        int EvriTia(string tokenGuid, string szDevice, string szTo);

        /// <summary>
        /// The default-device form of EvriTia: token and target only.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IToolkitWebSvc/EvriTiaByDefaultDevice", ReplyAction="http://tempuri.org/IToolkitWebSvc/EvriTiaByDefaultDeviceResponse")]
        int EvriTiaByDefaultDevice(string tokenGuid, string szTo);

        /// <summary>
        /// Two number strings, szNum1 and szNum2, and no device. The Action keeps the lower-case
        /// "back" exactly as written, because WCF matches Actions character for character.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IToolkitWebSvc/EvriTiabackByDefaultDevice", ReplyAction="http://tempuri.org/IToolkitWebSvc/EvriTiabackByDefaultDeviceResponse")]
        int EvriTiabackByDefaultDevice(string tokenGuid, string szNum1, string szNum2);

        /// <summary>
        /// Returns a TWS_Database.CForwardInfo; CPbxForwards calls a method of this name on
        /// TWS_ToolkitWebApiController with the magic token and a user GUID.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IToolkitWebSvc/TWS_QueryDeviceForwardInfo", ReplyAction="http://tempuri.org/IToolkitWebSvc/TWS_QueryDeviceForwardInfoResponse")]
        TWS_Database.CForwardInfo TWS_QueryDeviceForwardInfo(string tokenGuid, string userGuid);

        /// <summary>
        /// intType is a short; CPbxForwards passes 1, its all-calls type, to the namesake on the
        /// Web API controller.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IToolkitWebSvc/TWS_SetForwardOn", ReplyAction="http://tempuri.org/IToolkitWebSvc/TWS_SetForwardOnResponse")]
        int TWS_SetForwardOn(string tokenGuid, string userGuid, string szTo, short intType);

        /// <summary>
        /// Takes the user GUID and the type but no target number, unlike TWS_SetForwardOn.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IToolkitWebSvc/TWS_SetForwardOff", ReplyAction="http://tempuri.org/IToolkitWebSvc/TWS_SetForwardOffResponse")]
        int TWS_SetForwardOff(string tokenGuid, string userGuid, short intType);

        /// <summary>
        /// Takes the domain GUID and an EProtocol. The serializer sends the enum by member name, so
        /// client and server must share its members.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IToolkitWebSvc/TWS_GetProvidersState", ReplyAction="http://tempuri.org/IToolkitWebSvc/TWS_GetProvidersStateResponse")]
        TWS_Database.CProviderInfos[] TWS_GetProvidersState(string domainGuid, TWS_Constants.EProtocol protocol);

        /// <summary>
        /// Adds firstNumber and lastNumber, both strings, to the parameters of
        /// TWS_GetProvidersState and returns an array of CDeviceInfos.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IToolkitWebSvc/TWS_GetDevicesState", ReplyAction="http://tempuri.org/IToolkitWebSvc/TWS_GetDevicesStateResponse")]
        TWS_Database.CDeviceInfos[] TWS_GetDevicesState(string domainGuid, TWS_Constants.EProtocol protocol, string firstNumber, string lastNumber);

        /// <summary>
        /// Returns nothing, but the operation is not marked IsOneWay, so the caller still waits for
        /// the empty reply named by ReplyAction. The underscored parameter names are the element
        /// names in the message.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IToolkitWebSvc/TWS_SendMessageEvent", ReplyAction="http://tempuri.org/IToolkitWebSvc/TWS_SendMessageEventResponse")]
        void TWS_SendMessageEvent(string tokenGuid, string _userGuid, string _class, string _application, string _xmlEvent);

        /// <summary>
        /// One string parameter, username_or_email, and no token.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IToolkitWebSvc/TWS_GetUserPresence", ReplyAction="http://tempuri.org/IToolkitWebSvc/TWS_GetUserPresenceResponse")]
        TWS_Database.CMiniPresence TWS_GetUserPresence(string username_or_email);

        /// <summary>
        /// Wraps the key array in the generic CResult; the keys are looked up by company GUID.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IToolkitWebSvc/TWS_GetApiKeys", ReplyAction="http://tempuri.org/IToolkitWebSvc/TWS_GetApiKeysResponse")]
        TWS_Database.CResult<TWS_Database.CApiKey[]> TWS_GetApiKeys(string guidCompany);

        /// <summary>
        /// Server name, company GUID and owner GUID go in, and the created CApiKey comes back.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IToolkitWebSvc/TWS_CreateApiKey", ReplyAction="http://tempuri.org/IToolkitWebSvc/TWS_CreateApiKeyResponse")]
        TWS_Database.CApiKey TWS_CreateApiKey(string servername, string guidCompany, string ownerguid);

        /// <summary>
        /// The ServiceKnownType registers CResult&lt;CApiKey[]&gt; as a known type for this
        /// operation, so the serializer can handle it where the declared return type CResult
        /// appears.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IToolkitWebSvc/TWS_DeleteApiKey", ReplyAction="http://tempuri.org/IToolkitWebSvc/TWS_DeleteApiKeyResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TWS_Database.CResult<TWS_Database.CApiKey[]>))]
        TWS_Database.CResult TWS_DeleteApiKey(string apiKeyGuid);

        /// <summary>
        /// Takes no parameters and returns one CGenericConnection from Telvirex.TWS.GenericClass,
        /// the namespace the file's using brings in.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IToolkitWebSvc/TWS_GetCGenericConnectionTest", ReplyAction="http://tempuri.org/IToolkitWebSvc/TWS_GetCGenericConnectionTestResponse")]
        CGenericConnection TWS_GetCGenericConnectionTest();

        /// <summary>
        /// Token and target number go in; a string comes back rather than an int.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IToolkitWebSvc/TWS_ResolveNumber", ReplyAction="http://tempuri.org/IToolkitWebSvc/TWS_ResolveNumberResponse")]
        string TWS_ResolveNumber(string tokenGuid, string szTo);

        /// <summary>
        /// Here protocol is a plain string, not the EProtocol of the state queries, and Ip is a
        /// string as well.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IToolkitWebSvc/TWS_StartSysLog", ReplyAction="http://tempuri.org/IToolkitWebSvc/TWS_StartSysLogResponse")]
        void TWS_StartSysLog(string domainGuid, string protocol, string Ip);

        /// <summary>
        /// Domain GUID and protocol string, without the Ip that TWS_StartSysLog takes.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IToolkitWebSvc/TWS_StopSysLog", ReplyAction="http://tempuri.org/IToolkitWebSvc/TWS_StopSysLogResponse")]
        void TWS_StopSysLog(string domainGuid, string protocol);

        /// <summary>
        /// The same shape as TWS_StartSysLog, with a device string in place of Ip.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IToolkitWebSvc/TWS_StartPduTrace", ReplyAction="http://tempuri.org/IToolkitWebSvc/TWS_StartPduTraceResponse")]
        void TWS_StartPduTrace(string domainGuid, string protocol, string device);

        /// <summary>
        /// Domain GUID and protocol string, like TWS_StopSysLog.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IToolkitWebSvc/TWS_StopPduTrace", ReplyAction="http://tempuri.org/IToolkitWebSvc/TWS_StopPduTraceResponse")]
        void TWS_StopPduTrace(string domainGuid, string protocol);

        /// <summary>
        /// Returns an array of CGenericCCo, the element type that the example client's
        /// GENERICEVENT_CALL messages carry.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IToolkitWebSvc/TWS_QueryCCosByDevice", ReplyAction="http://tempuri.org/IToolkitWebSvc/TWS_QueryCCosByDeviceResponse")]
        CGenericCCo[] TWS_QueryCCosByDevice(string tokenGuid, string szDevice);

        /// <summary>
        /// Takes an application string and a device string besides the token.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IToolkitWebSvc/TWS_WebStartMonitor", ReplyAction="http://tempuri.org/IToolkitWebSvc/TWS_WebStartMonitorResponse")]
        int TWS_WebStartMonitor(string tokenGuid, string szApp, string szDevice);

        /// <summary>
        /// Device only; the ByDefaultDevice form takes just the token.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IToolkitWebSvc/TWS_AlternateCallActive", ReplyAction="http://tempuri.org/IToolkitWebSvc/TWS_AlternateCallActiveResponse")]
        int TWS_AlternateCallActive(string tokenGuid, string szDevice);

        /// <summary>
        /// Token only, like the other ByDefaultDevice operations that take no target.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IToolkitWebSvc/TWS_AlternateCallActiveByDefaultDevice", ReplyAction="http://tempuri.org/IToolkitWebSvc/TWS_AlternateCallActiveByDefaultDeviceResponse")]
        int TWS_AlternateCallActiveByDefaultDevice(string tokenGuid);

        /// <summary>
        /// Returns a string for the device, unlike TWS_Bis, which returns an int.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IToolkitWebSvc/TWS_GetBisNumber", ReplyAction="http://tempuri.org/IToolkitWebSvc/TWS_GetBisNumberResponse")]
        string TWS_GetBisNumber(string tokenGuid, string szDevice);

        /// <summary>
        /// Token and device; TWS_BisByDefaultDevice is the form without the device.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IToolkitWebSvc/TWS_Bis", ReplyAction="http://tempuri.org/IToolkitWebSvc/TWS_BisResponse")]
        int TWS_Bis(string tokenGuid, string szDevice);

        /// <summary>
        /// Token only; no ByDefaultDevice operation in this contract takes a device string.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IToolkitWebSvc/TWS_BisByDefaultDevice", ReplyAction="http://tempuri.org/IToolkitWebSvc/TWS_BisByDefaultDeviceResponse")]
        int TWS_BisByDefaultDevice(string tokenGuid);

        /// <summary>
        /// Both the call and the device are named by strings, szCall first.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IToolkitWebSvc/TWS_AnswerCall", ReplyAction="http://tempuri.org/IToolkitWebSvc/TWS_AnswerCallResponse")]
        int TWS_AnswerCall(string tokenGuid, string szCall, string szDevice);

        /// <summary>
        /// No call identifier, only the device; the ByDefaultDevice form takes just the token.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IToolkitWebSvc/TWS_AnswerCallQueued", ReplyAction="http://tempuri.org/IToolkitWebSvc/TWS_AnswerCallQueuedResponse")]
        int TWS_AnswerCallQueued(string tokenGuid, string szDevice);

        /// <summary>
        /// The token-only form of TWS_AnswerCallQueued.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IToolkitWebSvc/TWS_AnswerCallQueuedByDefaultDevice", ReplyAction="http://tempuri.org/IToolkitWebSvc/TWS_AnswerCallQueuedByDefaultDeviceResponse")]
        int TWS_AnswerCallQueuedByDefaultDevice(string tokenGuid);

        /// <summary>
        /// szFrom is a third string after token and device; the ByDefaultDevice form keeps it and
        /// drops the device.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IToolkitWebSvc/TWS_AutoAnswerCallFrom", ReplyAction="http://tempuri.org/IToolkitWebSvc/TWS_AutoAnswerCallFromResponse")]
        int TWS_AutoAnswerCallFrom(string tokenGuid, string szDevice, string szFrom);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IToolkitWebSvc/TWS_AutoAnswerCallFromByDefaultDevice", ReplyAction="http://tempuri.org/IToolkitWebSvc/TWS_AutoAnswerCallFromByDefaultDeviceResponse")]
        int TWS_AutoAnswerCallFromByDefaultDevice(string tokenGuid, string szFrom);

        /// <summary>
        /// Call and device strings follow the token, in the same order as in TWS_AnswerCall.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IToolkitWebSvc/TWS_CallbackConnection", ReplyAction="http://tempuri.org/IToolkitWebSvc/TWS_CallbackConnectionResponse")]
        int TWS_CallbackConnection(string tokenGuid, string szCall, string szDevice);

        /// <summary>
        /// Device only, with no call string, unlike TWS_CallbackConnection.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IToolkitWebSvc/TWS_CallbackConnectionActive", ReplyAction="http://tempuri.org/IToolkitWebSvc/TWS_CallbackConnectionActiveResponse")]
        int TWS_CallbackConnectionActive(string tokenGuid, string szDevice);

        /// <summary>
        /// Token, call, device: the same parameter order as TWS_AnswerCall.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IToolkitWebSvc/TWS_ClearConnection", ReplyAction="http://tempuri.org/IToolkitWebSvc/TWS_ClearConnectionResponse")]
        int TWS_ClearConnection(string tokenGuid, string szCall, string szDevice);

        /// <summary>
        /// Adds szotherDevice, with a lower-case o, after the device; the name goes on the wire as
        /// written.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IToolkitWebSvc/TWS_ConferenceClearConnection", ReplyAction="http://tempuri.org/IToolkitWebSvc/TWS_ConferenceClearConnectionResponse")]
        int TWS_ConferenceClearConnection(string tokenGuid, string szCall, string szDevice, string szotherDevice);

        /// <summary>
        /// TWS_ClearConnection without szCall.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IToolkitWebSvc/TWS_ClearConnectionActive", ReplyAction="http://tempuri.org/IToolkitWebSvc/TWS_ClearConnectionActiveResponse")]
        int TWS_ClearConnectionActive(string tokenGuid, string szDevice);

        /// <summary>
        /// Token only, as is TWS_ClearConnectionActiveByDefaultDevice; the two are separate
        /// operations, each reached only by its own Action.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IToolkitWebSvc/TWS_ClearActiveCallByDefaultDevice", ReplyAction="http://tempuri.org/IToolkitWebSvc/TWS_ClearActiveCallByDefaultDeviceResponse")]
        int TWS_ClearActiveCallByDefaultDevice(string tokenGuid);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IToolkitWebSvc/TWS_ClearConnectionActiveByDefaultDevice", ReplyAction="http://tempuri.org/IToolkitWebSvc/TWS_ClearConnectionActiveByDefaultDeviceResponse")]
        int TWS_ClearConnectionActiveByDefaultDevice(string tokenGuid);

        /// <summary>
        /// Takes two call/device pairs, the active pair first and then the held pair.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IToolkitWebSvc/TWS_ConferenceCall", ReplyAction="http://tempuri.org/IToolkitWebSvc/TWS_ConferenceCallResponse")]
        int TWS_ConferenceCall(string tokenGuid, string szActiveCall, string szActiveDev, string szHeldCall, string szHeldDev);

        /// <summary>
        /// Device only; the ByDefaultDevice form takes just the token.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IToolkitWebSvc/TWS_ConferenceCallActive", ReplyAction="http://tempuri.org/IToolkitWebSvc/TWS_ConferenceCallActiveResponse")]
        int TWS_ConferenceCallActive(string tokenGuid, string szDevice);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IToolkitWebSvc/TWS_ConferenceCallActiveByDefaultDevice", ReplyAction="http://tempuri.org/IToolkitWebSvc/TWS_ConferenceCallActiveByDefaultDeviceResponse")]
        int TWS_ConferenceCallActiveByDefaultDevice(string tokenGuid);

        /// <summary>
        /// Call, device and target strings, in that order.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IToolkitWebSvc/TWS_ConsultationCall", ReplyAction="http://tempuri.org/IToolkitWebSvc/TWS_ConsultationCallResponse")]
        int TWS_ConsultationCall(string tokenGuid, string szCall, string szDevice, string szTo);

        /// <summary>
        /// Device and target, without a call string.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IToolkitWebSvc/TWS_ConsultationCallActive", ReplyAction="http://tempuri.org/IToolkitWebSvc/TWS_ConsultationCallActiveResponse")]
        int TWS_ConsultationCallActive(string tokenGuid, string szDevice, string szTo);

        /// <summary>
        /// Only a target besides the token.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IToolkitWebSvc/TWS_ConsultationCallActiveByDefaultDevice", ReplyAction="http://tempuri.org/IToolkitWebSvc/TWS_ConsultationCallActiveByDefaultDeviceResponse")]
        int TWS_ConsultationCallActiveByDefaultDevice(string tokenGuid, string szTo);

        /// <summary>
        /// Token, call, device, target: the order that TWS_DivertCallFromQueue and
        /// TWS_DivertQueueCall share.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IToolkitWebSvc/TWS_DivertCall", ReplyAction="http://tempuri.org/IToolkitWebSvc/TWS_DivertCallResponse")]
        int TWS_DivertCall(string tokenGuid, string szCall, string szDevice, string szTo);

        /// <summary>
        /// The same parameters as TWS_DivertCall, under its own Action.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IToolkitWebSvc/TWS_DivertCallFromQueue", ReplyAction="http://tempuri.org/IToolkitWebSvc/TWS_DivertCallFromQueueResponse")]
        int TWS_DivertCallFromQueue(string tokenGuid, string szCall, string szDevice, string szTo);

        /// <summary>
        /// The parameters of TWS_DivertCallFromQueue plus a fifth string, szCaller. It is a
        /// separate operation, so clients of the four-parameter form are unaffected.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IToolkitWebSvc/TWS_DivertCallFromQueue2", ReplyAction="http://tempuri.org/IToolkitWebSvc/TWS_DivertCallFromQueue2Response")]
        int TWS_DivertCallFromQueue2(string tokenGuid, string szCall, string szDevice, string szTo, string szCaller);

        /// <summary>
        /// Device and target, with no call string.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IToolkitWebSvc/TWS_DivertCallActive", ReplyAction="http://tempuri.org/IToolkitWebSvc/TWS_DivertCallActiveResponse")]
        int TWS_DivertCallActive(string tokenGuid, string szDevice, string szTo);

        /// <summary>
        /// Device and target, with no call string; the ByDefaultDevice form drops the device.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IToolkitWebSvc/TWS_DivertCallQueued", ReplyAction="http://tempuri.org/IToolkitWebSvc/TWS_DivertCallQueuedResponse")]
        int TWS_DivertCallQueued(string tokenGuid, string szDevice, string szTo);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IToolkitWebSvc/TWS_DivertCallQueuedByDefaultDevice", ReplyAction="http://tempuri.org/IToolkitWebSvc/TWS_DivertCallQueuedByDefaultDeviceResponse")]
        int TWS_DivertCallQueuedByDefaultDevice(string tokenGuid, string szTo);

        /// <summary>
        /// The same four strings as TWS_DivertCall, under a different Action.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IToolkitWebSvc/TWS_DivertQueueCall", ReplyAction="http://tempuri.org/IToolkitWebSvc/TWS_DivertQueueCallResponse")]
        int TWS_DivertQueueCall(string tokenGuid, string szCall, string szDevice, string szTo);

        /// <summary>
        /// Token, call and device; TWS_HoldCallActive drops the call, and
        /// TWS_HoldCallActiveByDefaultDevice drops both.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IToolkitWebSvc/TWS_HoldCall", ReplyAction="http://tempuri.org/IToolkitWebSvc/TWS_HoldCallResponse")]
        int TWS_HoldCall(string tokenGuid, string szCall, string szDevice);

        /// <summary>
        /// Token and device only; TWS_HoldCallActiveByDefaultDevice is its token-only form.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IToolkitWebSvc/TWS_HoldCallActive", ReplyAction="http://tempuri.org/IToolkitWebSvc/TWS_HoldCallActiveResponse")]
        int TWS_HoldCallActive(string tokenGuid, string szDevice);
    }
}
