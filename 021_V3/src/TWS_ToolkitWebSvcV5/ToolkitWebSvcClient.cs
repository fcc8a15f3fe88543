/*
 * A typed client for the IToolkitWebSvc contract: each public method hands its arguments,
 * unchanged and in the same order, to the matching operation on the channel that
 * ClientBase<IToolkitWebSvc> builds, and returns the reply exactly as received. Each operation has
 * two forms: one blocks until the reply arrives, and one returns the channel's Task. Both forms
 * use the single channel owned by this client instance. The only state is what ClientBase holds:
 * the endpoint picked by the constructor, the channel it opens on first use, and its communication
 * state. No method checks, caches or interprets anything, so null strings, int status values and
 * arrays pass straight through. A caller builds the client, makes calls, then closes it, and
 * aborts it instead if it has faulted.
 */
namespace TWS_ToolkitWebSvcV5 {
    
    
    /// <summary>
    /// The first attribute marks the class as output of the System.ServiceModel tooling, so
    /// regenerating the proxy from the contract rewrites the whole class and discards local edits.
    /// The second makes the debugger's Step Into pass over these one-line forwarders. To inspect a
    /// request, break at the caller or on the service side.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    public class ToolkitWebSvcClient : System.ServiceModel.ClientBase<IToolkitWebSvc>, IToolkitWebSvc {
        
        /// <summary>
        /// Looks up the client endpoint for IToolkitWebSvc in the application configuration. If
        /// there is no such endpoint, or there are two or more, ClientBase throws
        /// InvalidOperationException, and the caller must use an overload that names one. Example:
        /// a configuration with one HTTP and one HTTPS endpoint for this contract makes this
        /// overload fail, while passing either endpoint's name selects it.
        /// </summary>
        public ToolkitWebSvcClient() {
        }
        
        /// <summary>
        /// Picks the configured client endpoint whose name attribute equals
        /// endpointConfigurationName and takes its binding, address and behaviors from that
        /// element. This constructor adds no checks of its own, so an unknown name fails inside
        /// ClientBase.
        /// </summary>
        public ToolkitWebSvcClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        /// <summary>
        /// Takes the binding and behaviors from the named configuration element but sends to
        /// remoteAddress instead of the configured address. This lets one configuration entry serve
        /// several servers. The string is turned into an EndpointAddress, so it must parse as a URI
        /// or construction fails.
        /// </summary>
        public ToolkitWebSvcClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        /// <summary>
        /// Selects the endpoint the same way as the string overload, but the caller supplies a
        /// ready EndpointAddress. That object can also carry an identity or headers, which a plain
        /// address string cannot express.
        /// </summary>
        public ToolkitWebSvcClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        /// <summary>
        /// Bypasses the configuration file entirely: the binding and address come only from the
        /// arguments. Timeouts, message size quotas and security mode are therefore whatever the
        /// passed Binding object holds. Example: a Binding left at its defaults keeps its default
        /// receive quota, so a large reply such as a long device list can fail even though a
        /// configured endpoint with a raised quota would accept it.
        /// </summary>
        public ToolkitWebSvcClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        /// <summary>
        /// Only tokenGuid is sent, so no device is named; which device's active call is affected is
        /// decided outside this class. Like every blocking method here, it waits on the channel
        /// until the reply arrives or the binding's send timeout expires. A timeout raises
        /// TimeoutException and a transport failure raises CommunicationException instead of
        /// returning an int.
        /// </summary>
        public int TWS_HoldCallActiveByDefaultDevice(string tokenGuid) {
            return base.Channel.TWS_HoldCallActiveByDefaultDevice(tokenGuid);
        }
        
        /// <summary>
        /// Returns the channel's Task without awaiting it, so this method adds no continuation and
        /// captures no context. The task completes with the same int the blocking form would
        /// return. A communication failure is reported through the task, or thrown by this call
        /// itself if the channel is already unusable.
        /// </summary>
        public System.Threading.Tasks.Task<int> TWS_HoldCallActiveByDefaultDeviceAsync(string tokenGuid) {
            return base.Channel.TWS_HoldCallActiveByDefaultDeviceAsync(tokenGuid);
        }
        
        /// <summary>
        /// szDevice and szTo are both plain strings, so swapping them still compiles, and the
        /// channel receives them in the order written here. The ByDefaultDevice form below drops
        /// szDevice and keeps only szTo.
        /// </summary>
        public int TWS_InterceptCall(string tokenGuid, string szDevice, string szTo) {
            return base.Channel.TWS_InterceptCall(tokenGuid, szDevice, szTo);
        }
        
        public System.Threading.Tasks.Task<int> TWS_InterceptCallAsync(string tokenGuid, string szDevice, string szTo) {
            return base.Channel.TWS_InterceptCallAsync(tokenGuid, szDevice, szTo);
        }
        
        public int TWS_InterceptCallByDefaultDevice(string tokenGuid, string szTo) {
            return base.Channel.TWS_InterceptCallByDefaultDevice(tokenGuid, szTo);
        }
        
        public System.Threading.Tasks.Task<int> TWS_InterceptCallByDefaultDeviceAsync(string tokenGuid, string szTo) {
            return base.Channel.TWS_InterceptCallByDefaultDeviceAsync(tokenGuid, szTo);
        }
        
        /// <summary>
        /// Has exactly the same argument list as TWS_InterceptCall but goes to a separate channel
        /// operation. The two are not interchangeable at this level, and neither one transforms its
        /// arguments before sending.
        /// </summary>
        public int EvriTia(string tokenGuid, string szDevice, string szTo) {
            return base.Channel.EvriTia(tokenGuid, szDevice, szTo);
        }
        
        public System.Threading.Tasks.Task<int> EvriTiaAsync(string tokenGuid, string szDevice, string szTo) {
            return base.Channel.EvriTiaAsync(tokenGuid, szDevice, szTo);
        }
        
        /// <summary>
        /// Drops szDevice in the same way as TWS_InterceptCallByDefaultDevice. No device is chosen
        /// locally; the token and szTo are the whole request.
        /// </summary>
        public int EvriTiaByDefaultDevice(string tokenGuid, string szTo) {
            return base.Channel.EvriTiaByDefaultDevice(tokenGuid, szTo);
        }
        
        public System.Threading.Tasks.Task<int> EvriTiaByDefaultDeviceAsync(string tokenGuid, string szTo) {
            return base.Channel.EvriTiaByDefaultDeviceAsync(tokenGuid, szTo);
        }
        
        /// <summary>
        /// Takes two number strings, szNum1 then szNum2, and no device. They are passed in exactly
        /// this order, so reversing them at the call site changes the request the service receives
        /// without any compile error.
        /// </summary>
        public int EvriTiabackByDefaultDevice(string tokenGuid, string szNum1, string szNum2) {
            return base.Channel.EvriTiabackByDefaultDevice(tokenGuid, szNum1, szNum2);
        }
        
        public System.Threading.Tasks.Task<int> EvriTiabackByDefaultDeviceAsync(string tokenGuid, string szNum1, string szNum2) {
            return base.Channel.EvriTiabackByDefaultDeviceAsync(tokenGuid, szNum1, szNum2);
        }
        
        /// <summary>
        /// The short parameter f accepts an in-range int literal directly, but an int variable
        /// needs an explicit cast. An unchecked cast wraps anything outside -32768 to 32767: for
        /// example, (short)40000 becomes -25536, and that value is what reaches the service.
        /// </summary>
        public int TWS_QueryDevice(string tokenGuid, string userGuid, short f) {
            return base.Channel.TWS_QueryDevice(tokenGuid, userGuid, f);
        }
        
        public System.Threading.Tasks.Task<int> TWS_QueryDeviceAsync(string tokenGuid, string userGuid, short f) {
            return base.Channel.TWS_QueryDeviceAsync(tokenGuid, userGuid, f);
        }
        
        /// <summary>
        /// Returns the CForwardInfo as deserialized from the reply, with no further checks, so a
        /// null reference comes back if the service sends none. The ByDevice form below asks by a
        /// device string instead of userGuid; nothing here converts one kind of identifier into the
        /// other.
        /// </summary>
        public TWS_Database.CForwardInfo TWS_QueryDeviceForwardInfo(string tokenGuid, string userGuid) {
            return base.Channel.TWS_QueryDeviceForwardInfo(tokenGuid, userGuid);
        }
        
        public System.Threading.Tasks.Task<TWS_Database.CForwardInfo> TWS_QueryDeviceForwardInfoAsync(string tokenGuid, string userGuid) {
            return base.Channel.TWS_QueryDeviceForwardInfoAsync(tokenGuid, userGuid);
        }
        
        public TWS_Database.CForwardInfo TWS_QueryDeviceForwardInfoByDevice(string tokenGuid, string szDevice) {
            return base.Channel.TWS_QueryDeviceForwardInfoByDevice(tokenGuid, szDevice);
        }
        
        public System.Threading.Tasks.Task<TWS_Database.CForwardInfo> TWS_QueryDeviceForwardInfoByDeviceAsync(string tokenGuid, string szDevice) {
            return base.Channel.TWS_QueryDeviceForwardInfoByDeviceAsync(tokenGuid, szDevice);
        }
        
        /// <summary>
        /// Each forwarding change exists in a userGuid form and a ByDevice form that differ only in
        /// how the target is named. intType is a short, as in TWS_SetForwardOff, and its value is
        /// not range-checked here.
        /// </summary>
        public int TWS_SetForwardOn(string tokenGuid, string userGuid, string szTo, short intType) {
            return base.Channel.TWS_SetForwardOn(tokenGuid, userGuid, szTo, intType);
        }
        
        public System.Threading.Tasks.Task<int> TWS_SetForwardOnAsync(string tokenGuid, string userGuid, string szTo, short intType) {
            return base.Channel.TWS_SetForwardOnAsync(tokenGuid, userGuid, szTo, intType);
        }
        
        public int TWS_SetForwardOnByDevice(string tokenGuid, string szDevice, string szTo, short intType) {
            return base.Channel.TWS_SetForwardOnByDevice(tokenGuid, szDevice, szTo, intType);
        }
        
        public System.Threading.Tasks.Task<int> TWS_SetForwardOnByDeviceAsync(string tokenGuid, string szDevice, string szTo, short intType) {
            return base.Channel.TWS_SetForwardOnByDeviceAsync(tokenGuid, szDevice, szTo, intType);
        }
        
        /// <summary>
        /// Has no szTo, unlike TWS_SetForwardOn. intType is passed as given, so the same short-cast
        /// wrap applies when it is computed from an int.
        /// </summary>
        public int TWS_SetForwardOff(string tokenGuid, string userGuid, short intType) {
            return base.Channel.TWS_SetForwardOff(tokenGuid, userGuid, intType);
        }
        
        public System.Threading.Tasks.Task<int> TWS_SetForwardOffAsync(string tokenGuid, string userGuid, short intType) {
            return base.Channel.TWS_SetForwardOffAsync(tokenGuid, userGuid, intType);
        }
        
        public int TWS_SetForwardOffByDevice(string tokenGuid, string szDevice, short intType) {
            return base.Channel.TWS_SetForwardOffByDevice(tokenGuid, szDevice, intType);
        }
        
        public System.Threading.Tasks.Task<int> TWS_SetForwardOffByDeviceAsync(string tokenGuid, string szDevice, short intType) {
            return base.Channel.TWS_SetForwardOffByDeviceAsync(tokenGuid, szDevice, intType);
        }
        
        /// <summary>
        /// Sends two CForwardInfo objects in one request, fwdToDelete before fwdToSet, and returns
        /// a CForwardInfo from the reply. Both arguments have the same type, so swapping them
        /// compiles. A null in either is not caught here and is left to the serializer and the
        /// service.
        /// </summary>
        public TWS_Database.CForwardInfo TWS_SetAllForwards(string tokenGuid, string userGuid, TWS_Database.CForwardInfo fwdToDelete, TWS_Database.CForwardInfo fwdToSet) {
            return base.Channel.TWS_SetAllForwards(tokenGuid, userGuid, fwdToDelete, fwdToSet);
        }
        
        public System.Threading.Tasks.Task<TWS_Database.CForwardInfo> TWS_SetAllForwardsAsync(string tokenGuid, string userGuid, TWS_Database.CForwardInfo fwdToDelete, TWS_Database.CForwardInfo fwdToSet) {
            return base.Channel.TWS_SetAllForwardsAsync(tokenGuid, userGuid, fwdToDelete, fwdToSet);
        }
        
        /// <summary>
        /// Carries only tokenGuid and userGuid. This proxy keeps no forwarding data between calls,
        /// so nothing set through the methods above is added to this request by the client.
        /// </summary>
        public int TWS_ForwardUpdate(string tokenGuid, string userGuid) {
            return base.Channel.TWS_ForwardUpdate(tokenGuid, userGuid);
        }
        
        public System.Threading.Tasks.Task<int> TWS_ForwardUpdateAsync(string tokenGuid, string userGuid) {
            return base.Channel.TWS_ForwardUpdateAsync(tokenGuid, userGuid);
        }
        
        /// <summary>
        /// bState is sent as a bool, so one method covers both states. The int reply is returned
        /// without interpretation.
        /// </summary>
        public int TWS_SetMessageLight(string tokenGuid, string userGuid, bool bState) {
            return base.Channel.TWS_SetMessageLight(tokenGuid, userGuid, bState);
        }
        
        public System.Threading.Tasks.Task<int> TWS_SetMessageLightAsync(string tokenGuid, string userGuid, bool bState) {
            return base.Channel.TWS_SetMessageLightAsync(tokenGuid, userGuid, bState);
        }
        
        /// <summary>
        /// The device to act on is the only argument besides the token. The int reply comes back
        /// untouched, like the results of the other call-control methods.
        /// </summary>
        public int TWS_SnapshotDevice(string tokenGuid, string szDevice) {
            return base.Channel.TWS_SnapshotDevice(tokenGuid, szDevice);
        }
        
        public System.Threading.Tasks.Task<int> TWS_SnapshotDeviceAsync(string tokenGuid, string szDevice) {
            return base.Channel.TWS_SnapshotDeviceAsync(tokenGuid, szDevice);
        }
        
        /// <summary>
        /// After the token come four strings in this order: call, device, held call, held device.
        /// TWS_TransferCall, TWS_AlternateCall and TWS_ConferenceCall use the same layout. The
        /// Active and ByDefaultDevice variants below drop the call identifiers.
        /// </summary>
        public int TWS_ReconnectCall(string tokenGuid, string szCall, string szDevice, string szHeldCall, string szHeldDevice) {
            return base.Channel.TWS_ReconnectCall(tokenGuid, szCall, szDevice, szHeldCall, szHeldDevice);
        }
        
        public System.Threading.Tasks.Task<int> TWS_ReconnectCallAsync(string tokenGuid, string szCall, string szDevice, string szHeldCall, string szHeldDevice) {
            return base.Channel.TWS_ReconnectCallAsync(tokenGuid, szCall, szDevice, szHeldCall, szHeldDevice);
        }
        
        /// <summary>
        /// Names a device but no call, so which call on that device is meant is not decided in this
        /// class.
        /// </summary>
        public int TWS_ReconnectCallActive(string tokenGuid, string szDevice) {
            return base.Channel.TWS_ReconnectCallActive(tokenGuid, szDevice);
        }
        
        public System.Threading.Tasks.Task<int> TWS_ReconnectCallActiveAsync(string tokenGuid, string szDevice) {
            return base.Channel.TWS_ReconnectCallActiveAsync(tokenGuid, szDevice);
        }
        
        public int TWS_ReconnectCallActiveByDefaultDevice(string tokenGuid) {
            return base.Channel.TWS_ReconnectCallActiveByDefaultDevice(tokenGuid);
        }
        
        public System.Threading.Tasks.Task<int> TWS_ReconnectCallActiveByDefaultDeviceAsync(string tokenGuid) {
            return base.Channel.TWS_ReconnectCallActiveByDefaultDeviceAsync(tokenGuid);
        }
        
        public int TWS_RetrieveCall(string tokenGuid, string szCall, string szDevice) {
            return base.Channel.TWS_RetrieveCall(tokenGuid, szCall, szDevice);
        }
        
        public System.Threading.Tasks.Task<int> TWS_RetrieveCallAsync(string tokenGuid, string szCall, string szDevice) {
            return base.Channel.TWS_RetrieveCallAsync(tokenGuid, szCall, szDevice);
        }
        
        /// <summary>
        /// The Held form names only the device, and the ByDefaultDevice form below names neither
        /// call nor device. In both cases, choosing the held call happens beyond this proxy.
        /// </summary>
        public int TWS_RetrieveCallHeld(string tokenGuid, string szDevice) {
            return base.Channel.TWS_RetrieveCallHeld(tokenGuid, szDevice);
        }
        
        public System.Threading.Tasks.Task<int> TWS_RetrieveCallHeldAsync(string tokenGuid, string szDevice) {
            return base.Channel.TWS_RetrieveCallHeldAsync(tokenGuid, szDevice);
        }
        
        public int TWS_RetrieveCallHeldByDefaultDevice(string tokenGuid) {
            return base.Channel.TWS_RetrieveCallHeldByDefaultDevice(tokenGuid);
        }
        
        public System.Threading.Tasks.Task<int> TWS_RetrieveCallHeldByDefaultDeviceAsync(string tokenGuid) {
            return base.Channel.TWS_RetrieveCallHeldByDefaultDeviceAsync(tokenGuid);
        }
        
        /// <summary>
        /// The strings go in the order szCall, szDevice, szTo. TWS_ParkCall, TWS_ConsultationCall,
        /// TWS_DivertCall, TWS_DivertCallFromQueue and TWS_DivertQueueCall have this exact
        /// signature, so a call site copied from one compiles unchanged against another and
        /// silently changes which operation runs.
        /// </summary>
        public int TWS_SingleStepTrans(string tokenGuid, string szCall, string szDevice, string szTo) {
            return base.Channel.TWS_SingleStepTrans(tokenGuid, szCall, szDevice, szTo);
        }
        
        public System.Threading.Tasks.Task<int> TWS_SingleStepTransAsync(string tokenGuid, string szCall, string szDevice, string szTo) {
            return base.Channel.TWS_SingleStepTransAsync(tokenGuid, szCall, szDevice, szTo);
        }
        
        public int TWS_SingleStepTransActive(string tokenGuid, string szDevice, string szTo) {
            return base.Channel.TWS_SingleStepTransActive(tokenGuid, szDevice, szTo);
        }
        
        public System.Threading.Tasks.Task<int> TWS_SingleStepTransActiveAsync(string tokenGuid, string szDevice, string szTo) {
            return base.Channel.TWS_SingleStepTransActiveAsync(tokenGuid, szDevice, szTo);
        }
        
        public int TWS_SingleStepTransActiveByDefaultDevice(string tokenGuid, string szTo) {
            return base.Channel.TWS_SingleStepTransActiveByDefaultDevice(tokenGuid, szTo);
        }
        
        public System.Threading.Tasks.Task<int> TWS_SingleStepTransActiveByDefaultDeviceAsync(string tokenGuid, string szTo) {
            return base.Channel.TWS_SingleStepTransActiveByDefaultDeviceAsync(tokenGuid, szTo);
        }
        
        /// <summary>
        /// Uses the same call, device, held call, held device order as TWS_ReconnectCall. The last
        /// parameter is called szHeldDev here rather than szHeldDevice, which matters only for
        /// callers using named arguments.
        /// </summary>
        public int TWS_TransferCall(string tokenGuid, string szCall, string szDevice, string szHeldCall, string szHeldDev) {
            return base.Channel.TWS_TransferCall(tokenGuid, szCall, szDevice, szHeldCall, szHeldDev);
        }
        
        public System.Threading.Tasks.Task<int> TWS_TransferCallAsync(string tokenGuid, string szCall, string szDevice, string szHeldCall, string szHeldDev) {
            return base.Channel.TWS_TransferCallAsync(tokenGuid, szCall, szDevice, szHeldCall, szHeldDev);
        }
        
        /// <summary>
        /// Takes szDevice only. Its token-only counterpart is
        /// TWS_TransferCallActiveByDefaultDevice, whose name follows a different pattern, so look
        /// for both when tracing transfers that name no call.
        /// </summary>
        public int TWS_TransferCallTransActive(string tokenGuid, string szDevice) {
            return base.Channel.TWS_TransferCallTransActive(tokenGuid, szDevice);
        }
        
        public System.Threading.Tasks.Task<int> TWS_TransferCallTransActiveAsync(string tokenGuid, string szDevice) {
            return base.Channel.TWS_TransferCallTransActiveAsync(tokenGuid, szDevice);
        }
        
        public int TWS_TransferCallActiveByDefaultDevice(string tokenGuid) {
            return base.Channel.TWS_TransferCallActiveByDefaultDevice(tokenGuid);
        }
        
        public System.Threading.Tasks.Task<int> TWS_TransferCallActiveByDefaultDeviceAsync(string tokenGuid) {
            return base.Channel.TWS_TransferCallActiveByDefaultDeviceAsync(tokenGuid);
        }
        
        public int TWS_ParkCall(string tokenGuid, string szCall, string szDevice, string szTo) {
            return base.Channel.TWS_ParkCall(tokenGuid, szCall, szDevice, szTo);
        }
        
        public System.Threading.Tasks.Task<int> TWS_ParkCallAsync(string tokenGuid, string szCall, string szDevice, string szTo) {
            return base.Channel.TWS_ParkCallAsync(tokenGuid, szCall, szDevice, szTo);
        }
        
        /// <summary>
        /// There is no device-only Active form of park in this class, only the full call, device
        /// and szTo form above and this token plus szTo form.
        /// </summary>
        public int TWS_ParkCallActiveByDefaultDevice(string tokenGuid, string szTo) {
            return base.Channel.TWS_ParkCallActiveByDefaultDevice(tokenGuid, szTo);
        }
        
        public System.Threading.Tasks.Task<int> TWS_ParkCallActiveByDefaultDeviceAsync(string tokenGuid, string szTo) {
            return base.Channel.TWS_ParkCallActiveByDefaultDeviceAsync(tokenGuid, szTo);
        }
        
        /// <summary>
        /// szPrefix and szArg are sent as two separate strings. Any joining of the two happens
        /// outside this method.
        /// </summary>
        public int TWS_SendFacility(string tokenGuid, string szPrefix, string szArg) {
            return base.Channel.TWS_SendFacility(tokenGuid, szPrefix, szArg);
        }
        
        public System.Threading.Tasks.Task<int> TWS_SendFacilityAsync(string tokenGuid, string szPrefix, string szArg) {
            return base.Channel.TWS_SendFacilityAsync(tokenGuid, szPrefix, szArg);
        }

        /// <summary>
        /// state is an int here, unlike the short intType of the forwarding methods, so no
        /// narrowing cast is needed. The value is not checked against any set of allowed states.
        /// </summary>
        public int TWS_SetAgentState(string tokenGuid, string agentId, int state)
        {
           return base.Channel.TWS_SetAgentState(tokenGuid, agentId, state);
        }

        public System.Threading.Tasks.Task<int> TWS_SetAgentStateAsync(string tokenGuid, string agentId, int state)
        {
            return base.Channel.TWS_SetAgentStateAsync(tokenGuid, agentId, state);
         }
        /// <summary>
        /// Six strings in a row: token, szDevice, agentDevice, agentID, agentGroup, password. All
        /// of them are strings, so a misordered argument compiles and only the service can reject
        /// it.
        /// </summary>
        public int TWS_AgentLogin(
                string tokenGuid,
                string szDevice,
                string agentDevice,
                string agentID,
                string agentGroup,
                string password
                )
        {
            return base.Channel.TWS_AgentLogin(tokenGuid, szDevice, agentDevice, agentID, agentGroup, password);
        }
        
        public System.Threading.Tasks.Task<int> TWS_AgentLoginAsync(string tokenGuid, string szDevice, string agentDevice, string agentID, string agentGroup, string password)
        {
            return base.Channel.TWS_AgentLoginAsync(tokenGuid, szDevice, agentDevice, agentID, agentGroup, password);
        }

        /// <summary>
        /// Takes szDevice, agentID and password but no agentDevice or agentGroup, so its argument
        /// list is shorter than TWS_AgentLogin's. Values copied from a login call must be matched
        /// by parameter name, not by position.
        /// </summary>
        public int TWS_AgentLogout(string tokenGuid, string szDevice, string agentID, string password)
        {
            return base.Channel.TWS_AgentLogout(tokenGuid, szDevice, agentID, password);
        }

        public System.Threading.Tasks.Task<int> TWS_AgentLogoutAsync(string tokenGuid, string szDevice, string agentID, string password)
        {
            return base.Channel.TWS_AgentLogoutAsync(tokenGuid, szDevice, agentID, password);
        }

        /// <summary>
        /// Returns the int reply as received. The ByDefaultDevice form below sends the token alone.
        /// </summary>
        public int TWS_QueryAgentState(string tokenGuid, string szDevice)
        {
            return base.Channel.TWS_QueryAgentState(tokenGuid, szDevice);
        }

        public System.Threading.Tasks.Task<int> TWS_QueryAgentStateAsync(string tokenGuid, string szDevice)
        {
            return base.Channel.TWS_QueryAgentStateAsync(tokenGuid, szDevice);
        }

        public int TWS_QueryAgentStateByDefaultDevice(string tokenGuid)
        {
            return base.Channel.TWS_QueryAgentStateByDefaultDevice(tokenGuid);
         }

        public System.Threading.Tasks.Task<int> TWS_QueryAgentStateByDefaultDeviceAsync(string tokenGuid)
        {
            return base.Channel.TWS_QueryAgentStateByDefaultDeviceAsync(tokenGuid);
         }

        /// <summary>
        /// Returns the CGenericDeviceSet array exactly as deserialized. No null-to-empty conversion
        /// is done here, so code that iterates it should handle a null reference as well as an
        /// empty array.
        /// </summary>
        public TWS_ToolkitWebSvcV5.CGenericDeviceSet[] TWS_GetMyDeviceSetList(string tokenGuid, string szDevice)
        {
            return base.Channel.TWS_GetMyDeviceSetList(tokenGuid, szDevice);
        }

        public System.Threading.Tasks.Task<TWS_ToolkitWebSvcV5.CGenericDeviceSet[]> TWS_GetMyDeviceSetListAsync(string tokenGuid, string szDevice)
        {
            return base.Channel.TWS_GetMyDeviceSetListAsync(tokenGuid, szDevice);
        }
        /// <summary>
        /// Identifies the set by szId, while TWS_SetMyActiveDeviceSetByName below identifies it by
        /// szName. Both are plain strings, so passing a name to this method compiles but sends it
        /// as an id.
        /// </summary>
        public int TWS_SetMyActiveDeviceSet(string tokenGuid, string szDevice, string szId)
        {
            return base.Channel.TWS_SetMyActiveDeviceSet(tokenGuid, szDevice, szId);
        }

        public System.Threading.Tasks.Task<int> TWS_SetMyActiveDeviceSetAsync(string tokenGuid, string szDevice, string szId)
        {
            return base.Channel.TWS_SetMyActiveDeviceSetAsync(tokenGuid, szDevice, szId);
        }
        
        public int TWS_SetMyActiveDeviceSetByName(string tokenGuid, string szDevice, string szName)
        {
            return base.Channel.TWS_SetMyActiveDeviceSetByName(tokenGuid, szDevice, szName);
        }

        public System.Threading.Tasks.Task<int> TWS_SetMyActiveDeviceSetByNameAsync(string tokenGuid, string szDevice, string szName)
        {
            return base.Channel.TWS_SetMyActiveDeviceSetByNameAsync(tokenGuid, szDevice, szName);
        }
        /// <summary>
        /// Carries no tokenGuid, unlike the call-control methods. key, data and add are sent
        /// unchanged, and what add does to data already stored under key is settled by the service,
        /// not here.
        /// </summary>
        public int TWS_SetCallData(string key, string data, bool add)
        {
            return base.Channel.TWS_SetCallData(key, data, add);
        }

        public System.Threading.Tasks.Task<int> TWS_SetCallDataAsync(string key, string data, bool add)
        {
            return base.Channel.TWS_SetCallDataAsync(key, data, add);
        }
        /// <summary>
        /// Returns the service's string as is. A null result is not turned into an empty string.
        /// </summary>
        public string TWS_GetCallData(string key)
        {
            return base.Channel.TWS_GetCallData(key);
        }

        public System.Threading.Tasks.Task<string> TWS_GetCallDataAsync(string key)
        {
            return base.Channel.TWS_GetCallDataAsync(key);
        }
        /// <summary>
        /// oldkey comes before newkey. Both are strings, so swapping them compiles and sends the
        /// reverse request.
        /// </summary>
        public int TWS_ChangeKeyCallData(string oldkey, string newkey)
        {
            return base.Channel.TWS_ChangeKeyCallData(oldkey, newkey);
        }
        
        public System.Threading.Tasks.Task<int> TWS_ChangeKeyCallDataAsync(string oldkey, string newkey)
        {
            return base.Channel.TWS_ChangeKeyCallDataAsync(oldkey, newkey);
        }
        /// <summary>
        /// Takes domainGuid and protocol as an EProtocol value rather than a token. The SysLog and
        /// PduTrace methods further down take protocol as a string instead, so one value cannot be
        /// passed to both without conversion.
        /// </summary>
        public TWS_Database.CProviderInfos[] TWS_GetProvidersState(string domainGuid, TWS_Constants.EProtocol protocol)
        {
            return base.Channel.TWS_GetProvidersState(domainGuid, protocol);
        }

        public System.Threading.Tasks.Task<TWS_Database.CProviderInfos[]> TWS_GetProvidersStateAsync(string domainGuid, TWS_Constants.EProtocol protocol)
        {
            return base.Channel.TWS_GetProvidersStateAsync(domainGuid, protocol);
        }
        /// <summary>
        /// firstNumber and lastNumber are strings passed as given. This method does not check that
        /// either is numeric or that the first is lower than the last. The array result gets the
        /// same null handling as the other array replies.
        /// </summary>
        public TWS_Database.CDeviceInfos[] TWS_GetDevicesState(string domainGuid, TWS_Constants.EProtocol protocol, string firstNumber, string lastNumber)
        {
            return base.Channel.TWS_GetDevicesState(domainGuid, protocol, firstNumber, lastNumber);
        }

        public System.Threading.Tasks.Task<TWS_Database.CDeviceInfos[]> TWS_GetDevicesStateAsync(string domainGuid, TWS_Constants.EProtocol protocol, string firstNumber, string lastNumber)
        {
            return base.Channel.TWS_GetDevicesStateAsync(domainGuid, protocol, firstNumber, lastNumber);
        }
        /// <summary>
        /// Returns nothing, so the caller gets no status value, and failures can appear only as
        /// exceptions from the channel. _xmlEvent is sent as a string and is neither parsed nor
        /// checked for well-formed XML here.
        /// </summary>
        public void TWS_SendMessageEvent(string tokenGuid, string _userGuid, string _class, string _application, string _xmlEvent)
        {
            base.Channel.TWS_SendMessageEvent(tokenGuid, _userGuid, _class, _application, _xmlEvent);
        }

        /// <summary>
        /// Returns a non-generic Task that completes without a value. Awaiting it is the only way
        /// to learn whether the send failed.
        /// </summary>
        public System.Threading.Tasks.Task TWS_SendMessageEventAsync(string tokenGuid, string _userGuid, string _class, string _application, string _xmlEvent)
        {
            return base.Channel.TWS_SendMessageEventAsync(tokenGuid, _userGuid, _class, _application, _xmlEvent);
        }
        /// <summary>
        /// Sends the token and szTo with no device. TWS_OpenMakeCall below adds szDevice between
        /// them.
        /// </summary>
        public int TWS_OpenMakeCallByDefaultDevice(string tokenGuid, string szTo)
        {
            return base.Channel.TWS_OpenMakeCallByDefaultDevice(tokenGuid, szTo);
        }

        public System.Threading.Tasks.Task<int> TWS_OpenMakeCallByDefaultDeviceAsync(string tokenGuid, string szTo)
        {
            return base.Channel.TWS_OpenMakeCallByDefaultDeviceAsync(tokenGuid, szTo);
        }

        public int TWS_OpenMakeCall(string tokenGuid, string szDevice, string szTo)
        {
            return base.Channel.TWS_OpenMakeCall(tokenGuid, szDevice, szTo);
        }

        public System.Threading.Tasks.Task<int> TWS_OpenMakeCallAsync(string tokenGuid, string szDevice, string szTo)
        {
            return base.Channel.TWS_OpenMakeCallAsync(tokenGuid, szDevice, szTo);
        }
        /// <summary>
        /// The request is identified by DomainName and GroupName rather than a tokenGuid. FirstCall
        /// and SecondCall are both strings and are sent in that order.
        /// </summary>
        public int TWS_Make2CallTransferInGroup(string DomainName, string GroupName, string FirstCall, string SecondCall)
        {
            return base.Channel.TWS_Make2CallTransferInGroup(DomainName, GroupName, FirstCall, SecondCall);
        }
        public System.Threading.Tasks.Task<int> TWS_Make2CallTransferInGroupAsync(string DomainName, string GroupName, string FirstCall, string SecondCall)
        {
            return base.Channel.TWS_Make2CallTransferInGroupAsync(DomainName, GroupName, FirstCall, SecondCall);
        }
        /// <summary>
        /// Returns the string reply unchanged. This proxy stores nothing between calls, so any id
        /// later passed to TWS_GetEvent or TWS_DisconnectFromEventService must be kept by the
        /// caller.
        /// </summary>
        public string TWS_ConnectToEventService(string tokenGuid)
        {
            return base.Channel.TWS_ConnectToEventService(tokenGuid);
        }

        public System.Threading.Tasks.Task<string> TWS_ConnectToEventServiceAsync(string tokenGuid)
        {
            return base.Channel.TWS_ConnectToEventServiceAsync(tokenGuid);
        }
        /// <summary>
        /// Takes an eventId string and no tokenGuid. The int reply is not checked, so a failed
        /// disconnect shows up only in that value or as a channel exception.
        /// </summary>
        public int TWS_DisconnectFromEventService(string eventId)
        {
            return base.Channel.TWS_DisconnectFromEventService(eventId);
        }

        public System.Threading.Tasks.Task<int> TWS_DisconnectFromEventServiceAsync(string eventId)
        {
            return base.Channel.TWS_DisconnectFromEventServiceAsync(eventId);
        }
        /// <summary>
        /// Makes one request and returns one CTLKGenericEvent, with no loop or wait in this method.
        /// Any polling is the caller's job, and each poll costs a full round trip bounded by the
        /// binding's timeouts.
        /// </summary>
        public TWS_ToolkitWebSvcV5.CTLKGenericEvent TWS_GetEvent(string eventId)
        {
            return base.Channel.TWS_GetEvent(eventId);
        }

        public System.Threading.Tasks.Task<TWS_ToolkitWebSvcV5.CTLKGenericEvent> TWS_GetEventAsync(string eventId)
        {
            return base.Channel.TWS_GetEventAsync(eventId);
        }

        /// <summary>
        /// Sends a single string that is either a user name or an email address, with no token.
        /// Nothing here tells the two forms apart.
        /// </summary>
        public TWS_Database.CMiniPresence TWS_GetUserPresence(string username_or_email)
        {
            return base.Channel.TWS_GetUserPresence(username_or_email);
        }

        public System.Threading.Tasks.Task<TWS_Database.CMiniPresence> TWS_GetUserPresenceAsync(string username_or_email)
        {
            return base.Channel.TWS_GetUserPresenceAsync(username_or_email);
        }

        /// <summary>
        /// Returns the generic CResult wrapper around the CApiKey array rather than a bare array.
        /// This method neither unwraps the wrapper nor inspects its contents.
        /// </summary>
        public TWS_Database.CResult<TWS_Database.CApiKey[]> TWS_GetApiKeys(string guidCompany)
        {
            return base.Channel.TWS_GetApiKeys(guidCompany);
        }

        public System.Threading.Tasks.Task<TWS_Database.CResult<TWS_Database.CApiKey[]>> TWS_GetApiKeysAsync(string guidCompany)
        {
            return base.Channel.TWS_GetApiKeysAsync(guidCompany);
        }

        /// <summary>
        /// Takes servername, guidCompany and ownerguid in that order, all strings. It returns a
        /// bare CApiKey, unlike TWS_GetApiKeys and TWS_DeleteApiKey, which return CResult wrappers.
        /// </summary>
        public TWS_Database.CApiKey TWS_CreateApiKey(string servername, string guidCompany, string ownerguid)
        {
            return base.Channel.TWS_CreateApiKey(servername, guidCompany, ownerguid);
        }

        public System.Threading.Tasks.Task<TWS_Database.CApiKey> TWS_CreateApiKeyAsync(string servername, string guidCompany, string ownerguid)
        {
            return base.Channel.TWS_CreateApiKeyAsync(servername, guidCompany, ownerguid);
        }

        public TWS_Database.CResult TWS_DeleteApiKey(string apiKeyGuid)
        {
            return base.Channel.TWS_DeleteApiKey(apiKeyGuid);
        }

        public System.Threading.Tasks.Task<TWS_Database.CResult> TWS_DeleteApiKeyAsync(string apiKeyGuid)
        {
            return base.Channel.TWS_DeleteApiKeyAsync(apiKeyGuid);
        }
        /// <summary>
        /// Takes no arguments, so the request carries no token or id from this proxy. The blocking
        /// form holds the calling thread until a reply arrives or the binding's timeout raises
        /// TimeoutException.
        /// </summary>
        public TWS_ToolkitWebSvcV5.CGenericEvent TWs_WaitForGenricEvent()
        {
            return base.Channel.TWs_WaitForGenricEvent();
        }

        public System.Threading.Tasks.Task<TWS_ToolkitWebSvcV5.CGenericEvent> TWs_WaitForGenricEventAsync()
        {
            return base.Channel.TWs_WaitForGenricEventAsync();
        }
        /// <summary>
        /// Also takes no arguments and returns the CGenericConnection from the reply as
        /// deserialized.
        /// </summary>
        public TWS_ToolkitWebSvcV5.CGenericConnection TWS_GetCGenericConnectionTest()
        {
            return base.Channel.TWS_GetCGenericConnectionTest();
        }

        public System.Threading.Tasks.Task<TWS_ToolkitWebSvcV5.CGenericConnection> TWS_GetCGenericConnectionTestAsync()
        {
            return base.Channel.TWS_GetCGenericConnectionTestAsync();
        }
        /// <summary>
        /// The service turns an int into a string. The int results of the other methods reach the
        /// caller untouched, so any of them can be passed here, at the cost of another round trip.
        /// </summary>
        public string TWS_GetErrorMsg(int error)
        {
            return base.Channel.TWS_GetErrorMsg(error);
        }

        public System.Threading.Tasks.Task<string> TWS_GetErrorMsgAsync(int error)
        {
            return base.Channel.TWS_GetErrorMsgAsync(error);
        }
        /// <summary>
        /// Returns a bool rather than an int status, so failures show up only as exceptions from
        /// the channel, not as a special return value.
        /// </summary>
        public bool TWS_IsMyDevice(string tokenGuid, string Device)
        {
            return base.Channel.TWS_IsMyDevice(tokenGuid, Device);
        }

        public System.Threading.Tasks.Task<bool> TWS_IsMyDeviceAsync(string tokenGuid, string Device)
        {
            return base.Channel.TWS_IsMyDeviceAsync(tokenGuid, Device);
        }
        /// <summary>
        /// TWS_Resolve and Resolve below take the same arguments and both return CContact, but they
        /// call different channel operations. This class gives no reason to treat them as the same.
        /// </summary>
        public TWS_Database.CContact TWS_Resolve(string tokenGuid, string number)
        {
            return base.Channel.TWS_Resolve(tokenGuid, number);
        }

        public System.Threading.Tasks.Task<TWS_Database.CContact> TWS_ResolveAsync(string tokenGuid, string number)
        {
            return base.Channel.TWS_ResolveAsync(tokenGuid, number);
        }
        /// <summary>
        /// Same arguments as TWS_Resolve, but the result is a CGenericUser, not a CContact.
        /// </summary>
        public TWS_ToolkitWebSvcV5.CGenericUser TWS_ResolveForCall(string tokenGuid, string number)
        {
            return base.Channel.TWS_ResolveForCall(tokenGuid, number);
        }

        public System.Threading.Tasks.Task<TWS_ToolkitWebSvcV5.CGenericUser> TWS_ResolveForCallAsync(string tokenGuid, string number)
        {
            return base.Channel.TWS_ResolveForCallAsync(tokenGuid, number);
        }
        /// <summary>
        /// supervisedNumber comes before searchNumber. Both are strings, so reversing them
        /// compiles.
        /// </summary>
        public TWS_Database.CContact TWS_ResolveForSupervistion(string tokenGuid, string supervisedNumber, string searchNumber)
        {
            return base.Channel.TWS_ResolveForSupervistion(tokenGuid, supervisedNumber, searchNumber);
        }

        public System.Threading.Tasks.Task<TWS_Database.CContact> TWS_ResolveForSupervistionAsync(string tokenGuid, string supervisedNumber, string searchNumber)
        {
            return base.Channel.TWS_ResolveForSupervistionAsync(tokenGuid, supervisedNumber, searchNumber);
        }
        public TWS_Database.CContact Resolve(string tokenGuid, string number)
        {
            return base.Channel.Resolve(tokenGuid, number);
        }

        public System.Threading.Tasks.Task<TWS_Database.CContact> ResolveAsync(string tokenGuid, string number)
        {
            return base.Channel.ResolveAsync(tokenGuid, number);
        }
        /// <summary>
        /// TWS_NormalizeNumber, TWS_NormalizeSMSNumber and TWS_ResolveNumber share the signature of
        /// tokenGuid and szTo and all return a string, so choosing the wrong one compiles. No
        /// normalization happens locally; each result is the service's reply.
        /// </summary>
        public string TWS_NormalizeNumber(string tokenGuid, string szTo)
        {
            return base.Channel.TWS_NormalizeNumber(tokenGuid, szTo);
        }

        public System.Threading.Tasks.Task<string> TWS_NormalizeNumberAsync(string tokenGuid, string szTo)
        {
            return base.Channel.TWS_NormalizeNumberAsync(tokenGuid, szTo);
        }
        public string TWS_NormalizeSMSNumber(string tokenGuid, string szTo)
        {
            return base.Channel.TWS_NormalizeSMSNumber(tokenGuid, szTo);
        }

        public System.Threading.Tasks.Task<string> TWS_NormalizeSMSNumberAsync(string tokenGuid, string szTo)
        {
            return base.Channel.TWS_NormalizeSMSNumberAsync(tokenGuid, szTo);
        }
        public string TWS_ResolveNumber(string tokenGuid, string szTo)
        {
            return base.Channel.TWS_ResolveNumber(tokenGuid, szTo);
        }

        public System.Threading.Tasks.Task<string> TWS_ResolveNumberAsync(string tokenGuid, string szTo)
        {
            return base.Channel.TWS_ResolveNumberAsync(tokenGuid, szTo);
        }
        /// <summary>
        /// userGuid is placed before szTo. Otherwise it matches TWS_ResolveNumber, which has no
        /// userGuid.
        /// </summary>
        public string TWS_ResolveNumberByUserGuid(string tokenGuid, string userGuid, string szTo)
        {
            return base.Channel.TWS_ResolveNumberByUserGuid(tokenGuid, userGuid, szTo);
        }

        public System.Threading.Tasks.Task<string> TWS_ResolveNumberByUserGuidAsync(string tokenGuid, string userGuid, string szTo)
        {
            return base.Channel.TWS_ResolveNumberByUserGuidAsync(tokenGuid, userGuid, szTo);
        }
        /// <summary>
        /// Returns nothing and is identified by domainGuid and a protocol string. Ip is passed as
        /// text and not parsed as an address here. TWS_StopSysLog takes the same domainGuid and
        /// protocol but no Ip.
        /// </summary>
        public void TWS_StartSysLog(string domainGuid, string protocol, string Ip)
        {
            base.Channel.TWS_StartSysLog(domainGuid, protocol, Ip);
        }

        public System.Threading.Tasks.Task TWS_StartSysLogAsync(string domainGuid, string protocol, string Ip)
        {
            return base.Channel.TWS_StartSysLogAsync(domainGuid, protocol, Ip);
        }
        public void TWS_StopSysLog(string domainGuid, string protocol)
        {
            base.Channel.TWS_StopSysLog(domainGuid, protocol);
        }

        public System.Threading.Tasks.Task TWS_StopSysLogAsync(string domainGuid, string protocol)
        {
            return base.Channel.TWS_StopSysLogAsync(domainGuid, protocol);
        }
        /// <summary>
        /// The device string is passed only when starting. TWS_StopPduTrace takes domainGuid and
        /// protocol without a device.
        /// </summary>
        public void TWS_StartPduTrace(string domainGuid, string protocol, string device)
        {
            base.Channel.TWS_StartPduTrace(domainGuid, protocol, device);
        }

        public System.Threading.Tasks.Task TWS_StartPduTraceAsync(string domainGuid, string protocol, string device)
        {
            return base.Channel.TWS_StartPduTraceAsync(domainGuid, protocol, device);
        }
        public void TWS_StopPduTrace(string domainGuid, string protocol)
        {
            base.Channel.TWS_StopPduTrace(domainGuid, protocol);
        }

        public System.Threading.Tasks.Task TWS_StopPduTraceAsync(string domainGuid, string protocol)
        {
            return base.Channel.TWS_StopPduTraceAsync(domainGuid, protocol);
        }
        /// <summary>
        /// Takes no arguments of any kind: no token, domain or protocol. Its stop counterpart is
        /// equally bare.
        /// </summary>
        public void TWS_StartRawPduTrace()
        {
            base.Channel.TWS_StartRawPduTrace();
        }

        public System.Threading.Tasks.Task TWS_StartRawPduTraceAsync()
        {
            return base.Channel.TWS_StartRawPduTraceAsync();
        }
        public void TWS_StopRawPduTrace()
        {
            base.Channel.TWS_StopRawPduTrace();
        }

        public System.Threading.Tasks.Task TWS_StopRawPduTraceAsync()
        {
            return base.Channel.TWS_StopRawPduTraceAsync();
        }
        /// <summary>
        /// Returns the CGenericCCo array as deserialized, with the same lack of null-to-empty
        /// conversion as TWS_GetMyDeviceSetList.
        /// </summary>
        public TWS_ToolkitWebSvcV5.CGenericCCo[] TWS_QueryCCosByDevice(string tokenGuid, string szDevice)
        {
            return base.Channel.TWS_QueryCCosByDevice(tokenGuid, szDevice);
        }

        public System.Threading.Tasks.Task<TWS_ToolkitWebSvcV5.CGenericCCo[]> TWS_QueryCCosByDeviceAsync(string tokenGuid, string szDevice)
        {
            return base.Channel.TWS_QueryCCosByDeviceAsync(tokenGuid, szDevice);
        }
        /// <summary>
        /// Returns the string reply unchanged; TWS_GetBisNumber further down has the same shape.
        /// </summary>
        public string TWS_GetDevicevmNumber(string tokenGuid, string szDevice)
        {
            return base.Channel.TWS_GetDevicevmNumber(tokenGuid, szDevice);
        }

        public System.Threading.Tasks.Task<string> TWS_GetDevicevmNumberAsync(string tokenGuid, string szDevice)
        {
            return base.Channel.TWS_GetDevicevmNumberAsync(tokenGuid, szDevice);
        }
        /// <summary>
        /// Returns a bool instead of an int. szAction is free text that goes to the service
        /// unchecked.
        /// </summary>
        public bool TWS_SetNextActionCall(string tokenGuid, string szCall, string szDevice, string szAction)
        {
            return base.Channel.TWS_SetNextActionCall(tokenGuid, szCall, szDevice, szAction);
        }

        public System.Threading.Tasks.Task<bool> TWS_SetNextActionCallAsync(string tokenGuid, string szCall, string szDevice, string szAction)
        {
            return base.Channel.TWS_SetNextActionCallAsync(tokenGuid, szCall, szDevice, szAction);
        }
        /// <summary>
        /// The argument order is device, sender, message, app, whereas TWS_WebStartMonitor and the
        /// virtual SIP methods put szApp before szDevice. Every argument is a string, so a
        /// misplaced one compiles and can be caught only by the service, if at all.
        /// </summary>
        public bool TWS_SendUdpMessage(string tokenGuid, string szDevice, string szSender, string szMessage, string szApp)
        {
            return base.Channel.TWS_SendUdpMessage(tokenGuid, szDevice, szSender, szMessage, szApp);
        }

        public System.Threading.Tasks.Task<bool> TWS_SendUdpMessageAsync(string tokenGuid, string szDevice, string szSender, string szMessage, string szApp)
        {
            return base.Channel.TWS_SendUdpMessageAsync(tokenGuid, szDevice, szSender, szMessage, szApp);
        }
        /// <summary>
        /// szApp comes before szDevice, the reverse of TWS_SendUdpMessage. TWS_WebStopMonitor below
        /// uses the same order.
        /// </summary>
        public int TWS_WebStartMonitor(string tokenGuid, string szApp, string szDevice)
        {
            return base.Channel.TWS_WebStartMonitor(tokenGuid, szApp, szDevice);
        }

        public System.Threading.Tasks.Task<int> TWS_WebStartMonitorAsync(string tokenGuid, string szApp, string szDevice)
        {
            return base.Channel.TWS_WebStartMonitorAsync(tokenGuid, szApp, szDevice);
        }
        public int TWS_WebStopMonitor(string tokenGuid, string szApp, string szDevice)
        {
            return base.Channel.TWS_WebStopMonitor(tokenGuid, szApp, szDevice);
        }

        public System.Threading.Tasks.Task<int> TWS_WebStopMonitorAsync(string tokenGuid, string szApp, string szDevice)
        {
            return base.Channel.TWS_WebStopMonitorAsync(tokenGuid, szApp, szDevice);
        }
        /// <summary>
        /// Returns a bool and takes no szApp, unlike TWS_WebStopMonitor, which returns an int and
        /// needs szApp. The two go to different channel operations.
        /// </summary>
        public bool TWS_StopMonitor(string tokenGuid, string szDevice)
        {
            return base.Channel.TWS_StopMonitor(tokenGuid, szDevice);
        }

        public System.Threading.Tasks.Task<bool> TWS_StopMonitorAsync(string tokenGuid, string szDevice)
        {
            return base.Channel.TWS_StopMonitorAsync(tokenGuid, szDevice);
        }
        public int TWS_WebResetDeviceMonitor(string tokenGuid, string szDevice)
        {
            return base.Channel.TWS_WebResetDeviceMonitor(tokenGuid, szDevice);
        }

        public System.Threading.Tasks.Task<int> TWS_WebResetDeviceMonitorAsync(string tokenGuid, string szDevice)
        {
            return base.Channel.TWS_WebResetDeviceMonitorAsync(tokenGuid, szDevice);
        }
        /// <summary>
        /// The register and unregister methods take the same three strings in the same order, so
        /// the values used to register can be passed unchanged to unregister.
        /// </summary>
        public int TWS_WebRegisterVirtualSip(string tokenGuid, string szApp, string szDevice)
        {
            return base.Channel.TWS_WebRegisterVirtualSip(tokenGuid, szApp, szDevice);
        }

        public System.Threading.Tasks.Task<int> TWS_WebRegisterVirtualSipAsync(string tokenGuid, string szApp, string szDevice)
        {
            return base.Channel.TWS_WebRegisterVirtualSipAsync(tokenGuid, szApp, szDevice);
        }
        public int TWS_WebUnRegisterVirtualSip(string tokenGuid, string szApp, string szDevice)
        {
            return base.Channel.TWS_WebUnRegisterVirtualSip(tokenGuid, szApp, szDevice);
        }

        public System.Threading.Tasks.Task<int> TWS_WebUnRegisterVirtualSipAsync(string tokenGuid, string szApp, string szDevice)
        {
            return base.Channel.TWS_WebUnRegisterVirtualSipAsync(tokenGuid, szApp, szDevice);
        }
        /// <summary>
        /// szDTMF is sent as one string. This method does not split it into digits or check its
        /// characters.
        /// </summary>
        public int TWS_ActionSendDTMFActiveCall(string tokenGuid, string szDevice, string szDTMF)
        {
            return base.Channel.TWS_ActionSendDTMFActiveCall(tokenGuid, szDevice, szDTMF);
        }

        public System.Threading.Tasks.Task<int> TWS_ActionSendDTMFActiveCallAsync(string tokenGuid, string szDevice, string szDTMF)
        {
            return base.Channel.TWS_ActionSendDTMFActiveCallAsync(tokenGuid, szDevice, szDTMF);
        }
        public int TWS_AcceptOfferingCall(string tokenGuid, string szCall, string szDevice)
        {
            return base.Channel.TWS_AcceptOfferingCall(tokenGuid, szCall, szDevice);
        }

        public System.Threading.Tasks.Task<int> TWS_AcceptOfferingCallAsync(string tokenGuid, string szCall, string szDevice)
        {
            return base.Channel.TWS_AcceptOfferingCallAsync(tokenGuid, szCall, szDevice);
        }
        /// <summary>
        /// Uses the active call, active device, held call, held device order, the same layout as
        /// TWS_ConferenceCall. Both are separate channel operations with identical signatures.
        /// </summary>
        public int TWS_AlternateCall(string tokenGuid, string szActiveCall, string szActiveDev, string szHeldCall, string szHeldDev)
        {
            return base.Channel.TWS_AlternateCall(tokenGuid, szActiveCall, szActiveDev, szHeldCall, szHeldDev);
        }

        public System.Threading.Tasks.Task<int> TWS_AlternateCallAsync(string tokenGuid, string szActiveCall, string szActiveDev, string szHeldCall, string szHeldDev)
        {
            return base.Channel.TWS_AlternateCallAsync(tokenGuid, szActiveCall, szActiveDev, szHeldCall, szHeldDev);
        }
        public int TWS_AlternateCallActive(string tokenGuid, string szDevice)
        {
            return base.Channel.TWS_AlternateCallActive(tokenGuid, szDevice);
        }

        public System.Threading.Tasks.Task<int> TWS_AlternateCallActiveAsync(string tokenGuid, string szDevice)
        {
            return base.Channel.TWS_AlternateCallActiveAsync(tokenGuid, szDevice);
        }
        public int TWS_AlternateCallActiveByDefaultDevice(string tokenGuid)
        {
            return base.Channel.TWS_AlternateCallActiveByDefaultDevice(tokenGuid);
        }

        public System.Threading.Tasks.Task<int> TWS_AlternateCallActiveByDefaultDeviceAsync(string tokenGuid)
        {
            return base.Channel.TWS_AlternateCallActiveByDefaultDeviceAsync(tokenGuid);
        }
        /// <summary>
        /// Returns a string, while TWS_Bis below returns an int for the same tokenGuid and szDevice
        /// arguments.
        /// </summary>
        public string TWS_GetBisNumber(string tokenGuid, string szDevice)
        {
            return base.Channel.TWS_GetBisNumber(tokenGuid, szDevice);
        }

        public System.Threading.Tasks.Task<string> TWS_GetBisNumberAsync(string tokenGuid, string szDevice)
        {
            return base.Channel.TWS_GetBisNumberAsync(tokenGuid, szDevice);
        }
        public int TWS_Bis(string tokenGuid, string szDevice)
        {
            return base.Channel.TWS_Bis(tokenGuid, szDevice);
        }

        public System.Threading.Tasks.Task<int> TWS_BisAsync(string tokenGuid, string szDevice)
        {
            return base.Channel.TWS_BisAsync(tokenGuid, szDevice);
        }
        public int TWS_BisByDefaultDevice(string tokenGuid)
        {
            return base.Channel.TWS_BisByDefaultDevice(tokenGuid);
        }

        public System.Threading.Tasks.Task<int> TWS_BisByDefaultDeviceAsync(string tokenGuid)
        {
            return base.Channel.TWS_BisByDefaultDeviceAsync(tokenGuid);
        }
        public int TWS_AnswerCall(string tokenGuid, string szCall, string szDevice)
        {
            return base.Channel.TWS_AnswerCall(tokenGuid, szCall, szDevice);
        }

        public System.Threading.Tasks.Task<int> TWS_AnswerCallAsync(string tokenGuid, string szCall, string szDevice)
        {
            return base.Channel.TWS_AnswerCallAsync(tokenGuid, szCall, szDevice);
        }
        /// <summary>
        /// The Queued form names a device but no call. Which queued call is answered is not chosen
        /// here.
        /// </summary>
        public int TWS_AnswerCallQueued(string tokenGuid, string szDevice)
        {
            return base.Channel.TWS_AnswerCallQueued(tokenGuid, szDevice);
        }

        public System.Threading.Tasks.Task<int> TWS_AnswerCallQueuedAsync(string tokenGuid, string szDevice)
        {
            return base.Channel.TWS_AnswerCallQueuedAsync(tokenGuid, szDevice);
        }
        public int TWS_AnswerCallQueuedByDefaultDevice(string tokenGuid)
        {
            return base.Channel.TWS_AnswerCallQueuedByDefaultDevice(tokenGuid);
        }

        public System.Threading.Tasks.Task<int> TWS_AnswerCallQueuedByDefaultDeviceAsync(string tokenGuid)
        {
            return base.Channel.TWS_AnswerCallQueuedByDefaultDeviceAsync(tokenGuid);
        }
        /// <summary>
        /// szFrom follows szDevice. In the ByDefaultDevice form below, szFrom is the only argument
        /// besides the token.
        /// </summary>
        public int TWS_AutoAnswerCallFrom(string tokenGuid, string szDevice, string szFrom)
        {
            return base.Channel.TWS_AutoAnswerCallFrom(tokenGuid, szDevice, szFrom);
        }

        public System.Threading.Tasks.Task<int> TWS_AutoAnswerCallFromAsync(string tokenGuid, string szDevice, string szFrom)
        {
            return base.Channel.TWS_AutoAnswerCallFromAsync(tokenGuid, szDevice, szFrom);
        }
        public int TWS_AutoAnswerCallFromByDefaultDevice(string tokenGuid, string szFrom)
        {
            return base.Channel.TWS_AutoAnswerCallFromByDefaultDevice(tokenGuid, szFrom);
        }

        public System.Threading.Tasks.Task<int> TWS_AutoAnswerCallFromByDefaultDeviceAsync(string tokenGuid, string szFrom)
        {
            return base.Channel.TWS_AutoAnswerCallFromByDefaultDeviceAsync(tokenGuid, szFrom);
        }
        public int TWS_CallbackConnection(string tokenGuid, string szCall, string szDevice)
        {
            return base.Channel.TWS_CallbackConnection(tokenGuid, szCall, szDevice);
        }

        public System.Threading.Tasks.Task<int> TWS_CallbackConnectionAsync(string tokenGuid, string szCall, string szDevice)
        {
            return base.Channel.TWS_CallbackConnectionAsync(tokenGuid, szCall, szDevice);
        }
        public int TWS_CallbackConnectionActive(string tokenGuid, string szDevice)
        {
            return base.Channel.TWS_CallbackConnectionActive(tokenGuid, szDevice);
        }

        public System.Threading.Tasks.Task<int> TWS_CallbackConnectionActiveAsync(string tokenGuid, string szDevice)
        {
            return base.Channel.TWS_CallbackConnectionActiveAsync(tokenGuid, szDevice);
        }
        /// <summary>
        /// Takes the same call and device pair as TWS_HoldCall and TWS_AnswerCall, so a call site
        /// can switch between them without any change to the arguments.
        /// </summary>
        public int TWS_ClearConnection(string tokenGuid, string szCall, string szDevice)
        {
            return base.Channel.TWS_ClearConnection(tokenGuid, szCall, szDevice);
        }

        public System.Threading.Tasks.Task<int> TWS_ClearConnectionAsync(string tokenGuid, string szCall, string szDevice)
        {
            return base.Channel.TWS_ClearConnectionAsync(tokenGuid, szCall, szDevice);
        }
        /// <summary>
        /// Adds szotherDevice after szDevice. Compared with TWS_ClearConnection, that extra string
        /// is the only difference in what is sent.
        /// </summary>
        public int TWS_ConferenceClearConnection(string tokenGuid, string szCall, string szDevice, string szotherDevice)
        {
            return base.Channel.TWS_ConferenceClearConnection(tokenGuid, szCall, szDevice, szotherDevice);
        }

        public System.Threading.Tasks.Task<int> TWS_ConferenceClearConnectionAsync(string tokenGuid, string szCall, string szDevice, string szotherDevice)
        {
            return base.Channel.TWS_ConferenceClearConnectionAsync(tokenGuid, szCall, szDevice, szotherDevice);
        }
        public int TWS_ClearConnectionActive(string tokenGuid, string szDevice)
        {
            return base.Channel.TWS_ClearConnectionActive(tokenGuid, szDevice);
        }

        public System.Threading.Tasks.Task<int> TWS_ClearConnectionActiveAsync(string tokenGuid, string szDevice)
        {
            return base.Channel.TWS_ClearConnectionActiveAsync(tokenGuid, szDevice);
        }
        /// <summary>
        /// TWS_ClearActiveCallByDefaultDevice and TWS_ClearConnectionActiveByDefaultDevice both
        /// take only tokenGuid and return int, yet call different channel operations. Nothing here
        /// makes one an alias of the other.
        /// </summary>
        public int TWS_ClearActiveCallByDefaultDevice(string tokenGuid)
        {
            return base.Channel.TWS_ClearActiveCallByDefaultDevice(tokenGuid);
        }

        public System.Threading.Tasks.Task<int> TWS_ClearActiveCallByDefaultDeviceAsync(string tokenGuid)
        {
            return base.Channel.TWS_ClearActiveCallByDefaultDeviceAsync(tokenGuid);
        }
        public int TWS_ClearConnectionActiveByDefaultDevice(string tokenGuid)
        {
            return base.Channel.TWS_ClearConnectionActiveByDefaultDevice(tokenGuid);
        }

        public System.Threading.Tasks.Task<int> TWS_ClearConnectionActiveByDefaultDeviceAsync(string tokenGuid)
        {
            return base.Channel.TWS_ClearConnectionActiveByDefaultDeviceAsync(tokenGuid);
        }
        public int TWS_ConferenceCall(string tokenGuid, string szActiveCall, string szActiveDev, string szHeldCall, string szHeldDev)
        {
            return base.Channel.TWS_ConferenceCall(tokenGuid, szActiveCall, szActiveDev, szHeldCall, szHeldDev);
        }

        public System.Threading.Tasks.Task<int> TWS_ConferenceCallAsync(string tokenGuid, string szActiveCall, string szActiveDev, string szHeldCall, string szHeldDev)
        {
            return base.Channel.TWS_ConferenceCallAsync(tokenGuid, szActiveCall, szActiveDev, szHeldCall, szHeldDev);
        }
        public int TWS_ConferenceCallActive(string tokenGuid, string szDevice)
        {
            return base.Channel.TWS_ConferenceCallActive(tokenGuid, szDevice);
        }

        public System.Threading.Tasks.Task<int> TWS_ConferenceCallActiveAsync(string tokenGuid, string szDevice)
        {
            return base.Channel.TWS_ConferenceCallActiveAsync(tokenGuid, szDevice);
        }
        public int TWS_ConferenceCallActiveByDefaultDevice(string tokenGuid)
        {
            return base.Channel.TWS_ConferenceCallActiveByDefaultDevice(tokenGuid);
        }

        public System.Threading.Tasks.Task<int> TWS_ConferenceCallActiveByDefaultDeviceAsync(string tokenGuid)
        {
            return base.Channel.TWS_ConferenceCallActiveByDefaultDeviceAsync(tokenGuid);
        }
        /// <summary>
        /// The consultation family steps down from call, device and szTo, to device and szTo, to
        /// szTo alone, always keeping szTo as the last argument.
        /// </summary>
        public int TWS_ConsultationCall(string tokenGuid, string szCall, string szDevice, string szTo)
        {
            return base.Channel.TWS_ConsultationCall(tokenGuid, szCall, szDevice, szTo);
        }

        public System.Threading.Tasks.Task<int> TWS_ConsultationCallAsync(string tokenGuid, string szCall, string szDevice, string szTo)
        {
            return base.Channel.TWS_ConsultationCallAsync(tokenGuid, szCall, szDevice, szTo);
        }
        public int TWS_ConsultationCallActive(string tokenGuid, string szDevice, string szTo)
        {
            return base.Channel.TWS_ConsultationCallActive(tokenGuid, szDevice, szTo);
        }

        public System.Threading.Tasks.Task<int> TWS_ConsultationCallActiveAsync(string tokenGuid, string szDevice, string szTo)
        {
            return base.Channel.TWS_ConsultationCallActiveAsync(tokenGuid, szDevice, szTo);
        }
        public int TWS_ConsultationCallActiveByDefaultDevice(string tokenGuid, string szTo)
        {
            return base.Channel.TWS_ConsultationCallActiveByDefaultDevice(tokenGuid, szTo);
        }

        public System.Threading.Tasks.Task<int> TWS_ConsultationCallActiveByDefaultDeviceAsync(string tokenGuid, string szTo)
        {
            return base.Channel.TWS_ConsultationCallActiveByDefaultDeviceAsync(tokenGuid, szTo);
        }
        public int TWS_DivertCall(string tokenGuid, string szCall, string szDevice, string szTo)
        {
            return base.Channel.TWS_DivertCall(tokenGuid, szCall, szDevice, szTo);
        }

        public System.Threading.Tasks.Task<int> TWS_DivertCallAsync(string tokenGuid, string szCall, string szDevice, string szTo)
        {
            return base.Channel.TWS_DivertCallAsync(tokenGuid, szCall, szDevice, szTo);
        }
        public int TWS_DivertCallFromQueue(string tokenGuid, string szCall, string szDevice, string szTo)
        {
            return base.Channel.TWS_DivertCallFromQueue(tokenGuid, szCall, szDevice, szTo);
        }

        public System.Threading.Tasks.Task<int> TWS_DivertCallFromQueueAsync(string tokenGuid, string szCall, string szDevice, string szTo)
        {
            return base.Channel.TWS_DivertCallFromQueueAsync(tokenGuid, szCall, szDevice, szTo);
        }
        /// <summary>
        /// Identical to TWS_DivertCallFromQueue except for the trailing szCaller, and it has its
        /// own channel operation. The shorter method does not forward to this one.
        /// </summary>
        public int TWS_DivertCallFromQueue2(string tokenGuid, string szCall, string szDevice, string szTo, string szCaller)
        {
            return base.Channel.TWS_DivertCallFromQueue2(tokenGuid, szCall, szDevice, szTo, szCaller);
        }

        public System.Threading.Tasks.Task<int> TWS_DivertCallFromQueue2Async(string tokenGuid, string szCall, string szDevice, string szTo, string szCaller)
        {
            return base.Channel.TWS_DivertCallFromQueue2Async(tokenGuid, szCall, szDevice, szTo, szCaller);
        }
        public int TWS_DivertCallActive(string tokenGuid, string szDevice, string szTo)
        {
            return base.Channel.TWS_DivertCallActive(tokenGuid, szDevice, szTo);
        }

        public System.Threading.Tasks.Task<int> TWS_DivertCallActiveAsync(string tokenGuid, string szDevice, string szTo)
        {
            return base.Channel.TWS_DivertCallActiveAsync(tokenGuid, szDevice, szTo);
        }
        /// <summary>
        /// Names a device and a destination but no call. The ByDefaultDevice form below keeps only
        /// szTo.
        /// </summary>
        public int TWS_DivertCallQueued(string tokenGuid, string szDevice, string szTo)
        {
            return base.Channel.TWS_DivertCallQueued(tokenGuid, szDevice, szTo);
        }

        public System.Threading.Tasks.Task<int> TWS_DivertCallQueuedAsync(string tokenGuid, string szDevice, string szTo)
        {
            return base.Channel.TWS_DivertCallQueuedAsync(tokenGuid, szDevice, szTo);
        }
        public int TWS_DivertCallQueuedByDefaultDevice(string tokenGuid, string szTo)
        {
            return base.Channel.TWS_DivertCallQueuedByDefaultDevice(tokenGuid, szTo);
        }

        public System.Threading.Tasks.Task<int> TWS_DivertCallQueuedByDefaultDeviceAsync(string tokenGuid, string szTo)
        {
            return base.Channel.TWS_DivertCallQueuedByDefaultDeviceAsync(tokenGuid, szTo);
        }
        public int TWS_DivertQueueCall(string tokenGuid, string szCall, string szDevice, string szTo)
        {
            return base.Channel.TWS_DivertQueueCall(tokenGuid, szCall, szDevice, szTo);
        }

        public System.Threading.Tasks.Task<int> TWS_DivertQueueCallAsync(string tokenGuid, string szCall, string szDevice, string szTo)
        {
            return base.Channel.TWS_DivertQueueCallAsync(tokenGuid, szCall, szDevice, szTo);
        }
        /// <summary>
        /// Completes the hold family together with TWS_HoldCallActive below and
        /// TWS_HoldCallActiveByDefaultDevice at the top of the class. They take call plus device,
        /// device only, and token only, respectively.
        /// </summary>
        public int TWS_HoldCall(string tokenGuid, string szCall, string szDevice)
        {
            return base.Channel.TWS_HoldCall(tokenGuid, szCall, szDevice);
        }

        public System.Threading.Tasks.Task<int> TWS_HoldCallAsync(string tokenGuid, string szCall, string szDevice)
        {
            return base.Channel.TWS_HoldCallAsync(tokenGuid, szCall, szDevice);
        }
        public int TWS_HoldCallActive(string tokenGuid, string szDevice)
        {
            return base.Channel.TWS_HoldCallActive(tokenGuid, szDevice);
        }

        /// <summary>
        /// Like every other Task form here, it returns the channel's task directly. Any change to
        /// how results are handled would need to be repeated in both members of each pair.
        /// </summary>
        public System.Threading.Tasks.Task<int> TWS_HoldCallActiveAsync(string tokenGuid, string szDevice)
        {
            return base.Channel.TWS_HoldCallActiveAsync(tokenGuid, szDevice);
        }
    }
}
