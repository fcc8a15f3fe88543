/*
 * Runs a SIP softphone on the PortSIP SDK. InitSDK creates and configures the SDK object,
 * registers the account and picks the audio devices; server-connection messages and the
 * registration callbacks then drive re-registration and the manager state. SDK call callbacks and
 * user commands (dial, answer, hold, transfer, divert, conference, toolkit XML commands, headset
 * buttons) update SessionExt objects held in _callSessions, keyed by SDK session id. Each change
 * goes through UpdateGenericCCo, which, under a shared lock, rebuilds CGenericCCo and
 * CGenericConnection records from the session, works out the allowed call actions and publishes
 * them. In these states ONHOLD marks an established call and REMOTEHELD a call this side has held;
 * a finished call is first published as DISCONNECTED/CALL_CLEARED, then removed by removeCall.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Text;
using System.Threading.Tasks;
using Telvirex.TWS.GenericClass;
using GalaSoft.MvvmLight.Ioc;
using GalaSoft.MvvmLight.Messaging;
using Daltatia.SipAPI.Sip.Header;
using Daltatia.SipAPI.Sip.Parser;
using NLog;
using Sharpnado.Tasks;
using TWS_Constants;
using TWS_Database;
using TWS_Localizing.Languages;
using TWS_Logger;
using TWS_Manager;
using TWS_Models;
using TWS_Models.CallBack;
using TWS_Models.Enums;
using TWS_Models.Extensions;
using TWS_Models.Interfaces;
using TWS_Models.Interfaces.WebServices;
using TWS_Models.Messenger;
using TWS_Models.Tools;
using TWS_Security;
using DaldaLia;
using PortSIP;
using Daltatia.SipAPI.Sip.Message;

namespace DorraRex
{
    public class SoftphoneManager : ISoftphone
    {
        /// <summary>
        /// Registration life cycle of the manager. The constructor and Init set initializing,
        /// onRegisterSuccess sets registered, onRegisterFailure sets registerfailure and
        /// RegisteringTask sets notregistered when the SDK returns a negative code.
        /// onServerMessageEvent checks for initializing to choose between a first init and a
        /// re-registration.
        /// </summary>
        public enum EManagerState
        {
            none        = 0,
            initializing= 1,
            notregistered= 2,
            registerfailure= 3,
            registering = 4,
            registered = 5,
            refresh = 6
        }

        /// <summary>
        /// Playout, recording and video capture device names keyed by SDK device index. loadDevices
        /// clears and refills these three maps, and GetDevices calls it each time, so they always
        /// reflect the last SDK query.
        /// </summary>
        private ConcurrentDictionary<int, string> _audioDevices;
        private ConcurrentDictionary<int, string> _microDevices;
        private ConcurrentDictionary<int, string> _videoDevices;
        /// <summary>
        /// Raw feature string given to Init; InitSettings parses it with
        /// CEnableSoftphoneParams.Convert into the audio-processing and filter flags.
        /// </summary>
        private string _enableSoftphoneParams;
        /// <summary>
        /// Set by InitSettings from the parsed parameters; when true, InitSDK adds a vendor
        /// identity header carrying a random MAC to every REGISTER request.
        /// </summary>
        private bool _sendAastraId;
        private IAudioManager _audioManager;

        private SoftPhoneManager_Collab _softPhoneManager_Collab;

        /// <summary>
        /// Account values built fresh by GetTWSUserConfig each time they are needed. Most fields
        /// feed the SDK setUser call in the same order. localSIPPort and transportType are only
        /// used by initialize in InitSDK.
        /// </summary>
        private class CTWSUserConfig
        {
            public string sipuser;
            public string userName;
            public string password;
            public string sipDomain;
            public string sipServer;
            public string displayName;
            public string authName;
            public string stunServer;
            public string outboundServer;
            public int stunServerPort;
            public int outboundServerPort;
            public int sipServerPort;
            public int localSIPPort;
            public PortSIP.TRANSPORT_TYPE transportType;
        }

        public System.Nullable<bool> IsConnected { get; private set; } = false;

        /// <summary>
        /// Static, so one lock is shared by every instance. It serialises UpdateGenericCCo and the
        /// conference updates. Monitor locks are reentrant, so UpdateGenericCCoConference can take
        /// it again while UpdateGenericCCo already holds it on the same thread.
        /// </summary>
        static readonly object _locker = new object();

        public IWebServicesManager WebServicesManager { get { return _webServicesManager; } }

        public CUser myUser;
        private CDevice myDevice;
        /// <summary>
        /// Live calls keyed by SDK session id. Entries are added by the invite callbacks,
        /// MakeCallSipAsync and onReceivedRefer, and removed by removeCall. Its count is checked
        /// against MAX_LINES before a new call is accepted or placed.
        /// </summary>
        private ConcurrentDictionary<long, SessionExt> _callSessions = new ConcurrentDictionary<long, SessionExt>();

        private IWebServicesManager _webServicesManager;
        public DirectoryCacheManager directoryCacheManager;

        /// <summary>
        /// Read by onServerMessageEvent, RegisteringTask, Register and the register callbacks to
        /// decide what to do next and whether a status message is reported as new.
        /// </summary>
        private EManagerState managerState;
        private IPAddress ipAddress;
        private bool ipAddressChanged;

        /// <summary>
        /// Copied from the ICOF flag by InitSettings. When true, onRegisterSuccess picks the
        /// matching Contact URI into myContact, and onInviteIncoming ignores invites whose request
        /// URI differs from it.
        /// </summary>
        private bool incommingContactFilter;
        /// <summary>
        /// Background re-registration, if any. canRunRegistrationTask allows a new one only when
        /// this is null or completed, and onRegisterSuccess resets it to null.
        /// </summary>
        private Task registrationTask;
        private DateTime lastRegistrationSucsess;

        private CTWSUserConfig sipconfig;

        /// <summary>
        /// Reused event object. It is created lazily in UpdateGenericCCoConnexion, refilled with
        /// all current CCOs on each update, and sent by sendGenericCCO.
        /// </summary>
        private CGenericEvent genericEvent;
        /// <summary>
        /// Call-control objects keyed by the session's cco id, or by conferenceId for the
        /// conference. Created lazily on the first published call state.
        /// </summary>
        public ConcurrentDictionary<long, CGenericCCo> genericCCos;
        /// <summary>
        /// One connection record per SDK session id. UpdateGenericCCoFromSession creates it and
        /// removeCall removes it. The conference code looks connections up here by session id.
        /// </summary>
        public ConcurrentDictionary<long, CGenericConnection> genericConnexions;
        public ConcurrentDictionary<long, List<CGenericUser>> genericUsers;

        /// <summary>
        /// Most recent incoming ringing connection. UpdateGenericCCoConnexion sets it, and the
        /// headset ANSWER button answers it.
        /// </summary>
        private CGenericConnection nextConnexionToAnswser;
        /// <summary>
        /// Connection the headset END_CALL button releases: the last outgoing ringing or
        /// established connection. MUTE and UNMUTE also take their connection id from here.
        /// </summary>
        private CGenericConnection nextConnexionToHangup;

        private SIPParser sipParser;
        /// <summary>
        /// Contact URI from the REGISTER response whose host matches the Via received address. It
        /// stays null unless the response lists more than one Contact.
        /// </summary>
        private string myContact;
        private string myLocalSipAddress;

        private static readonly Random Random = new Random();

        /// <summary>
        /// Upper bound on simultaneous sessions. It is also passed as the SDK's maximum line count
        /// in initialize and as the cache argument for the auto-answer and divert entries.
        /// </summary>
        private const int MAX_LINES = 10;

        /// <summary>
        /// SetDevice applies the device-selection branch only when every bit of the requested
        /// action value is also set in this mask.
        /// </summary>
        private const int SelectDeviceActionMask = 23;
        /// <summary>
        /// Same bit test as the selection mask, but it guards the volume branch of SetDevice.
        /// </summary>
        private const int SelectVolumeActionMask = 33;

        /// <summary>
        /// True once the SDK object is initialized and set up. Most call commands and helpers
        /// return early while it is false.
        /// </summary>
        private bool _SIPInited;
        /// <summary>
        /// True between onRegisterSuccess and either onRegisterFailure or Unregister. Every call
        /// command requires it together with _SIPInited.
        /// </summary>
        private bool _SIPLogined;
        /// <summary>
        /// When true, no UI updates are published for call changes, and invites whose User-Agent
        /// contains "ivr" are marked for auto-answer.
        /// </summary>
        private bool _isAgentMode;
        /// <summary>
        /// Event sink handed to the SDK constructor. It receives the SDK callbacks for this
        /// instance.
        /// </summary>
        private SoftphoneSipEvents _sipEvents;
        private PortSIPLib _sdkLib;

        /// <summary>
        /// Optional headset integration. It stays null unless an IHeadsetManager is registered in
        /// SimpleIoc, and every use is null-checked.
        /// </summary>
        private IHeadsetManager _headsetManager; 

        /// <summary>
        /// Sets the manager to initializing, creates the helpers and subscribes to server
        /// connection events. The SDK itself is only created later, by Init through InitSDK.
        /// </summary>
        public SoftphoneManager()
        {
            _callSessions.Clear();
            managerState = EManagerState.initializing;
            _SIPInited = false;
            _SIPLogined = false;
            _audioDevices = new ConcurrentDictionary<int, string>();
            _microDevices = new ConcurrentDictionary<int, string>();
            _videoDevices = new ConcurrentDictionary<int, string>();
            directoryCacheManager = new DirectoryCacheManager(this);
            sipParser = new SIPParser();

            _sipEvents = new SoftphoneSipEvents(this);
            _enableSoftphoneParams = string.Empty;

            // The first SERVER_EVENT_CONNECTED after this starts initialization; later ones
            // re-register the account.
            CMessengerManager.GENERICEVENT_SERVER.Receive(this, onServerMessageEvent);
            ipAddressChanged = false;
            registrationTask = null;

            // Resolved here, so an IAudioManager must already be registered in SimpleIoc before
            // this object is built. The RTP and raw audio callbacks write into it.
            _audioManager = SimpleIoc.Default.GetInstance<IAudioManager>();
        }

        /// <summary>
        /// A new re-registration may start only when none has been started, or the last one has
        /// finished.
        /// </summary>
        private bool canRunRegistrationTask()
        {
            return registrationTask == null || registrationTask.IsCompleted;
        }

        /// <summary>
        /// Reacts only to SERVER_EVENT_CONNECTED; disconnect and connecting events are ignored.
        /// While still initializing, it asks for softphone initialization. Once the SDK is set up,
        /// it rebuilds the SIP account and re-registers in the background.
        /// </summary>
        private void onServerMessageEvent(NotificationMessage<CServerEvent> obj)
        {
           CServerEvent content = obj.Content;
           if (content != null)
           {
              string serverEvent = content.Message.ToString();
                switch (serverEvent)
                {
                case "SERVER_EVENT_DISCONNECTED":
                case "SERVER_EVENT_CONNECTING":
                    break;
                case "SERVER_EVENT_CONNECTED":
                    CLogger.Info($"SERVER_EVENT_CONNECTED WITH SIP INITED: {_SIPInited} AND MANAGER STATE: {managerState}");
                    // The initializing state means InitSDK has not run yet, so INIT_SOFTPHONE is
                    // sent instead of registering an SDK that does not exist.
                    if (managerState == EManagerState.initializing)
                    {
                        CMessengerManager.INIT_SOFTPHONE.Send();
                    }
                    else
                    {
                        if (_SIPInited)
                        {
                            // Skips the reconnect when a registration task is still running, so
                            // repeated connect events start at most one re-registration at a time.
                            if(canRunRegistrationTask())
                            {
                                // Unregisters and removes the SIP user, then sets it again from a
                                // freshly built config. This picks up any change to the device
                                // settings or to the free local port before registering again.
                                registrationTask = Task.Run(async () =>
                                {
                                    _sdkLib.unRegisterServer(0);
                                    _sdkLib.removeUser();

                                   
                                    CTWSUserConfig tWSUserConfig = GetTWSUserConfig();
                                    _sdkLib.setUser(
                                    tWSUserConfig.userName,       // User name
                                    tWSUserConfig.displayName,         // Display name
                                    tWSUserConfig.authName,      
                                    tWSUserConfig.password,        // Authentication password
                                    tWSUserConfig.sipDomain,       // SIP domain name
                                    tWSUserConfig.sipServer,      
                                    tWSUserConfig.sipServerPort,
                                    tWSUserConfig.stunServer,                                    // STUN server
                                    tWSUserConfig.stunServerPort,                                        // STUN server port
                                    tWSUserConfig.outboundServer,                                      // Outbound proxy server
                                    tWSUserConfig.outboundServerPort);

                                    // The one-second pause sits between setUser and the refresh
                                    // registration.
                                    await Task.Delay(1000);
                                    RegisteringTask(refresh: true);
                                });
                            }
                        }
                    }
                    break;
                default:
                    break;

            }
           }
         }

        /// <summary>
        /// With refresh true it always calls registerServer. Otherwise it registers only when the
        /// state is not already registered. A negative SDK return marks the manager notregistered;
        /// success is confirmed later by onRegisterSuccess.
        /// </summary>
        private void RegisteringTask(bool refresh)
        {
            int errorCode = 0;
            if (refresh)
            {
                Console.WriteLine("RegisteringTask->refreshRegistration: {0}", managerState.ToString());
                errorCode = _sdkLib.registerServer(60, 0);
            }
            else if (managerState != EManagerState.registered)
            {
                // Uses the same registerServer arguments (60, 0) as every other registration in
                // this class.
                errorCode = _sdkLib.registerServer(60, 0);
            }

            Console.WriteLine("RegisteringTask->registerServer: {0}", managerState.ToString());
            // When no registration was attempted, errorCode stays 0, so the state is left as it
            // is.
            if (errorCode < 0)
            {
                Console.WriteLine("RegisteringTask->registerServer->Error");
                managerState = EManagerState.notregistered;
            }
        }

        #region Softphone Interface

        /// <summary>
        /// Does nothing unless the SDK was initialized. It ends every session, unregisters, drops
        /// the user and releases the SDK and its callback handlers, then reports the softphone as
        /// uninitialized.
        /// </summary>
        public void UnInit()
        {
            if (!_SIPInited)
            {
                return;
            }

            // Ringing incoming calls are rejected with 486 and active ones are hung up. Sessions
            // in neither state are only reset.
            foreach (SessionExt s in _callSessions.Values)
            {
                if (s.getRecvCallState())
                {
                    _sdkLib.rejectCall(s.getSessionId(), 486);
                }
                else if (s.getSessionState())
                {
                    _sdkLib.hangUp(s.getSessionId());
                }
                s.reset();
            }
            // Unregister only acts when registered. It sends the ERROR_DISCONNECTED server event
            // before the sessions are cleared.
            this.Unregister();

            _callSessions.Clear();
            _sdkLib.removeUser();

            // _SIPInited was already checked at the top; this second check ends in _SIPInited
            // being false and the UnInit status message.
            if (_SIPInited)
            {
                _sdkLib.unInitialize();
                _sdkLib.releaseCallbackHandlers();
                _SIPInited = false;

                CMessengerManager.SOFTPHONE_STATES.Send(new CResult { InfoMessage = "Softphone UnInit." });
            }
        }

        public bool IsInit()
        {
            return _SIPInited;
        }

        public bool IsRegister()
        {
            return _SIPLogined;
        }

        /// <summary>
        /// Asks the SDK to register. On a non-zero return it tears the SDK down completely and
        /// broadcasts a disconnect event with the SDK code. After a failure, Init must run again
        /// before the softphone can work.
        /// </summary>
        public void Register()
        {
            try
            {
                int regStatus = _sdkLib.registerServer(60, 0);
                if (regStatus != 0)
                {
                    _SIPInited = false;
                    _sdkLib.removeUser();
                    _sdkLib.unInitialize();
                    _sdkLib.releaseCallbackHandlers();

                    var serverEvent = new CServerEvent(string.Concat(Language.Disconnected, $" [{regStatus} - {Language.SoftphoneRegisterServerFailure}]"), "ServerEvent");
                    CMessengerManager.GENERICEVENT_SERVER.Send(serverEvent);
                    // WasNew is true when the state was already registerfailure or notregistered
                    // at the time of this failure.
                    CMessengerManager.SOFTPHONE_STATES.Send(new CResult
                    {
                        Ok = false,
                        WasNew = ((managerState == EManagerState.registerfailure) || (managerState == EManagerState.notregistered)),
                        InfoMessage = regStatus.ToString(),
                        ErrorMessage = Language.SoftphoneRegisterServerFailure,
                    });

                }
            }
            catch (Exception ex)
            {
                CLogger.Error(ex);
            }
        }


        /// <summary>
        /// Only acts when registered. If the first unregister returns non-zero it tries once more,
        /// and any exception there is logged as a warning. The manager is then marked not logged in
        /// and an ERROR_DISCONNECTED server event is sent, whatever the SDK returned.
        /// </summary>
        public void Unregister()
        {
            try
            {
                // A registration that never succeeded has nothing to unregister, so the whole body
                // is skipped and no server event is sent.
                if (_SIPLogined){
                    if (_sdkLib.unRegisterServer(0) != 0){
                        CLogger.Warn($"Unregister SIP Error");
                        Task.Delay(500);
                        try
                        {
                            _sdkLib.unRegisterServer(0);
                        }
                        catch (Exception ex)
                        {
                            CLogger.Warn($"Unregister SIP Error "+ ex.InnerException.Message.ToString());
                        }
                    }
                    else
                    {
                        CLogger.Info($"Unregister SIP OK");
                    }
                    _SIPLogined = false;
                    EServerError Error = EServerError.ERROR_DISCONNECTED;
                    sendGenericServerEvent(Error);
                }
            }
            catch (Exception ex)
            {
                CLogger.Error(ex);
            }
        }

        /// <summary>
        /// Initialize SoftPhoneManager
        /// </summary>
        /// <param name="user"></param>
        /// <param name="webServicesManager"></param>
        /// <param name="devicesOptions"></param>
        /// <param name="enableSoftphoneParams"></param>
        /// <param name="logLevel"></param>
        /// <param name="logPath"></param>
        public void Init(CUser user, IWebServicesManager webServicesManager, CComputerDevice[] devicesOptions, string enableSoftphoneParams, LogLevel logLevel, string logPath)
        {
            // Reported before anything else, so the UI shows initialization even when the method
            // returns early or fails.
            CMessengerManager.SOFTPHONE_STATES.Send(new CResult { InfoMessage = "Softphone Initializing", WasNew = true });
            try
            {
                _webServicesManager = webServicesManager;
                managerState = EManagerState.initializing;

                myUser = user;
                // Only the first device of the user is used. Every later SIP setting, number and
                // event identity comes from it.
                myDevice = user.User.Devices[0];

                // Runs on every Init, including the early return below, so the headset manager is
                // resolved again on each call.
                InitHeadsetManager();

                // A second Init on a running SDK keeps the existing SDK and the old parameter
                // string. Only the user, device and web services reference are replaced.
                if (_SIPInited)
                {
                    CMessengerManager.SOFTPHONE_STATES.Send(new CResult { InfoMessage = "Softphone already initialized" });
                    return;
                }

                _enableSoftphoneParams = enableSoftphoneParams;
                InitSDK(devicesOptions, logLevel, logPath);

            }
            catch (Exception ex)
            {
                CLogger.Error(ex);
            }
        }

        /// <summary>
        /// Applies the parsed feature flags to the running SDK: echo cancellation, voice activity
        /// detection, comfort noise, gain control, noise suppression, audio QoS and rport. It also
        /// stores the vendor-header and contact-filter switches. It must run after initialize,
        /// because it returns early until _SIPInited is true.
        /// </summary>
        private void InitSettings()
        {
            try
            {
                if (!_SIPInited)
                {
                    return;
                }

                // The whole parameter string is parsed on each call; any parse exception is caught
                // below, and the flags are then left as they were.
                var enableParams = CEnableSoftphoneParams.Convert(_enableSoftphoneParams);

                _sendAastraId = enableParams.AASTRA;

                _sdkLib.enableAEC(enableParams.AEC);
                _sdkLib.enableVAD(enableParams.VAD);
                _sdkLib.enableCNG(enableParams.CNG);
                _sdkLib.enableAGC(enableParams.AGC);
                _sdkLib.enableANS(enableParams.ANS);
                _sdkLib.enableAudioQos(enableParams.QOS);
                _sdkLib.enableRport(enableParams.RPORT);

                // Read by onRegisterSuccess and onInviteIncoming; it is only refreshed when
                // InitSettings runs again.
                incommingContactFilter = enableParams.ICOF;
            }
            catch (Exception ex)
            {
                CLogger.Error(ex);
            }
        }

        /// <summary>
        /// Only stores the flag; UpdateGenericCCoConnexion and onInviteIncoming read it on the next
        /// call event.
        /// </summary>
        public void SetAgentMode(bool isAgentMode)
        {
            _isAgentMode = isAgentMode;
        }

        /// <summary>
        /// Derives the SIP account from the first device. A Username containing '@' is split into
        /// user and domain: "a@b" gives sipuser "a" and domain "b", and in "a@b@c" the "c" part is
        /// dropped. Without a Username the device number is used. The user name also serves as the
        /// auth name, and the user's last name as the display name.
        /// </summary>
        private CTWSUserConfig GetTWSUserConfig()
        {
            CCryptage cCryptage = new CCryptage();
            CTWSUserConfig tWSUserConfig = new CTWSUserConfig();
            // The stored password is passed through DecrypterChaineOuPas and the result is written
            // back into the device configuration. Later calls therefore start from the already
            // processed value.
            if (myDevice.SipConfiguration != null
                && !string.IsNullOrWhiteSpace(myDevice.SipConfiguration.Password))
            {
                myDevice.SipConfiguration.Password = cCryptage.DecrypterChaineOuPas(myDevice.SipConfiguration.Password);
            }

            if (!string.IsNullOrEmpty(myDevice.SipConfiguration.Username))
            {
                if (myDevice.SipConfiguration.Username.Contains('@'))
                {
                    string[] usernames = myDevice.SipConfiguration.Username.Split('@');
                    tWSUserConfig.sipuser = usernames[0];
                    tWSUserConfig.sipDomain = usernames[1];
                }
                else
                {
                    tWSUserConfig.sipuser = myDevice.SipConfiguration.Username;
                    tWSUserConfig.sipDomain = string.Empty;
                }
            }
            else
            {
                // With no configured Username, sipDomain stays null rather than empty.
                tWSUserConfig.sipuser = myDevice.Number;
            }
            tWSUserConfig.userName = tWSUserConfig.sipuser;
            tWSUserConfig.password = myDevice.SipConfiguration.Password;
            tWSUserConfig.sipServer = myDevice.SipConfiguration.Proxy;
            tWSUserConfig.displayName = myUser.User.Lastname;
            tWSUserConfig.authName = tWSUserConfig.sipuser;
            tWSUserConfig.stunServer = string.Empty;
            tWSUserConfig.stunServerPort = 0;
            tWSUserConfig.outboundServer = string.Empty; ;
            tWSUserConfig.outboundServerPort = 0;
            tWSUserConfig.sipServerPort = myDevice.SipConfiguration.ProxyPort;
            // A proxy port of 0 falls back to 5060.
            if (tWSUserConfig.sipServerPort == 0)
            {
                tWSUserConfig.sipServerPort = 5060;
            }
            var _randStart = new Random();
            tWSUserConfig.localSIPPort = 5060;
            // A client port of 0 asks GetAvailablePort for the first free port from 6000 upward.
            // For example, with 6000 and 6001 in use, the local SIP port is 6002.
            if (myDevice.SipConfiguration.ClientPort == 0){
                tWSUserConfig.localSIPPort = GetAvailablePort(6000);
            }else{
                tWSUserConfig.localSIPPort = myDevice.SipConfiguration.ClientPort;
            }
            CLogger.Info("localSIPPort = " + tWSUserConfig.localSIPPort.ToString());

            // UDP unless the device asks for TCP or TLS; any other transport value keeps UDP.
            tWSUserConfig.transportType = PortSIP.TRANSPORT_TYPE.TRANSPORT_UDP;

            switch (myDevice.SipConfiguration.SipTransport)
            {
                case ESipTransport.TCP:
                    tWSUserConfig.transportType = PortSIP.TRANSPORT_TYPE.TRANSPORT_TCP;
                    break;

                case ESipTransport.TLS:
                    tWSUserConfig.transportType = PortSIP.TRANSPORT_TYPE.TRANSPORT_TLS;
                    break;

                default:
                    break;
            }
            return tWSUserConfig;
        }
        /// <summary>
        /// Maps a resolved contact and its connection to a CSpeaker of type Dial, time-stamped now.
        /// A contact without a PersonGuid gets a new random GUID; otherwise both branches copy the
        /// same fields. Connection states not listed in the switch leave Cause at its default
        /// value.
        /// </summary>
        public static CSpeaker getSpeakerFromContact(CGenericUser gu, CGenericConnection gc)
        {
            CSpeaker speaker = null;

            speaker = new CSpeaker();
            if (gu.PersonGuid != null)
            {
                speaker.PersonGuid = gu.PersonGuid;
                speaker.Firstname = gu.Firstname;
                speaker.Lastname = gu.Lastname;
                speaker.Phone = gu.m_publicUserNumber;
                speaker.Company = gu.Company;
                speaker.Picture = gu.Picture;

                // DISCONNECTED maps to Forwarded, ONHOLD to OnHold, REMOTEHELD to
                // ParticipantOnHold, INITIATED to InProgress and QUEUED to Queued.
                switch (gc.m_currentState)
                {
                    case EConnectionState.DISCONNECTED:
                        speaker.Cause = ESpeakerCause.Forwarded;
                        break;

                    case EConnectionState.ONHOLD:
                        speaker.Cause = ESpeakerCause.OnHold;
                        break;

                    case EConnectionState.REMOTEHELD:
                        speaker.Cause = ESpeakerCause.ParticipantOnHold;
                        break;

                    case EConnectionState.INITIATED:
                        speaker.Cause = ESpeakerCause.InProgress;
                        break;

                    case EConnectionState.QUEUED:
                        speaker.Cause = ESpeakerCause.Queued;
                        break;
                }

                speaker.Type = ESpeakerType.Dial;
                speaker.On = DateTime.Now;
            }
            else
            {
                // A new GUID on each call means the same unknown caller gets a different
                // PersonGuid every time.
                speaker.PersonGuid = Guid.NewGuid().ToString();
                speaker.Firstname = gu.Firstname;
                speaker.Lastname = gu.Lastname;
                speaker.Phone = gu.m_publicUserNumber;
                speaker.Company = gu.Company;
                speaker.Picture = gu.Picture;


                switch (gc.m_currentState)
                {
                    case EConnectionState.DISCONNECTED:
                        speaker.Cause = ESpeakerCause.Forwarded;
                        break;

                    case EConnectionState.ONHOLD:
                        speaker.Cause = ESpeakerCause.OnHold;
                        break;

                    case EConnectionState.REMOTEHELD:
                        speaker.Cause = ESpeakerCause.ParticipantOnHold;
                        break;

                    case EConnectionState.INITIATED:
                        speaker.Cause = ESpeakerCause.InProgress;
                        break;

                    case EConnectionState.QUEUED:
                        speaker.Cause = ESpeakerCause.Queued;
                        break;
                }
                speaker.Type = ESpeakerType.Dial;
                speaker.On = DateTime.Now;
            }

            return speaker;
        }


        /// <summary>
        /// Sums second, minute, hour and day-of-month into seconds. Month and year are ignored.
        /// Example: day 3 at 01:02:03 gives 3 + 120 + 3600 + 259200 = 262923.
        /// </summary>
        private int convertInSecond(DateTime dt)
        {
            var iRet = (Int32)(dt.Second + (dt.Minute * 60) + (dt.Hour * 3600) + (dt.Day * 24 * 3600));
            return iRet;
        }
        /// <summary>
        /// Same sum over the TimeSpan components. Example: 1 day 2 hours gives 86400 + 7200 =
        /// 93600. Fractions of a second are dropped.
        /// </summary>
        private int convertInSecond(TimeSpan ts)
        {
            var iRet = (Int32)(ts.Seconds + (ts.Minutes * 60) + (ts.Hours * 3600) + (ts.Days * 24 * 3600));
            return iRet;
        }
        public string getMyLocalSipAddress()
        {
            return this.myLocalSipAddress;
        }
        /// <summary>
        /// Uses the system default code page; loadDevices pairs it with a UTF-8 decode to turn
        /// device names back into text.
        /// </summary>
        byte[] getBytes(string str)
        {
            return System.Text.Encoding.Default.GetBytes(str);
        }
        string getString(byte[] bytes)
        {
            return System.Text.Encoding.Default.GetString(bytes);
        }
        #endregion

        /// <summary>
        /// Clears every call action flag on the connection. m_callAction must already exist.
        /// UpdateGenericCCoFromSession and the conference code call this before setting only the
        /// actions valid for the current state.
        /// </summary>
        private void ConnexionResetCallAction(CGenericConnection sessionConnexion)
        {
            sessionConnexion.m_callAction.Answer = false;
            sessionConnexion.m_callAction.AnswerWithVideo = false;
            sessionConnexion.m_callAction.Callback = false;
            sessionConnexion.m_callAction.Conference = false;
            sessionConnexion.m_callAction.DivertCall = false;
            sessionConnexion.m_callAction.DropConference = false;
            sessionConnexion.m_callAction.Hold = false;
            sessionConnexion.m_callAction.HoldConference = false;
            sessionConnexion.m_callAction.Recover = false;
            sessionConnexion.m_callAction.Release = false;
            sessionConnexion.m_callAction.SingleStepTransfer = false;
            sessionConnexion.m_callAction.Swaphold = false;
            sessionConnexion.m_callAction.Transfer = false;
            sessionConnexion.m_callAction.UnHold = false;
            sessionConnexion.m_callAction.UnholdConference = false;
            sessionConnexion.m_callAction.AddToConference = false;
        }

        /// <summary>
        /// The int id is widened to the long key; a missing id is ignored.
        /// </summary>
        public void removeCCo(int id)
        {
            CGenericCCo cco;
            this.genericCCos.TryRemove(id, out cco);
        }


        public void removeConnexion(int id)
        {
            CGenericConnection cnx;
            this.genericConnexions.TryRemove(id, out cnx);
        }

        /// <summary>
        /// Drops the CCO, connection and session stored under the id. If a conference is active and
        /// no INUSE or INCONFERENCE sessions remain, it destroys the SDK conference and its CCO.
        /// This is how the last hangup in ReleaseConferenceCallSip ends the conference.
        /// </summary>
        public void removeCall(long id)
        {
            try
            {
                CGenericCCo cco;
                this.genericCCos.TryRemove(id, out cco);
                CGenericConnection cnx;
                this.genericConnexions.TryRemove(id, out cnx);
                SessionExt sessionRemoved;
                this._callSessions.TryRemove(id, out sessionRemoved);

                // With two conference members, the first removal leaves one member and keeps the
                // conference. The second leaves none, so the conference is destroyed and
                // inConference is reset.
                if (this.inConference == true)
                {
                    SessionExt[] sessionsInConf = this.getConfSessions();
                    if (sessionsInConf != null && sessionsInConf.Count() == 0)
                    {
                        this._sdkLib.destroyConference();
                        removeCCo(this.conferenceId);
                        this.inConference = false;
                    }
                }
            }
            catch (Exception ex1) { CLogger.Error(ex1); }

        }


        /// <summary>
        /// Gives the first connection a call-log GUID if it has none, then publishes a copy of the
        /// CCO on the messenger. The stored CCO is not handed out. When sendEvent is true, a
        /// softphone user also gets the generic event through the event manager, and the
        /// supervision event is always attempted.
        /// </summary>
        private void sendGenericCCO(CGenericCCo source, bool sendEvent = true)
        {
            try
            {
                // The log id is set once, on the first publish, and kept in the stored CCO so
                // later updates of the same call carry the same id.
                if (source.m_Connections[0].m_callLogId == null)
                {
                    source.m_Connections[0].m_callLogId = Guid.NewGuid().ToString();
                }

                CGenericCCo cco = source.Copy();
                CMessengerManager.GENERICEVENT_CALL.Send(new CGenericCCo[] { cco });
                // The second send is keyed by the userGuid genericEvent holds at this moment,
                // which UpdateGenericCCoConnexion sets to the user's Guid just before calling
                // here.
                CMessengerManager.GENERICEVENT_CALL.Send(new CGenericCCo[] { cco }, genericEvent.userGuid);

                // These identity fields are overwritten on every publish. The userGuid switches to
                // the user's contact Guid for the event manager.
                this.genericEvent.objectName = this.myDevice.Number;
                this.genericEvent.userGuid = this.myUser.Contact.Guid;
                this.genericEvent.objectGuid = this.myDevice.Guid;
                this.genericEvent.eventType = EEventType.GENERIC.ToString();
                this.genericEvent.creationDate = DateTime.Now;

                CLogger.Debug("IsUsingSoftphone={0}, IsMonitoredByServer={1}, IsOneNumber={2}", myUser.IsSoftphone, myUser.User.Devices[0].SipConfiguration.IsMonitoredByServer, myUser.User.Devices[0].IsOneNumber);

                // With sendEvent false only the messenger copies go out, and neither the event
                // manager nor supervision hears of the change.
                if (sendEvent)
                {
                    if (this.myUser.IsSoftphone)
                    {
                        CTwsManager.EventManager.SendGenericEvent(this.genericEvent);
                    }
                    else
                    {
                        CLogger.Debug($"Event not sent cause not Softphone");

                    }

                    this.sendGenericSupervisionEvent(source);
                }
                else
                {
                    CLogger.Debug($"Event not sent sendEvent");
                }
            }
            catch (Exception ex) { CLogger.Error(ex); }
        }

        /// <summary>
        /// Sends a one-connection summary of the line state when the device is flagged
        /// IsSoftphoneNotSupervised and telephony presence sharing is on. Ringing incoming calls
        /// win over everything else. With no active session it reports DISCONNECTED, otherwise
        /// ONHOLD, with the users of the chosen session.
        /// </summary>
        private void sendGenericSupervisionEvent(CGenericCCo source)
        {
            try
            {
                if (myUser.User.Devices[0].IsSoftphoneNotSupervised && ViewModelLocator.Parameters.ShareTelephonyPresence.TypedValue)
                {
                    CGenericConnectionSupervision gcos = new CGenericConnectionSupervision(ref source.m_Connections[0]);

                    // When calls ring, the oldest by timeStart supplies the users, unless it is
                    // the connection being published.
                    SessionExt[] sessionsD = this.getDeliveredInSessions();
                    if (sessionsD != null && sessionsD.Length > 0 && sessionsD[0] != null)
                    {
                        gcos.m_currentState = EConnectionState.INITIATED;
                        var selSessionD = sessionsD.ToList().OrderBy(s => s.timeStart).FirstOrDefault();
                        var mySessionGuid = selSessionD.getSessionId().ToString();
                        if (gcos.m_connectionId != mySessionGuid)
                        {
                            gcos.m_Users = selSessionD.genericUsers.Values.ToArray();
                        }
                    }
                    else if (isAllSessionCleared())
                    {
                        // isAllSessionCleared is also true for an empty session map, so the last
                        // removed call reports DISCONNECTED.
                        gcos.m_currentState = EConnectionState.DISCONNECTED;
                    }
                    else
                    {
                        // Prefers the established session. When there is none, it falls back to
                        // any occupied session, meaning anything not disconnected, unknown or
                        // incoming-ringing.
                        SessionExt[] sessionsO = new SessionExt[] { this.getEstablishedSession() };
                        if (sessionsO == null || sessionsO.Length == 0 || sessionsO[0] == null)
                        {
                            sessionsO = this.getOccupiedSessions();
                        }
                        // ONHOLD is the established state in this code, so a busy line is reported
                        // as established.
                        gcos.m_currentState = EConnectionState.ONHOLD;
                        if (sessionsO != null && sessionsO.Length >= 0 && sessionsO[0] != null)
                        {
                            var selSessionO = sessionsO.ToList().OrderBy(s => s.timeStart).FirstOrDefault();
                            var mySessionGuid = selSessionO.getSessionId().ToString();
                            if (gcos.m_connectionId != mySessionGuid)
                            {
                                gcos.m_Users = selSessionO.genericUsers.Values.ToArray();
                            }
                        }
                    }


                    // A separate event of type GENERIC0 carries only the supervision data, so it
                    // never touches the shared genericEvent.
                    CGenericEvent mGE = new CGenericEvent();
                    mGE.objectName = this.myDevice.Number;
                    mGE.userGuid = this.myUser.Contact.Guid;
                    mGE.objectGuid = this.myDevice.Guid;
                    mGE.eventType = EEventType.GENERIC0.ToString();
                    mGE.creationDate = DateTime.Now;
                    mGE.genericCallSupervisionEvent = gcos;
                    CTwsManager.EventManager.SendGenericEvent(mGE);
                    CLogger.Debug("Evt sent : " + CallSupEventLog(gcos));

                }
                else
                {
                    CLogger.Debug($"NO CallSupEvent sent : device monitored by server:{myUser.User.Devices[0].SipConfiguration.IsMonitoredByServer} - shareTelephonyPresence:{ViewModelLocator.Parameters.ShareTelephonyPresence.TypedValue}");
                }

            }
            catch (Exception ex) { CLogger.Error(ex); }
        }

        /// <summary>
        /// Wraps a server error code in a SERVER_EVENT generic event for the device and user.
        /// Unregister sends ERROR_DISCONNECTED and onRegisterSuccess sends ERROR_CONNECTED.
        /// </summary>
        private void sendGenericServerEvent(EServerError Error)
        {
            try
            {
                CGenericServerEvent genericServerEvent = new CGenericServerEvent(Error.ToString());
                CGenericEvent mGE = new CGenericEvent();
                mGE.objectName = this.myDevice.Number;
                mGE.userGuid = this.myUser.Contact.Guid;
                mGE.objectGuid = this.myDevice.Guid;
                mGE.eventType = EEventType.SERVER_EVENT.ToString();
                mGE.creationDate = DateTime.Now;
                mGE.genericServerEvent = genericServerEvent;
                CTwsManager.EventManager.SendGenericEvent(mGE);
                CLogger.Debug("Evt sent sendGenericServerEvent(" + Error.ToString());
            }
            catch (Exception ex) { CLogger.Error(ex); }
        }

        /// <summary>
        /// Builds a log line from the connection id, state, device and first user. Example: id 12,
        /// state ONHOLD, device 200 and no users gives " -  | - 12 - ONHOLD -  ! - dev:200 - "
        /// style output, because each Join starts from the previous text.
        /// </summary>
        private string CallSupEventLog(CGenericConnectionSupervision connSup)
        {
            string res = "";
            if (connSup != null)
            {
                res = String.Join(" - ", new string[] { res, "|", connSup?.m_connectionId, connSup?.m_currentState.ToString() });
                res = String.Join(" - ", new string[] { res, "!", "dev:" + connSup.m_deviceNumber, connSup.m_Users != null && connSup.m_Users.Count() != 0 && connSup.m_Users[0] != null ? "usr:" + connSup.m_Users[0].m_publicUserNumber + " usrDirection:" + connSup.m_Users[0].m_connectionDirection.ToString() : "" });
            }
            return res;
        }

        private void ChangeUser(SessionExt s)
        {

        }
        /// <summary>
        /// Copies the session's state into its CCO and connection records and works out the
        /// connection's users and allowed actions. It returns the connection, or null if anything
        /// throws. One such case is a session whose cco id has no CCO yet, because the indexer
        /// below throws.
        /// </summary>
        private CGenericConnection UpdateGenericCCoFromSession(SessionExt session)
        {
            try
            {
                // The CCO must already exist; UpdateGenericCCoConnexion and
                // UpdateGenericCCoConference add it before calling here.
                CGenericCCo gCco = this.genericCCos[(long)session.getCcoId()];

                gCco.m_ccoState = session.eccoState;
                gCco.m_ccoType = session.eccoType;

                if (this.genericConnexions == null)
                {
                    this.genericConnexions = new ConcurrentDictionary<Int64, CGenericConnection>();
                }
                if (this.genericUsers == null)
                {
                    this.genericUsers = new ConcurrentDictionary<Int64, List<CGenericUser>>();
                }
                CGenericConnection gCnx = null;

                // A new connection starts with all three times set to now. Existing ones keep
                // their times, and the fields below are refreshed on each update.
                if (!this.genericConnexions.ContainsKey((Int64)session.getSessionId()))
                {
                    DateTime now = DateTime.Now;
                    CGenericConnection newConnection = new CGenericConnection();
                    newConnection.m_connectionId = session.getSessionId().ToString();
                    newConnection.m_timeStart = now;
                    newConnection.m_timeStart1 = now;
                    newConnection.m_timeEnd = now;
                    gCnx = newConnection;
                    this.genericConnexions.TryAdd((Int64)session.getSessionId(), gCnx);
                } 
                gCnx = this.genericConnexions[(Int64)session.getSessionId()];
                gCnx.m_ccoId = gCco.m_ccoId;
                gCnx.m_connectionId = session.getSessionId().ToString();
                gCnx.m_connectionDirection = session.connectionDirection;
                gCnx.m_currentState = session.connectionState;
                gCnx.m_currentSubState = session.connectionSubState;
                gCnx.m_deviceNumber = this.myDevice.Number;
                gCnx.m_domainGuid = this.myUser.User.DomainGuid;
                gCnx.m_userGuid = this.myUser.User.Guid;



                List<CGenericUser> gListUser = null;

                if (!this.genericUsers.ContainsKey((Int64)session.getSessionId()))
                {
                    gListUser = new List<CGenericUser>();
                    this.genericUsers.TryAdd((Int64)session.getSessionId(), gListUser);
                }
                else
                {
                    gListUser = this.genericUsers[(Int64)session.getSessionId()];
                }

                CGenericUser gCallerUser = null;
                CGenericUser gUser = null;

                // The caller number is resolved through the directory cache. A miss leaves
                // gCallerUser null and leads to the synthesized user below.
                if (!string.IsNullOrEmpty(session.caller))
                {
                    gCallerUser = this.directoryCacheManager.ResolveNumber(session.caller); 
                }

                // The user list is rebuilt on every update. This lets a caller changed by
                // onReceivedSignaling replace the old entry.
                session.genericUsers.Clear();

                string gUserGuid;
                // A directory match with a PersonGuid is used as is. Its empty last name is filled
                // from the network identity display name when present.
                if (gCallerUser != null && gCallerUser.PersonGuid != null && !session.genericUsers.ContainsKey(gCallerUser.PersonGuid))
                {
                    if (!String.IsNullOrWhiteSpace(session.identity) && String.IsNullOrWhiteSpace(gCallerUser.Lastname))
                    {
                        gCallerUser.Lastname = session.identity;
                    }

                    session.genericUsers.Add(gCallerUser.PersonGuid, gCallerUser);
                }
                else
                {
                    // An unknown caller gets a new GUID on each update. The last name is taken
                    // from identity, else the caller number, else the caller display name.
                    gUserGuid = Guid.NewGuid().ToString();
                    CGenericUser newUser = new CGenericUser();
                    newUser.PersonGuid = gUserGuid;
                    // The public number comes from the resolved entry's display field when there
                    // was a match without a PersonGuid, otherwise it is empty.
                    newUser.m_publicUserNumber = gCallerUser?.m_UserInfoDisplay ?? "";

                    if (!string.IsNullOrWhiteSpace(session.identity))
                    {
                        newUser.Lastname = session.identity;
                    }
                    else if (!string.IsNullOrWhiteSpace(session.caller))
                    {
                        newUser.Lastname = session.caller;
                    }
                    else if (!string.IsNullOrWhiteSpace(session.callerDisplayName))
                    {
                        newUser.Lastname = session.callerDisplayName;
                    }

                    // A user with no last name, first name or company is shown as "****", for
                    // example when identity, caller and display name are all blank.
                    if (String.IsNullOrWhiteSpace(newUser.Lastname) && String.IsNullOrWhiteSpace(newUser.Firstname) && String.IsNullOrWhiteSpace(newUser.Company))
                    {
                        newUser.Lastname = "****";
                    }

                    session.genericUsers.Add(gUserGuid, newUser);
                }

                // diversion = redirect
                // identity = display / caller/callee display name

                gUser = null;
                // The redirecting party is only looked up when the call has both a diversion and a
                // caller. It is stored as the last redirected user below.
                if (!string.IsNullOrWhiteSpace(session.diversion) && !string.IsNullOrEmpty(session.caller))
                {
                    gUser = this.directoryCacheManager.ResolveNumber(session.diversion);
                }

                if (gCnx.m_callAction == null)
                {
                    gCnx.m_callAction = new CCallAction();
                }

                // Both the object's own reset and the explicit flag clear run, so only the actions
                // set in the switch below stay on.
                gCnx.m_callAction.reset();
                ConnexionResetCallAction(gCnx);

                gCnx.m_Users = session.genericUsers.Values.ToArray();

                if (gUser != null)
                {
                    gCnx.genericLastRedirectedUser = gUser;
                }


                // Held calls (REMOTEHELD) decide whether transfer and conference actions are
                // offered on the current call.
                SessionExt[] heldSessions = this.getHeldSessions();
                switch (gCnx.m_currentState)
                {
                    // Ringing incoming calls can be answered, and ringing outgoing calls can be
                    // released. All three session times are reset to now while ringing.
                    case EConnectionState.INITIATED:
                        if (gCnx.m_connectionDirection == EConnectionDirection.INCOMMING)
                        {
                            gCnx.m_callAction.Answer = true;
                        }
                        else
                        {
                            gCnx.m_callAction.Release = true;
                        }
                        // With a held call present, a ringing call can also take part in a
                        // transfer.
                        if (heldSessions != null && heldSessions.Count() > 0)
                        {
                            gCnx.m_callAction.Transfer = true;
                        }
                        // timeStart, timeStart1 and timeEnd are made equal here, so the
                        // DISCONNECTED branch can tell a call that never connected.
                        session.timeStart = session.timeStart1 = session.timeEnd = DateTime.Now;


                        break;

                    // ONHOLD is the established state: it can be released or held.
                    case EConnectionState.ONHOLD:
                        gCnx.m_callAction.Release = true;
                        gCnx.m_callAction.Hold = true;
                        if (heldSessions != null && heldSessions.Count() > 0)
                        {
                            gCnx.m_callAction.Transfer = true;
                            // Conference is only offered when a held call exists and no conference
                            // is running; while one runs, AddToConference is offered instead.
                            if (this.inConference == false)
                            {
                                gCnx.m_callAction.Conference = true;
                            }
                        }

                        if (this.inConference == true)
                        {
                            gCnx.m_callAction.AddToConference = true;
                        }

                        // timeStart1 marks when the call became established.
                        session.timeStart1 = session.timeEnd = DateTime.Now;

                        // reset mute status
                        UnmuteCall(null);
                        // Keeps the session flag in step with the SDK microphone, which UnmuteCall
                        // has just unmuted for all calls.
                        session.setMuteState(false);

                        break;

                    // A call held from this side only offers UnHold.
                    case EConnectionState.REMOTEHELD:
                        gCnx.m_callAction.UnHold = true;
                        break;
                    case EConnectionState.INUSE:
                        gCnx.m_callAction.Release = true;
                        break;
                    // If the call never reached the established state, timeStart1 still equals
                    // timeStart and is moved to the end time. Example: a call that rang and was
                    // rejected gets timeStart1 = timeEnd.
                    case EConnectionState.DISCONNECTED:
                        session.timeEnd = DateTime.Now;
                        if (session.timeStart1 == session.timeStart)
                        {
                            session.timeStart1 = session.timeEnd;
                        }
                        break;
                }

                // Process for synchro genericCco - genericConnexion
                gCco.m_Connections = this.genericConnexions.Values.Where(s => s.m_ccoId == Convert.ToString(session.getCcoId())).ToArray();

                // The CCO's connection list is rebuilt from every connection carrying this
                // session's cco id, so connections leaving a CCO drop out here.
                return gCnx;
            }
            catch (Exception ex4)
            {
                CLogger.Error(ex4);
            }
            return null;
        }
        /// <summary>
        /// Single entry point for publishing a session change. It runs under the shared lock,
        /// updates the session's own CCO, and for conference members also rebuilds the conference
        /// CCO. Exceptions are logged and not rethrown.
        /// </summary>
        private void UpdateGenericCCo(SessionExt session, bool sendEvent = true)
        {
            lock (_locker)
            {
                try
                {
                    CLogger.Info(2, "sessionId={0} ccoType={1} ccoState={2} connState={3} dir={4} caller={5}", new string[] { session?.getSessionId().ToString() ?? "", session?.eccoType.ToString() ?? "", session?.eccoState.ToString() ?? "", session?.connectionState.ToString() ?? "", session?.connectionDirection.ToString() ?? "", session?.caller ?? "" });

                    // Conference members pass through the normal connection update first, so their
                    // connection record exists before the conference rebuild reads it.
                    if (session.eccoType == ECCoType.CONFERENCE)
                    {
                        UpdateGenericCCoConnexion(session, sendEvent);
                        UpdateGenericCCoConference(session);                   }
                    else
                    {
                        UpdateGenericCCoConnexion(session, sendEvent);
                    }
                }
                catch (Exception ex)
                {
                    CLogger.Error(ex);
                }
            }

        }

        /// <summary>
        /// Turns one session change into published state. It skips PROCEEDING, completes a pending
        /// two-step divert, ensures the CCO exists and updates it from the session. It also tracks
        /// the headset targets, performs queued auto-answers, and finally publishes and informs the
        /// headset.
        /// </summary>
        private void UpdateGenericCCoConnexion(SessionExt session, bool sendEvent = true)
        {
            try
            {

                // MakeCallSipAsync creates outgoing sessions in PROCEEDING, so nothing is
                // published until the SDK reports onInviteTrying.
                if (session.connectionState == EConnectionState.PROCEEDING)
                {
                    return;
                }

                CGenericConnection gCnx = null;

                // updateUI is reset to true on each update; the auto-answer and agent-mode paths
                // below may turn it off again.
                session.updateUI = true;

                if (this.genericEvent == null)
                {
                    this.genericEvent = new CGenericEvent();
                }
                if (this.genericCCos == null)
                {
                    this.genericCCos = new ConcurrentDictionary<Int64, CGenericCCo>();

                }
                // Second stage of DivertCallSipAsync's answer-then-refer mode. Once the answered
                // call reaches ONHOLD, a cached AutoDivertCall entry for this session causes a
                // REFER with a Diversion header to the divert target. It returns at once, so this
                // state change is not published.
                if (session != null && session.connectionState == EConnectionState.ONHOLD)
                {
                    object lastDivert = null;
                    lastDivert = CachingInSec.IsObjectFromCache("DIVERT" + session.getSessionId().ToString());
                    if (lastDivert != null && lastDivert is AutoDivertCall)
                    {
                        this._sdkLib.addSipMessageHeader(ConvertToIntLong((lastDivert as AutoDivertCall).sessionId), "REFER", 1, "Diversion", "<sip:" + this.myDevice.Number + "@pbx.example>");
                        this._sdkLib.refer(ConvertToIntLong((lastDivert as AutoDivertCall).sessionId), (lastDivert as AutoDivertCall).to);
                        return;
                    }
                }

                // Sessions with an id of 0 or below only refresh the shared event; no CCO or
                // connection is built for them.
                if (session.getSessionId() > 0)
                {
                    if (!this.genericCCos.ContainsKey(session.getCcoId()))
                    {
                        CGenericCCo newCco = new CGenericCCo();
                        // A new CCO takes the session id as its id, while the map key is the
                        // session's cco id.
                        newCco.m_ccoId = session.getSessionId().ToString();
                        this.genericCCos.TryAdd(session.getCcoId(), newCco);
                    }
                    gCnx = UpdateGenericCCoFromSession(session);
                }


                // The shared event always carries all current CCOs, not just the changed one.
                this.genericEvent.genericCallEvent = this.genericCCos.Values.ToArray();
                this.genericEvent.userGuid = this.myUser.User.Guid;
                this.genericEvent.objectGuid = this.myDevice.Guid;
                this.genericEvent.objectName = this.myDevice.Number;



                // Remember the latest ringing incoming connection for the headset answer button.
                // Once that same connection moves on, it is forgotten.
                if (gCnx != null && gCnx.m_currentState == EConnectionState.INITIATED && gCnx.m_connectionDirection == EConnectionDirection.INCOMMING)
                {
                    this.nextConnexionToAnswser = gCnx;
                }

                else if (gCnx != null && this.nextConnexionToAnswser != null && gCnx == this.nextConnexionToAnswser)
                {
                    this.nextConnexionToAnswser = null;
                }


                // Outgoing ringing and established connections become the headset hang-up target.
                if (gCnx != null && gCnx.m_currentState == EConnectionState.INITIATED && gCnx.m_connectionDirection == EConnectionDirection.OUTGOING)
                {
                    this.nextConnexionToHangup = gCnx;
                }
                else if (gCnx != null && gCnx.m_currentState == EConnectionState.ONHOLD)
                {
                    this.nextConnexionToHangup = gCnx;
                }
                else if (gCnx != null && this.nextConnexionToHangup != null && this.nextConnexionToHangup == this.nextConnexionToAnswser)
                {
                    this.nextConnexionToHangup = null;
                }



                // Auto-answer for ringing incoming calls: a cached AutoAnswer under "Q" plus the
                // diversion number answers the call at once, and the entry is removed. The caller
                // number is only checked when the call carries no diversion. Such answers are not
                // shown in the UI.
                if (gCnx != null && gCnx.m_currentState == EConnectionState.INITIATED && gCnx.m_connectionDirection == EConnectionDirection.INCOMMING)
                {
                    object autoAnswerObject = null;
                    // onInviteIncoming caches "Q" plus the caller for agent-mode IVR calls, and
                    // DivertCallFromQueue caches "Q" plus a device number. Either way, the cache
                    // entry is what triggers the answer here.
                    if (session.diversion != null)
                    {
                        autoAnswerObject = CachingInSec.IsObjectFromCache("Q" + session.diversion);
                        if (autoAnswerObject != null && autoAnswerObject is AutoAnswer)
                        {
                            session.updateUI = false; // Simulate a call Back
                            this.AnswerCallSip(session.getSessionId().ToString(), false, false);
                            CachingInSec.RemoveObjectInCache("Q" + session.diversion);
                        }
                    }
                    else if (session.caller != null)
                    {
                        autoAnswerObject = CachingInSec.IsObjectFromCache("Q" + session.caller);
                        if (autoAnswerObject != null && autoAnswerObject is AutoAnswer)
                        {
                            session.updateUI = false; // Simulate a call Back
                            this.AnswerCallSip(session.getSessionId().ToString(), false, false);
                            CachingInSec.RemoveObjectInCache("Q" + session.caller);
                        }
                    }
                }


                // In agent mode no call change is published or sent to the headset.
                if (_isAgentMode)
                {
                    session.updateUI = false;
                }

                // Publishing and headset updates happen only for softphone users. Other users keep
                // the records updated but unsent.
                if (session.updateUI && myUser.IsSoftphone)
                {
                    this.sendGenericCCO(this.genericCCos[session.getCcoId()], sendEvent);
                    SetHeadsetState(gCnx);
                }
            }
            catch (Exception ex)
            {
                CLogger.Error(ex);
            }
        }
        /// <summary>
        /// Rebuilds the conference CCO stored under conferenceId from every INUSE or INCONFERENCE
        /// session. It forces each member's connection into ONHOLD with only Release allowed, and
        /// sends the result. With no members left, the CCO is sent as CALL_CLEARED with type NONE.
        /// </summary>
        private void UpdateGenericCCoConference(SessionExt source)
        {
            lock (_locker)
            {
                try
                {

                    CGenericCCo conferenceCCO;
                    // The conference CCO is created on first use with conferenceId as both key and
                    // id.
                    if (!this.genericCCos.ContainsKey(this.conferenceId))
                    {
                        conferenceCCO = new CGenericCCo();
                        conferenceCCO.m_ccoId = this.conferenceId.ToString();
                        this.genericCCos.TryAdd(this.conferenceId, conferenceCCO);
                    }
                    conferenceCCO = this.genericCCos[this.conferenceId];



                    CGenericConnection[] CnxXOr;
                    // Members are found by state, so a session only joins the conference view
                    // after the caller sets INUSE or INCONFERENCE.
                    SessionExt[] sessions = this.getConfSessions();
                    // The branches for several members and for one member do the same work.
                    if (sessions.Count() > 0 && sessions.Count() > 1)
                    {
                        CnxXOr = new CGenericConnection[sessions.Count()];
                        int i = 0;
                        foreach (SessionExt s in sessions)
                        {
                            s.eccoType = ECCoType.CONFERENCE;
                            s.ccoId = this.conferenceId;
                            CnxXOr[i] = this.genericConnexions[s.getSessionId()];
                            CnxXOr[i].m_ccoId = this.conferenceId.ToString();
                            // Members are shown as ONHOLD (established) even when the conference
                            // is held; the held state lives on the CCO instead.
                            CnxXOr[i].m_currentState = EConnectionState.ONHOLD;


                            ConnexionResetCallAction(CnxXOr[i]);
                            CnxXOr[i].m_callAction.Release = true;
                            i++;
                        }

                        conferenceCCO.m_ccoState = ECCoState.CALL_ONGOING;
                        conferenceCCO.m_ccoType = ECCoType.CONFERENCE;
                        conferenceCCO.m_Connections = CnxXOr;
                        // A running conference offers hold and drop; HoldConferenceCallSip and
                        // UnHoldConferenceCallSip flip these flags later.
                        conferenceCCO.m_callAction = new CCallAction { HoldConference = true, DropConference = true };

                        this.genericEvent.genericCallEvent = this.genericCCos.Values.ToArray();
                        this.genericEvent.userGuid = this.myUser.User.Guid;

                    }
                    else if (sessions.Count() > 0 && sessions.Count() == 1)
                    {
                        CnxXOr = new CGenericConnection[sessions.Count()];
                        int i = 0;
                        foreach (SessionExt s in sessions)
                        {
                            s.eccoType = ECCoType.CONFERENCE;
                            s.ccoId = this.conferenceId;
                            CnxXOr[i] = this.genericConnexions[s.getSessionId()];
                            CnxXOr[i].m_ccoId = this.conferenceId.ToString();
                            CnxXOr[i].m_currentState = EConnectionState.ONHOLD;


                            ConnexionResetCallAction(CnxXOr[i]);
                            CnxXOr[i].m_callAction.Release = true;
                            i++;
                        }

                        conferenceCCO.m_ccoState = ECCoState.CALL_ONGOING;
                        conferenceCCO.m_ccoType = ECCoType.CONFERENCE;
                        conferenceCCO.m_Connections = CnxXOr;
                        conferenceCCO.m_callAction = new CCallAction { HoldConference = true, DropConference = true };

                        this.genericEvent.genericCallEvent = this.genericCCos.Values.ToArray();
                        this.genericEvent.userGuid = this.myUser.User.Guid;
                    }
                    else
                    {
                        // The sessions list here is empty, so the CCO is cleared without touching
                        // any connection.
                        conferenceCCO.m_ccoState = ECCoState.CALL_CLEARED;
                        conferenceCCO.m_ccoType = ECCoType.NONE;
                    }

                    // Sent with the default sendEvent true, so the event manager and supervision
                    // also get the conference state.
                    sendGenericCCO(conferenceCCO);
                }
                catch (Exception ex) { CLogger.Error(ex); }
            }
        }

        /// <summary>
        /// Step function: 0 for negative input, 1 for zero and above.
        /// </summary>
        double HFUNC(double X)
        {
            if (X < 0)
                return (0);
            return (1);
        }

        /// <summary>
        /// Maps a rating on a 0–100 scale to a 1–4.5 score with a cubic term. Example: rf 93.2
        /// gives 1 + 3.262 + 93.2 × 33.2 × 6.8 × 7 / 1e6 ≈ 4.41. Values below 0 give 1 and values
        /// above 100 give 4.5.
        /// </summary>
        private double convert_to_most(double rf)
        {
            double most;

            if (rf < 0)
                return (1);
            if (rf > 100)
                return (4.5);

            most = 1 + (0.035) * rf + rf * (rf - 60) * (100 - rf) * 7 / 1e6;
            return (most);
        }

        private void UpdateCallQOS(SessionExt source)
        {
        }

        #region ISoftphone Implementation
        //
        // return from onReigsterSuccess calback event, PortSIP SDK will call this callback event when the register to SIP Server Success and refresh register Success.
        //
        public int onRegisterSuccess(string statusText, int statusCode, string sipMessage)
        {
            Console.WriteLine($"statusText={statusText} statusCode={statusCode} \r\n {sipMessage ?? ""}");
            // Clearing the task lets the next server reconnect or registration failure start a new
            // re-registration.
            registrationTask = null;
            lastRegistrationSucsess = DateTime.Now;
            // WasNew is true only when this success follows a registration failure, so a plain
            // refresh is not reported as a change.
            bool registerFailure = managerState == EManagerState.registerfailure;
            managerState = EManagerState.registered;
            _SIPLogined = true;
            var serverEvent = new CServerEvent(EServerError.ERROR_CONNECTED.ToString(), "ServerEvent");
            CMessengerManager.GENERICEVENT_SERVER.Send(serverEvent);

            CMessengerManager.SOFTPHONE_STATES.Send(new CResult { Ok = true, WasNew = registerFailure, InfoMessage = Language.SoftphoneRegistered });

            // The parsed response supplies both the Via received address used below and the To URI
            // for the voicemail subscription. A null sipMessage would throw here before either is
            // used.
            SIPMessage sipMsg = sipParser.parse(sipMessage.ToString());
            var viaHeader = sipMsg.getTopmostVia();

            var contactReceived = viaHeader.getReceived();
            var contactPort = viaHeader.getPort();
            // The address reflects how the server saw this client, taken from the topmost Via
            // received and port values.
            myLocalSipAddress = "sip:" + myDevice.Number + "@" + contactReceived + ":" + contactPort;

            sendGenericServerEvent(EServerError.ERROR_CONNECTED);

            // myContact is cleared first and only set again when one of several Contact headers
            // has a host equal to the Via received address. With a single contact, the incoming
            // filter stays inactive.
            if (incommingContactFilter)
            {
                try
                {
                    myContact = null;
                    var contact_sip_uri = "";
                    var contactHeaders = sipMsg.getContactHeaders();
                    var contactAddrs = contactHeaders.getContacts();
                    // With several matching contacts, the last match wins.
                    if (contactAddrs.Count() > 1)
                    {
                        foreach (var contact in contactAddrs)
                        {
                            if (contact.getAddress().getHost() == contactReceived)
                            {
                                contact_sip_uri = contact.getAddress().getURI().ToString();
                                myContact = contact_sip_uri;
                            }
                        }
                    }
                }
                catch (Exception ex) { CLogger.Error(ex); }
            }

            // When enabled, it subscribes to "message-summary" for the registered To URI. This
            // happens again on every successful refresh.
            if (ViewModelLocator.Parameters.ActivateMWINotify.TypedValue)
            {
                _sdkLib.sendSubscription(sipMsg.getTo().getAddress().getURI().ToString(), "message-summary");
            }
            return 0;
        }

        //
        // return from onRegisterFailure calback event, PortSIP SDK will call this callback event when the register to SIP Server failure
        //
        public int onRegisterFailure(string statusText, int statusCode, string sipMessage)
        {
            Console.WriteLine($"statusText={statusText} statusCode={statusCode} \r\n {sipMessage ?? ""}");

            // The status text shown combines the SIP code with the CSoftphoneStates message for
            // it.
            var serverEvent = new CServerEvent(string.Concat(Language.Disconnected, $" [{statusCode} - {CSoftphoneStates.GetStateMessageByCode(statusCode, statusText)}]"), "ServerEvent");
            CMessengerManager.GENERICEVENT_SERVER.Send(serverEvent);

            // WasNew is true only for the first failure in a row; later consecutive failures are
            // reported as not new.
            bool registerFailure = managerState != EManagerState.registerfailure;
            CMessengerManager.SOFTPHONE_STATES.Send(new CResult { Ok = false, WasNew = registerFailure, InfoMessage = statusCode.ToString(), ErrorMessage = statusText });

            _SIPLogined = false;
            managerState = EManagerState.registerfailure;

            // After an unregister and a five-second pause, it retries with a refresh registration
            // if no other registration task is running. A failure that keeps repeating therefore
            // retries about every five seconds.
            Task.Run(async () =>
            {
                _sdkLib.unRegisterServer(0);

                await Task.Delay(5000);
                if (canRunRegistrationTask())
                {
                    registrationTask = Task.Run(() => RegisteringTask(refresh: true));
                }
            });
            return 0;
        }

        //
        // return from onInviteIncoming callback event, When the SIP Server has received a call(non-refer) for this account. you can answer the call or reject it or just ignore it.
        //
        public int onInviteIncoming(long sessionId, string callerDisplayName, string caller, string calleeDisplayName, string callee, string audioCodecNames, string videoCodecNames, bool existsAudio, bool existsVideo, string sipMessage)
        {
            // Handles a new incoming call. It rejects it when all lines are busy, ignores it when
            // the contact filter says it is for another contact, otherwise creates or reuses the
            // session, fills caller details from the SIP headers and publishes it as ringing.
            CLogger.Debug("onInviteIncoming(caller=" + (callerDisplayName ?? " - " + caller) + ", callee=" + (calleeDisplayName ?? " - " + callee) + ") \r\n " + sipMessage);
            // Find an idle line for the new call
            if (_callSessions.Count == MAX_LINES)
            {
                // Reject the call if no line available
                _sdkLib.rejectCall(ConvertToIntLong(sessionId), 486);

                return 0;
            }
            // Filtering needs both the ICOF flag and a contact chosen during registration.
            string contact_sip_uri = null;
            if (incommingContactFilter && myContact != null)
            {
                try
                {
                    contact_sip_uri = (sipParser.parse(sipMessage.ToString()) as SIPRequest).getRequestURI().ToString();
                }
                catch (Exception ex) { CLogger.Error(ex); }

                // Calls addressed to a different contact are dropped without a reply and without a
                // session, so the SDK call stays unanswered here.
                if (contact_sip_uri != null && myContact != null && contact_sip_uri != myContact)
                {
                    CLogger.Debug("onInviteRinging()-> this call is not for me: {0} - {1}", new object[] { myContact, contact_sip_uri });
                    return 0;
                }
            }

            SessionExt session = null;
            // The session id from the SDK is the key; a repeated invite for the same id reuses the
            // existing session.
            if (!_callSessions.ContainsKey(sessionId))
            {
                session = new SessionExt();
                session.setSessionId(ConvertToIntLong(sessionId));
                _callSessions.TryAdd(sessionId, session);
            }

            session = _callSessions[sessionId];

            // Marks an incoming ringing call. The cco type DEFAULT keeps it out of conference
            // handling.
            session.eccoState = ECCoState.CALL_INITIATED;
            session.eccoType = ECCoType.DEFAULT;
            session.connectionDirection = EConnectionDirection.INCOMMING;
            session.connectionState = EConnectionState.INITIATED;
            session.connectionSubState = EConnectionState.UNKNOWN; /* Incomming Call*/
            try
            {
                var sipMsg = sipParser.parse(sipMessage.ToString());

                var fromHeader = sipMsg.getFrom();
                // The caller number is the user part of the From URI. The SDK's caller argument is
                // only used in the log line.
                session.caller = fromHeader.getAddress().getUser();

                session.callerDisplayName = callerDisplayName;//send to user

                session.calleeDisplayName = calleeDisplayName;
                // A Diversion header's user part becomes session.diversion, which both the
                // auto-answer lookup and the redirected-user lookup use.
                var diversionHeader = sipMsg.getDiversion();
                if(diversionHeader != null){
                    session.diversion = diversionHeader.getAddress().getUser();
                }
                // The Identity display name takes priority over the caller number as the shown
                // name in UpdateGenericCCoFromSession.
                var identityHeader = sipMsg.getIdentity();
                if(identityHeader != null){
                    session.identity = identityHeader.getAddress().getDisplayName();
                }
                

                var callIdHeader = sipMsg.getHeader("X-Welvonia");
                var callIdValue = callIdHeader?.getValue();
                var userAgent = sipMsg.getHeader("User-Agent")?.getValue();
                // In agent mode, a User-Agent containing "ivr" caches an AutoAnswer under "Q" plus
                // the caller, so the UpdateGenericCCo call below answers the call at once.
                if (_isAgentMode && userAgent.Contains("ivr"))
                {
                    try
                    {
                        var answerObject = CachingInSec.GetObjectFromCache<AutoAnswer>("Q" + session.caller, MAX_LINES, createAutoAnswer);
                    }
                    catch (Exception) { }
                }
            }
            catch (Exception ex6)
            {
                // Any header parsing error leaves the call shown as "****", with empty diversion
                // and callee display name.
                session.caller = "****";
                session.calleeDisplayName = string.Empty;
                session.diversion = string.Empty;
                session.identity = "****";
                CLogger.Error(ex6);
            }


            // Publishing as INITIATED and INCOMMING makes this the headset answer target and
            // offers Answer to the UI.
            this.UpdateGenericCCo(session, true);
            return 0;
        }
        //
        // return from onInviteTrying callback event, When the Refer-To message has been processed by the SIP Server. SIP Server will try to establish a call to the refer target.
        //
        public int onInviteTrying(long sessionId)
        {
            // First publish for a call placed by MakeCallSipAsync. It moves the session from
            // PROCEEDING to INITIATED so UpdateGenericCCoConnexion stops skipping it. It also
            // creates a session when the SDK reports an unknown id.
            CLogger.Info($"onInviteTrying sessionId={sessionId}");

            SessionExt session = null;
            try
            {
                if (!_callSessions.ContainsKey(sessionId))
                {
                    session = new SessionExt();
                    session.setSessionId(ConvertToIntLong(sessionId));
                    _callSessions.TryAdd(sessionId, session);

                }

                // If creating the session throws, session stays null and UpdateGenericCCo below
                // only logs the exception.
                session = _callSessions[sessionId];

                session.eccoState = ECCoState.CALL_INITIATED;
                session.eccoType = ECCoType.DEFAULT;
                session.connectionDirection = EConnectionDirection.OUTGOING;
                session.connectionState = EConnectionState.INITIATED;
                session.connectionSubState = EConnectionState.INITIATED;




            }
            catch (Exception ex) { CLogger.Error(ex); }
            this.UpdateGenericCCo(session, true);
            return 0;
        }
        //
        // return from onInviteSessionProgress callback event, When the call callee is ringing interlocutor side device(A), that user will receive the call with ringing, then this callback will be called.
        //
        public int onInviteSessionProgress(long sessionId, string audioCodecNames, string videoCodecNames, bool existsEarlyMedia, bool existsAudio, bool existsVideo, string sipMessage)
        {
            // Ignores unknown sessions. It marks the session active, records whether early media
            // is present, and publishes it as an outgoing ringing call with an ongoing CCO.
            CLogger.Debug("onInviteSessionProgress() \r\n " + sipMessage);
            SessionExt session = null;

            try
            {
                if (_callSessions.ContainsKey(sessionId))
                {
                    session = _callSessions[sessionId];
                }

                if (session == null)
                {
                    return 0;
                }

                // The active flag lets UnInit hang the session up instead of rejecting it.
                _callSessions[sessionId].setSessionState(true);
                _callSessions[sessionId].setEarlyMeida(existsEarlyMedia);

                session.eccoState = ECCoState.CALL_ONGOING;
                session.eccoType = ECCoType.DEFAULT;
                session.connectionDirection = EConnectionDirection.OUTGOING;
                session.connectionState = EConnectionState.INITIATED;
                session.connectionSubState = EConnectionState.UNKNOWN;
            }
            catch (Exception ex) { CLogger.Error(ex); }
            this.UpdateGenericCCo(session, true);
            return 0;
        }
        //
        // return from onInviteRinging callback event, When the call callee is trying to ring, the PortSIP SDK will call the event, you can play the local ringing in this event.
        //
        public int onInviteRinging(long sessionId, string statusText, int statusCode, string sipMessage)
        {
            CLogger.Debug("onInviteRinging() \r\n " + sipMessage);
            SessionExt session = null;
            try
            {
                if (_callSessions.ContainsKey(sessionId))
                {
                    session = _callSessions[sessionId];
                }

                if (session == null)
                {
                    return 0;
                }

                // Ringing keeps the call outgoing and INITIATED and records any Diversion user
                // from the response.
                bool early = _callSessions[sessionId].hasEarlyMedia();

                session.eccoState = ECCoState.CALL_INITIATED;
                session.eccoType = ECCoType.DEFAULT;
                session.connectionDirection = EConnectionDirection.OUTGOING;
                session.connectionState = EConnectionState.INITIATED ; 
                session.connectionSubState = EConnectionState.INITIATED;


                // A response without headers throws here and skips the publish, which is inside
                // the same try.
                SIPMessage sipMsg = sipParser.parse(sipMessage.ToString());

                var diversionHeader = sipMsg.getDiversion();
                if (diversionHeader != null)
                {
                    session.diversion = diversionHeader.getAddress().getUser();
                }



                this.UpdateGenericCCo(session, true);
            }
            catch (Exception ex) { CLogger.Error(ex); }
            return 0;
        }
        //
        // return from onInviteAnswered callback event when the call has been answered. 
        //
        public int onInviteAnswered(long sessionId, string callerDisplayName, string caller, string calleeDisplayName, string callee, string audioCodecNames, string videoCodecNames, bool existsAudio, bool existsVideo, string sipMessage)
        {
            CLogger.Debug("onInviteAnswered() \r\n " + sipMessage);

            SessionExt session = null;

            if (_callSessions.ContainsKey(sessionId))
            {
                session = _callSessions[sessionId];
            }

            if (session == null)
            {
                return 0;
            }

            // Only records that the session is active and ends any refer marker; the published
            // state changes later, in onInviteConnected.
            _callSessions[sessionId].setSessionState(true);
            if (_callSessions[sessionId].isReferCall())
            {
                _callSessions[sessionId].setReferCall(false, 0);
            }

            return 0;
        }
        //
        // return from onInviteFailure callback event when failed to call.
        //
        public int onInviteFailure(long sessionId, string reason, int code, string sipMessage)
        {
            CLogger.Debug("onInviteFailure() \r\n " + sipMessage);

            SessionExt session = null;

            if (_callSessions.ContainsKey(sessionId))
            {
                session = _callSessions[sessionId];
            }

            if (session == null)
            {
                return 0;
            }

            // Refer calls look up their origin session, but the result is not used further.
            if (_callSessions[sessionId].isReferCall())
            {
                SessionExt originCallSession = _callSessions[session.getOriginCallSessionId()];
            }

            // Runs in the background: it publishes the call as FAILED, waits five seconds, then
            // publishes it cleared and removes it. The SDK callback returns at once.
            Task.Run(async () =>
            {
                session.eccoState = ECCoState.CALL_INITIATED;
                session.eccoType = ECCoType.DEFAULT;
                session.connectionDirection = EConnectionDirection.OUTGOING;
                session.connectionState = EConnectionState.FAILED;
                this.UpdateGenericCCo(session, true);

                await Task.Delay(5000);

                // A message goes out for final 4xx and 5xx codes except 487. Example: 486 sends
                // "id||caller|FAILED"; 487 and 603 send nothing.
                if (code >= 400 && code < 600 && code != 487)
                {
                    string to = _callSessions[sessionId]?.caller ?? "";
                    EConnectionState causedEvent = _callSessions[sessionId]?.connectionState ?? EConnectionState.UNKNOWN;
                    CLogger.Debug($"{sessionId} || {to} || {causedEvent}");
                    CMessengerManager.SOFTPHONE_PLAINMESSAGE.Send($"{sessionId}|{""}|{to}|{causedEvent}");
                }

                // The clear after the pause lets the session and its records go, and removeCall
                // may end an empty conference.
                session.connectionState = EConnectionState.DISCONNECTED;
                session.eccoState = ECCoState.CALL_CLEARED;
                this.UpdateGenericCCo(session, true);
                this.removeCall(sessionId);
            });
            return 0;
        }
        //
        //Updating Call failure
        //
        public int onInviteUpdated(long sessionId, string audioCodecNames, string videoCodecNames, bool existsAudio, bool existsVideo, bool existsScreen, string sipMessage)
        {
            CLogger.Debug("onInviteUpdated() \r\n " + sipMessage);

            SessionExt session = null;

            if (_callSessions.ContainsKey(sessionId))
            {
                session = _callSessions[sessionId];
            }

            if (session == null)
            {
                return 0;
            }

            // The parsed message is not used; the session is republished as it stands.
            var sipMsg = sipParser.parse(sipMessage.ToString());

            UpdateGenericCCo(session, true);

            return 0;
        }
        //
        // return from onInviteConnected callback event, when the call has been established, the caller can hear the caller media and also the callee can hear the caller media.
        //
        public int onInviteConnected(long sessionId)
        {
            CLogger.Debug("onInviteConnected()");
            SessionExt session = null;

            if (_callSessions.ContainsKey(sessionId))
            {
                session = _callSessions[sessionId];
            }

            if (session == null)
            {
                return 0;
            }

            // ONHOLD is this code's established state: it offers Hold and Release and makes the
            // call the target of getEstablishedSession.
            session.eccoState = ECCoState.CALL_ONGOING;
            session.connectionState = EConnectionState.ONHOLD;
            this.UpdateGenericCCo(session, true);
            return 0;
        }
        //
        // return from onInviteBeginingForward callback event, SIP Server has received 302 moved message from SIP Server.
        //
        public int onInviteBeginingForward(string forwardTo)
        {
            CLogger.Debug("onInviteBeginingForward()");
            string.Concat("Call has been forwarded to: ", forwardTo);
            return 0;
        }
        //
        // return from onInviteClosed callback event when the opponent ends the call, or role back the call.
        //
        public int onInviteClosed(long sessionId, string sipMessage)
        {
            CLogger.Debug("onInviteClosed() \r\n " + sipMessage);
            try
            {
                SessionExt session = null;

                if (_callSessions.ContainsKey(sessionId))
                {
                    session = _callSessions[sessionId];
                }

                if (session == null)
                {
                    return 0;
                }

                this.UpdateCallQOS(session);

                // Remote hangup: publish the call cleared, then drop its records. removeCall ends
                // the conference if this was its last member.
                session.connectionState = EConnectionState.DISCONNECTED;
                session.eccoState = ECCoState.CALL_CLEARED;
                this.UpdateGenericCCo(session, true);
                removeCall(sessionId);
            }
            catch (Exception ex) { CLogger.Error(ex); }
            return 0;
        }
        //
        // onDialogStateUpdated
        // This event will be fired when the subscriptor received a Dialog-Info NOTIFY message.
        // And call SetDialogAppearanceEvent to set enabled.
        //
        public int onDialogStateUpdated(string BLFMonitoredUri, string BLFDialogState, string BLFDialogId, string BLFDialogDirection)
        {
            string.Concat("The user " + BLFMonitoredUri, " dialog state is updated: ", BLFDialogState, ", dialog id: ", BLFDialogId, ", direction: ", BLFDialogDirection);
            return 0;
        }
        //
        // return from onRemoteHold callback event when the remote party call held. 
        //
        public int onRemoteHold(long sessionId)
        {
            SessionExt session = null;

            if (_callSessions.ContainsKey(sessionId))
            {
                session = _callSessions[sessionId];
            }

            return 0;
        }
        //
        // return from onRemoteUnHold callback event when the remote party call retrieve from held.
        //
        public int onRemoteUnHold(long sessionId, string audioCodecNames, string videoCodecNames, bool existsAudio, bool existsVideo)
        {
            SessionExt session = null;

            if (_callSessions.ContainsKey(sessionId))
            {
                session = _callSessions[sessionId];
            }

            return 0;
        }
        //
        // return from onReceivedRefer callback event when received a refer call message.
        //
        public int onReceivedRefer(long sessionId, long referId, string to, string referFrom, string referSipMessage)
        {
            CLogger.Debug($"onReceivedRefer sId={sessionId} referId={referId} to={to} from={referFrom} \r\n {referSipMessage}");

            SessionExt session =null ;

            if (_callSessions.ContainsKey(sessionId))
            {
                session = _callSessions[sessionId];
            }

            // A refer for an unknown session is rejected at once.
            if (session == null)
            {
                _sdkLib.rejectRefer(Convert.ToInt32(referId));
                return 0;
            }

            // Accepting the refer makes the SDK start a new session, whose id is returned; a
            // return of 0 or below leaves the old session untouched.
            int referSessionId = _sdkLib.acceptRefer(Convert.ToInt32(referId), referSipMessage);
            if (referSessionId > 0)
            {

                // The copy keeps caller, identity and other details for the new call, while the
                // original is cleared and removed under the old id.
                SessionExt session2 = CTools.CopyObject<SessionExt, SessionExt>(session);

                session.connectionState = EConnectionState.DISCONNECTED;
                session.eccoState = ECCoState.CALL_CLEARED;
                this.UpdateGenericCCo(session, true);
                removeCall(sessionId);

                // The copied session is stored and published under the new SDK id; an existing
                // session under that id is kept, not replaced.
                session2.setSessionId(referSessionId);
                if (!_callSessions.ContainsKey(referSessionId))
                {
                    _callSessions.TryAdd(referSessionId, session2);
                }

                UpdateGenericCCo(session2, true);
            }
            CLogger.Debug($"referSessionId={referSessionId}");
            return 0;
        }
        //
        // return from onReferAccepted callback event when accepted a refer call request.
        //
        public int onReferAccepted(long sessionId)
        {
            SessionExt session = null;

            if (_callSessions.ContainsKey(sessionId))
            {
                session = _callSessions[sessionId];
            }

            if (session == null)
            {
                return 0;
            }

            CLogger.Debug("Softphone onReferAccepted on session: {0}", session.getSessionId());
            return 0;
        }
        //
        // return from onReferRejected callback event when rejected a refer call request.
        //
        public int onReferRejected(long sessionId, string reason, int code)
        {
            CLogger.Debug($"sId={sessionId} reason={reason} code={code}");

            SessionExt session = null;

            if (_callSessions.ContainsKey(sessionId))
            {
                session = _callSessions[sessionId];
            }

            if (session == null)
            {
                return 0;
            }

            return 0;
        }
        //
        // return from onTransferTrying callback event
        //
        public int onTransferTrying(long sessionId)
        {
            CLogger.Debug($"sId={sessionId}");

            SessionExt session = null;

            if (_callSessions.ContainsKey(sessionId))
            {
                session = _callSessions[sessionId];
            }

            if (session == null)
            {
                return 0;
            }
            return 0;
        }
        //
        // return from onTransferRinging callback event
        //
        public int onTransferRinging(long sessionId)
        {
            CLogger.Debug($"sId={sessionId}");

            SessionExt session = null;

            if (_callSessions.ContainsKey(sessionId))
            {
                session = _callSessions[sessionId];
            }

            if (session == null)
            {
                return 0;
            }
            return 0;
        }
        //
        // return from onACTVTransferSuccess callback event when the refer call send by this PortSIP SDK SUCCESS.
        //
        public int onACTVTransferSuccess(long sessionId)
        {
            SessionExt session = null;

            if (_callSessions.ContainsKey(sessionId))
            {
                session = _callSessions[sessionId];
            }

            if (session == null)
            {
                return 0;
            }

            CLogger.Debug($"sId={sessionId}");
            // The transferred call is hung up locally, then published cleared and removed.
            _sdkLib.hangUp(_callSessions[sessionId].getSessionId());

            session.connectionState = EConnectionState.DISCONNECTED;
            session.eccoState = ECCoState.CALL_CLEARED;
            this.UpdateGenericCCo(session, true);
            removeCall(sessionId);
            return 0;
        }
        //
        // return from onACTVTransferFailure callback event when the refer call fail.
        //
        public int onACTVTransferFailure(long sessionId, string reason, int code)
        {
            CLogger.Debug($"sId={sessionId} reason={reason} code={code}");
            SessionExt session = null;

            if (_callSessions.ContainsKey(sessionId))
            {
                session = _callSessions[sessionId];
            }

            if (session == null)
            {
                return 0;
            }
            return 0;
        }

        //
        // return from onReceivedSignaling callback event, you can get the SIP signaling message in this event. 
        //
        public int onReceivedSignaling(long sessionId, string signaling)
        {
            SessionExt session = null;

            CLogger.Debug($"sid={sessionId} onReceivedSignaling begin -----------------------------------------------");
            CLogger.Debug("\r\n" + signaling);
            CLogger.Debug($"sid={sessionId} onReceivedSignaling end -------------------------------------------------");

            if (_callSessions.ContainsKey(sessionId))
            {
                session = _callSessions[sessionId];
            }

            try
            {
                // Every received signal is parsed. MESSAGE requests are forwarded even when they
                // belong to no known session.
                var sipMsg = sipParser.parse(signaling.ToString());
                Console.WriteLine(sipMsg.getCSeq().getMethod());
                // The body is sent as "id|body|to", taking the id and caller from the first entry
                // the session map enumerates, or 0 and empty when there are no calls.
                if (sipMsg.getCSeq().getMethod() == "MESSAGE")
                {
                    var body = sipMsg.getMessageContent();
                    long id = _callSessions?.FirstOrDefault().Key ?? 0;
                    string to = _callSessions?.FirstOrDefault().Value?.caller ?? "";
                    CLogger.Debug($"{id}|{body}|{to}|To Bytes to ASCII text: {CTools.Correct(body)}");
                    CMessengerManager.SOFTPHONE_PLAINMESSAGE.Send($"{id}|{body}|{to}");
                }

                if(session == null)
                {
                    return 0;
                }

                // An Identity header on an UPDATE or re-INVITE replaces the session's caller and
                // identity. The new values appear at the session's next publish, since no update
                // is triggered here.
                if (sipMsg.getCSeq().getMethod() == "UPDATE" || sipMsg.getCSeq().getMethod() == "INVITE")
                {
                    sipMsg.getFrom().getAddress().getUser();

                    var identityHeader = sipMsg.getIdentity();
                    if (identityHeader != null)
                    {
                        session.caller = identityHeader.getAddress().getUser();
                        session.calleeDisplayName = "";
                        session.identity = identityHeader.getAddress().getDisplayName();

                    }
                }
            }
            catch (Exception ex) { CLogger.Error(ex); }
            return 0;
        }
        //
        // return from onSendingSignaling callback event, you can get the SIP signaling message in this event. 
        //
        public int onSendingSignaling(long sessionId, string signaling)
        {
            CLogger.Debug("onSendingSignaling begin -----------------------------------------------");
            CLogger.Debug("\r\n" + signaling);
            CLogger.Debug("onSendingSignaling end -------------------------------------------------");
            return 0;
        }
        //
        // return from onWaitingVoiceMessage callback event, when receive the voice mail notification.
        //
        public int onWaitingVoiceMessage(string messageAccount, int urgentNewMessageCount, int urgentOldMessageCount, int newMessageCount, int oldMessageCount)
        {
            string.Concat(messageAccount, " has voice message.");
            return 0;
        }
        //
        // return from onWaitingFaxMessage callback event, when receive the FAX mail notification.
        //
        public int onWaitingFaxMessage(string messageAccount, int urgentNewMessageCount, int urgentOldMessageCount, int newMessageCount, int oldMessageCount)
        {
            string.Concat(messageAccount, " has FAX message.");
            return 0;
        }

        //
        // return from onRecvDtmfTone callback event when received the DTMF keypad message. 
        //
        public int onRecvDtmfTone(long sessionId, int tone)
        {
            SessionExt session = null;

            if (_callSessions.ContainsKey(sessionId))
            {
                session = _callSessions[sessionId];
            }

            if (session == null)
            {
                return 0;
            }
            tone.ToString();
            switch (tone)
            {
                case 10:
                    break;

                case 11:
                    break;

                case 12:
                    break;

                case 13:
                    break;

                case 14:
                    break;

                case 15:
                    break;

                case 16:
                    break;
            }
            return 0;
        }


        //
        // return from onPresenceRecvSubscribe callback event, when received a new SUBSCRIBE message.
        //
        public int onPresenceRecvSubscribe(long subscribeId, string fromDisplayName, string from, string subject)
        {
            return 0;
        }


        //
        // return from onPresenceOnline callback event, when received a new contact online state.
        //
        public int onPresenceOnline(string fromDisplayName, string from, string stateText)
        {
            return 0;
        }

        // onPresenceOffline callback event, when received a new contact offline state.
        //
        public int onPresenceOffline(string fromDisplayName, string from)
        {
            return 0;
        }


        //
        // return from onRecvOptions callback event, when this PortSIP SDK received a OPTIONS SIP message. 
        //
        public int onRecvOptions(string optionsMessage)
        {
            return 0;
        }

        //
        // return from onRecvInfo callback event, when received new INFO SIP message.
        //
        public int onRecvInfo(string infoMessage)
        {
            string.Concat("Received a INFO message: ", infoMessage.ToString());
            return 0;
        }


        //
        // return from onRecvNotifyOfSubscription callback event, when received a SIP NOTIFY message.
        //
        public int onRecvNotifyOfSubscription(long subscribeId, string notifyMsg, byte[] contentData, int contentLenght)
        {
            return 0;
        }

        // onSubscriptionFailure callback event, when subscribe failure.
        //
        public int onSubscriptionFailure(long subscribeId, int statusCode)
        {
            return 0;
        }

        //
        // onSubscriptionTerminated callback event, when the subscribe is terminated.
        //
        public int onSubscriptionTerminated(long subscribeId)
        {
            return 0;
        }

        //
        // return from onRecvMessage callback event when received a MESSAGE message (instant message). 
        //
        public int onRecvMessage(long sessionId, string mimeType, string subMimeType, byte[] messageData, int messageDataLength)
        {
            SessionExt session = null;

            CLogger.Debug($"sessionId={sessionId} messageDataLength={messageDataLength}");

            if (_callSessions.ContainsKey(sessionId))
            {
                session = _callSessions[sessionId];
            }

            if (session == null)
            {
                return 0;
            }

            // Only text/plain bodies are decoded, with the system default code page, and logged.
            if (mimeType == "text" && subMimeType == "plain")
            {
                // text message
                string messageContent = getString(messageData);

                CLogger.Debug($"sessionId={sessionId} messageText={messageContent}");
            }
            CLogger.Debug("mime=" + mimeType + " subMimeType=" + subMimeType);

            return 0;
        }

        //
        // return from onRecvOutOfDialogMessage callback event when received a MESSAGE message (out of dialog instant message)
        //
        public int onRecvOutOfDialogMessage(string fromDisplayName, string from, string toDisplayName, string to, string mimeType, string subMimeType, byte[] messageData, int messageDataLength, string sipMessage)
        {

            string.Concat("Received a message(out of dialog) from ", from);
            if (mimeType == "text" && subMimeType == "plain")
            {
                // text message
                string messageContent = getString(messageData);
            }

            return 0;
        }

        //
        // return from onSendMessageSuccess callback event when the outgoing SMS message is successful. 
        //
        public int onSendMessageSuccess(long sessionId, long messageId)
        {
            return 0;
        }

        //
        // return from onSendMessageFailure callback event when the outgoing SMS message is  fail. 
        //
        public int onSendMessageFailure(long sessionId, long messageId, string reason, int code)
        {
            return 0;
        }

        //
        // return from onOutOfDialogMessageSuccess callback event when the outgoing SMS message is successful. 
        //
        public int onSendOutOfDialogMessageSuccess(long messageId, string fromDisplayName, string from, string toDisplayName, string to)
        {
            return 0;
        }

        //
        // return from onSendOutOfDialogMessageFailure callback event when the outgoing SMS message is fail. 
        //
        public int onSendOutOfDialogMessageFailure(long messageId, string fromDisplayName, string from,
            string toDisplayName, string to, string reason, int code)
        {
            return 0;
        }


        //   
        //
        // return from onPlayAudioFileFinished callback event, when play audio file finished, you can get the file name, 
        // if SIP call still established, you can invoke the PortSIP_playAudioFileToRemote function to play this file to remote.
        // If you invoke PortSIP_playAudioFileToRemote function last time then didn't invoke stopPlayAudioFileToRemote function, 
        // you should repeating invoke PortSIP_playAudioFileToRemote function to play the file until call finished. 
        //
        public int onPlayAudioFileFinished(long sessionId, string fileName)
        {
            if (_callSessions.ContainsKey(sessionId))
            {
                var session = _callSessions[sessionId];
            }
            return 0;
        }

        //
        // return from onPlayAVFileFinished callback event when play video file finished, you can get the file name, 
        // if SIP call still established, you can invoke the PortSIP_playVideoFileToRemote function to play this file to remote.
        // If you invoke PortSIP_playVideoFileToRemote function last time then didn't invoke stopPlayVideoFileToRemote function, 
        // you should repeating invoke PortSIP_playVideoFileToRemote function to play the file until call finished. 
        //
        public int onPlayVideoFileFinished(long sessionId)
        {
            if (_callSessions.ContainsKey(sessionId))
            {
                var session = _callSessions[sessionId];
            }
            return 0;
        }


        // onRTPPacketCallback callback event, when remote audio RTP packet real-time call back.
        //
        public int onRTPPacketCallback(long sessionId, int mediaType, PortSIP.DIRECTION_MODE direction, byte[] RTPPacket, int packetSize)
        {
            // RTP packets are handed to the audio manager together with their size and direction.
            _audioManager.WriteG711SFSample(RTPPacket, packetSize, (int)direction);
            Console.WriteLine($"onRTP: m: {mediaType}, d: {direction}, s: {packetSize}");
            return 0;
        }

        //
        // onPlayAudioFrameWhenMixingStreams callback event will be triggered while mixing stream
        //
        public int onAudioRawCallback(long sessionId, int callbackType, byte[] data, int dataLength, int samplingFreqHz)
        {
            // Raw mixed audio frames go to the audio manager with their callback type and sample
            // rate.
            _audioManager.WritePCMSFSample(data, dataLength, callbackType, samplingFreqHz);
            Console.WriteLine($"onAudioRawCallback: {sessionId},t: {callbackType}, f: {samplingFreqHz}");
            return 0;
        }

        //
        // onVideoRawCallback callback each video frame real-time.
        //
        public int onVideoRawCallback(long sessionId, int callbackType, int width, int height, byte[] data, int dataLength)
        {
            return 0;
        }

        //
        // onVideoDecoderCallback callback if video received
        //
        public int onVideoDecoderCallback(long sessionId, int width, int height, int framerate, int bitrate)
        {
            return 0;
        }

        // onScreenRawCallback callback each screen image frame real-time.
        //
        public int onScreenRawCallback(IntPtr callbackObject, long sessionId, int callbackType, int width, int height, byte[] data, int dataLength)
        {
            return 0;
        }

        //
        // onFileFinished callback event, when playFileToRemte() or resamplePCMFileToPCMFile()  or resampleWaveFileToWaveFileAsync() play finished.
        //
        public int onPlayFileFinished(int sessionId, string fileName)
        {
            return 0;
        }

        //
        // onStatistics callback event, when got call statistics, Android NdkC SDK only. 
        //
        public int onStatistics(int sessionId, string stat)
        {
            return 0;
        }
        #endregion
        #region Session Management
        /// <summary>
        /// The int id is converted to the long key; an unknown id returns null.
        /// </summary>
        public SessionExt getSession(int sessionId)
        {
            SessionExt session = null;

            if (_callSessions.ContainsKey(sessionId))
            {
                session = _callSessions[sessionId];
            }

            return session;
        }
        /// <summary>
        /// Returns whichever session the map enumerates first, or null when there are none.
        /// </summary>
        private SessionExt getFirstSession()
        {
            SessionExt session = null;
            if (_callSessions.Count > 0)
            {
                session = _callSessions.Values.ElementAt(0);
            }
            return session;
        }
        /// <summary>
        /// First session whose id differs from the given one; TransferCallSip uses it as the
        /// transfer destination when none is named.
        /// </summary>
        public SessionExt getSessionNot(int sessionId)
        {
            return _callSessions.Values.Where(s => s.getSessionId() != sessionId).FirstOrDefault();
        }
        /// <summary>
        /// Established calls are in ONHOLD in this code; only the first one found is returned.
        /// </summary>
        public SessionExt getEstablishedSession()
        {
            return _callSessions.Values.Where(s => s.connectionState == EConnectionState.ONHOLD).FirstOrDefault();
        }
        /// <summary>
        /// Everything that holds the line: anything not disconnected and not unknown, except
        /// incoming calls still ringing.
        /// </summary>
        public SessionExt[] getOccupiedSessions()
        {
            return _callSessions.Values.Where(s => s.connectionState != EConnectionState.DISCONNECTED && !(s.connectionState == EConnectionState.INITIATED && s.connectionDirection == EConnectionDirection.INCOMMING) && s.connectionState != EConnectionState.UNKNOWN).ToArray();
        }
        /// <summary>
        /// Calls held from this side (REMOTEHELD); used for transfer and conference actions and for
        /// joining a conference.
        /// </summary>
        public SessionExt[] getHeldSessions()
        {
            return _callSessions.Values.Where(s => s.connectionState == EConnectionState.REMOTEHELD).ToArray();
        }
        /// <summary>
        /// All ringing calls, in both directions.
        /// </summary>
        public SessionExt[] getDeliveredSessions()
        {
            return _callSessions.Values.Where(s => s.connectionState == EConnectionState.INITIATED).ToArray();
        }
        /// <summary>
        /// Only incoming ringing calls; the toolkit queue commands act on the first of them.
        /// </summary>
        public SessionExt[] getDeliveredInSessions()
        {
            return _callSessions.Values.Where(s => s.connectionState == EConnectionState.INITIATED && s.connectionDirection == EConnectionDirection.INCOMMING).ToArray();
        }
        /// <summary>
        /// The first outgoing ringing call; UnHoldCallSip releases it before resuming a held call.
        /// </summary>
        public SessionExt getDeliveredOutSession()
        {
            return _callSessions.Values.Where(s => s.connectionState == EConnectionState.INITIATED && s.connectionDirection == EConnectionDirection.OUTGOING).FirstOrDefault();
        }
        /// <summary>
        /// Conference members: INUSE while the conference runs, INCONFERENCE while it is held.
        /// </summary>
        public SessionExt[] getConfSessions()
        {
            return _callSessions.Values.Where(s => s.connectionState == EConnectionState.INUSE || s.connectionState == EConnectionState.INCONFERENCE).ToArray();
        }
        /// <summary>
        /// Returns null until the conference CCO has been created.
        /// </summary>
        public CGenericCCo getConfCCo()
        {
            CGenericCCo conferenceCCO = null;
            if (this.genericCCos.ContainsKey((Int64)this.conferenceId))
            {
                conferenceCCO = this.genericCCos[(Int64)this.conferenceId];
            }
            return conferenceCCO;
        }

        /// <summary>
        /// True for an empty session map as well, because All over no items is true.
        /// </summary>
        public bool isAllSessionCleared()
        {
            return this._callSessions.Values.All(s => s.connectionState == EConnectionState.DISCONNECTED || s.connectionState == EConnectionState.UNKNOWN);
        }

        public void removeSession(int id)
        {
            SessionExt s;
            this._callSessions.TryRemove(id, out s);
        }

        #endregion
        #region ISoftphone Interface

        public void MakeCall(string number, CContactExt contactExt)
        {
            MakeCallSip(number, contactExt);
        }

        public void MakeCallSip(string number, CContactExt contactExt = null)
        {
            // Starts the asynchronous dial through TaskMonitor and returns without waiting for it.
            TaskMonitor.Create(() => MakeCallSipAsync(number, contactExt), null, null, null, true, null, false);
        }

        public async Task MakeCallSipAsync(string number, CContactExt contactExt = null)
        {
            // Dialing needs an initialized and registered SDK, a non-empty number and a free line.
            if (!this._SIPInited || !this._SIPLogined)
            {
                CLogger.Debug("Softphone not initialized or registrered.");
                return;
            }

            if (number.Length <= 0)
            {
                CLogger.Debug("Makecall to phone number is empty.");
                return;
            }

            if (_callSessions.Count == MAX_LINES)
            {
                CLogger.Debug($"Softphone too mutch calls.");
                return;
            }

            try
            {
                // Before dialing, the current established call is held, and a running conference
                // is held too.
                SessionExt established = this.getEstablishedSession();
                if (established != null)
                {
                    this.HoldCallSip(established.getSessionId().ToString(), string.Empty);
                }
                if (this.inConference == true)
                {
                    this.HoldConferenceCallSip();
                }


                // Numbers without '@' are normalized by the web service and then resolved once so
                // the directory cache holds them. SIP URIs are dialed as given.
                if (!number.Contains("@"))
                {
                    number = await WebServicesManager.Toolkit.TWS_NormalizeNumberAsync(myUser.Token.Guid, number);
                    directoryCacheManager.ResolveNumber(number);
                }

                bool contactHeaderAddUser = true;
                bool recvonly = false;
                // The SDK returns the new session id, or 0 or below on failure.
                int sessionId = _sdkLib.call(number, contactHeaderAddUser, recvonly);

                // A failed call creates no session and publishes nothing.
                if (sessionId <= 0)
                {
                    CLogger.Debug($"Softphone Failed to call : {sessionId}");
                    return;
                }



                SessionExt session = null;

                // If a callback has already created the session for this id, it is reused and its
                // state overwritten below.
                if (!_callSessions.ContainsKey(sessionId))
                {
                    session = new SessionExt();
                    session.setSessionId(sessionId);
                    _callSessions.TryAdd(sessionId, session);
                }

                session = _callSessions[sessionId];

                session.eccoState = ECCoState.CALL_INITIATED;
                session.eccoType = ECCoType.DEFAULT;
                session.connectionDirection = EConnectionDirection.OUTGOING;
                // PROCEEDING keeps this call unpublished until onInviteTrying changes it to
                // INITIATED.
                session.connectionState = EConnectionState.PROCEEDING;
                session.connectionSubState = EConnectionState.INITIATED;
                session.calleeDisplayName = string.Empty;
                // The dialed number is stored as the caller, so UpdateGenericCCoFromSession
                // resolves and shows the called party.
                session.caller = number;
                session.callerDisplayName = string.Empty;

                this.UpdateGenericCCo(session, true);
            }
            catch (Exception ex) { CLogger.Error(ex); }
        }


        public void AnswerCall(string connectionId, bool enabledVideo)
        {
            AnswerCallSip(connectionId, enabledVideo);
        }
        /// <summary>
        /// Answers a known session after holding the current established call and any running
        /// conference. When the SDK refuses, the call is published cleared and removed.
        /// </summary>
        public void AnswerCallSip(string connectionId, bool enabledVideo, bool fromCallkit = false)
        {
            if (!this._SIPInited || !this._SIPLogined)
            {
                return;
            }

            SessionExt session = this.getSession(Convert.ToInt32(connectionId));

            if (session == null)
            {
                return;
            }

            try
            {
                SessionExt established = this.getEstablishedSession();
                if (established != null)
                {
                    this.HoldCallSip(established.getSessionId().ToString(), string.Empty);
                }
                if (this.inConference == true)
                {
                    this.HoldConferenceCallSip();
                }

                // The result from the SDK is the only success check; the state after a successful
                // answer comes from onInviteConnected.
                int errorCode = this._sdkLib.answerCall(session.getSessionId(), enabledVideo);
                if (errorCode != 0)
                {
                    session.connectionState = EConnectionState.DISCONNECTED;
                    session.eccoState = ECCoState.CALL_CLEARED;
                    UpdateGenericCCo(session, true);
                    this.removeCall(Convert.ToInt32(connectionId));
                }
            }
            catch (Exception ex) { CLogger.Error(ex); }

        }


        /// <summary>
        /// Records the established session, whatever connectionId is given. Files go into a
        /// TWS_Recorder folder under the temp path, named record_ plus date and time, and both
        /// sides are recorded as WAVE. It returns the full .wav path, or null when nothing is
        /// recording.
        /// </summary>
        public string StartCallRecord(string connectionId)
        {
            if (!this._SIPInited || !this._SIPLogined)
            {
                return null;
            }

            SessionExt established = this.getEstablishedSession();

            if (established == null)
            {
                return null;
            }



            try
            {
                DateTime now = DateTime.Now;

                // The record is a wav file named ex: "record_140101_150101.wav"
                string fileName = $"record_{now:yyMMdd_HHmmss}";

                // The path where the recorded file is saved
                string recPath = Path.Combine(Path.GetTempPath(), "TWS_Recorder");
                // The folder is created on demand, so the first recording also works on a fresh
                // machine.
                if (!Directory.Exists(recPath))
                {
                    Directory.CreateDirectory(recPath);
                }

                // Only a return of 0 from startRecord counts as started.
                if (_sdkLib.startRecord(established.getSessionId(), recPath, fileName, false, PortSIP.AUDIO_RECORDING_FILEFORMAT.FILEFORMAT_WAVE, PortSIP.RECORD_MODE.RECORD_BOTH, PortSIP.VIDEOCODEC_TYPE.VIDEO_CODE_NONE, PortSIP.RECORD_MODE.RECORD_NONE) == 0)
                {
                    CLogger.Info("Start Recording conversation");
                    return Path.Combine(recPath, fileName + ".wav");
                }

               
            }
            catch (Exception ex) { CLogger.Error(ex); }

            return null;
        }

        /// <summary>
        /// Stops recording on the established session, whatever connectionId is given.
        /// </summary>
        public void StopCallRecord(string connectionId)
        {
            if (!this._SIPInited || !this._SIPLogined)
            {
                return;
            }

            SessionExt established = this.getEstablishedSession();

            if (established == null)
            {
                return;
            }

            try
            {
                int nRet = _sdkLib.stopRecord(established.getSessionId());
                if (nRet == 0)
                {
                    CLogger.Info("Stop Record conversation");
                }
            }
            catch(Exception ex) {
                CLogger.Error(ex);
            }


        }
        /// <summary>
        /// Device numbers starting with "sip" go to the collaboration manager; all others go to the
        /// SDK session path.
        /// </summary>
        public void ReleaseCall(string connectionId, string deviceNumber)
        {
            if(deviceNumber.StartsWith("sip")){
                _softPhoneManager_Collab.ReleaseCallSip(connectionId, deviceNumber);
            }else{
                ReleaseCallSip(connectionId, deviceNumber);
            }
        }
        /// <summary>
        /// Hangs up a known session. Conference members are taken out of the SDK conference first.
        /// The call is then published cleared and removed, which may end an empty conference.
        /// </summary>
        public void ReleaseCallSip(string connectionId, string deviveNumber)
        {
            if (!this._SIPInited || !this._SIPLogined)
            {
                return;
            }

            try
            {
                var iConnectionId = Convert.ToInt32(connectionId);
                SessionExt session = this.getSession(iConnectionId);
                CLogger.Debug($"connId={connectionId} - session null? {session == null} - connState={session?.connectionState.ToString() ?? ""}");
                if (session == null)
                {
                    return;
                }

                // INUSE marks a conference member; held conference members (INCONFERENCE) are hung
                // up without being removed first.
                if (session.connectionState == EConnectionState.INUSE)
                {
                    this._sdkLib.removeFromConference(session.getSessionId());
                }

                this.UpdateCallQOS(session);
                this._sdkLib.hangUp(session.getSessionId());

                session.connectionState = EConnectionState.DISCONNECTED;
                session.eccoState = ECCoState.CALL_CLEARED;
                this.UpdateGenericCCo(session, true);
                removeCall(Convert.ToInt32(connectionId));


            }
            catch (Exception ex) { CLogger.Error(ex); }

        }

        public void RejectCall(string connectionId, string deviveNumber)
        {
            RejectCallSip(connectionId, deviveNumber);

        }

        /// <summary>
        /// Rejects a known session with SIP code 600 and publishes it cleared. It is not limited to
        /// ringing calls.
        /// </summary>
        public void RejectCallSip(string connectionId, string deviveNumber)
        {
            if (!this._SIPInited || !this._SIPLogined)
            {
                return;
            }

            try
            {
                SessionExt session = this.getSession(Convert.ToInt32(connectionId));
                if (session == null)
                {
                    return;
                }

                this._sdkLib.rejectCall(session.getSessionId(), 600);
                session.connectionState = EConnectionState.DISCONNECTED;
                session.eccoState = ECCoState.CALL_CLEARED;
                this.UpdateGenericCCo(session, true);
                removeCall(Convert.ToInt32(connectionId));
            }
            catch (Exception ex) { CLogger.Error(ex); }

        }

        /// <summary>
        /// Same "sip" prefix routing as ReleaseCall.
        /// </summary>
        public void HoldCall(string connectionId, string deviceNumber)
        {

            if(deviceNumber.StartsWith("sip")){
                _softPhoneManager_Collab.HoldCallSip(connectionId, deviceNumber);
            }else{
                HoldCallSip(connectionId, deviceNumber);
            }
        }
        
        public void UnHoldCall(string connectionId, string deviceNumber)
        {
            if(deviceNumber.StartsWith("sip")){
                _softPhoneManager_Collab.UnHoldCallSip(connectionId, deviceNumber);
            }else{
                UnHoldCallSip(connectionId, deviceNumber);
            }
        }

        /// <summary>
        /// Holds an established (ONHOLD) session and republishes it as REMOTEHELD with a
        /// CALL_HELDWITHINDICATION CCO. Other states and SDK failures change nothing.
        /// </summary>
        public void HoldCallSip(string connectionId, string deviceNumber)
        {
            if (!this._SIPInited || !this._SIPLogined)
            {
                CLogger.Debug("Softphone not initialized or registrered.");
                return;
            }

            try
            {
                SessionExt session = this.getSession(Convert.ToInt32(connectionId));
                if (session == null)
                {
                    return;
                }

                if (session.connectionState != EConnectionState.ONHOLD)
                {
                    CLogger.Debug("Softphone HoldCallSip on none established.");
                    return;
                }

                int nRet = this._sdkLib.hold(session.getSessionId());
                if (nRet != 0)
                {
                    CLogger.Debug("Softphone HoldCallSip Failed to hold.");
                    return;
                }
                // The state is only changed after the SDK accepted the hold.
                session.setHoldState(true);
                session.eccoState = ECCoState.CALL_HELDWITHINDICATION;
                session.connectionState = EConnectionState.REMOTEHELD;
                this.UpdateGenericCCo(session, true);
            }
            catch (Exception ex) { CLogger.Error(ex); }

        }

        /// <summary>
        /// Resumes a call held from this side. It first holds the current established call and any
        /// running conference, and releases an outgoing call still ringing, so only the resumed
        /// call is active.
        /// </summary>
        public void UnHoldCallSip(string connectionId, string deviceNumber)
        {
            if (!this._SIPInited || !this._SIPLogined)
            {
                CLogger.Debug("Softphone not initialized or registrered.");
                return;
            }

            try
            {
                SessionExt session = this.getSession(Convert.ToInt32(connectionId));
                if (session == null)
                {
                    return;
                }

                // Only REMOTEHELD sessions can be resumed here; any other state is logged and left
                // alone.
                if (session.connectionState != EConnectionState.REMOTEHELD)
                {
                    CLogger.Debug("Softphone UnHoldCallSip on none held.");
                    return;
                }

                SessionExt established = this.getEstablishedSession();
                if (established != null)
                {
                    this.HoldCallSip(established.getSessionId().ToString(), string.Empty);
                }
                if (this.inConference == true)
                {
                    this.HoldConferenceCallSip();
                }

                // Example: a held call plus an outgoing consultation call still ringing; resuming
                // the held call hangs up the ringing one.
                SessionExt delivered = this.getDeliveredOutSession();
                if (delivered != null)
                {
                    this.ReleaseCallSip(delivered.getSessionId().ToString(), deviceNumber);
                }

                // On SDK failure the earlier hold and release steps stay done and the session
                // keeps its held state.
                int nRet = this._sdkLib.unHold(session.getSessionId());
                if (nRet != 0)
                {
                    CLogger.Debug("Softphone UnHoldCallSip Failed to hold.");
                    return;
                }

                session.setHoldState(false);
                session.eccoState = ECCoState.CALL_ONGOING;
                session.connectionState = EConnectionState.ONHOLD;
                this.UpdateGenericCCo(session, true);
            }
            catch (Exception ex) { CLogger.Error(ex); }

        }

        public void SingleStepTransfer(string connectionId, string deviveNumber, string number)
        {
            SingleStepTransferSip(connectionId, deviveNumber, number);
        }

        /// <summary>
        /// Blind transfer of an established call: the target number is normalized when it has no
        /// '@' and sent in a REFER. Being async void, the caller cannot await it, and errors are
        /// only logged.
        /// </summary>
        public async void SingleStepTransferSip(string connectionId, string deviveNumber, string number)
        {
            if (!this._SIPInited || !this._SIPLogined)
            {
                CLogger.Debug("Softphone not initialized or registrered.");
                return;
            }

            try
            {
                SessionExt session = this.getSession(Convert.ToInt32(connectionId));
                if (session == null)
                {
                    return;
                }

                // Only established calls (ONHOLD) are transferred; ringing or held calls are
                // logged and skipped.
                if (session.connectionState != EConnectionState.ONHOLD)
                {
                    CLogger.Debug("Softphone SingleStepTransferSip on none established.");
                    return;
                }

                if (!number.Contains("@"))
                {
                    number = await WebServicesManager.Toolkit.TWS_NormalizeNumberAsync(myUser.Token.Guid, number);
                    directoryCacheManager.ResolveNumber(number);
                }

                int nRet = this._sdkLib.refer(session.getSessionId(), number);
                if (nRet != 0)
                {
                    CLogger.Debug("Softphone SingleStepTransferSip Failed.");
                }
            }
            catch (Exception ex) { CLogger.Error(ex); }

        }

        public void TransferCall(string sourceConnectionId, string deviveNumber, string destinationConnectionId, string destinationDeviceNumber)
        {
            TransferCallSip(sourceConnectionId, deviveNumber, destinationConnectionId, destinationDeviceNumber);
        }

        /// <summary>
        /// Transfers between two sessions. A null source id takes the first session, and a null
        /// destination takes any other session. How the transfer is sent depends on the source
        /// state.
        /// </summary>
        public void TransferCallSip(string sourceConnectionId, string deviveNumber, string destinationConnectionId, string destinationDeviceNumber)
        {

            if (!this._SIPInited || !this._SIPLogined)
            {
                CLogger.Debug("Softphone not initialized or registrered.");
                return;
            }

            try
            {
                SessionExt sessionSrc = null;
                if (sourceConnectionId == null)
                {
                    sessionSrc = this.getFirstSession();
                }
                else
                {
                    sessionSrc = this.getSession(Convert.ToInt32(sourceConnectionId));
                }
                if (sessionSrc == null)
                {
                    return;
                }

                SessionExt sessionDes = null;
                if (destinationConnectionId == null)
                {
                    sessionDes = this.getSessionNot(Convert.ToInt32(sessionSrc.getSessionId()));
                }
                else
                {
                    sessionDes = this.getSession(Convert.ToInt32(destinationConnectionId));
                }
                if (sessionDes == null)
                {
                    return;
                }

                // The source's caller number is the transfer target sent to the destination.
                string callerUsername = sessionSrc.caller;

                int nRet = 0;
                // An established source uses an attended REFER on the destination, naming the
                // source session.
                if (sessionSrc.connectionState == EConnectionState.ONHOLD)
                {
                    nRet = this._sdkLib.attendedRefer(sessionDes.getSessionId(), sessionSrc.getSessionId(), callerUsername);
                }
                else if (sessionSrc.connectionState == EConnectionState.INITIATED)
                {
                    // A ringing source sends a blind REFER of the destination to the source's
                    // caller, then releases the source after 100 ms. With a null source id
                    // Convert.ToInt32 gives 0, so that delayed release finds no session.
                    nRet = this._sdkLib.refer(sessionDes.getSessionId(), callerUsername);
                    Task.Delay(100).ContinueWith(a =>
                     {
                         this.ReleaseCallSip(sourceConnectionId, deviveNumber);
                     });

                }
                else
                {
                    // Any other source state refers the destination to the device number given by
                    // the caller.
                    nRet = this._sdkLib.refer(sessionDes.getSessionId(), deviveNumber);
                }

                if (nRet != 0)
                {
                    CLogger.Debug("Softphone TransferCallSip Failed to hold.");
                }

            }
            catch (Exception ex) { CLogger.Error(ex); }
        }

        public void DivertCall(string connectionId, string deviceNumber, string number)
        {
            DivertCallSip(connectionId, deviceNumber, number);
        }

        /// <summary>
        /// Factory passed to the cache so a missing "Q" entry is created with the queue key.
        /// </summary>
        public AutoAnswer createAutoAnswer(string queue)
        {
            AutoAnswer answer = new AutoAnswer(queue);
            return answer;
        }
        /// <summary>
        /// Caches an AutoAnswer under "Q" plus deviceFrom. The next ringing incoming call whose
        /// diversion (or, without one, caller) equals that number is answered automatically by
        /// UpdateGenericCCoConnexion.
        /// </summary>
        public void DivertCallFromQueue(string deviceFrom, string phoneTo, object GC)
        {
            try
            {
                var answerObject = CachingInSec.GetObjectFromCache<AutoAnswer>("Q" + deviceFrom, MAX_LINES, createAutoAnswer);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Starts the asynchronous divert through TaskMonitor and returns at once.
        /// </summary>
        public void DivertCallSip(string connectionId, string deviceNumber, string number)
        {
            TaskMonitor.Create(() => DivertCallSipAsync(connectionId, deviceNumber, number), null, null, null, true, null, false);
        }

        /// <summary>
        /// Diverts a known session to a normalized number. DivertMethod 0 forwards the call at
        /// once; any other value answers the call and leaves the REFER to
        /// UpdateGenericCCoConnexion.
        /// </summary>
        public async Task DivertCallSipAsync(string connectionId, string deviceNumber, string number)
        {
            if (!this._SIPInited || !this._SIPLogined)
            {
                CLogger.Debug("Softphone not initialized or registrered.");
                return;
            }

            try
            {
                SessionExt session = this.getSession(Convert.ToInt32(connectionId));
                if (session == null)
                {
                    return;
                }

                // Unlike dialing, the number is always normalized, even when it contains '@'.
                number = await WebServicesManager.Toolkit.TWS_NormalizeNumberAsync(myUser.Token.Guid, number);

                if (CParameters.Instance.DivertMethod.TypedValue == 0)
                {
                    // The Diversion header naming this device is added to all outgoing messages of
                    // the session before forwarding.
                    this._sdkLib.addSipMessageHeader(session.getSessionId(), "ALL", 1, "Diversion", "<sip:" + this.myDevice.Number + "@pbx.example>");

                    int nRet = this._sdkLib.forwardCall(session.getSessionId(), number);
                    if (nRet != 0)
                    {
                        CLogger.Debug("Softphone DivertCallSip Failed.");
                        return;
                    }

                    // A successful forward ends this side of the call, so it is published cleared
                    // and removed.
                    session.connectionState = EConnectionState.DISCONNECTED;
                    session.eccoState = ECCoState.CALL_CLEARED;
                    this.UpdateGenericCCo(session, true);
                    removeCall(Convert.ToInt32(connectionId));
                }
                else
                {
                    // The cached AutoDivertCall is picked up once the answered call reaches
                    // ONHOLD, and the REFER is then sent from UpdateGenericCCoConnexion.
                    CachingInSec.AddObjectInCache<AutoDivertCall>("DIVERT" + session.getSessionId().ToString(), MAX_LINES, new AutoDivertCall(session.getSessionId(), number));
                    this._sdkLib.answerCall(session.getSessionId(), false);
                }

            }
            catch (Exception ex) { CLogger.Error(ex); }
        }

        public void MakeConference(string connectionId, string heldConnectionId)
        {
            MakeConferenceCallSip(connectionId, heldConnectionId);
        }

        /// <summary>
        /// Builds or extends the audio conference. Without one, it creates it under a fixed
        /// conferenceId and moves the established call in. Every held call is then joined and
        /// resumed. Each moved call's own CCO is published cleared and removed before it becomes
        /// INUSE, and the conference CCO is rebuilt last.
        /// </summary>
        public void MakeConferenceCallSip(string connectionId, string heldConnectionId)
        {
            if (!this._SIPInited || !this._SIPLogined)
            {
                return;
            }

            try
            {
                SessionExt sessionEst = null;
                // An empty connectionId takes the established call; otherwise the given session is
                // used.
                if(string.IsNullOrEmpty(connectionId)){
                    sessionEst = this.getEstablishedSession();
                }else{
                    sessionEst = this.getSession(Convert.ToInt32(connectionId));
                }
                if (sessionEst == null)
                {
                    return;
                }

                // A running conference skips creation and only takes in the held calls.
                if (this.inConference == false)
                {
                    if (this._sdkLib.createAudioConference() == 0)
                    {
                        this.inConference = true;
                        this.conferenceId = 16776960;
                    }

                    this._sdkLib.joinToConference(sessionEst.getSessionId());

                    // Publishing the call as cleared first removes its standalone entry from the
                    // UI, because the session's cco type is still DEFAULT here.
                    sessionEst.connectionState = EConnectionState.DISCONNECTED;
                    sessionEst.eccoState = ECCoState.CALL_CLEARED;
                    this.UpdateGenericCCo(sessionEst, true);

                    CGenericCCo removed;
                    this.genericCCos.TryRemove(sessionEst.getSessionId(), out removed);

                    // INUSE is set after the publish, so getConfSessions now counts this call as a
                    // member.
                    sessionEst.connectionState = EConnectionState.INUSE;
                }

                // Every REMOTEHELD call joins and is resumed, so it becomes audible in the
                // conference.
                SessionExt[] held = this.getHeldSessions();
                foreach (SessionExt h in held)
                {
                    this._sdkLib.joinToConference(h.getSessionId());
                    this._sdkLib.unHold(h.getSessionId());

                    h.connectionState = EConnectionState.DISCONNECTED;
                    h.eccoState = ECCoState.CALL_CLEARED;
                    this.UpdateGenericCCo(h, true);

                    CGenericCCo removed;
                    this.genericCCos.TryRemove(h.getSessionId(), out removed);

                    h.connectionState = EConnectionState.INUSE;
                }

                // Members found by state are switched to the conference cco id and shown under the
                // conference CCO.
                this.UpdateGenericCCoConference(sessionEst);
            }
            catch (Exception ex) { CLogger.Error(ex); }

        }

        public void HoldConference(string connectionId, string deviceNumber)
        {
            HoldConferenceCallSip();
        }

        /// <summary>
        /// Holds every member of a running, ongoing conference, marks them INCONFERENCE, swaps the
        /// hold action for unhold and publishes the conference. Without a conference CCO the lookup
        /// throws and is only logged.
        /// </summary>
        public void HoldConferenceCallSip()
        {
            try
            {
                if (this.inConference == true)
                {
                    CGenericCCo conferenceCCO = this.genericCCos[this.conferenceId];

                    if (conferenceCCO.m_ccoState == ECCoState.CALL_ONGOING)
                    {
                        lock (_locker)
                        {
                            SessionExt[] sessions = this.getConfSessions();

                            if (sessions.Count() > 0)
                            {
                                foreach (SessionExt s in sessions)
                                {
                                    this._sdkLib.hold(s.getSessionId());
                                    // INCONFERENCE keeps held members visible to getConfSessions,
                                    // so UnHoldConferenceCallSip can find them.
                                    s.connectionState = EConnectionState.INCONFERENCE;
                                }
                            }

                            conferenceCCO.m_ccoState = ECCoState.CALL_HELDWITHINDICATION;
                            conferenceCCO.m_ccoType = ECCoType.CONFERENCE;
                            conferenceCCO.m_callAction.HoldConference = false;      conferenceCCO.m_callAction.UnholdConference = true;   conferenceCCO.m_callAction.DropConference = true;
                            sendGenericCCO(conferenceCCO);
                        }
                    }


                }
            }
            catch (Exception ex) { CLogger.Error(ex); }

        }

        public void UnHoldConference(string connectionId, string deviceNumber)
        {
            UnHoldConferenceCallSip();
        }

        /// <summary>
        /// Resumes a held conference: the established standalone call is held first, each
        /// INCONFERENCE member is resumed and set back to INUSE, and the conference CCO is
        /// published as ongoing again.
        /// </summary>
        public void UnHoldConferenceCallSip()
        {
            try
            {
                if (this.inConference == true)
                {
                    CGenericCCo conferenceCCO = this.genericCCos[this.conferenceId];

                    if (conferenceCCO.m_ccoState == ECCoState.CALL_HELDWITHINDICATION)
                    {
                        lock (_locker)
                        {

                            SessionExt established = this.getEstablishedSession();
                            if (established != null)
                            {
                                int sessionId = established.getSessionId();
                                this.HoldCallSip(sessionId.ToString(), string.Empty);
                            }

                            SessionExt[] sessions = this.getConfSessions();

                            if (sessions.Count() > 0)
                            {
                                foreach (SessionExt s in sessions)
                                {
                                    // Only members held by HoldConferenceCallSip are resumed;
                                    // members already INUSE are left as they are.
                                    if (s.connectionState == EConnectionState.INCONFERENCE)
                                    {
                                        this._sdkLib.unHold(s.getSessionId());
                                        s.connectionState = EConnectionState.INUSE;
                                    }
                                }
                            }


                            conferenceCCO = this.genericCCos[this.conferenceId];
                            conferenceCCO.m_ccoState = ECCoState.CALL_ONGOING;
                            conferenceCCO.m_ccoType = ECCoType.CONFERENCE;
                            conferenceCCO.m_callAction.HoldConference = true;
                            conferenceCCO.m_callAction.UnholdConference = false;
                            conferenceCCO.m_callAction.DropConference = true;
                            sendGenericCCO(conferenceCCO);
                        }

                    }


                }
            }
            catch (Exception ex) { CLogger.Error(ex); }

        }

        public void DropConference(string connectionId, string deviceNumber)
        {
            ReleaseConferenceCallSip();
        }

        /// <summary>
        /// Hangs up every conference member, publishing each one cleared and removing it. The last
        /// removeCall destroys the SDK conference and its CCO and resets inConference.
        /// </summary>
        public void ReleaseConferenceCallSip()
        {

            try
            {
                if (this.inConference == true)
                {
                    lock (_locker)
                    {
                        SessionExt[] sessions = this.getConfSessions();

                        if (sessions.Count() > 0)
                        {
                            foreach (SessionExt s in sessions)
                            {
                                this._sdkLib.hangUp(s.getSessionId());

                                s.connectionState = EConnectionState.DISCONNECTED;
                                s.eccoState = ECCoState.CALL_CLEARED;
                                this.UpdateGenericCCo(s, true);
                                // Each removal is inside the loop, so the conference check in
                                // removeCall sees the member count drop to zero on the last pass.
                                removeCall(s.getSessionId());
                            }
                        }

                    }
                }

            }
            catch (Exception ex) { CLogger.Error(ex); }

        }

        public void AddToConference(string connectionId, string deviceNumber)
        {
            AddToConferenceCallSip(connectionId, deviceNumber);
        }

        /// <summary>
        /// Moves a known session into the running conference. Its standalone entry is published
        /// cleared first. Once the SDK join succeeds, it is marked as a conference member, the
        /// conference is resumed if held, and the conference CCO is rebuilt.
        /// </summary>
        public void AddToConferenceCallSip(string connectionId, string deviceNumber)
        {
            if (!this._SIPInited || !this._SIPLogined)
            {
                return;
            }

            try
            {
                SessionExt session = this.getSession(Convert.ToInt32(connectionId));
                if (session == null)
                {
                    return;
                }

                if (this.inConference == false)
                {
                    return;
                }

                // The clear is published before the join; if the join fails, the session stays
                // DISCONNECTED without being removed.
                session.connectionState = EConnectionState.DISCONNECTED;
                session.eccoState = ECCoState.CALL_CLEARED;
                UpdateGenericCCo(session, true);

                if (this._sdkLib.joinToConference(session.getSessionId()) == 0)
                {
                    session.connectionState = EConnectionState.INUSE;
                    session.eccoType = ECCoType.CONFERENCE;
                    session.ccoId = this.conferenceId;
                    // UnHoldConferenceCallSip only acts when the conference is held, so this
                    // resumes a held conference when a call is added.
                    this.UnHoldConferenceCallSip();
                    this.UpdateGenericCCoConference(session);
                }

            }
            catch (Exception ex) { CLogger.Error(ex); }

        }

        /// <summary>
        /// Reads the mute flag stored on the session; the SDK microphone state is not queried.
        /// </summary>
        public bool IsMuteCall(string connectionId)
        {
            SessionExt session = this.getSession(Convert.ToInt32(connectionId));
            return session.getMuteState();
        }

        /// <summary>
        /// Mutes the SDK microphone, which covers every call, and tells the headset.
        /// </summary>
        public void MuteCall(string connectionId)
        {
            muteMicrophone(true, connectionId);
            this.HeadSetMuteCall();
        }
        public void UnmuteCall(string connectionId = null)
        {
            muteMicrophone(false, connectionId);
            this.HeadSetUnMuteCall();
        }

        public void MuteConference()
        {
            this.muteMicrophone(true, null);
        }

        public void UnmuteConference()
        {
            this.muteMicrophone(false, null);
        }

        /// <summary>
        /// The connectionId is not used: the SDK mutes or unmutes the microphone for all calls at
        /// once.
        /// </summary>
        private void muteMicrophone(bool muteOutgoingAudio, string connectionId = null)
        {
            if (!this._SIPInited || !this._SIPLogined)
            {
                CLogger.Debug("Softphone not initialized or registrered.");
                return;
            }

            this._sdkLib.muteMicrophone(muteOutgoingAudio);
        }


        //
        // playTone and playRingToneOrTone
        //
        public void SendDTMF(string connectionId, int code)
        {
            if (!this._SIPInited || !this._SIPLogined)
            {
                CLogger.Debug("Softphone not initialized or registrered.");
                return;
            }
            try
            {

                SessionExt session = this.getSession(Convert.ToInt32(connectionId));
                if (session == null)
                {
                    return;
                }
                // The DTMF method follows the device setting: SIP INFO when configured, RFC 2833
                // otherwise, both with the fixed 160 and true arguments.
                if (myDevice.SipConfiguration.DtmfMethod == EDtmfMethod.INFO)
                {
                    this._sdkLib.sendDtmf(session.getSessionId(),
                                  DTMF_METHOD.DTMF_INFO, code, 160, true);

                }
                else
                {
                    this._sdkLib.sendDtmf(session.getSessionId(),
                                  DTMF_METHOD.DTMF_RFC2833, code, 160, true);
                }
            }
            catch (Exception ex) { CLogger.Error(ex); }
        }
        #endregion
        #region Collaboration

        /// <summary>
        /// Executes toolkit commands that arrive as UTF-8 XML. The message is first read as a
        /// ModuleCommand to get the command name, then read again as the matching command type.
        /// Unknown names do nothing, and any error is only logged.
        /// </summary>
        public void OnToolkitMessageEvent(object evt)
        {
            try
            {
                CGenericMessageEvent ev = evt as CGenericMessageEvent;

                PlugIn.ModuleCommand deser = CTools.XmlDeserializeUTF8<PlugIn.ModuleCommand>(ev.Message);
                if (deser != null)
                {
                    switch (deser.Command)
                    {
                        case "MakeCall":
                         {
                                    PlugIn.MakeCall makeCall = CTools.XmlDeserializeUTF8<PlugIn.MakeCall>(ev.Message);
                                    this.MakeCallSip(makeCall.Number);
                         }
                        break;


                      case "ClearCall":
                         {
                                    PlugIn.ClearCall clearCall = CTools.XmlDeserializeUTF8<PlugIn.ClearCall>(ev.Message);
                                    this.ReleaseCallSip(clearCall.Cid, string.Empty);
                         }
                        break;

                      case "HoldCall":
                         {
                                    PlugIn.HoldCall holdCall = CTools.XmlDeserializeUTF8<PlugIn.HoldCall>(ev.Message);
                                    this.HoldCallSip(holdCall.Cid, string.Empty);
                         }
                        break;

                      case "RetrieveCall":
                         {
                                    PlugIn.RetrieveCall clearCall = CTools.XmlDeserializeUTF8<PlugIn.RetrieveCall>(ev.Message);
                                    this.UnHoldCallSip(clearCall.Cid, string.Empty);
                         }
                        break;

     

                      case "AnswerCall":
                         {
                                    PlugIn.AnswerCall answerCall = CTools.XmlDeserializeUTF8<PlugIn.AnswerCall>(ev.Message);
                                    this.AnswerCallSip(answerCall.Cid, false, false);
                         }
                        break;


                      case "DivertCall":
                         {
                                    PlugIn.DivertCall divertCall = CTools.XmlDeserializeUTF8<PlugIn.DivertCall>(ev.Message);
                                    this.DivertCallSip(divertCall.Cid, null, divertCall.szTo);
                         }
                        break;


                      // Answers the first incoming ringing call, whatever id the command carries.
                      case "AnswerCallQueued":
                         {
                                    PlugIn.AnswerCallQueued answerCall = CTools.XmlDeserializeUTF8<PlugIn.AnswerCallQueued>(ev.Message);
                                    // Diverts the first incoming ringing call to the command's
                                    // target.
                                    var deliveredIn = this.getDeliveredInSessions();
                                    if (deliveredIn != null && deliveredIn.Count() > 0)
                                    {
                                        var connectionId = deliveredIn[0].getSessionId();
                                        this.AnswerCallSip(connectionId.ToString(), false, false);
                                    }
                         }
                        break;

                      case "DivertCallActive":
                         {
                                    PlugIn.DivertCallActive divertCall = CTools.XmlDeserializeUTF8<PlugIn.DivertCallActive>(ev.Message);
                                    var deliveredIn = this.getDeliveredInSessions();
                                    if (deliveredIn != null && deliveredIn.Count() > 0)
                                    {
                                        var connectionId = deliveredIn[0].getSessionId();
                                        this.DivertCallSip(connectionId.ToString(), null, divertCall.szTo);
                                    }
                         }
                        break;

                      // Releases the established call, or else the first ringing call in either
                      // direction.
                      case "ClearConnectionActive":
                         {
                                    PlugIn.ClearConnectionActive clearConnectionActive = CTools.XmlDeserializeUTF8<PlugIn.ClearConnectionActive>(ev.Message);
                                    var established = this.getEstablishedSession();
                                    var delivered = this.getDeliveredSessions();
                                    if (established != null)
                                    {
                                        var connectionId = established.getSessionId();
                                        this.ReleaseCallSip(connectionId.ToString(), null);
                                    }
                                    else if (delivered != null && delivered.Count() > 0)
                                    {
                                        var connectionId = delivered[0].getSessionId();
                                        this.ReleaseCallSip(connectionId.ToString(), null);
                                    }
                         }
                        break;

                      case "ConsultXFer":
                         {
                                    PlugIn.ConsultXFer consultXFerCall = CTools.XmlDeserializeUTF8<PlugIn.ConsultXFer>(ev.Message);
                                    // Transfers with the established call as source and the held
                                    // call as destination, using this device's number.
                                    this.TransferCallSip(consultXFerCall.CallIdEstablished, myDevice.Number, consultXFerCall.CallIdHeld, null);
                         }
                        break;

                      case "ConsultXFerCallActive":
                         {
                                    PlugIn.ConsultXFerCallActive consultXFerCallActive = CTools.XmlDeserializeUTF8<PlugIn.ConsultXFerCallActive>(ev.Message);
                                    // With no established call this throws and is only logged.
                                    var established = this.getEstablishedSession();
                                    var connectionId = established.getSessionId();
                                    this.TransferCallSip(connectionId.ToString(), myDevice.Number, null, null);
                         }
                        break;

                      case "JoinConferenceCall":
                         {
                                    PlugIn.JoinConferenceCall joinC = CTools.XmlDeserializeUTF8<PlugIn.JoinConferenceCall>(ev.Message);
                                    this.MakeConferenceCallSip(joinC.ConfId, joinC.CallId);
                         }
                        break;
                        

                    }
                }
            }
            catch (Exception ex1) { CLogger.Error(ex1); }

        }

        #endregion        
        #region Not implemented

        public void CallBack()
        {
            CLogger.Error(new NotImplementedException("CallBack"));
        }
        public void IgnoreCall(string connectionId, string deviveNumber)
        {
            CLogger.Error(new NotImplementedException("IgnoreCall"));
        }

        public void InterceptCall(string connectionId, string deviceNumber, string number)
        {
            CLogger.Error(new NotImplementedException("InterceptCall"));
        }

        public void RecoverCall(string connectionId, string deviveNumber, string number)
        {
            CLogger.Error(new NotImplementedException("RecoverCall"));
        }

        public void SwapHoldCall(string sourceConnectionId, string deviveNumber, string destinationConnectionId)
        {
            CLogger.Error(new NotImplementedException("SwapHoldCall"));
        }

        #endregion
        #region Sipclient Event
        /// <summary>
        /// Session ids outside the int range make Convert.ToInt32 throw an OverflowException.
        /// </summary>
        private Int32 ConvertToIntLong(long id)
        {
            return Convert.ToInt32(id);
        }

        #endregion

        /// <summary>
        /// Builds six random bytes from 1 to 255 as unpadded upper-case hex. Example: 10 and 200
        /// give "A" and "C8", so the result is 6 to 12 characters long.
        /// </summary>
        public static string GetRandomMac()
        {
            string[] Hex = new string[] { Random.Next(1, 256).ToString("X") ,
                                        Random.Next(1, 256).ToString("X") ,
                                        Random.Next(1, 256).ToString("X"),
                                        Random.Next(1, 256).ToString("X"),
                                        Random.Next(1, 256).ToString("X") ,
                                        Random.Next(1, 256).ToString("X") ,
                                       };
            return string.Join("", Hex);

        }

        /// <summary>
        /// Returns the lowest port from startingPort to 65535 not used by an active TCP connection,
        /// TCP listener or UDP listener, or 0 when all are taken. Example: start 6000 with 6000 and
        /// 6001 in use gives 6002.
        /// </summary>
        public static int GetAvailablePort(int startingPort)
        {
            // Anything above 65535 would make the range count below negative, so it is rejected up
            // front.
            if (startingPort > 65535)
                throw new ArgumentException(string.Format("Can't be greater than {0}", ushort.MaxValue), "startingPort");

            IPGlobalProperties ipGlobalProperties = IPGlobalProperties.GetIPGlobalProperties();
            IEnumerable<IPEndPoint> tcpConnInfoArray = ipGlobalProperties.GetActiveTcpConnections().Select(c => c.LocalEndPoint);
            IPEndPoint[] tcpListenerArray = ipGlobalProperties.GetActiveTcpListeners();
            IPEndPoint[] udpListenerArray = ipGlobalProperties.GetActiveUdpListeners();

            // Only ports at or above the start matter, since lower ones can never be returned.
            IEnumerable<int> udpInUse = from p in tcpConnInfoArray.Concat(tcpListenerArray).Concat(udpListenerArray)
                                        where p.Port >= startingPort
                                        select p.Port;

            // The range counts 65535 − start + 1 ports; for 6000 that is 59536 candidates, tried
            // in ascending order.
            return Enumerable.Range(startingPort, ushort.MaxValue - startingPort + 1).Except(udpInUse).FirstOrDefault();
        }

        /// <summary>
        /// Builds and starts the SDK in a fixed order: initialize, devices, user, RTP ports,
        /// license, codecs, feature flags, header changes, then registration. Each failing step
        /// releases what was set up and reports a disconnect. Headset events are subscribed at the
        /// end even after a failed registration.
        /// </summary>
        private void InitSDK(CComputerDevice[] devicesOptions, LogLevel logLevel, string logPath)
        {

            try
            {
                // An empty server event is sent first, before any SDK work starts.
                CServerEvent serverEvent = new CServerEvent(string.Empty, "ServerEvent");
                CMessengerManager.GENERICEVENT_SERVER.Send(serverEvent);


                var userConfig = GetTWSUserConfig();


                // The SDK object delivers its callbacks to _sipEvents; the handlers must be
                // created before initialize.
                _sdkLib = new PortSIPLib(_sipEvents);
                _sdkLib.createCallbackHandlers();

                // WARNING: Only create one Sdk Object in application, 
                //          otherwise you will get fail for initialize

                string userAgent = "TWS_SIP";
                // Listens on all interfaces at the chosen local port, using the chosen transport
                // and log level, with MAX_LINES lines.
                int result = _sdkLib.initialize(userConfig.transportType, "0.0.0.0", userConfig.localSIPPort, GetPORTSIP_LOG_DEBUG(logLevel), logPath, MAX_LINES, userAgent, 0, 0, "/", "", false);

                CLogger.Info($"Init SIP SDK transport={userConfig.transportType} localPort={userConfig.localSIPPort} log={logPath??""} result={result}");

                // If initialize fails, only the callback handlers are released, since no user has
                // been set yet.
                if (result != 0)
                {
                    this._sdkLib.releaseCallbackHandlers();

                    var serverEvent_1 = new CServerEvent(string.Concat(Language.Disconnected, $" [{result} - {Language.SoftphoneInitFailure}]"), "ServerEvent");
                    CMessengerManager.GENERICEVENT_SERVER.Send(serverEvent_1);

                    CMessengerManager.SOFTPHONE_STATES.Send(new CResult { Ok = false, WasNew = true, InfoMessage = result.ToString(), ErrorMessage = Language.SoftphoneInitFailure });
                    return;
                }
                // Set before loadDevices, UpdateAudioCodecs and InitSettings, which all return
                // early while it is false.
                this._SIPInited = true;

                // Devices are enumerated once here. setInitDevice then picks speaker, microphone
                // and the two hands-free devices from the saved options.
                this.loadDevices();
                setInitDevice(devicesOptions, EComputerDeviceType.AUDIO);
                setInitDevice(devicesOptions, EComputerDeviceType.MICRO);
                setInitDevice(devicesOptions, EComputerDeviceType.HandsfreeAudio); // Handsfree speaker
                setInitDevice(devicesOptions, EComputerDeviceType.HandsfreeRecorder); // Handsfree micro

                // The account is set from the same config that chose the transport and local port
                // above.
                result = _sdkLib.setUser(
                    userConfig.userName,       // User name
                    userConfig.displayName,         // Display name
                    userConfig.authName,      
                    userConfig.password,        // Authentication password
                    userConfig.sipDomain,       // SIP domain name
                    userConfig.sipServer,      
                    userConfig.sipServerPort,
                    userConfig.stunServer,                                    // STUN server
                    userConfig.stunServerPort,                                        // STUN server port
                    userConfig.outboundServer,                                      // Outbound proxy server
                    userConfig.outboundServerPort);


                CLogger.Info($"setUser SIP user={userConfig.userName??""} display={userConfig.displayName??""} auth={userConfig.authName??""} domain={userConfig.sipDomain??""} server={userConfig.sipServer??""} port={userConfig.sipServerPort} result={result}");

                // A failed setUser tears the SDK down again and reports SoftphoneSetUserFailure.
                if (result != 0)
                {
                    this._sdkLib.unInitialize();
                    this._sdkLib.releaseCallbackHandlers();
                    this._SIPInited = false;

                    var serverEvent_2 = new CServerEvent(string.Concat(Language.Disconnected, $" [{result} - {Language.SoftphoneSetUserFailure}]"), "ServerEvent");
                    CMessengerManager.GENERICEVENT_SERVER.Send(serverEvent_2);
                    CMessengerManager.SOFTPHONE_STATES.Send(new CResult { Ok = false, WasNew = true, InfoMessage = result.ToString(), ErrorMessage = Language.SoftphoneSetUserFailure });

                    return;
                }

                // RTP uses local ports 40000 to 40100.
                result = this._sdkLib.setRtpPortRange(40000, 40100);

                string SDKLicenseKey = "YOUR_PORTSIP_LICENSE_KEY";
                result = this._sdkLib.setLicenseKey(SDKLicenseKey);
                // Codecs must be set after initialize, because both codec methods return early
                // otherwise.
                this.UpdateAudioCodecs();
                this.UpdateVideoCodecs();

                // Applies the parsed feature flags to the now-initialized SDK.
                this.InitSettings();

                // Signaling callbacks are enabled, so onReceivedSignaling and onSendingSignaling
                // receive the raw SIP messages.
                this._sdkLib.enableCallbackSignaling(true, true);
                // Every REGISTER advertises the full list of SIP methods in its Allow header.
                this._sdkLib.modifySipMessageHeader(-1, "REGISTER", 1, "Allow", "INVITE, ACK, CANCEL, OPTIONS, BYE, REFER, NOTIFY, MESSAGE, REGISTER, SUBSCRIBE, INFO, PUBLISH, UPDATE");

                // When the vendor flag is set, each REGISTER carries an identity header with a
                // freshly generated random MAC.
                if (_sendAastraId)
                {
                    var iMAC = GetRandomMac();
                    _sdkLib.addSipMessageHeader(-1, "REGISTER", 1, "X-Aastra-Id", "type=\"28\" model=\"03\" version=\"5.1\" mac=\""+ iMAC + "\"");
                }
                result = this._sdkLib.registerServer(60, 0);


                CLogger.Info($"register SIP user={userConfig.userName??""} on server={userConfig.sipServer??""} port={userConfig.sipServerPort} result={result}");

                // Registration success is decided by the SDK return value alone; _SIPLogined stays
                // false until onRegisterSuccess.
                this._SIPInited = result == 0;
                if (result != 0)
                {
                    this._sdkLib.removeUser();
                    this._sdkLib.unInitialize();
                    this._sdkLib.releaseCallbackHandlers();


                    var serverEvent_3 = new CServerEvent(string.Concat(Language.Disconnected, $" [{result} - {Language.SoftphoneRegisterServerFailure}]"), "ServerEvent");
                    CMessengerManager.GENERICEVENT_SERVER.Send(serverEvent_3);
                    CMessengerManager.SOFTPHONE_STATES.Send(new CResult { Ok = false, WasNew = true, InfoMessage = result.ToString(), ErrorMessage = Language.SoftphoneInitFailure });
                }



                // Headset button events are handled by onHeadsetEvent from now on.
                CMessengerManager.HEADSET_EVENT.Receive(this, "HeadsetEvent", new Action<NotificationMessage<CHeadsetEvent>>(this.onHeadsetEvent));

            }
            catch (Exception ex) { CLogger.Error(ex); }
        }

        /// <summary>
        /// Picks a device of one type: for each saved option it tries a name and id match, then a
        /// name match, then the first device whose name contains either of two preferred headset
        /// substrings. It stops at the first hit and otherwise falls back to the first device. The
        /// choice is applied with SELECT_DEVICE.
        /// </summary>
        private void setInitDevice(CComputerDevice[] devicesOptions, EComputerDeviceType deviceType)
        {
            CLogger.Info($"set init {deviceType}");
            CComputerDevice selectedDevice = null;
            // Load all devices by name
            var devices = this.GetDevices(deviceType);


            CLogger.Info($"Load devices");
            devices.ToList().ForEach(u => CLogger.Info($"- {u.Name}"));


            CLogger.Info($"options found {devicesOptions.Where(u => u.ComputerDeviceType == deviceType).Count()}/{devicesOptions.Length}");

            // A saved option list without this type skips the loop and goes straight to the first
            // device.
            foreach (var computerDevice in devicesOptions.Where(u => u.ComputerDeviceType == deviceType))
            {
                CLogger.Info($"Check device : {computerDevice.Name}");
                // Ids are SDK indexes, so a device that moved to another index is still found by
                // name below.
                selectedDevice = devices.FirstOrDefault(u => u.Name == computerDevice.Name && u.Id == computerDevice.Id);
                if (selectedDevice == null)
                {
                    selectedDevice = devices.FirstOrDefault(u => u.Name == computerDevice.Name);
                }
                if (selectedDevice == null)
                {
                    selectedDevice = devices.FirstOrDefault(u => u.Name != null && u.Name.ToLower().Contains("jabra"));
                }
                if (selectedDevice == null)
                {
                    selectedDevice = devices.FirstOrDefault(u => u.Name != null && u.Name.ToLower().Contains("plantronics"));
                }
                if (selectedDevice != null)
                {
                    break;
                }
            }
            // When no device of the type exists, selectedDevice stays null and SetDevice only logs
            // the resulting exception.
            if (selectedDevice == null)
            {
                selectedDevice = devices.FirstOrDefault();
            }
            CLogger.Info($"Selected device : {selectedDevice?.Name}");
            this.SetDevice(selectedDevice, EComputerDeviceActionType.SELECT_DEVICE);
        }

        /// <summary>
        /// Maps the logger level to the SDK level: Off to none, Fatal and Error to error, Warn to
        /// warning, Info to info, and any other level to debug.
        /// </summary>
        public static PORTSIP_LOG_LEVEL GetPORTSIP_LOG_DEBUG(LogLevel logLevel)
        {
            if (logLevel == LogLevel.Off)
            {
                return PORTSIP_LOG_LEVEL.PORTSIP_LOG_NONE;
            }
            if (logLevel == LogLevel.Fatal || logLevel == LogLevel.Error)
            {
                return PORTSIP_LOG_LEVEL.PORTSIP_LOG_ERROR;
            }
            if (logLevel == LogLevel.Warn)
            {
                return PORTSIP_LOG_LEVEL.PORTSIP_LOG_WARNING;
            }
            if (logLevel == LogLevel.Info)
            {
                return PORTSIP_LOG_LEVEL.PORTSIP_LOG_INFO;
            }
            return PORTSIP_LOG_LEVEL.PORTSIP_LOG_DEBUG;
        }

        /// <summary>
        /// Maps headset buttons to call actions. ANSWER and END_CALL use the tracked answer and
        /// hang-up connections. MUTE and UNMUTE send messages with the hang-up connection id. The
        /// HARD_ and HOLD variants act on the connection id in the event.
        /// </summary>
        private void onHeadsetEvent(NotificationMessage<CHeadsetEvent> obj)
        {
            try{
                var evt = obj.Content;

                if(evt.headsetEvent == EHeadsetEvent.ANSWER){
                    if (this.nextConnexionToAnswser != null)
                    {
                        this.AnswerCallSip(this.nextConnexionToAnswser.m_connectionId, false, false);
                    }

                }else if (evt.headsetEvent == EHeadsetEvent.END_CALL){
                    if (this.nextConnexionToHangup != null)
                    {
                        this.ReleaseCallSip(this.nextConnexionToHangup.m_connectionId, null);
                    }
                }else if (evt.headsetEvent == EHeadsetEvent.MUTE){
                    // With no tracked hang-up connection this throws and is only logged.
                    CMessengerManager.SOFTPHONE_MUTED_EVENT.Send(this.nextConnexionToHangup.m_connectionId);
                }else if (evt.headsetEvent == EHeadsetEvent.UNMUTE){
                    CMessengerManager.SOFTPHONE_UNMUTED_EVENT.Send(this.nextConnexionToHangup.m_connectionId);
                }
                // A second, separate chain: one event runs through both chains, though each value
                // matches at most one branch overall.
                if(evt.headsetEvent == EHeadsetEvent.HARD_ANSWER){
                    this.AnswerCallSip(evt.cnid, false, false);
                }else if (evt.headsetEvent == EHeadsetEvent.HARD_RELEASE){
                    this.ReleaseCallSip(evt.cnid, null);
                }else if (evt.headsetEvent == EHeadsetEvent.HOLD){
                    this.HoldCallSip(evt.cnid, null);
                }else if (evt.headsetEvent == EHeadsetEvent.UNHOLD){
                    this.UnHoldCallSip(evt.cnid, null);
                }
            }catch (Exception ex) { CLogger.Error(ex); }
        }
        /// <summary>
        /// Walks the network interfaces the SDK reports and stops at the first address without a
        /// colon. If every address has one, the last address read is returned.
        /// </summary>
        private string getLocalIP()
        {
            StringBuilder localIP = new StringBuilder();
            // Length 64 gives the SDK a buffer of that size to fill.
            localIP.Length = 64;

            int uNICNumber = _sdkLib.getNICNums();
            for (int i = 0; i < uNICNumber; ++i)
            {
                _sdkLib.getLocalIpAddress(i, localIP, 64);
                if (localIP.ToString().IndexOf(":") == -1)
                {
                    break;
                }
            }

            return localIP.ToString();
        }
        /// <summary>
        /// Rebuilds the audio codec list from the semicolon-separated RtpCodecOnly setting,
        /// accepting ALAW, ULAW, G722 and G729 names and ignoring anything else. An empty setting
        /// gives PCMU, PCMA and G722. The DTMF codec is always added last.
        /// </summary>
        private void UpdateAudioCodecs()
        {
            if (!this._SIPInited)
            {
                return;
            }
            this._sdkLib.clearAudioCodec();
            // Add VoiceOnly Codec setting
            var codecSetting = ViewModelLocator.Parameters.RtpCodecOnly.TypedValue;
            // Example: "ALAW;G729" adds PCMA then G729, and then DTMF; "ALAW;XYZ" adds only PCMA
            // and DTMF.
            var codecs = !string.IsNullOrEmpty(codecSetting) ? codecSetting.Split(';') : null;
            if (codecs != null && codecs.Length > 0)
            {
                foreach (var codecItem in codecs)
                {
                    if (codecItem == ERTCPSoftphoneCodec.ALAW.ToString())
                    {
                        this._sdkLib.addAudioCodec(PortSIP.AUDIOCODEC_TYPE.AUDIOCODEC_PCMA);
                    }
                    else if (codecItem == ERTCPSoftphoneCodec.ULAW.ToString())
                    {
                        this._sdkLib.addAudioCodec(PortSIP.AUDIOCODEC_TYPE.AUDIOCODEC_PCMU);
                    }
                    else if (codecItem == ERTCPSoftphoneCodec.G722.ToString())
                    {
                        this._sdkLib.addAudioCodec(PortSIP.AUDIOCODEC_TYPE.AUDIOCODEC_G722);
                    }
                    else if (codecItem == ERTCPSoftphoneCodec.G729.ToString())
                    {
                        this._sdkLib.addAudioCodec(PortSIP.AUDIOCODEC_TYPE.AUDIOCODEC_G729);
                    }
                }
            }
            else
            {
                this._sdkLib.addAudioCodec(PortSIP.AUDIOCODEC_TYPE.AUDIOCODEC_PCMU);
                this._sdkLib.addAudioCodec(PortSIP.AUDIOCODEC_TYPE.AUDIOCODEC_PCMA);
                this._sdkLib.addAudioCodec(PortSIP.AUDIOCODEC_TYPE.AUDIOCODEC_G722);
            }
            this._sdkLib.addAudioCodec(PortSIP.AUDIOCODEC_TYPE.AUDIOCODEC_DTMF);
        }
        /// <summary>
        /// Video is limited to H264.
        /// </summary>
        private void UpdateVideoCodecs()
        {
            if (!this._SIPInited)
            {
                return;
            }
            this._sdkLib.clearVideoCodec();
            this._sdkLib.addVideoCodec(PortSIP.VIDEOCODEC_TYPE.VIDEO_CODEC_H264);
        }
        /// <summary>
        /// Tells the headset about a connection's state change. It skips the update when a headset
        /// is present with its presence flag set and more than one connection exists. It also skips
        /// it when the connection's sub-state equals its state.
        /// </summary>
        public void SetHeadsetState(CGenericConnection cnx)
        {
            try
            {
                var specific = true;
                if (this._headsetManager != null && this._headsetManager.jabraPresent && genericConnexions.Count > 1)
                {
                    specific = false;
                }
                if (this._headsetManager != null && specific)
                {
                    // Example: an incoming call ringing has sub-state UNKNOWN and state INITIATED,
                    // so OnIcommingCall fires.
                    if (cnx.m_currentSubState != cnx.m_currentState)
                    {
                        switch (cnx.m_currentState)
                        {
                            case EConnectionState.INITIATED:
                                if (cnx.m_connectionDirection == EConnectionDirection.INCOMMING)
                                {
                                    this._headsetManager.OnIcommingCall(Convert.ToInt32(cnx.m_connectionId));
                                }
                                else
                                {
                                    this._headsetManager.OnOutgoingCall(Convert.ToInt32(cnx.m_connectionId));
                                }
                                break;
                            // Becoming established reports an answer, except an outgoing call
                            // whose sub-state is REMOTEHELD, which reports a resume.
                            case EConnectionState.ONHOLD:
                                if (cnx.m_connectionDirection == EConnectionDirection.INCOMMING)
                                {
                                    this._headsetManager.OnAnswerCall(Convert.ToInt32(cnx.m_connectionId));
                                }
                                else
                                {
                                    if (cnx.m_currentSubState == EConnectionState.REMOTEHELD)
                                    {
                                        this._headsetManager.OnResumeCall(Convert.ToInt32(cnx.m_connectionId));
                                    }
                                    else if (cnx.m_connectionDirection == EConnectionDirection.OUTGOING)
                                    {
                                        this._headsetManager.OnAnswerCall(Convert.ToInt32(cnx.m_connectionId));
                                    }
                                }
                                break;
                            case EConnectionState.REMOTEHELD:
                                this._headsetManager.OnHoldCall(Convert.ToInt32(cnx.m_connectionId));
                                break;
                            case EConnectionState.RETRIEVED:
                                this._headsetManager.OnResumeCall(Convert.ToInt32(cnx.m_connectionId));
                                break;
                            case EConnectionState.DISCONNECTED:
                                this._headsetManager.OnTerminateCall(Convert.ToInt32(cnx.m_connectionId));
                                break;
                        }
                    }
                }
            }
            catch (Exception ex1) { CLogger.Error(ex1); }
        }
        // Headset
        protected void InitHeadsetManager()
        {
            // Cleared first, so a failed lookup leaves no headset manager from a previous Init.
            this._headsetManager = null;
            try
            {
                // The headset manager is optional and only used when registered in SimpleIoc.
                if (SimpleIoc.Default.IsRegistered<IHeadsetManager>())
                {
                    this._headsetManager = SimpleIoc.Default.GetInstance<IHeadsetManager>();
                    this._headsetManager.Init();
                }
            }
            catch (Exception ex1) { CLogger.Error(ex1); }
        
        }
        /// <summary>
        /// Only informs the headset; the SDK microphone is muted by MuteCall.
        /// </summary>
        private void HeadSetMuteCall()
        {
            if (this._headsetManager != null)
            {
                this._headsetManager.OnMuteCall();
            }
        }
        private void HeadSetUnMuteCall()
        {
            if (this._headsetManager != null)
            {
                this._headsetManager.OnUnmuteCall();
            }
        }

        /// <summary>
        /// Refills the three device maps from the SDK, using 256-character name buffers, and reads
        /// the current speaker and mic volumes. Indexes whose name query fails are skipped.
        /// </summary>
        private void loadDevices()
        {
            if (!this._SIPInited)
            {
                return;
            }

            try
            {
                int numberOfDevices = _sdkLib.getNumOfPlayoutDevices();
                _audioDevices.Clear();
                for (int i = 0; i < numberOfDevices; ++i)
                {
                    StringBuilder deviceName = new StringBuilder();
                    deviceName.Length = (256);

                    if (_sdkLib.getPlayoutDeviceName(i, deviceName, 256) == 0)
                    {
                        // The name is encoded with the system default code page and those bytes
                        // are decoded as UTF-8.
                        _audioDevices.TryAdd(i, System.Text.Encoding.UTF8.GetString(getBytes(deviceName.ToString())));
                    }
                }

                numberOfDevices = _sdkLib.getNumOfRecordingDevices();
                _microDevices.Clear();
                for (int i = 0; i < numberOfDevices; ++i)
                {
                    StringBuilder deviceName = new StringBuilder();
                    deviceName.Length=(256);

                    if (_sdkLib.getRecordingDeviceName(i, deviceName, 256) == 0)
                    {
                        _microDevices.TryAdd(i, System.Text.Encoding.UTF8.GetString(getBytes(deviceName.ToString())));
                    }
                }

                numberOfDevices = _sdkLib.getNumOfVideoCaptureDevices();
                _videoDevices.Clear();
                for (int i = 0; i < numberOfDevices; ++i)
                {
                    StringBuilder uniqueIdUTF8 = new StringBuilder();
                    uniqueIdUTF8.Length=(256);

                    StringBuilder deviceName = new StringBuilder();
                    deviceName.Length=(256);

                    if (_sdkLib.getVideoCaptureDeviceName(i, uniqueIdUTF8, 256, deviceName, 256) == 0)
                    {
                        _videoDevices.TryAdd(i, System.Text.Encoding.UTF8.GetString(getBytes(deviceName.ToString())));
                    }
                }
                // Stored volumes are reset to the SDK values on every reload, which GetDevices
                // triggers.
                _audioVolume = _sdkLib.getSpeakerVolume();
                _microVolume = _sdkLib.getMicVolume();
            }
            catch (Exception ex) { CLogger.Error(ex); }
        }

        /// <summary>
        /// Selected device indexes and volumes per role. Volumes are on the SDK 0–255 scale;
        /// SetDevice fills them, and loadDevices resets the normal speaker and mic values.
        /// </summary>
        private int _audioDeviceIndex;
        private int _microDeviceIndex;
        private int _videoDeviceIndex;
        private int _audioVolume;
        private int _microVolume;
        /// <summary>
        /// True from a successful createAudioConference until removeCall finds no members left.
        /// </summary>
        private bool inConference;
        /// <summary>
        /// Key and id of the conference CCO; set to a fixed value when a conference is created.
        /// </summary>
        private int conferenceId;
        private int _handsfreeAudioIndex;
        private int _handsfreeMicroIndex;
        private int _handsfreeAudioVolume;
        private int _handsfreeMicroVolume;
        /// <summary>
        /// Chooses which pair of device indexes and which volumes SetDevice applies to the SDK.
        /// </summary>
        private bool _isHandsFree;


        private int _confVideoDeviceIndex;
        private int _confMicroDeviceIndex;

        private void StopRingEndCall(string uuid)
        {
        }
        /// <summary>
        /// Switches to the hands-free pair and applies it at once.
        /// </summary>
        public void ActivateHandsFreeDevices()
        {
            this._isHandsFree = true;
            SetAudioDeviceProcesses(_handsfreeMicroIndex, _handsfreeAudioIndex);
        }
        /// <summary>
        /// Switches back to the normal speaker and microphone pair and applies it at once.
        /// </summary>
        public void ActivateAudioDevices()
        {
            this._isHandsFree = false;
            SetAudioDeviceProcesses(_microDeviceIndex, _audioDeviceIndex);
        }
        /// <summary>
        /// Sets recording and playout devices together; a non-zero SDK return is turned into a
        /// logged exception.
        /// </summary>
        private void SetAudioDeviceProcesses(int recordingDeviceId, int playoutDeviceId)
        {
            try
            {
                if (_sdkLib.setAudioDeviceId(recordingDeviceId, playoutDeviceId) != 0)
                {
                    throw new Exception($"Softphone SetDevice Failed.");
                }
            }
            catch (Exception ex) { CLogger.Error(ex); }
        }


        public void SetVolume(EComputerDeviceType deviceType)
        {

        }

        /// <summary>
        /// Resolves the given device against the current list by name and id, then by name, then
        /// falls back to the first device. It then applies selection and/or volume according to the
        /// action masks. Example: volume 50 becomes 50 × 255 / 100 = 127 in integer arithmetic.
        /// </summary>
        public void SetDevice(CComputerDevice computerDevice, EComputerDeviceActionType deviceActionType)
        {
            try
            {
                // GetDevices reloads the SDK lists, so each call sees current hardware.
                ObservableCollection<CComputerDevice> devices = this.GetDevices(computerDevice.ComputerDeviceType);
                if (devices != null && devices.Count > 0)
                {
                    // A device whose index changed is matched by name alone; if the name is gone
                    // too, the first device is used.
                    if (!devices.Any(u => u.Name == computerDevice.Name && u.Id == computerDevice.Id))
                    {
                        computerDevice = devices.FirstOrDefault(u => u.Name == computerDevice.Name);
                    }

                    if (computerDevice == null)
                    {
                        computerDevice = devices.First();
                    }

                    // After storing the index, the whole active pair is applied again, so changing
                    // a hands-free device while not in hands-free mode only stores it.
                    if ((SelectDeviceActionMask & (int)deviceActionType) == (int)deviceActionType)
                    {
                        switch (computerDevice.ComputerDeviceType)
                        {
                            case EComputerDeviceType.AUDIO:
                                _audioDeviceIndex = computerDevice.Id;
                                if (this._headsetManager != null)
                                {
                                    this._headsetManager.SetActiveDevice(computerDevice.Name);
                                }
                                break;

                            case EComputerDeviceType.MICRO:
                                _microDeviceIndex = computerDevice.Id;
                                break;

                            case EComputerDeviceType.HandsfreeAudio:
                                this._handsfreeAudioIndex = computerDevice.Id;
                                break;

                            case EComputerDeviceType.HandsfreeRecorder:
                                this._handsfreeMicroIndex = computerDevice.Id;
                                break;
                        }


                        // The current mode decides whether the normal or hands-free pair goes to
                        // the SDK.
                        if (this._isHandsFree == true)
                        {
                            ActivateHandsFreeDevices();
                        }
                        else
                        {
                            ActivateAudioDevices();
                        }
                    }
                    // The new volume is stored for its role, but only sent to the SDK when the
                    // role matches the current mode.
                    if ((SelectVolumeActionMask & (int)deviceActionType) == (int)deviceActionType)
                    {
                        int volume = computerDevice.Volume * 255 / 100;
                        switch (computerDevice.ComputerDeviceType)
                        {
                            case EComputerDeviceType.AUDIO:
                                _audioVolume = volume;
                                break;

                            case EComputerDeviceType.MICRO:
                                _microVolume = volume;
                                break;

                            case EComputerDeviceType.HandsfreeAudio:
                                this._handsfreeAudioVolume = volume;
                                break;

                            case EComputerDeviceType.HandsfreeRecorder:
                                this._handsfreeMicroVolume = volume;
                                break;
                        }

                        int nRET = 0;
                        // Example: setting HandsfreeAudio while not in hands-free mode leaves nRET
                        // at 0 and only stores the value.
                        if (this._isHandsFree == true && computerDevice.ComputerDeviceType == EComputerDeviceType.HandsfreeAudio)
                        {
                            nRET = _sdkLib.setSpeakerVolume(_handsfreeAudioVolume);
                        }
                        else if (this._isHandsFree == true && computerDevice.ComputerDeviceType == EComputerDeviceType.HandsfreeRecorder)
                        {
                            nRET = _sdkLib.setMicVolume(_handsfreeMicroVolume);
                        }
                        else if (this._isHandsFree == false && computerDevice.ComputerDeviceType == EComputerDeviceType.AUDIO)
                        {
                            nRET = _sdkLib.setSpeakerVolume(_audioVolume);
                        }
                        else if (this._isHandsFree == false && computerDevice.ComputerDeviceType == EComputerDeviceType.MICRO)
                        {
                            nRET = _sdkLib.setMicVolume(_microVolume);
                        }

                        // A non-zero SDK result becomes a logged exception; the stored volume
                        // keeps the new value.
                        if (nRET != 0)
                        {
                            throw new Exception("Set volume Failed.");
                        }
                    }
                }

            }
            catch (Exception ex) { CLogger.Error(ex);  }
        }
        /// <summary>
        /// Builds fresh CComputerDevice objects from the device map for the type, sorted by name.
        /// Ids are SDK indexes. A type without a map gives an empty list.
        /// </summary>
        public ObservableCollection<CComputerDevice> GetDevices(EComputerDeviceType computerDeviceType)
        {
            var devices = new ObservableCollection<CComputerDevice>();

            // Each call queries the SDK again, resetting the device maps and stored volumes.
            loadDevices();
            try
            {
                var devicesDictionary = this.getDevices(computerDeviceType);
                if (devicesDictionary != null)
                {
                    foreach (var device in devicesDictionary)
                    {
                        CComputerDevice computerDevice = new CComputerDevice
                        {
                            Id = device.Key,
                            Name = device.Value,
                            ComputerDeviceType = computerDeviceType
                        };

                        devices.Add(computerDevice);
                    }
                }
            }
            catch (Exception ex) { CLogger.Error(ex); }
            return devices.OrderBy(u => u.Name).ToObservableCollection();
        }
        /// <summary>
        /// Finds the device whose id equals the stored index for the type and fills in its volume
        /// as a percentage. When no device has that index, it returns the first device without
        /// setting a volume.
        /// </summary>
        public CComputerDevice GetSelectedDevice(EComputerDeviceType computerDeviceType)
        {
            try
            {
                var computerDevices = this.GetDevices(computerDeviceType);
                int index = 0;
                switch (computerDeviceType)
                {
                    case EComputerDeviceType.AUDIO:
                        index = this._audioDeviceIndex;
                        break;

                    case EComputerDeviceType.MICRO:
                        index = this._microDeviceIndex;
                        break;

                    case EComputerDeviceType.HandsfreeAudio:
                        index = this._handsfreeAudioIndex;
                        break;

                    case EComputerDeviceType.HandsfreeRecorder:
                        index = this._handsfreeMicroIndex;
                        break;

                    case EComputerDeviceType.VIDEO:
                        index = this._videoDeviceIndex;
                        break;


                    case EComputerDeviceType.VIDEO_CAPTURE_CONFERENCE:
                        index = this._confVideoDeviceIndex;
                        break;


                    case EComputerDeviceType.MICRO_CONFERENCE:
                        index = this._confMicroDeviceIndex;
                        break;
                }
                // Types without a stored index use 0, so they match the device at SDK index 0.
                var selectedDevice = computerDevices.FirstOrDefault(u => u.Id == index);
                if (selectedDevice == null)
                {
                    return computerDevices.FirstOrDefault();
                }

                selectedDevice.Volume = this.getVolume(computerDeviceType);
                return selectedDevice;
            }
            catch (Exception ex) { CLogger.Error(ex); }
            return null;
        }
        /// <summary>
        /// Hands-free and conference types share the normal lists: hands-free audio uses playout
        /// devices, hands-free and conference mics use recording devices, and both video types use
        /// capture devices.
        /// </summary>
        private ConcurrentDictionary<int, string> getDevices(EComputerDeviceType computerDeviceType)
        {
            switch (computerDeviceType)
            {
                case EComputerDeviceType.AUDIO:
                case EComputerDeviceType.HandsfreeAudio:
                    return this._audioDevices;


                case EComputerDeviceType.MICRO:
                case EComputerDeviceType.HandsfreeRecorder:
                case EComputerDeviceType.MICRO_CONFERENCE:
                    return this._microDevices;

                case EComputerDeviceType.VIDEO:
                case EComputerDeviceType.VIDEO_CAPTURE_CONFERENCE:
                    return this._videoDevices;
            }
            return null;
        }


        /// <summary>
        /// Converts the SDK 0–255 volume to a percentage: speaker volume for both speaker roles,
        /// mic volume only for MICRO. Other types return 80. Example: 127 × 100 / 255 ≈ 49.8,
        /// stored as 49.
        /// </summary>
        private int getVolume(EComputerDeviceType computerDeviceType)
        {
            int volume = 80;
            var maxvolume = (double)(100 / (double)255); // PortSIP volumes range from 0 to 255
            try
            {
                switch (computerDeviceType)
                {
                    case EComputerDeviceType.AUDIO:
                    case EComputerDeviceType.HandsfreeAudio:
                        // The cast truncates, so a round trip through SetDevice can lose a step:
                        // 50 % becomes 127, which reads back as 49 %.
                        volume = (int)(_sdkLib.getSpeakerVolume() * maxvolume);
                        break;
                    case EComputerDeviceType.MICRO:
                        volume = (int)(_sdkLib.getMicVolume() * maxvolume);
                        break;
                }
            }
            catch (Exception ex) { CLogger.Error(ex); }

            return volume;
        }

        public void SpeakerCallMode(bool isSpeaker)
        {

        }

        public void BluetoothCallMode(bool isBluetooth)
        {

        }

        public void WiredHeadsetCallMode(bool isWiredHeadset)
        {

        }

        public void SmartphoneCallMode(bool isSmartphone)
        {

        }



        #region Log


        private void logException(string text, Exception ex)
        {
            CLogger.Error(ex);

        }

        #endregion
    }
}
