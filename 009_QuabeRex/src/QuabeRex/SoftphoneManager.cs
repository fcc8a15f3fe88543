/*
 * Runs a softphone on a pjsip endpoint. SIP callbacks such as onInviteIncoming, onInviteConnected
 * and onInviteClosed update per-call SessionExt records kept in _callSessions, and user, headset
 * and toolkit commands act on those same records through the account stored on each session. Most
 * state changes go through UpdateGenericCCo, which under a static lock rebuilds the CGenericCCo,
 * CGenericConnection and CGenericUser views and publishes them over the messenger, to the event
 * manager and, when configured, as a supervision event. While inConference is set, conference
 * handling keeps one extra CCo under conferenceId, and removeCall clears the flag once no
 * conference member remains. Init must run first: it builds the SIP config and starts the
 * endpoint, a dispatcher thread, the audio devices and the default account, and most actions
 * return early until both _SIPInited and _SIPLogined (set by onRegisterSuccess) are true.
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
using System.Threading;
using System.Threading.Tasks;
using Telvirex.TWS.GenericClass;
using GalaSoft.MvvmLight.Ioc;
using GalaSoft.MvvmLight.Messaging;
using NAudio.CoreAudioApi;
using PlugIn;
using PortSIP;
using pjsip;
using Sharpnado.Tasks;
using TWS_Constants;
using TWS_Database;
using TWS_Logger;
using TWS_Localizing.Languages;
using TWS_Models;
using TWS_Models.Enums;
using TWS_Models.Extensions;
using TWS_Models.Interfaces;
using TWS_Models.Interfaces.WebServices;
using TWS_Models.Messenger;
using TWS_Models.Tools;
using TWS_Security;
using DaldaLia;
using Daltatia.SipAPI.Sip.Header;
using Daltatia.SipAPI.Sip.Message;
using Daltatia.SipAPI.Sip.Parser;
using DorraRex;
using TWS_Manager;

namespace QuabeRex
{

    /// <summary>
    /// The constructor stores itself in the static _instance, so Instance returns the most recently
    /// constructed manager and null before any construction.
    /// </summary>
    public class SoftphoneManager : ISoftphone
    {
        /// <summary>
        /// A single reused event whose genericCallEvent array and identity fields are overwritten
        /// on each update. UpdateGenericCCoConnexion creates it on first use, and sendGenericCCO
        /// reads whatever userGuid the last caller stored in it.
        /// </summary>
        private CGenericEvent genericEvent;
        /// <summary>
        /// CCo views keyed by CCo id. Per-call entries use the session's CCo id and the conference
        /// entry uses conferenceId, so both kinds share this dictionary.
        /// </summary>
        public ConcurrentDictionary<long, CGenericCCo> genericCCos;
        /// <summary>
        /// One connection view per SIP session id. UpdateGenericCCoFromSession creates it on the
        /// first update and removeCall removes it.
        /// </summary>
        public ConcurrentDictionary<long, CGenericConnection> genericConnexions;
        /// <summary>
        /// Per-session user lists keyed by session id. UpdateGenericCCoFromSession adds an empty
        /// list the first time it sees a session.
        /// </summary>
        public ConcurrentDictionary<long, List<CGenericUser>> genericUsers;
        /// <summary>
        /// The incoming ringing connection that a headset answer event acts on.
        /// UpdateGenericCCoConnexion sets and clears it.
        /// </summary>
        private CGenericConnection nextConnexionToAnswser;
        /// <summary>
        /// The connection that headset hang-up, mute and unmute events act on: the latest outgoing
        /// ringing or connected connection.
        /// </summary>
        private CGenericConnection nextConnexionToHangup;
        private SIPParser sipParser;
        /// <summary>
        /// Contact URI of this client, picked from a REGISTER response that lists several contacts.
        /// When it is set and the contact filter is on, onInviteIncoming ignores INVITEs whose
        /// request URI differs.
        /// </summary>
        private string myContact;
        /// <summary>
        /// Built as sip:number@host:port from the topmost Via of the last successful REGISTER
        /// response.
        /// </summary>
        private string myLocalSipAddress;
        public CUser myUser;
        private CDevice myDevice;
        /// <summary>
        /// Static pjsua2 endpoint. A thread that pjsip did not create must be registered with it,
        /// as checkThread does, before it calls the library.
        /// </summary>
        public static Endpoint ep;

        /// <summary>
        /// Static lock shared by UpdateGenericCCo, UpdateGenericCCoConference and the conference
        /// hold, unhold and release paths. C# locks are reentrant, so UpdateGenericCCo entering
        /// UpdateGenericCCoConference on the same thread does not block.
        /// </summary>
        private static readonly object _locker = new object();
        private static SoftphoneManager _instance;
        /// <summary>
        /// Runs on the STA thread that InitSDK starts and registers with pjsip. DisposeCall hands
        /// MyCall disposal to it.
        /// </summary>
        public static Dispatcher dispatcher;
        public static MyLogWriter writer;
        /// <summary>
        /// Registers the user, places outgoing calls and rejects calls beyond MAX_LINES. Incoming
        /// sessions instead keep the MyAccount that the callback passes in.
        /// </summary>
        private MyAccount defaultAccount = new MyAccount();
        /// <summary>
        /// Live calls keyed by the SIP session id given to the callbacks. Each action that takes a
        /// connection id parses it to int and looks it up here.
        /// </summary>
        private ConcurrentDictionary<long, SessionExt> _callSessions = new ConcurrentDictionary<long, SessionExt>();
        /// <summary>
        /// Accounts keyed by device number. Init reserves the device number with a null value.
        /// </summary>
        public ConcurrentDictionary<string, MyAccount> myAccounts;
        /// <summary>
        /// Device index to name maps that loadDevices fills from the pjsip audio device list. A
        /// device with both inputs and outputs appears in both maps under the same index.
        /// </summary>
        private ConcurrentDictionary<int, string> _audioDevices;
        private ConcurrentDictionary<int, string> _microDevices;
        private ConcurrentDictionary<int, string> _videoDevices;
        /// <summary>
        /// Raw option string that InitSettings decodes with CEnableSoftphoneParams.Convert.
        /// </summary>
        private string _enableSoftphoneParams;
        private bool _sendAastraId;
        public static SoftphoneManager Instance => _instance;
        private IAudioManager _audioManager;
        private IWebServicesManager _webServicesManager;
        public DirectoryCacheManager directoryCacheManager;
        private static readonly Random Random = new Random();
        /// <summary>
        /// Registration state. onRegisterSuccess and onRegisterFailure compare the previous value
        /// with registerfailure to set the WasNew flag they send.
        /// </summary>
        private EManagerState managerState;
        private IPAddress ipAddress;
        private bool ipAddressChanged;
        /// <summary>
        /// Set from the ICOF option in InitSettings. It turns on the Contact matching in
        /// onRegisterSuccess and the request URI check in onInviteIncoming.
        /// </summary>
        private bool incommingContactFilter;

        /// <summary>
        /// Set to null on successful registration; canRunRegistrationTask treats null or a
        /// completed task as free.
        /// </summary>
        private Task registrationTask;
        private DateTime lastRegistrationSucsess;
        private CTWSUserConfig sipconfig;
        /// <summary>
        /// Maximum number of stored sessions: incoming calls past it are rejected and new outgoing
        /// calls refused. It is also passed as the second argument of the CachingInSec calls.
        /// </summary>
        private const int MAX_LINES = 10;
        /// <summary>
        /// Bitmask tested in SetDevice. An action value selects a device only when all its bits lie
        /// inside 23 (binary 10111), so 1, 2, 4 and 16, or combinations such as 3, pass, while 8
        /// does not.
        /// </summary>
        private const int DEVICE_SELECTION_ACTIONS = 23;
        /// <summary>
        /// Bitmask for volume handling in SetDevice. 33 is binary 100001, so only action values 1,
        /// 32 or 33 pass the test.
        /// </summary>
        private const int DEVICE_VOLUME_ACTIONS = 33;
        public IWebServicesManager WebServicesManager => _webServicesManager;
        public bool? IsConnected { get; private set; } = false;
        /// <summary>
        /// InitSDK sets _SIPInited once the endpoint starts, and onRegisterSuccess sets
        /// _SIPLogined; most call actions return early unless both are true. _isAgentMode stops
        /// call UI events from being published and enables IVR auto-answer in onInviteIncoming.
        /// </summary>
        private bool _SIPInited, _SIPLogined, _isAgentMode;
        /// <summary>
        /// PortSIP library handle used by UnInit, InitSettings, the codec updates and getLocalIP.
        /// </summary>
        private PortSIPLib _sdkLib;
        private IHeadsetManager _headsetManager;
        /// <summary>
        /// Device ids picked through SetDevice for normal mode, plus the volumes applied in it. The
        /// handsfree set below replaces them while _isHandsFree is true.
        /// </summary>
        private int _audioDeviceIndex, _microDeviceIndex, _videoDeviceIndex, _audioVolume, _microVolume;
        /// <summary>
        /// True from the first MakeConferenceCallSip until removeCall finds no conferencing or
        /// conference-held session left.
        /// </summary>
        private bool inConference;
        /// <summary>
        /// Key of the conference CCo in genericCCos, fixed by MakeConferenceCallSip when a
        /// conference opens.
        /// </summary>
        private int conferenceId;

        private int _handsfreeAudioIndex,
            _handsfreeMicroIndex,
            _handsfreeAudioVolume,
            _handsfreeMicroVolume;

        /// <summary>
        /// Chooses which device and volume set SetDevice reapplies. ActivateHandsFreeDevices and
        /// ActivateAudioDevices toggle it.
        /// </summary>
        private bool _isHandsFree = false;
        private int _confVideoDeviceIndex, _confMicroDeviceIndex;

        public string getMyLocalSipAddress()
        {
            return myLocalSipAddress;
        }

        /// <summary>
        /// Uses Encoding.Default, whose code page depends on the runtime and system, so getString
        /// must use the same encoding for bytes to round-trip.
        /// </summary>
        private byte[] getBytes(string str)
        {
            return System.Text.Encoding.Default.GetBytes(str);
        }

        /// <summary>
        /// Decodes text bodies in onRecvMessage and onRecvOutOfDialogMessage with the same
        /// Encoding.Default as getBytes.
        /// </summary>
        private string getString(byte[] bytes)
        {
            return System.Text.Encoding.Default.GetString(bytes);
        }

        /// <summary>
        /// Clears each action flag by name after CCallAction.reset() has run. A connection then
        /// exposes only the actions its current state turns back on, and UpdateGenericCCoConference
        /// uses this before allowing Release alone.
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
        /// Takes an int key; it is also called with conferenceId when the conference empties.
        /// </summary>
        public void removeCCo(int id)
        {
            CGenericCCo value;
            genericCCos.TryRemove(id, out value);
        }

        public void removeConnexion(int id)
        {
            CGenericConnection value;
            genericConnexions.TryRemove(id, out value);
        }

        /// <summary>
        /// Drops a call from the CCo, connection and session maps by the same id; TryRemove on a
        /// missing key does nothing. In a conference, once no session is conferencing or
        /// conference-held, the conference CCo is removed and inConference cleared, so the next
        /// MakeConferenceCallSip opens a new one.
        /// </summary>
        public void removeCall(long id)
        {
            try
            {
                CGenericCCo value;
                genericCCos.TryRemove(id, out value);
                CGenericConnection value2;
                genericConnexions.TryRemove(id, out value2);
                SessionExt value3;
                _callSessions.TryRemove(id, out value3);
                if (inConference)
                {
                    var arraySessions = getConfSessions();
                    if (arraySessions != null && arraySessions.Count() == 0)
                    {
                        removeCCo(conferenceId);
                        inConference = false;
                    }
                }
            }
            catch (Exception ex)
            {
                CLogger.Error(ex);
            }
        }

        /// <summary>
        /// Publishes one CCo. A clone goes to the messenger twice, untargeted and with a user
        /// token; the shared genericEvent goes to the event manager only for softphone users; a
        /// supervision event follows.
        /// </summary>
        private void sendGenericCCO(CGenericCCo source)
        {
            try
            {
                // The first connection gets a call log id once, and it stays on the stored CCo so
                // later updates of the same call reuse it. A CCo with no connections throws here
                // and is only logged.
                if (source.m_Connections[0].m_callLogId == null)
                {
                    source.m_Connections[0].m_callLogId = Guid.NewGuid().ToString();
                }

                // Receivers get a copy, so later changes to the live CCo do not reach them.
                var clone = source.Copy();
                CMessengerManager.GENERICEVENT_CALL.Send(new CGenericCCo[] { clone });
                // The token is the userGuid that genericEvent held before the assignments below.
                // When called from UpdateGenericCCoConnexion, that is myUser.User.Guid; the
                // Contact Guid is stored only afterwards.
                CMessengerManager.GENERICEVENT_CALL.Send(new CGenericCCo[] { clone }, genericEvent.userGuid);


                genericEvent.objectName = myDevice.Number;
                genericEvent.userGuid = myUser.Contact.Guid;
                genericEvent.objectGuid = myDevice.Guid;
                genericEvent.eventType = EEventType.GENERIC_EVENT_CALL.ToString();
                genericEvent.creationDate = DateTime.Now;

                CLogger.Debug("IsUsingSoftphone={0}, IsMonitoredByServer={1}, IsOneNumber={2}",
                    myUser.IsSoftphone, myUser.User.Devices[0].SipConfiguration.IsMonitoredByServer,
                    myUser.User.Devices[0].IsOneNumber);
                if (myUser.IsSoftphone)
                {
                    // genericEvent.genericCallEvent still holds the array the last caller set,
                    // which lists every known CCo, not only source.
                    CTwsManager.EventManager.SendGenericEvent(genericEvent);
                }
                else
                {
                    CLogger.Debug("Event not sent cause not Softphone");
                }


                // Runs for softphone and other users alike; its own conditions decide whether
                // anything is sent.
                sendGenericSupervisionEvent(source);
            }
            catch (Exception ex)
            {
                CLogger.Error(ex);
            }
        }

        /// <summary>
        /// The supervision state sums up the whole phone, not only source: alerting if any incoming
        /// call rings, idle if every session is cleared, otherwise connected.
        /// </summary>
        private void sendGenericSupervisionEvent(CGenericCCo source)
        {
            try
            {
                // Sent only when the first device is a softphone that the server does not
                // supervise and telephony presence sharing is on; otherwise a debug line records
                // both flags.
                if (myUser.User.Devices[0].IsSoftphoneNotSupervised &&
                    ViewModelLocator.Parameters.ShareTelephonyPresence.TypedValue)
                {
                    // Built from source's first connection, which sendGenericCCO has already read,
                    // so it exists here.
                    var callSup = new CGenericConnectionSupervision(ref source.m_Connections[0]);
                    var deliveredInSessions = getDeliveredInSessions();

                    if (deliveredInSessions != null && deliveredInSessions.Length > 0 &&
                        deliveredInSessions[0] != null)
                    {
                        callSup.m_currentState = EConnectionState.ECONNECTION_STATE_ALERTING;

                        // With several ringing calls the one with the earliest timeStart wins. Its
                        // users replace those copied from source only when it is a different
                        // connection.
                        var sess = deliveredInSessions.ToList().OrderBy(s => s.timeStart).FirstOrDefault();
                        var lastSessionId = sess.getSessionId().ToString();

                        if (callSup.m_connectionId != lastSessionId)
                        {
                            callSup.m_Users = sess.genericUsers.Values.ToArray();
                        }
                    }
                    else if (isAllSessionCleared())
                    {
                        callSup.m_currentState = EConnectionState.ECONNECTION_STATE_IDLE;
                    }
                    else
                    {
                        // A one-element array is never null or empty, so the fallback below runs
                        // only when no session is connected. Occupied sessions, such as held,
                        // outgoing ringing or conferencing ones, are then used.
                        var establishedSessions = new SessionExt[] { getEstablishedSession() };
                        if (establishedSessions == null || establishedSessions.Length == 0 ||
                            establishedSessions[0] == null)
                        {
                            establishedSessions = getOccupiedSessions();
                        }

                        // Reported as connected even when only held or outgoing ringing sessions
                        // remain.
                        callSup.m_currentState = EConnectionState.ECONNECTION_STATE_CONNECTED;
                        if (establishedSessions != null && establishedSessions.Length > 0 &&
                            establishedSessions[0] != null)
                        {
                            var sess = establishedSessions.ToList().OrderBy(s => s.timeStart).FirstOrDefault();
                            var lastSessionId = sess.getSessionId().ToString();

                            if (callSup.m_connectionId != lastSessionId)
                            {
                                callSup.m_Users = sess.genericUsers.Values.ToArray();
                            }
                        }
                    }


                    var evt = new CGenericEvent();
                    evt.objectName = myDevice.Number;
                    evt.userGuid = myUser.Contact.Guid;
                    evt.objectGuid = myDevice.Guid;
                    evt.eventType = EEventType.GENERIC_EVENT_CALL_SUPERVISION.ToString();
                    evt.creationDate = DateTime.Now;
                    evt.genericCallSupervisionEvent = callSup;

                    CTwsManager.EventManager.SendGenericEvent(evt);

                    CLogger.Debug("Evt sent : " + CallSupEventLog(callSup));
                }
                else
                {
                    CLogger.Debug(string.Format(
                        "NO CallSupEvent sent : device monitored by server:{0} - shareTelephonyPresence:{1}",
                        myUser.User.Devices[0].SipConfiguration.IsMonitoredByServer,
                        ViewModelLocator.Parameters.ShareTelephonyPresence.TypedValue));
                }
            }
            catch (Exception ex)
            {
                CLogger.Error(ex);
            }
        }

        /// <summary>
        /// Wraps an EServerError name in a server event for this device and user. It is sent on
        /// registration success and on unregister.
        /// </summary>
        private void sendGenericServerEvent(EServerError Error)
        {
            try
            {
                CGenericServerEvent genericSrv = new CGenericServerEvent(Error.ToString());
                CGenericEvent genericEventRegister = new CGenericEvent();
                genericEventRegister.objectName = myDevice.Number;
                genericEventRegister.userGuid = myUser.Contact.Guid;
                genericEventRegister.objectGuid = myDevice.Guid;
                genericEventRegister.eventType = EEventType.GENERIC_EVENT_SERVER_EVENT.ToString();
                genericEventRegister.creationDate = DateTime.Now;
                genericEventRegister.genericServerEvent = genericSrv;
                CTwsManager.EventManager.SendGenericEvent(genericEventRegister);
                CLogger.Debug("Evt sent sendGenericServerEvent(" + Error.ToString());
            }
            catch (Exception ex)
            {
                CLogger.Error(ex);
            }
        }

        /// <summary>
        /// Builds a log fragment from the connection id and state, the device number and, when
        /// present, the first user's number and direction. A null argument gives an empty string.
        /// </summary>
        private string CallSupEventLog(CGenericConnectionSupervision connSup)
        {
            var log = "";
            if (connSup != null)
            {
                log += " - " + "|" + connSup?.m_connectionId + connSup?.m_currentState;
                log += " - " + "!" + "dev:" + connSup.m_deviceNumber +
                       (connSup.m_Users != null && connSup.m_Users.Length > 0 && connSup.m_Users[0] != null
                           ? "usr:" + connSup.m_Users[0].m_publicUserNumber + " usrDirection:" +
                             connSup.m_Users[0].m_connectionDirection.ToString()
                           : "");
            }

            return log;
        }

        private void ChangeUser(SessionExt s)
        {
        }

        /// <summary>
        /// Projects a session onto its CGenericConnection and parent CCo. The connection is created
        /// once per session id, its fields and user are refreshed from the session, the allowed
        /// actions are recomputed from the state, and the CCo's connection array is rebuilt.
        /// Returns null if anything throws, for example when genericCCos has no entry for
        /// session.getCcoId().
        /// </summary>
        private CGenericConnection UpdateGenericCCoFromSession(SessionExt session)
        {
            try
            {
                // The CCo must already exist; UpdateGenericCCoConnexion adds it before calling
                // here.
                var cco = genericCCos[session.getCcoId()];
                cco.m_ccoState = session.eccoState;
                cco.m_ccoType = session.eccoType;


                if (genericConnexions == null)
                {
                    genericConnexions = new ConcurrentDictionary<long, CGenericConnection>();
                }

                if (genericUsers == null)
                {
                    genericUsers = new ConcurrentDictionary<long, List<CGenericUser>>();
                }

                CGenericConnection sessionConnexion = null;
                List<CGenericUser> sessionUsers = null;
                CGenericUser user;
                CGenericUser userOld;
                // The first time a session is seen, start, connect and end times are all set to
                // now; later calls only refresh the fields below.
                if (!genericConnexions.ContainsKey(session.getSessionId()))
                {
                    var now = DateTime.Now;
                    sessionConnexion = new CGenericConnection
                    {
                        m_connectionId = session.getSessionId().ToString(),
                        m_timeStart = now,
                        m_timeStart1 = now,
                        m_timeEnd = now
                    };

                    genericConnexions.TryAdd(session.getSessionId(), sessionConnexion);
                }

                sessionConnexion = genericConnexions[session.getSessionId()];
                sessionConnexion.m_ccoId = cco.m_ccoId;
                sessionConnexion.m_connectionId = session.getSessionId().ToString();
                sessionConnexion.m_connectionDirection = session.connectionDirection;
                sessionConnexion.m_currentState = session.connectionState;
                sessionConnexion.m_currentSubState = session.connectionSubState;
                sessionConnexion.m_deviceNumber = myDevice.Number;
                sessionConnexion.m_domainGuid = myUser.User.DomainGuid;
                sessionConnexion.m_userGuid = myUser.User.Guid;


                sessionUsers = null;
                // A session's user list is created once and then reused by key.
                if (!genericUsers.ContainsKey(session.getSessionId()))
                {
                    sessionUsers = new List<CGenericUser>();
                    genericUsers.TryAdd(session.getSessionId(), sessionUsers);
                }
                else
                {
                    sessionUsers = genericUsers[session.getSessionId()];
                }

                user = null;
                userOld = null;
                if (!string.IsNullOrEmpty(session.caller))
                {
                    user = directoryCacheManager.ResolveNumber(session.caller);
                }

                // Cleared on every update, so after this block the session carries exactly one
                // current user.
                session.genericUsers.Clear();
                // A resolved directory entry is used as it is. The identity header's display name
                // fills its last name only when the directory had none.
                if (user != null && user.PersonGuid != null && !session.genericUsers.ContainsKey(user.PersonGuid))
                {
                    if (!string.IsNullOrWhiteSpace(session.identity) && string.IsNullOrWhiteSpace(user.Lastname))
                    {
                        user.Lastname = session.identity;
                    }

                    session.genericUsers.Add(user.PersonGuid, user);
                }
                else
                {
                    // user was not resolved
                    var PersonGuid = (Guid.NewGuid()).ToString();
                    // An unresolved caller gets a placeholder with a new GUID on every update. Its
                    // last name is the identity, else the caller number, else the caller display
                    // name; caller 201 with no identity gives last name 201. If every name field
                    // stays blank, the last name becomes four asterisks.
                    var u = new CGenericUser();
                    u.PersonGuid = PersonGuid;
                    // The number comes from an entry that resolved without a PersonGuid; a caller
                    // that did not resolve at all gets an empty number.
                    u.m_publicUserNumber = user?.m_UserInfoDisplay ?? "";
                    if (!string.IsNullOrWhiteSpace(session.identity))
                    {
                        u.Lastname = session.identity;
                    }
                    else if (!string.IsNullOrWhiteSpace(session.caller))
                    {
                        u.Lastname = session.caller;
                    }
                    else if (!string.IsNullOrWhiteSpace(session.callerDisplayName))
                    {
                        u.Lastname = session.callerDisplayName;
                    }

                    if (string.IsNullOrWhiteSpace(u.Lastname) && string.IsNullOrWhiteSpace(u.Firstname) &&
                        string.IsNullOrWhiteSpace(u.Company))
                    {
                        u.Lastname = "****";
                    }

                    session.genericUsers.Add(PersonGuid, u);
                }

                userOld = null;
                // The redirecting party is looked up only when both diversion and caller are
                // known, and the result goes to genericLastRedirectedUser.
                if (!string.IsNullOrWhiteSpace(session.diversion) && !string.IsNullOrEmpty(session.caller))
                {
                    userOld = directoryCacheManager.ResolveNumber(session.diversion);
                }


                if (sessionConnexion.m_callAction == null)
                {
                    sessionConnexion.m_callAction = new CCallAction();
                }

                sessionConnexion.m_callAction.reset();
                ConnexionResetCallAction(sessionConnexion);

                // The connection's users are replaced by the single current user built above.
                sessionConnexion.m_Users = session.genericUsers.Values.ToArray();
                if (userOld != null)
                {
                    sessionConnexion.genericLastRedirectedUser = userOld;
                }

                // Action rules: incoming ringing may be answered and outgoing ringing released. A
                // connected call may be released or held; with another call on hold it may also be
                // transferred, or conferenced if no conference exists yet, and with a conference
                // running it may be added to it. Held calls may be resumed, conferencing calls
                // released, and idle calls get no action.
                switch (sessionConnexion.m_currentState)
                {
                    case EConnectionState.ECONNECTION_STATE_ALERTING:
                    {
                        if (sessionConnexion.m_connectionDirection == EConnectionDirection.ECONNECTION_DIRECTION_IN)
                        {
                            sessionConnexion.m_callAction.Answer = true;
                        }
                        else
                        {
                            sessionConnexion.m_callAction.Release = true;
                        }

                        // Ringing resets all three timestamps, so later talk time is measured from
                        // the moment of connection.
                        session.timeStart = session.timeStart1 = session.timeEnd = DateTime.Now;
                        break;
                    }
                    // Occupied
                    case EConnectionState.ECONNECTION_STATE_CONNECTED:
                    {
                        sessionConnexion.m_callAction.Release = true;
                        sessionConnexion.m_callAction.Hold = true;
                        var heldSessions = getHeldSessions();
                        if (heldSessions != null && heldSessions.Count() > 0)
                        {
                            sessionConnexion.m_callAction.Transfer = true;
                            if (!inConference)
                            {
                                sessionConnexion.m_callAction.Conference = true;
                            }
                        }

                        if (inConference)
                        {
                            sessionConnexion.m_callAction.AddToConference = true;
                        }

                        // timeStart keeps the ringing time while timeStart1 marks the connection.
                        // The microphone is unmuted so a new or resumed call never starts muted.
                        session.timeStart1 = session.timeEnd = DateTime.Now;
                        UnmuteCall();
                        session.setMuteState(false);
                        break;
                    }
                    case EConnectionState.ECONNECTION_STATE_HELD:
                    {
                        sessionConnexion.m_callAction.UnHold = true;
                        break;
                    }
                    case EConnectionState.ECONNECTION_STATE_CONFERENCING:
                    {
                        sessionConnexion.m_callAction.Release = true;

                        break;
                    }
                    case EConnectionState.ECONNECTION_STATE_IDLE:
                    {
                        // A call that never connected still has timeStart1 equal to timeStart, and
                        // moving it to the end time gives a zero talk span. For example, a call
                        // ringing at t and dropped unanswered at t+8s ends with timeStart1 =
                        // timeEnd = t+8s.
                        session.timeEnd = DateTime.Now;
                        if (session.timeStart1 == session.timeStart)
                        {
                            session.timeStart1 = session.timeEnd;
                        }

                        break;
                    }
                }

                // The CCo's connection list is rebuilt from every connection tagged with this CCo
                // key, so connections that removeCall dropped leave on the next update.
                cco.m_Connections = genericConnexions.Values
                    .Where(s => s.m_ccoId == Convert.ToString(session.getCcoId())).ToArray();
                return sessionConnexion;
            }
            catch (Exception ex)
            {
                CLogger.Error(ex);
            }

            return null;
        }

        /// <summary>
        /// Single entry point for publishing a session change. It logs the change, then under the
        /// static lock refreshes the per-call CCo and, for conference sessions, the conference CCo
        /// as well.
        /// </summary>
        private void UpdateGenericCCo(SessionExt session)
        {
            lock (_locker)
            {
                try
                {
                    CLogger.Info(2,
                        "sessionId={0} ccoType={1} ccoState={2} connState={3} dir={4} caller={5}",
                        session?.getSessionId().ToString() ?? "",
                        session?.eccoType.ToString() ?? "",
                        session?.eccoState.ToString() ?? "",
                        session?.connectionState.ToString() ?? "",
                        session?.connectionDirection.ToString() ?? "",
                        session?.caller ?? ""
                    );


                    // Conference sessions refresh their own connection first, so its user and
                    // timestamps are current when the conference CCo copies it.
                    if (session.eccoType == ECCoType.ECCO_TYPE_CONFERENCE)
                    {
                        UpdateGenericCCoConnexion(session);
                        UpdateGenericCCoConference(session);
                    }
                    else
                    {
                        UpdateGenericCCoConnexion(session);
                    }
                }
                catch (Exception ex)
                {
                    CLogger.Error(ex);
                }
            }
        }

        /// <summary>
        /// Creates the session's CCo on demand and refreshes it through
        /// UpdateGenericCCoFromSession. It then tracks the headset target connections, applies
        /// pending divert and auto-answer cache entries, and finally publishes the CCo and headset
        /// state unless they are suppressed.
        /// </summary>
        private void UpdateGenericCCoConnexion(SessionExt session)
        {
            try
            {
                // Released sessions are skipped entirely. The closing paths use IDLE instead, so
                // the final state is still published.
                if (session.connectionState == EConnectionState.ECONNECTION_STATE_RELEASED)
                {
                    return;
                }

                CGenericConnection sessionConnexion = null;
                session.updateUI = true;
                // The shared event and CCo dictionary are created here on first use.
                if (genericEvent == null)
                {
                    genericEvent = new CGenericEvent();
                }

                if (genericCCos == null)
                {
                    genericCCos = new ConcurrentDictionary<long, CGenericCCo>();
                }

                // DivertCallSipAsync stores an AutoDivertCall when the divert method is not 0.
                // Once the call reports CONNECTED, that entry turns it into a single-step transfer
                // to the saved target. The update is not published because the call is about to
                // leave.
                if (session != null && session.connectionState == EConnectionState.ECONNECTION_STATE_CONNECTED)
                {
                    object isInCache = null;
                    isInCache = CachingInSec.IsObjectFromCache("DIVERT" + session.getSessionId());
                    if ((isInCache != null) && (isInCache is AutoDivertCall))
                    {
                        Task.Run(() =>
                        {
                            session.Account?.SingleStepTrans(session.getSessionId(), ((AutoDivertCall) isInCache).to);
                        });
                        return;
                    }
                }

                // Negative session ids get no CCo or connection; only the shared event fields are
                // refreshed for them.
                if (session.getSessionId() >= 0)
                {

                    if (!genericCCos.ContainsKey(session.getCcoId()))
                    {
                        // The CCo's visible id is the session id, while its dictionary key is the
                        // session's CCo id.
                        var cco = new CGenericCCo();
                        cco.m_ccoId = session.getSessionId().ToString();
                        genericCCos.TryAdd(session.getCcoId(), cco);
                    }

                    sessionConnexion = UpdateGenericCCoFromSession(session);
                }

                genericEvent.genericCallEvent = genericCCos.Values.ToArray();
                genericEvent.userGuid = myUser.User.Guid;
                genericEvent.objectGuid = myDevice.Guid;
                genericEvent.objectName = myDevice.Number;

                // Tracks the newest incoming ringing connection for a headset answer; once that
                // connection moves to another state, the target is cleared.
                if (sessionConnexion != null &&
                    sessionConnexion.m_currentState == EConnectionState.ECONNECTION_STATE_ALERTING &&
                    sessionConnexion.m_connectionDirection == EConnectionDirection.ECONNECTION_DIRECTION_IN)
                {
                    nextConnexionToAnswser = sessionConnexion;
                }
                else if (sessionConnexion != null && nextConnexionToAnswser != null &&
                         sessionConnexion == nextConnexionToAnswser)
                {
                    nextConnexionToAnswser = null;
                }

                // The hang-up target follows the newest outgoing ringing or connected connection.
                // Otherwise it is cleared only when it equals the answer target.
                if (sessionConnexion != null &&
                    sessionConnexion.m_currentState == EConnectionState.ECONNECTION_STATE_ALERTING &&
                    sessionConnexion.m_connectionDirection == EConnectionDirection.ECONNECTION_DIRECTION_OUT)
                {
                    nextConnexionToHangup = sessionConnexion;
                }
                else if (sessionConnexion != null &&
                         sessionConnexion.m_currentState == EConnectionState.ECONNECTION_STATE_CONNECTED)
                {
                    nextConnexionToHangup = sessionConnexion;
                }
                else if (sessionConnexion != null && nextConnexionToHangup != null &&
                         nextConnexionToHangup == nextConnexionToAnswser)
                {
                    nextConnexionToHangup = null;
                }

                // Auto-answer looks for a cached AutoAnswer under Q plus the diversion number, or
                // under Q plus the caller when there is no diversion. A hit answers the call in
                // the background and hides it from the UI, and removing the entry makes it fire
                // once.
                if (sessionConnexion != null &&
                    sessionConnexion.m_currentState == EConnectionState.ECONNECTION_STATE_ALERTING &&
                    sessionConnexion.m_connectionDirection == EConnectionDirection.ECONNECTION_DIRECTION_IN)
                {
                    object isInCache = null;
                    if (session.diversion != null)
                    {
                        isInCache = CachingInSec.IsObjectFromCache("Q" + session.diversion);
                        if ((isInCache != null) && (isInCache is AutoAnswer))
                        {
                            session.updateUI = false;
                            Task.Run(() =>
                            {
                                AnswerCallSip(session.getSessionId().ToString(), false, false);
                            });
                            CachingInSec.RemoveObjectInCache("Q" + session.diversion);
                        }
                    }
                    else if (session.caller != null)
                    {
                        isInCache = CachingInSec.IsObjectFromCache("Q" + session.caller);
                        if ((isInCache != null) && (isInCache is AutoAnswer))
                        {
                            session.updateUI = false;
                            Task.Run(() =>
                            {
                                AnswerCallSip(session.getSessionId().ToString(), false, false);
                            });
                            CachingInSec.RemoveObjectInCache("Q" + session.caller);
                        }
                    }
                }

                // In agent mode no call UI event is published from here.
                if (_isAgentMode)
                {
                    session.updateUI = false;
                }

                // sendGenericCCO is reached only for softphone users, and the headset is updated
                // with the same connection.
                if (session.updateUI && myUser.IsSoftphone)
                {
                    sendGenericCCO(genericCCos[session.getCcoId()]);

                    SetHeadsetState(sessionConnexion);
                }
            }
            catch (Exception ex)
            {
                CLogger.Error(ex);
            }
        }

        /// <summary>
        /// Rebuilds the conference CCo from every conferencing and conference-held session. Each is
        /// re-tagged with conferenceId, its connection forced to CONNECTED with only Release
        /// allowed, and the CCo set active with hold and drop actions. With no such session the CCo
        /// goes idle. The CCo is published in every case that does not throw.
        /// </summary>
        private void UpdateGenericCCoConference(SessionExt source)
        {
            lock (_locker)
            {
                try
                {
                    CGenericCCo cco;
                    if (!genericCCos.ContainsKey(conferenceId))
                    {
                        cco = new CGenericCCo();
                        cco.m_ccoId = conferenceId.ToString();
                        genericCCos.TryAdd(conferenceId, cco);
                    }

                    cco = genericCCos[conferenceId];

                    var sessions = getConfSessions();
                    // Both branches for one or more members do the same work. A member without a
                    // connection entry throws here, which is logged and skips the publish.
                    if (sessions.Count() > 0 && sessions.Count() > 1)
                    {
                        var conns = new CGenericConnection[sessions.Count()];
                        int i = 0;
                        foreach (var session in sessions)
                        {
                            session.eccoType = ECCoType.ECCO_TYPE_CONFERENCE;
                            session.ccoId = conferenceId;
                            conns[i] = genericConnexions[session.getSessionId()];
                            conns[i].m_ccoId = conferenceId.ToString();
                            conns[i].m_currentState = EConnectionState.ECONNECTION_STATE_CONNECTED;
                            ConnexionResetCallAction(conns[i]);
                            conns[i].m_callAction.Release = true;
                            i++;
                        }

                        cco.m_ccoState = ECCoState.ECCO_STATE_ACTIVE;
                        cco.m_ccoType = ECCoType.ECCO_TYPE_CONFERENCE;
                        cco.m_Connections = conns;
                        cco.m_callAction = new CCallAction()
                            {HoldConference = true, DropConference = true};

                        genericEvent.genericCallEvent = genericCCos.Values.ToArray();
                        genericEvent.userGuid = myUser.User.Guid;
                    }
                    else if (sessions.Count() > 0 && sessions.Count() == 1)
                    {
                        var conns = new CGenericConnection[sessions.Count()];
                        var i = 0;
                        foreach (var session in sessions)
                        {
                            session.eccoType = ECCoType.ECCO_TYPE_CONFERENCE;
                            session.ccoId = conferenceId;
                            conns[i] = genericConnexions[session.getSessionId()];
                            conns[i].m_ccoId = conferenceId.ToString();
                            conns[i].m_currentState = EConnectionState.ECONNECTION_STATE_CONNECTED;
                            ConnexionResetCallAction(conns[i]);
                            conns[i].m_callAction.Release = true;
                            i++;
                        }

                        cco.m_ccoState = ECCoState.ECCO_STATE_ACTIVE;
                        cco.m_ccoType = ECCoType.ECCO_TYPE_CONFERENCE;
                        cco.m_Connections = conns;
                        cco.m_callAction = new CCallAction()
                            {HoldConference = true, DropConference = true};

                        genericEvent.genericCallEvent = genericCCos.Values.ToArray();
                        genericEvent.userGuid = myUser.User.Guid;
                    }
                    else
                    {
                        // genericCallEvent is not refreshed on this path, so the shared event
                        // keeps its previous list.
                        cco.m_ccoState = ECCoState.ECCO_STATE_IDLE;
                        cco.m_ccoType = ECCoType.ECCO_TYPE_NONE;
                    }

                    sendGenericCCO(cco);
                }
                catch (Exception ex)
                {
                    CLogger.Error(ex);
                }
            }
        }

        /// <summary>
        /// Step function: 0 for negative input, 1 for zero or positive; -0.5 gives 0 and 0 gives 1.
        /// </summary>
        private double HFUNC(double X)
        {
            if (X < 0)
            {
                return 0;
            }
            else
            {
                return 1;
            }
        }

        /// <summary>
        /// Clamps to 1.0 below 0 and to 4.5 above 100. Example: rf = 80 gives 1 + 0.035*80 +
        /// 80*20*20*7E-6 = 1 + 2.8 + 0.224 = 4.024.
        /// </summary>
        private double convert_to_most(double rf)
        {
            if (rf < 0)
            {
                /* No signal. */
                return 1.0;
            }
            else if (rf > 100)
            {
                /* 4.5+ MOS. */
                return 4.5;
            }
            else
            {
                /* Polynomial conversion of the E-model R factor to a MOS score. */
                return 1.0 + 0.035 * rf + rf * (rf - 60) * (100 - rf) * 7E-6;
            }
        }

        private void UpdateCallQOS(SessionExt source)
        {
        }

        /// <summary>
        /// On registration success, clears the pending registration task, marks the manager
        /// registered and logged in (which unlocks call actions), notifies listeners and derives
        /// this client's SIP address from the response. WasNew is true only when recovering from an
        /// earlier failure.
        /// </summary>
        public int onRegisterSuccess(string statusText, int statusCode, string sipMessage)
        {
            Console.WriteLine("SoftphoneManagerCallback->onRegisterSuccess");
            registrationTask = null;
            lastRegistrationSucsess = DateTime.Now;
            var wasRegistering = managerState == EManagerState.registerfailure;
            managerState = EManagerState.registered;
            _SIPLogined = true;

            var cEvent = new TWS_Models.Messenger.CServerEvent(EServerError.SERVER_EVENT_CONNECTED.ToString(),
                "ServerEvent");
            CMessengerManager.GENERICEVENT_SERVER.Send(cEvent);
            CMessengerManager.SOFTPHONE_STATES.Send(new CResult()
            {
                Ok = true, WasNew = wasRegistering, InfoMessage = Language.SoftphoneRegistered
            });
            if (!string.IsNullOrEmpty(sipMessage))
            {
                // The topmost Via of the REGISTER response carries the received host and the port.
                // For device 201, received host H and port 5062, the address becomes
                // sip:201@H:5062.
                SIPMessage msg = sipParser.parse(sipMessage.ToString());
                var via = msg.getTopmostVia();
                string host = via.getReceived();
                int port = via.getPort();
                myLocalSipAddress = $"sip:{myDevice.Number}@{host}:{port}";
                sendGenericServerEvent(EServerError.SERVER_EVENT_CONNECTED);
                // When several Contact bindings come back, the one whose host equals the received
                // host becomes myContact, and the last match wins. With one binding or none,
                // myContact stays null, which turns off the request URI check in onInviteIncoming.
                if (incommingContactFilter)
                {
                    try
                    {
                        myContact = null;
                        var contacts = msg.getContactHeaders().getContacts();
                        if (contacts.Count() > 1)
                        {
                            foreach (var contact in contacts)
                            {
                                if (contact.getAddress().getHost() == host)
                                {
                                    myContact = contact.getAddress().getURI().ToString();
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        CLogger.Error(ex);
                    }
                }
            }

            return 0;
        }

        /// <summary>
        /// On registration failure, publishes a disconnected message with the status code and its
        /// text. The failure is reported with WasNew true only when the previous state was not
        /// already a failure, and clearing _SIPLogined makes call actions return early.
        /// </summary>
        public int onRegisterFailure(string statusText, int statusCode, string sipMessage)
        {
            Console.WriteLine("SoftphoneManagerCallback->onRegisterFailure");
            var cEvent = new TWS_Models.Messenger.CServerEvent(
                Language.Disconnected +
                $" [{statusCode} - {CSoftphoneStates.GetStateMessageByCode(statusCode, statusText)}]", "ServerEvent");

            CMessengerManager.GENERICEVENT_SERVER.Send(cEvent);
            var wasRegister = managerState != EManagerState.registerfailure;
            CMessengerManager.SOFTPHONE_STATES.Send(new CResult()
            {
                Ok = false, WasNew = wasRegister, InfoMessage = statusCode.ToString(), ErrorMessage = statusText
            });
            _SIPLogined = false;
            managerState = EManagerState.registerfailure;
            Task.Run(async () => { });
            return 0;
        }


        /**************************************************REGISTERING REQUEST END*******************************************************/

        /**************************************************PHONE CALL BEGIN*******************************************************/
        public int onInviteIncoming(MyAccount myAccount, long sessionId, string sipMessage)
        {
            // Incoming INVITE: refuses it when the line limit is reached, optionally ignores it
            // when addressed to another contact, then creates or reuses the session, marks it
            // incoming alerting, reads caller, diversion and identity from the headers and
            // publishes it. The session keeps the callback's account, which later answer, reject
            // and hold calls use.
            CLogger.Debug("onInviteIncoming()");
            // With exactly MAX_LINES sessions stored, the call is refused through defaultAccount
            // and never stored.
            if (_callSessions.Count == MAX_LINES)
            {
                defaultAccount.RejectCall((int) sessionId);
                return 0;
            }

            string requestUri = null;

            // Applies only when the contact filter is on and registration picked a contact. If
            // parsing fails, requestUri stays null and the call is accepted.
            if (incommingContactFilter && myContact != null)
            {
                try
                {
                    SIPMessage msg = sipParser.parse(sipMessage.ToString());
                    var rm = msg as SIPRequest;
                    requestUri = rm.getRequestURI().ToString();
                }
                catch (Exception ex)
                {
                    CLogger.Error(ex);
                }

                // Returning before a session is stored means later callbacks for this id find
                // nothing and return early.
                if (requestUri != null && myContact != null && requestUri != myContact)
                {
                    CLogger.Debug("onInviteRinging()-> this call is not for me: {0} - {1}", myContact, requestUri);
                    return 0;
                }
            }

            SessionExt session = null;
            if (!_callSessions.ContainsKey(sessionId))
            {
                session = new SessionExt();
                session.Account = myAccount;
                // Convert.ToInt32 inside ConvertToIntLong throws OverflowException for ids outside
                // the int range.
                session.setSessionId(ConvertToIntLong(sessionId));
                _callSessions.TryAdd(sessionId, session);
            }

            session = _callSessions[sessionId];

            session.eccoState = ECCoState.ECCO_STATE_ALERTING;
            session.eccoType = ECCoType.ECCO_TYPE_VIRTUAL;
            session.connectionDirection = EConnectionDirection.ECONNECTION_DIRECTION_IN;
            session.connectionState = EConnectionState.ECONNECTION_STATE_ALERTING;
            session.connectionSubState = EConnectionState.ECONNECTION_STATE_NONE;

            try
            {
                if (!String.IsNullOrWhiteSpace(sipMessage))
                {
                    SIPMessage msg = sipParser.parse(sipMessage.ToString());

                    From fromHeader = msg.getFrom();
                    session.caller = fromHeader.getAddress().getUser();

                    Diversion divHeader = msg.getDiversion();
                    if (divHeader != null)
                    {
                        session.diversion = divHeader.getAddress().getUser();
                    }

                    Identity idHeader = msg.getIdentity();
                    if (idHeader != null)
                    {
                        session.identity = idHeader.getAddress().getDisplayName();
                    }

                    var askHeader = msg.getHeader("X-Akio");
                    var askHeaderValue = askHeader?.getValue();

                    var userAgentHeader = msg.getHeader("User-Agent");
                    var userAgentHeaderValue = userAgentHeader?.getValue();


                    // In agent mode, an INVITE whose User-Agent contains ivr seeds an AutoAnswer
                    // under Q plus the caller. UpdateGenericCCoConnexion consumes it right away
                    // and answers this call. Errors while creating it are swallowed.
                    if (_isAgentMode && userAgentHeaderValue != null && userAgentHeaderValue.Contains("ivr"))
                    {
                        try
                        {
                            CachingInSec.GetObjectFromCache("Q" + session.caller, MAX_LINES,
                                (queue) => new AutoAnswer(queue));
                        }
                        catch (Exception ex){}
                    }
                }
            }
            catch (Exception ex)
            {
                // If the headers cannot be read, caller and identity are masked with asterisks
                // instead of dropping the call, and the session is still published below.
                session.caller = "****";
                session.calleeDisplayName = string.Empty;
                session.diversion = string.Empty;
                session.identity = "****";

                CLogger.Error(ex);
            }

            UpdateGenericCCo(session);
            return 0;
        }

        /// <summary>
        /// Outgoing INVITE being tried: the session is created if needed, marked outgoing alerting
        /// with sub-state ALERTING, and published. Because state and sub-state are equal,
        /// SetHeadsetState leaves the headset alone for now.
        /// </summary>
        public int onInviteTrying(long sessionId)
        {
            CLogger.Info("onInviteTrying()");
            SessionExt session = null;
            try
            {
                if (!_callSessions.ContainsKey(sessionId))
                {
                    session = new SessionExt();
                    session.setSessionId(ConvertToIntLong(sessionId));
                    _callSessions.TryAdd(sessionId, session);
                }

                session = _callSessions[sessionId];

                session.eccoState = ECCoState.ECCO_STATE_ALERTING;
                session.eccoType = ECCoType.ECCO_TYPE_VIRTUAL;
                session.connectionDirection = EConnectionDirection.ECONNECTION_DIRECTION_OUT;
                session.connectionState = EConnectionState.ECONNECTION_STATE_ALERTING;
                session.connectionSubState = EConnectionState.ECONNECTION_STATE_ALERTING;
            }
            catch (Exception ex)
            {
                CLogger.Error(ex);
            }


            UpdateGenericCCo(session);
            return 0;
        }

        // Send outboundcall, only support early media and 183 session progress response.
        public int onInviteSessionProgress(long sessionId, string audioCodecNames, string videoCodecNames,
            bool existsEarlyMedia, bool existsAudio, bool existsVideo, string sipMessage)
        {
            // For a 183 progress response on a known session, records early media and sets CCo
            // state active with sub-state NONE, which lets SetHeadsetState announce the outgoing
            // call.
            CLogger.Debug("onInviteSessionProgress()");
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

                _callSessions[sessionId].setSessionState(true);
                _callSessions[sessionId].setEarlyMeida(existsEarlyMedia);
                session.eccoState = ECCoState.ECCO_STATE_ACTIVE;
                session.eccoType = ECCoType.ECCO_TYPE_VIRTUAL;
                session.connectionDirection = EConnectionDirection.ECONNECTION_DIRECTION_OUT;
                session.connectionState = EConnectionState.ECONNECTION_STATE_ALERTING;
                session.connectionSubState = EConnectionState.ECONNECTION_STATE_NONE;
            }
            catch (Exception ex)
            {
                CLogger.Error(ex);
            }

            UpdateGenericCCo(session);
            return 0;
        }

        /// <summary>
        /// Remote end ringing: creates the session with the given account if absent, marks it
        /// outgoing alerting, takes callee and caller from the user parts of the local and remote
        /// URIs, and reads any Diversion header before publishing.
        /// </summary>
        public int onInviteRinging(MyAccount myAccount, long sessionId, string localUri, string remoteUri,
            string sipMessage)
        {
            CLogger.Debug("onInviteRinging()");
            SessionExt session = null;
            try
            {
                if (_callSessions.ContainsKey(sessionId))
                {
                    session = _callSessions[sessionId];
                }
                else
                {
                    session = new SessionExt();
                    session.Account = myAccount;
                    session.setSessionId(ConvertToIntLong(sessionId));
                    _callSessions.TryAdd(sessionId, session);
                }

                var existsEarlyMedia = _callSessions[sessionId].hasEarlyMedia();
                session.eccoState = ECCoState.ECCO_STATE_ALERTING;
                session.eccoType = ECCoType.ECCO_TYPE_VIRTUAL;
                session.connectionDirection = EConnectionDirection.ECONNECTION_DIRECTION_OUT;
                session.connectionState = EConnectionState.ECONNECTION_STATE_ALERTING;
                session.connectionSubState = EConnectionState.ECONNECTION_STATE_ALERTING;

                session.callee = sipParser.parseAddress(localUri).getUser();
                session.caller = sipParser.parseAddress(remoteUri).getUser();

                if (!String.IsNullOrWhiteSpace(sipMessage))
                {
                    SIPMessage msg = sipParser.parse(sipMessage.ToString());
                    Diversion divHeader = msg.getDiversion();
                    if (divHeader != null)
                    {
                        session.diversion = divHeader.getAddress().getUser();
                    }
                }

                UpdateGenericCCo(session);
            }
            catch (Exception ex)
            {
                CLogger.Error(ex);
            }

            return 0;
        }

        // This event will be fired when the INVITE request which was sent by client has been answered, 
        // such as 200 OK received.
        public int onInviteAnswered(long sessionId, string callerDisplayName, string caller, string calleeDisplayName,
            string callee, string audioCodecNames, string videoCodecNames, bool existsAudio, bool existsVideo,
            string sipMessage)
        {
            // Only marks the session as answered and clears a pending refer flag. The CONNECTED
            // state comes from onInviteConnected.
            CLogger.Debug("onInviteAnswered()");
            SessionExt session = null;
            if (_callSessions.ContainsKey(sessionId))
            {
                session = _callSessions[sessionId];
            }

            if (session == null)
            {
                return 0;
            }

            _callSessions[sessionId].setSessionState(true);

            if (_callSessions[sessionId].isReferCall())
            {
                _callSessions[sessionId].setReferCall(false, 0);
            }

            return 0;
        }

        // Failure for incoming or outgoing calls.
        // For example, an outgoing call fail when the callee is reject the call.
        public int onInviteFailure(long sessionId, string reason, int code, string sipMessage)
        {
            // The UI sees FAILED at once. Five seconds later the call goes IDLE and is removed, so
            // the failed state stays visible for that time.
            CLogger.Debug("onInviteFailure()");
            SessionExt session = null;
            if (_callSessions.ContainsKey(sessionId))
            {
                session = _callSessions[sessionId];
            }

            if (session == null)
            {
                return 0;
            }

            if (_callSessions[sessionId].isReferCall())
            {
                var referCallSession = _callSessions[session.getOriginCallSessionId()];
            }

            Task.Run(async () =>
            {
                session.eccoState = ECCoState.ECCO_STATE_ALERTING;
                session.eccoType = ECCoType.ECCO_TYPE_VIRTUAL;
                session.connectionDirection = EConnectionDirection.ECONNECTION_DIRECTION_OUT;
                session.connectionState = EConnectionState.ECONNECTION_STATE_FAILED;

                UpdateGenericCCo(session);
                await System.Threading.Tasks.Task.Delay(5000);
                // Codes 400 to 599, except 487 (SIP Request Terminated, returned for a cancelled
                // INVITE), send a plain message of the form id||caller|state, for example
                // 12||201|ECONNECTION_STATE_FAILED.
                if (code >= 400 && code < 600)
                {
                    if (code != 487)
                    {
                        var sCaller = _callSessions[sessionId]?.caller ?? "";
                        var conState = _callSessions[sessionId]?.connectionState ?? EConnectionState.ECONNECTION_STATE_NONE;
                        CLogger.Debug($"{sessionId}\r\n||{sCaller}\r\n");
                        CMessengerManager.SOFTPHONE_PLAINMESSAGE.Send($"{sessionId}|{""}|{sCaller}|{conState}");
                    }
                }

                session.connectionState = EConnectionState.ECONNECTION_STATE_IDLE;
                session.eccoState = ECCoState.ECCO_STATE_IDLE;
                UpdateGenericCCo(session);
                removeCall(sessionId);
            });

            return 0;
        }

        // Update call's codec.
        public int onInviteUpdated(long sessionId, string audioCodecNames, string videoCodecNames, bool existsAudio,
            bool existsVideo, bool existsScreen, string sipMessage)
        {
            // Re-INVITE or UPDATE changed the media; the session is published again without any
            // state change.
            CLogger.Debug("onInviteUpdated()");
            SessionExt session = null;
            if (_callSessions.ContainsKey(sessionId))
            {
                session = _callSessions[sessionId];
            }

            if (session == null)
            {
                return 0;
            }

            SIPMessage msg = sipParser.parse(sipMessage.ToString());

            UpdateGenericCCo(session);
            return 0;
        }

        // The call is connected.
        public int onInviteConnected(long sessionId)
        {
            // Call established: CCo state active and connection CONNECTED. That enables hold and
            // release, unmutes the microphone and stamps the talk start time in
            // UpdateGenericCCoFromSession.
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

            session.eccoState = ECCoState.ECCO_STATE_ACTIVE;
            session.connectionState = EConnectionState.ECONNECTION_STATE_CONNECTED;
            UpdateGenericCCo(session);
            return 0;
        }

        // The call was forwarded to another line.
        public int onInviteBeginingForward(string forwardTo)
        {
            CLogger.Debug("onInviteBeginingForward()");
            string msg = "Call has been forwarded to: " + forwardTo;
            return 0;
        }

        //  Call closed.
        public int onInviteClosed(long sessionId, string sipMessage)
        {
            // Publishes IDLE before removal, so listeners see the end and timeEnd is stamped. The
            // call is then dropped from every map and from the account's call list.
            CLogger.Debug("onInviteClosed()");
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

                UpdateCallQOS(session);
                session.connectionState = EConnectionState.ECONNECTION_STATE_IDLE;
                session.eccoState = ECCoState.ECCO_STATE_IDLE;
                UpdateGenericCCo(session);
                removeCall(sessionId);
                MyCall call;
                // The account keys its calls by int, so the long id is cast.
                session.Account?.myCalls.TryRemove((int)sessionId, out call);
            }
            catch (Exception e)
            {
                CLogger.Error(e);
            }

            return 0;
        }

        /// <summary>
        /// Disposes a MyCall after one second on the dispatcher thread, which is registered with
        /// pjsip. The pool thread blocks on Wait until disposal ends.
        /// </summary>
        public void DisposeCall(MyCall call)
        {
            Task.Run(async () =>
            {
                await Task.Delay(1000);
                CLogger.Info("MyCall()-OnDispose()");
                dispatcher.Invoke(() =>
                {
                    call.Dispose();
                }).Wait();
            });
        }

        // When the dialog state of the subscription is changed, result of the subscription is return in this event.
        public int onDialogStateUpdated(string BLFMonitoredUri, string BLFDialogState, string BLFDialogId,
            string BLFDialogDirection)
        {
            return 0;
        }

        public int onRemoteHold(long sessionId)
        {
            SessionExt session = null;
            if (_callSessions.ContainsKey(sessionId))
            {
                session = _callSessions[sessionId];
            }

            return 0;
        }

        public int onRemoteUnHold(long sessionId, string audioCodecNames, string videoCodecNames, bool existsAudio,
            bool existsVideo)
        {
            SessionExt session = null;
            if (_callSessions.ContainsKey(sessionId))
            {
                session = _callSessions[sessionId];
            }

            // state updated in onInviteUpdated
            return 0;
        }

        public int onReceivedRefer(long sessionId, long referId, string to, string referFrom, string referSipMessage)
        {
            return 0;
        }

        public int onReferAccepted(long sessionId)
        {
            return 0;
        }

        public int onReferRejected(long sessionId, string reason, int code)
        {
            return 0;
        }

        public int onTransferTrying(long sessionId)
        {
            return 0;
        }

        public int onTransferRinging(long sessionId)
        {
            return 0;
        }

        public int onACTVTransferSuccess(long sessionId)
        {
            return 0;
        }

        public int onACTVTransferFailure(long sessionId, string reason, int code)
        {
            return 0;
        }

        /// <summary>
        /// Incoming SIP traffic for a session is logged. MESSAGE bodies are forwarded, caller and
        /// identity are swapped when an UPDATE or INVITE asserts a different identity, and call
        /// statistics are captured on BYE.
        /// </summary>
        public int onReceivedSignaling(long sessionId, string signaling)
        {
            SessionExt session = null;
            CLogger.Debug("onReceivedSignaling begin -----------------------------------------------");
            CLogger.Debug("\r\n" + signaling);
            CLogger.Debug("onReceivedSignaling end -------------------------------------------------");
            if (_callSessions.ContainsKey(sessionId))
            {
                session = _callSessions[sessionId];
            }

            try
            {
                SIPMessage msg = sipParser.parse(signaling.ToString());
                Console.WriteLine(msg.getCSeq().getMethod());
                if (msg.getCSeq().getMethod() == "MESSAGE")
                {
                    var text = msg.getMessageContent();
                    // The message is tagged with the first session key, or 0 when no session
                    // exists, and sent in the form id|text|.
                    var ids = _callSessions?.FirstOrDefault().Key ?? 0;
                    CLogger.Debug($"{ids}\r\n|{text}\r\n|To Bytes to ASCII text {CTools.Correct(text)}");
                    CMessengerManager.SOFTPHONE_PLAINMESSAGE.Send($"{ids}|{text}|{""}");
                }

                if (session == null)
                {
                    return 0;
                }

                if (msg.getCSeq().getMethod() == "UPDATE" || msg.getCSeq().getMethod() == "INVITE")
                {
                    string fromUri;

                    From fromHeader = msg.getFrom();
                    fromUri = fromHeader.getAddress().getUser();

                    Identity idHeader = msg.getIdentity();
                    if (idHeader != null)
                    {
                        string uidUri = idHeader.getAddress().getUser();
                        // Numbers are compared on their last nine characters so prefixes do not
                        // matter. Caller 0123456789 and identity +44123456789 both end in
                        // 123456789 and count as equal.
                        if (uidUri.Length > 9)
                            uidUri = uidUri.Substring(uidUri.Length - 9);

                        string sUri = session.caller;
                        if (sUri.Length > 9)
                            sUri = sUri.Substring(sUri.Length - 9);
                        if (uidUri != sUri)
                        {
                            // A different identity becomes the caller and the old caller moves to
                            // diversion. UpdateGenericCCoFromSession then resolves the new party
                            // and records the old one as redirected.
                            session.identity = idHeader.getAddress().getDisplayName();
                            session.diversion = session.caller;
                            session.caller = idHeader.getAddress().getUser();
                            UpdateGenericCCo(session);
                        }
                    }
                }
                else if (msg.getCSeq().getMethod() == "BYE")
                {
                    // Statistics are read from the account when the BYE is seen and kept on the
                    // session.
                    session.callStats = session.Account?.GetCallStats(session.getSessionId());
                }
            }
            catch (Exception ex)
            {
                CLogger.Error(ex);
            }

            return 0;
        }

        public int onSendingSignaling(long sessionId, string signaling)
        {
            CLogger.Debug("onSendingSignaling begin -----------------------------------------------");
            CLogger.Debug("\r\n" + signaling);
            CLogger.Debug("onSendingSignaling end -------------------------------------------------");

            return 0;
        }

        public int onWaitingVoiceMessage(string messageAccount, int urgentNewMessageCount, int urgentOldMessageCount,
            int newMessageCount, int oldMessageCount)
        {
            string msg = messageAccount + " has voice message.";
            return 0;
        }

        public int onWaitingFaxMessage(string messageAccount, int urgentNewMessageCount, int urgentOldMessageCount,
            int newMessageCount, int oldMessageCount)
        {
            string msg = messageAccount + " has FAX message.";
            return 0;
        }

        /// <summary>
        /// Receiving DTMF only looks the session up; tones 10 to 16 have empty cases.
        /// </summary>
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

            string tones = tone.ToString();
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

        public int onPresenceRecvSubscribe(long subscribeId, string fromDisplayName, string from, string subject)
        {
            return 0;
        }

        public int onPresenceOnline(string fromDisplayName, string from, string stateText)
        {
            return 0;
        }

        public int onPresenceOffline(string fromDisplayName, string from)
        {
            return 0;
        }

        public int onRecvOptions(string optionsMessage)
        {
            return 0;
        }

        public int onRecvInfo(string infoMessage)
        {
            string msg = "Received a INFO message: " + infoMessage.ToString();
            return 0;
        }

        public int onRecvNotifyOfSubscription(long subscribeId, string notifyMsg, byte[] contentData, int contentLenght)
        {
            return 0;
        }

        public int onSubscriptionFailure(long subscribeId, int statusCode)
        {
            return 0;
        }

        public int onSubscriptionTerminated(long subscribeId)
        {
            return 0;
        }

        /// <summary>
        /// Decodes text/plain bodies with getString and logs them; the 3GPP SMS variants carry
        /// binary data and are left as they are.
        /// </summary>
        public int onRecvMessage(long sessionId, string mimeType, string subMimeType, byte[] messageData,
            int messageDataLength)
        {
            CLogger.Debug($"sessionId={sessionId} messageDataLength={messageDataLength}");
            SessionExt session = null;
            if (_callSessions.ContainsKey(sessionId))
            {
                session = _callSessions[sessionId];
            }

            if (session == null)
            {
                return 0;
            }

            if (mimeType == "text" && subMimeType == "plain")
            {
                var messageText = getString(messageData);
                CLogger.Debug($"sessionId={sessionId} messageText={messageText}");
            }
            else if (mimeType == "application" && subMimeType == "vnd.3gpp.sms")
            {
                // The messageData is binary data
            }
            else if (mimeType == "application" && subMimeType == "vnd.3gpp2.sms")
            {
                // The messageData is binary data
            }

            CLogger.Debug($"mime={mimeType} subMimeType={subMimeType}");
            return 0;
        }

        public int onRecvOutOfDialogMessage(string fromDisplayName, string from, string toDisplayName, string to,
            string mimeType,
            string subMimeType, byte[] messageData, int messageDataLength, string sipMessage)
        {
            string msg = "Received a message(out of dialog) from " + from;
            if (mimeType == "text" && subMimeType == "plain")
            {
                var messageText = getString(messageData);
            }
            else if (mimeType == "application" && subMimeType == "vnd.3gpp.sms")
            {
                // The messageData is binary data
            }
            else if (mimeType == "application" && subMimeType == "vnd.3gpp2.sms")
            {
                // The messageData is binary data
            }

            return 0;
        }

        public int onSendMessageSuccess(long sessionId, long messageId)
        {
            return 0;
        }

        public int onSendMessageFailure(long sessionId, long messageId, string reason, int code)
        {
            return 0;
        }

        public int onSendOutOfDialogMessageSuccess(long messageId, string fromDisplayName, string from,
            string toDisplayName, string to)
        {
            return 0;
        }

        public int onSendOutOfDialogMessageFailure(long messageId, string fromDisplayName, string from,
            string toDisplayName, string to, string reason, int code)
        {
            return 0;
        }

        public int onPlayAudioFileFinished(long sessionId, string fileName)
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

            return 0;
        }

        public int onPlayVideoFileFinished(long sessionId)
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

            return 0;
        }

        /// <summary>
        /// Raw RTP packets go to the audio manager's G.711 writer, with the direction cast to int.
        /// </summary>
        public int onRTPPacketCallback(long sessionId, int mediaType, DIRECTION_MODE direction, byte[] RTPPacket,
            int packetSize)
        {
            _audioManager.WriteG711SFSample(RTPPacket, packetSize, (int) direction);
            Console.WriteLine($"onRTP: m: {mediaType}, d: {direction}, s: {packetSize}");
            return 0;
        }

        /// <summary>
        /// Raw PCM frames go to the audio manager with their callback type and sampling rate.
        /// </summary>
        public int onAudioRawCallback(long sessionId, int callbackType, byte[] data, int dataLength, int samplingFreqHz)
        {
            _audioManager.WritePCMSFSample(data, dataLength, callbackType, (int) samplingFreqHz);
            Console.WriteLine($"onAudioRawCallback: {sessionId},t: {callbackType}, f: {samplingFreqHz}");
            return 0;
        }

        public int onVideoRawCallback(long sessionId, int callbackType, int width, int height, byte[] data,
            int dataLength)
        {
            return 0;
        }

        public int onVideoDecoderCallback(long sessionId, int width, int height, int framerate,
            int bitrate)
        {
            return 0;
        }

        public int onScreenRawCallback(IntPtr callbackObject, long sessionId, int callbackType, int width, int height,
            byte[] data, int dataLength)
        {
            return 0;
        }

        public int onPlayFileFinished(int sessionId, string fileName)
        {
            return 0;
        }

        public int onStatistics(int sessionId, string stat)
        {
            return 0;
        }

        /// <summary>
        /// Returns null when the id is absent, and every caller returns early on null.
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
        /// ElementAt(0) follows the ConcurrentDictionary's enumeration order, which is not
        /// insertion order.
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
        /// Any session other than the given id; TransferCallSip uses it as the default destination.
        /// </summary>
        public SessionExt getSessionNot(int sessionId)
        {
            return _callSessions.Values.Where(s => s.getSessionId() != sessionId).FirstOrDefault();
        }

        /// <summary>
        /// The first CONNECTED session. Action methods hold it before answering, dialling or
        /// resuming another call so only one call stays live.
        /// </summary>
        public SessionExt getEstablishedSession()
        {
            return _callSessions.Values.Where(
                s => s.connectionState == EConnectionState.ECONNECTION_STATE_CONNECTED).FirstOrDefault();
        }

        /// <summary>
        /// Every session except idle, none and incoming ringing ones, so outgoing ringing,
        /// connected, held, conferencing and failed sessions all count.
        /// </summary>
        public SessionExt[] getOccupiedSessions()
        {
            return _callSessions.Values.Where(s =>
                s.connectionState != EConnectionState.ECONNECTION_STATE_IDLE &&
                !(s.connectionState == EConnectionState.ECONNECTION_STATE_ALERTING &&
                  s.connectionDirection == EConnectionDirection.ECONNECTION_DIRECTION_IN) &&
                s.connectionState != EConnectionState.ECONNECTION_STATE_NONE).ToArray();
        }

        public SessionExt[] getHeldSessions()
        {
            return _callSessions.Values.Where(
                s => s.connectionState == EConnectionState.ECONNECTION_STATE_HELD).ToArray();
        }

        /// <summary>
        /// Ringing sessions in either direction.
        /// </summary>
        public SessionExt[] getDeliveredSessions()
        {
            return _callSessions.Values.Where(
                s => s.connectionState == EConnectionState.ECONNECTION_STATE_ALERTING).ToArray();
        }

        public SessionExt[] getDeliveredInSessions()
        {
            return _callSessions.Values.Where(s =>
                s.connectionState == EConnectionState.ECONNECTION_STATE_ALERTING &&
                s.connectionDirection == EConnectionDirection.ECONNECTION_DIRECTION_IN).ToArray();
        }

        public SessionExt getDeliveredOutSession()
        {
            return _callSessions.Values.Where(s =>
                s.connectionState == EConnectionState.ECONNECTION_STATE_ALERTING &&
                s.connectionDirection == EConnectionDirection.ECONNECTION_DIRECTION_OUT).FirstOrDefault();
        }

        /// <summary>
        /// Conference members, active or held; removeCall and the conference methods rely on this
        /// set.
        /// </summary>
        public SessionExt[] getConfSessions()
        {
            return _callSessions.Values.Where(s =>
                s.connectionState == EConnectionState.ECONNECTION_STATE_CONFERENCING ||
                s.connectionState == EConnectionState.ECONNECTION_STATE_CONFERENCE_HELD).ToArray();
        }

        public CGenericCCo getConfCCo()
        {
            CGenericCCo cco = null;
            if (genericCCos.ContainsKey(conferenceId))
            {
                cco = genericCCos[conferenceId];
            }

            return cco;
        }

        /// <summary>
        /// True when every session is idle or none, and also when there are no sessions at all.
        /// </summary>
        public Boolean isAllSessionCleared()
        {
            return _callSessions.Values.All(s =>
                s.connectionState == EConnectionState.ECONNECTION_STATE_IDLE ||
                s.connectionState == EConnectionState.ECONNECTION_STATE_NONE);
        }

        /// <summary>
        /// Removes only the session entry, leaving its CCo and connection views in place.
        /// </summary>
        public void removeSession(int id)
        {
            SessionExt value;
            _callSessions.TryRemove(id, out value);
        }


        public void MakeCall(string number, CContactExt contactExt)
        {
            MakeCallSip(number, contactExt);
        }

        /// <summary>
        /// Starts MakeCallSipAsync through Sharpnado's TaskMonitor without awaiting it, so the
        /// caller returns at once.
        /// </summary>
        public void MakeCallSip(string number, CContactExt contactExt = null)
        {
            TaskMonitor.Create(async () => { await MakeCallSipAsync(number, contactExt); });
        }

        /// <summary>
        /// Places an outgoing call. It needs initialization, registration and a free line, holds
        /// the current call and any conference, normalizes plain numbers through the web service
        /// and warms the directory cache, then dials on the default account. Targets that contain @
        /// are dialled unchanged.
        /// </summary>
        public async Task MakeCallSipAsync(string number, CContactExt contactExt = null)
        {
            if (!_SIPInited || !_SIPLogined)
            {
                CLogger.Debug("Softphone not initialized or registrered.");
                return;
            }

            if (number.Length <= 0)
            {
                CLogger.Debug("Makecall to phone number is empty.");
                return;
            }

            // The line limit counts every stored session, including ringing and held ones.
            if (_callSessions.Count == MAX_LINES)
            {
                CLogger.Debug("Softphone too mutch calls.");
                return;
            }

            try
            {
                var established = getEstablishedSession();
                if (established != null)
                {
                    HoldCallSip(established.getSessionId().ToString(), null);
                }

                if (inConference)
                {
                    HoldConferenceCallSip();
                }

                writer.write($"SoftphoneManager::MakeCallSip: {number}");

                if (!number.Contains("@"))
                {
                    number =
                        await WebServicesManager.Toolkit.TWS_NormalizeNumberAsync(myUser.Token.Guid, number);
                    directoryCacheManager.ResolveNumber(number);
                }

                // A new GUID string goes to MakeCall along with the number.
                var l = Guid.NewGuid();
                defaultAccount.MakeCall(l.ToString(), number);
            }
            catch (Exception ex)
            {
                CLogger.Error(ex);
            }
        }

        public void AnswerCall(string connectionId, bool enabledVideo)
        {
            AnswerCallSip(connectionId, enabledVideo, false);
        }

        /// <summary>
        /// The connected call and any conference are held first, so only the answered call is live.
        /// Before init and registration, or for an unknown id, it returns without error.
        /// </summary>
        public void AnswerCallSip(string connectionId, bool enabledVideo, bool fromCallkit = false)
        {
            if (!_SIPInited || !_SIPLogined)
            {
                return;
            }

            writer.write($"SoftphoneManager::AnswerCallSip: {connectionId}");
            var session = getSession(Convert.ToInt32(connectionId));
            if (session == null)
            {
                return;
            }

            try
            {
                var established = getEstablishedSession();
                if (established != null)
                {
                    HoldCallSip(established.getSessionId().ToString(), null);
                }

                if (inConference)
                {
                    HoldConferenceCallSip();
                }

                session.Account?.AnswerCall(session.getSessionId());
                var result = 0;
                if (result != 0)
                {
                    session.connectionState = EConnectionState.ECONNECTION_STATE_IDLE;
                    session.eccoState = ECCoState.ECCO_STATE_IDLE;
                    UpdateGenericCCo(session);
                    removeCall(Convert.ToInt32(connectionId));
                }
            }
            catch (Exception ex)
            {
                CLogger.Error(ex);
            }
        }

        /// <summary>
        /// Records the connected call, not necessarily the one named by connectionId, to
        /// record_yyMMdd_HHmmss.wav in the TWS_Recorder temp folder. Returns that path, or null
        /// when not ready, when no call is connected or on any error.
        /// </summary>
        public string StartCallRecord(string connectionId)
        {
            if (!_SIPInited || !_SIPLogined)
            {
                return null;
            }

            var session = getEstablishedSession();
            if (session == null)
            {
                return null;
            }

            try
            {
                DateTime dt = DateTime.Now;
                String strFileName = String.Format("record_{0:yyMMdd_HHmmss}.wav", dt);

                string tmpFolderName = Path.GetTempPath();
                string sRecordFolder =
                    Path.Combine(
                        tmpFolderName, "TWS_Recorder"
                    );

                if (!Directory.Exists(sRecordFolder))
                {
                    Directory.CreateDirectory(sRecordFolder);
                }

                String sRecordFilePath = Path.Combine(sRecordFolder, strFileName);

                session?.Account.StartCallRecording(session.getSessionId(), sRecordFilePath);
                CLogger.Info("Start Recording conversation");

                return Path.Combine(sRecordFolder, strFileName);
            }
            catch (Exception ex)
            {
                CLogger.Error(ex);
            }

            return null;
        }

        public void StopCallRecord(string connectionId)
        {
            if (!_SIPInited || !_SIPLogined)
            {
                return;
            }

            var session = getEstablishedSession();
            if (session == null)
            {
                return;
            }

            try
            {
                session?.Account.StopCallRecording(session.getSessionId());
                CLogger.Info("Stop Record conversation");
            }
            catch (Exception ex)
            {
                CLogger.Error(ex);
            }
        }

        public void ReleaseCall(string connectionId, string deviceNumber)
        {
            ReleaseCallSip(connectionId, deviceNumber);
        }

        /// <summary>
        /// Hangs up a call unless it is already idle. The state change is published later, by
        /// onInviteClosed or onInviteFailure.
        /// </summary>
        public void ReleaseCallSip(string connectionId, string deviveNumber)
        {
            if (!_SIPInited || !_SIPLogined)
            {
                return;
            }

            try
            {
                writer.write($"SoftphoneManager::MakeConference: ReleaseCallSip: {connectionId}");
                var session = getSession(Convert.ToInt32(connectionId));
                if (session == null)
                {
                    return;
                }

                if (session.connectionState == EConnectionState.ECONNECTION_STATE_IDLE)
                {
                    return;
                }

                UpdateCallQOS(session);

                session.Account?.ClearCall(session.getSessionId());
            }
            catch (Exception ex)
            {
                CLogger.Error(ex);
            }
        }

        public void RejectCall(string connectionId, string deviveNumber)
        {
            RejectCallSip(connectionId, deviveNumber);
        }

        /// <summary>
        /// Rejects, then publishes IDLE and removes the call locally without waiting for a
        /// callback.
        /// </summary>
        public void RejectCallSip(string connectionId, string deviveNumber)
        {
            if (!_SIPInited || !_SIPLogined)
            {
                return;
            }

            try
            {
                writer.write($"SoftphoneManager::RejectCallSip: {connectionId}");
                var session = getSession(Convert.ToInt32(connectionId));
                if (session == null)
                {
                    return;
                }

                session.Account.RejectCall(session.getSessionId());
                session.connectionState = EConnectionState.ECONNECTION_STATE_IDLE;
                session.eccoState = ECCoState.ECCO_STATE_IDLE;
                UpdateGenericCCo(session);
                removeCall(Convert.ToInt32(connectionId));
            }
            catch (Exception ex)
            {
                CLogger.Error(ex);
            }
        }


        public void HoldCall(string connectionId, string deviceNumber)
        {
            HoldCallSip(connectionId, deviceNumber);
        }

        public void UnHoldCall(string connectionId, string deviceNumber)
        {
            UnHoldCallSip(connectionId, deviceNumber);
        }

        /// <summary>
        /// Holds a CONNECTED call only. The session then becomes HELD with CCo state PENDING and is
        /// published, which offers UnHold. Other actions also call this to park the active call
        /// before answering, dialling or resuming.
        /// </summary>
        public void HoldCallSip(string connectionId, string deviceNumber)
        {
            if (!_SIPInited || !_SIPLogined)
            {
                CLogger.Debug("Softphone not initialized or registrered.");
                return;
            }

            try
            {
                writer.write($"SoftphoneManager::HoldCallSip: {connectionId}");
                var session = getSession(Convert.ToInt32(connectionId));
                if (session == null)
                {
                    return;
                }

                if (session.connectionState != EConnectionState.ECONNECTION_STATE_CONNECTED)
                {
                    CLogger.Debug("Softphone HoldCallSip on none established.");
                    return;
                }

                var RetValue = 0;

                session.Account?.HoldCall(session.getSessionId());

                if (RetValue != 0)
                {
                    CLogger.Debug("Softphone HoldCallSip Failed to hold.");
                    return;
                }

                session.setHoldState(true);
                session.eccoState = ECCoState.ECCO_STATE_PENDING;
                session.connectionState = EConnectionState.ECONNECTION_STATE_HELD;

                UpdateGenericCCo(session);
            }
            catch (Exception ex)
            {
                CLogger.Error(ex);
            }
        }

        /// <summary>
        /// Resumes a HELD call. First it holds any connected call and the conference and releases
        /// any outgoing call still ringing, so the resumed call is the only live one; then it marks
        /// the call CONNECTED and active.
        /// </summary>
        public void UnHoldCallSip(string connectionId, string deviceNumber)
        {
            if (!_SIPInited || !_SIPLogined)
            {
                CLogger.Debug("Softphone not initialized or registrered.");
                return;
            }

            try
            {
                writer.write($"SoftphoneManager::UnHoldCallSip: {connectionId}");
                var session = getSession(Convert.ToInt32(connectionId));
                if (session == null)
                {
                    return;
                }

                if (session.connectionState != EConnectionState.ECONNECTION_STATE_HELD)
                {
                    CLogger.Debug("Softphone UnHoldCallSip on none held.");
                    return;
                }

                var established = getEstablishedSession();
                if (established != null)
                {
                    HoldCallSip(established.getSessionId().ToString(), null);
                }

                if (inConference)
                {
                    HoldConferenceCallSip();
                }

                var deliveredOut = getDeliveredOutSession();
                if (deliveredOut != null)
                {
                    ReleaseCallSip(deliveredOut.getSessionId().ToString(), deviceNumber);
                }

                var RetValue = 0;

                session.Account?.UnHoldCall(session.getSessionId());

                if (RetValue != 0)
                {
                    CLogger.Debug("Softphone UnHoldCallSip Failed to hold.");
                    return;
                }

                session.setHoldState(false);
                session.eccoState = ECCoState.ECCO_STATE_ACTIVE;
                session.connectionState = EConnectionState.ECONNECTION_STATE_CONNECTED;

                UpdateGenericCCo(session);
            }
            catch (Exception ex)
            {
                CLogger.Error(ex);
            }
        }

        public void SingleStepTransfer(string connectionId, string deviveNumber, string number)
        {
            SingleStepTransferSip(connectionId, deviveNumber, number);
        }

        /// <summary>
        /// The caller cannot await an async void method, so all work sits inside the try.
        /// Blind-transfers a CONNECTED call to a number, normalizing plain numbers first.
        /// </summary>
        public async void SingleStepTransferSip(string connectionId, string deviveNumber, string number)
        {
            if (!_SIPInited || !_SIPLogined)
            {
                CLogger.Debug("Softphone not initialized or registrered.");
                return;
            }

            try
            {
                writer.write($"SoftphoneManager::SingleStepTransferSip: {connectionId} - {number}");
                var session = getSession(Convert.ToInt32(connectionId));
                if (session == null)
                {
                    return;
                }

                if (session.connectionState != EConnectionState.ECONNECTION_STATE_CONNECTED)
                {
                    CLogger.Debug("Softphone SingleStepTransferSip on none established.");
                    return;
                }

                if (!number.Contains("@"))
                {
                    number = await WebServicesManager.Toolkit.TWS_NormalizeNumberAsync(myUser.Token.Guid, number);
                    directoryCacheManager.ResolveNumber(number);
                }

                session.Account?.SingleStepTrans(session.getSessionId(), number);
            }
            catch (Exception ex)
            {
                CLogger.Error(ex);
            }
        }

        public void TransferCall(string sourceConnectionId, string deviveNumber, string destinationConnectionId,
            string destinationDeviceNumber)
        {
            TransferCallSip(sourceConnectionId, deviveNumber, destinationConnectionId, destinationDeviceNumber);
        }

        /// <summary>
        /// Attended transfer between two sessions. With null ids, the first session is the source
        /// and any other session the destination. The source is passed first when it is connected;
        /// otherwise the destination goes first.
        /// </summary>
        public void TransferCallSip(string sourceConnectionId, string deviveNumber, string destinationConnectionId,
            string destinationDeviceNumber)
        {
            if (!_SIPInited || !_SIPLogined)
            {
                CLogger.Debug("Softphone not initialized or registrered.");
                return;
            }

            try
            {
                writer.write(
                    $"SoftphoneManager::SingleStepTransferSip: {sourceConnectionId} - {destinationConnectionId}");
                SessionExt sessionSource = null;
                if (sourceConnectionId == null)
                {
                    sessionSource = getFirstSession();
                }
                else
                {
                    sessionSource = getSession(Convert.ToInt32(sourceConnectionId));
                }

                if (sessionSource == null)
                {
                    return;
                }

                SessionExt sessionDest = null;
                if (destinationConnectionId == null)
                {
                    sessionDest =
                        getSessionNot(Convert.ToInt32(sessionSource.getSessionId()));
                }
                else
                {
                    sessionDest = getSession(Convert.ToInt32(destinationConnectionId));
                }

                if (sessionDest == null)
                {
                    return;
                }

                if (sessionSource.connectionState == EConnectionState.ECONNECTION_STATE_CONNECTED)
                {
                    // the destination is held, so transfer source to destination
                    sessionSource.Account.TransferCall(sessionSource.getSessionId(), sessionDest.getSessionId());
                }
                else
                {
                    // the source is held, so transfer destination to source
                    sessionSource.Account.TransferCall(sessionDest.getSessionId(), sessionSource.getSessionId());
                }
            }
            catch (Exception ex)
            {
                CLogger.Error(ex);
            }
        }

        public void DivertCall(string connectionId, string deviceNumber, string number)
        {
            DivertCallSip(connectionId, deviceNumber, number);
        }
        
        /// <summary>
        /// Factory that DivertCallFromQueue hands to CachingInSec to build the cached value.
        /// </summary>
        public AutoAnswer createAutoAnswer(string queue)
        {
            return new AutoAnswer(queue);
        }
        
        /// <summary>
        /// Seeds an AutoAnswer under Q plus deviceFrom, so the next incoming ringing call from, or
        /// diverted through, that number is answered automatically. Errors are swallowed.
        /// </summary>
        public void DivertCallFromQueue(string deviceFrom, string phoneTo, object GC)
        {
            try
            {
                CachingInSec.GetObjectFromCache("Q" + deviceFrom, MAX_LINES ,
                    (queue) => createAutoAnswer(queue));
            }
            catch (Exception ex){}
        }

        public void DivertCallSip(string connectionId, string deviceNumber, string number)
        {
            TaskMonitor.Create(async () => { await DivertCallSipAsync(connectionId,  deviceNumber,  number); });
        }

        /// <summary>
        /// Divert method 0 asks the account to divert by CCo id. Any other value answers the call
        /// and caches an AutoDivertCall, which UpdateGenericCCoConnexion turns into a single-step
        /// transfer once the call reports CONNECTED.
        /// </summary>
        public async Task DivertCallSipAsync(string connectionId, string deviceNumber, string number)
        {
            if (!_SIPInited || !_SIPLogined)
            {
                CLogger.Debug("Softphone not initialized or registrered.");
                return;
            }

            try
            {
                writer.write($"SoftphoneManager::DivertCallSip: {connectionId} - {number}");


                var session = getSession(Convert.ToInt32(connectionId));
                if (session == null)
                {
                    return;
                }

                if (!number.Contains("@"))
                {
                    number = await WebServicesManager.Toolkit.TWS_NormalizeNumberAsync(myUser.Token.Guid, number);
                    directoryCacheManager.ResolveNumber(number);
                }

                if (CParameters.Instance.DivertMethod.TypedValue == 0)
                {
                    session.Account?.DivertCall((int) session.getCcoId(), number);
                }
                else
                {
                    // The entry is cached before answering, because the connected callback can
                    // arrive as soon as AnswerCall runs.
                    CachingInSec.AddObjectInCache("DIVERT" + session.getSessionId().ToString(), MAX_LINES, new AutoDivertCall(session.getSessionId(), number));
                    session.Account?.AnswerCall(session.getSessionId());
                }
            }
            catch (Exception ex)
            {
                CLogger.Error(ex);
            }
        }

        public void MakeConference(string connectionId, string heldConnectionId)
        {
            MakeConferenceCallSip(connectionId, heldConnectionId);
        }

        /// <summary>
        /// Starts or extends a conference from a connected call plus every held call. Each call is
        /// first published as IDLE and its own CCo removed, then marked CONFERENCING so
        /// UpdateGenericCCoConference gathers it.
        /// </summary>
        public void MakeConferenceCallSip(string connectionId, string heldConnectionId)
        {
            if (!_SIPInited || !_SIPLogined)
            {
                return;
            }

            try
            {
                writer.write($"SoftphoneManager::MakeConference: call: {connectionId}");
                SessionExt session = null;

                if (string.IsNullOrEmpty(connectionId))
                {
                    session = getEstablishedSession();
                }
                else
                {
                    session = getSession(Convert.ToInt32(connectionId));
                }

                if (session == null)
                {
                    return;
                }

                // Only the first call opens the conference; later calls reuse the same
                // conferenceId.
                if (!inConference)
                {
                    inConference = true;
                    conferenceId = 0xFFFF00;
                    session.connectionState = EConnectionState.ECONNECTION_STATE_IDLE;
                    session.eccoState = ECCoState.ECCO_STATE_IDLE;
                    UpdateGenericCCo(session);

                    CGenericCCo ccott;
                    // Removed after the IDLE publish, so the conference CCo alone represents the
                    // call from now on.
                    genericCCos.TryRemove(session.getSessionId(), out ccott);

                    session.connectionState = EConnectionState.ECONNECTION_STATE_CONFERENCING;
                    writer.write($"SoftphoneManager::MakeConference: established call: {session.getSessionId()}");
                }

                var heldSessions = getHeldSessions();
                foreach (var heldSession in heldSessions)
                {
                    // Each held call is resumed and linked to the main call through ConnectCalls
                    // before its state changes.
                    heldSession.Account?.UnHoldCall(heldSession.getSessionId());

                    heldSession.Account?.ConnectCalls(new List<int>()
                            {session.getSessionId(), heldSession.getSessionId()});

                    heldSession.connectionState = EConnectionState.ECONNECTION_STATE_IDLE;
                    heldSession.eccoState = ECCoState.ECCO_STATE_IDLE;
                    UpdateGenericCCo(heldSession);

                    CGenericCCo ccotth;
                    genericCCos.TryRemove(heldSession.getSessionId(), out ccotth);

                    writer.write($"SoftphoneManager::MakeConference: held call: {heldSession.getSessionId()}");
                    heldSession.connectionState = EConnectionState.ECONNECTION_STATE_CONFERENCING;
                }

                UpdateGenericCCoConference(session);
            }
            catch (Exception ex)
            {
                CLogger.Error(ex);
            }
        }

        public void HoldConference(string connectionId, string deviceNumber)
        {
            HoldConferenceCallSip();
        }

        /// <summary>
        /// Acts only when the conference CCo is ACTIVE. Every member is held and marked
        /// CONFERENCE_HELD, and the CCo actions switch to offer unhold and drop. A missing
        /// conference CCo throws and is logged.
        /// </summary>
        public void HoldConferenceCallSip()
        {
            try
            {
                writer.write($"SoftphoneManager::HoldConferenceCallSip");
                if (inConference)
                {
                    var cco = genericCCos[conferenceId];
                    if (cco.m_ccoState == ECCoState.ECCO_STATE_ACTIVE)
                    {
                        lock (_locker)
                        {
                            var sessions = getConfSessions();
                            if (sessions.Count() > 0)
                            {
                                foreach (var session in sessions)
                                {
                                    session.Account?.HoldCall(session.getSessionId());
                                    session.connectionState = EConnectionState.ECONNECTION_STATE_CONFERENCE_HELD;
                                }
                            }

                            cco.m_ccoState = ECCoState.ECCO_STATE_PENDING;
                            cco.m_ccoType = ECCoType.ECCO_TYPE_CONFERENCE;
                            cco.m_callAction.HoldConference = false;
                            cco.m_callAction.UnholdConference = true;
                            cco.m_callAction.DropConference = true;

                            sendGenericCCO(cco);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CLogger.Error(ex);
            }
        }

        public void UnHoldConference(string connectionId, string deviceNumber)
        {
            UnHoldConferenceCallSip();
        }

        /// <summary>
        /// Reverse of HoldConferenceCallSip, run when the CCo is PENDING. Any separately connected
        /// call is held first, and only CONFERENCE_HELD members are resumed.
        /// </summary>
        public void UnHoldConferenceCallSip()
        {
            try
            {
                writer.write($"SoftphoneManager::HoldConferenceCallSip");
                if (inConference)
                {
                    var cco = genericCCos[conferenceId];
                    if (cco.m_ccoState == ECCoState.ECCO_STATE_PENDING)
                    {
                        lock (_locker)
                        {
                            var established = getEstablishedSession();
                            if (established != null)
                            {
                                HoldCallSip(established.getSessionId().ToString(), null);
                            }

                            var sessions = getConfSessions();
                            if (sessions.Count() > 0)
                            {
                                foreach (var session in sessions)
                                {
                                    if (session.connectionState == EConnectionState.ECONNECTION_STATE_CONFERENCE_HELD)
                                    {
                                        session.Account?.UnHoldCall(session.getSessionId());
                                        session.connectionState = EConnectionState.ECONNECTION_STATE_CONFERENCING;
                                    }
                                }
                            }

                            cco = genericCCos[conferenceId];
                            cco.m_ccoState = ECCoState.ECCO_STATE_ACTIVE;
                            cco.m_ccoType = ECCoType.ECCO_TYPE_CONFERENCE;
                            cco.m_callAction.HoldConference = true;
                            cco.m_callAction.UnholdConference = false;
                            cco.m_callAction.DropConference = true;
                            sendGenericCCO(cco);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CLogger.Error(ex);
            }
        }

        public void DropConference(string connectionId, string deviceNumber)
        {
            ReleaseConferenceCallSip();
        }

        /// <summary>
        /// Clears each member on a background task and changes no state here; removeCall resets
        /// inConference once the last member closes.
        /// </summary>
        public void ReleaseConferenceCallSip()
        {
            try
            {
                writer.write($"SoftphoneManager::ReleaseConferenceCallSip");
                if (inConference)
                {
                    lock (_locker)
                    {
                        var sessions = getConfSessions();
                        if (sessions.Count() > 0)
                        {
                            foreach (var session in sessions)
                            {
                                Task.Run(() =>
                                {
                                    // foreach gives each task its own session variable, so every
                                    // member is cleared once.
                                    session.Account?.ClearCall(session.getSessionId());
                                });
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CLogger.Error(ex);
            }
        }

        public void AddToConference(string connectionId, string deviceNumber)
        {
            AddToConferenceCallSip(connectionId, deviceNumber);
        }

        /// <summary>
        /// Moves a call into the running conference: it publishes IDLE for the call's own CCo, tags
        /// the call with conferenceId, resumes the conference, publishes the conference again, then
        /// links the call with each member. The member list includes the added call itself.
        /// </summary>
        public void AddToConferenceCallSip(string connectionId, string deviceNumber)
        {
            if (!_SIPInited || !_SIPLogined)
            {
                return;
            }

            try
            {
                writer.write($"SoftphoneManager::AddToConferenceCallSip: call {connectionId}");
                var session = getSession(Convert.ToInt32(connectionId));
                if (session == null)
                {
                    return;
                }

                if (!inConference)
                {
                    return;
                }

                session.connectionState = EConnectionState.ECONNECTION_STATE_IDLE;
                session.eccoState = ECCoState.ECCO_STATE_IDLE;
                UpdateGenericCCo(session);

                session.connectionState = EConnectionState.ECONNECTION_STATE_CONFERENCING;
                session.eccoType = ECCoType.ECCO_TYPE_CONFERENCE;
                session.ccoId = conferenceId;

                UnHoldConferenceCallSip();

                UpdateGenericCCoConference(session);

                var sessions = getConfSessions();
                foreach (var s in sessions)
                {
                    s.Account?.ConnectCalls(new List<int>() {session.getSessionId(), s.getSessionId()});
                }
            }
            catch (Exception ex)
            {
                CLogger.Error(ex);
            }
        }

        public Boolean IsMuteCall(string connectionId)
        {
            var session = getSession(Convert.ToInt32(connectionId));
            return session.getMuteState();
        }

        /// <summary>
        /// Mutes the capture endpoint and tells the headset.
        /// </summary>
        public void MuteCall(string connectionId)
        {
            muteMicrophone(true, connectionId);
            HeadSetMuteCall();
        }

        public void UnmuteCall(string connectionId = null)
        {
            muteMicrophone(false, connectionId);
            HeadSetUnMuteCall();
        }

        public void MuteConference()
        {
            muteMicrophone(true);
        }

        public void UnmuteConference()
        {
            muteMicrophone(false);
        }


        /// <summary>
        /// Mutes at the operating-system capture endpoint through NAudio, which affects every
        /// application using that microphone. With a single capture device that one is used;
        /// otherwise the first whose friendly name contains, or is contained in, the selected
        /// input's name.
        /// </summary>
        private void muteMicrophone(bool muteOutgoingAudio, string connectionId = null)
        {
            if (!_SIPInited || !_SIPLogined)
            {
                CLogger.Debug("Softphone not initialized or registrered.");
                return;
            }

            var microDevice = GetSelectedDevice(EComputerDeviceType.COMPUTER_DEVICE_TYPE_INPUT);
            MMDeviceCollection devices = new MMDeviceEnumerator().EnumerateAudioEndPoints(DataFlow.Capture,
                DeviceState.Active);

            bool isMuted = false;
            if (devices.Count == 1)
            {
                devices[0].AudioEndpointVolume.Mute = muteOutgoingAudio;
                isMuted = true;
            }
            else
            {
                foreach (var device in devices)
                {
                    if (device.FriendlyName.Contains(microDevice.Name) || microDevice.Name.Contains(device.FriendlyName))
                    {
                        device.AudioEndpointVolume.Mute = muteOutgoingAudio;
                        isMuted = true;
                        break;
                    }
                }
            }

            // When no device matches, it only logs to both loggers and the microphone stays as it
            // was.
            if (!isMuted)
            {
                CLogger.Debug("Softphone muteMicrophone Failed: {0}", microDevice.Name);
                LogEntry entry = new LogEntry();
                entry.level = 1;
                entry.msg = $"Softphone muteMicrophone Failed: {microDevice.Name}";
                writer.write(entry);
            }
        }

        /// <summary>
        /// Sends a digit on a connected call: 10 and 11 become * and #, and other codes their
        /// decimal text. The device's DTMF method picks SIP INFO or RFC 2833, and 160 is passed as
        /// the last argument.
        /// </summary>
        public void SendDTMF(string connectionId, int code)
        {
            if (!_SIPInited || !_SIPLogined)
            {
                CLogger.Debug("Softphone not initialized or registrered.");
                return;
            }

            try
            {
                var session = getSession(Convert.ToInt32(connectionId));
                if (session == null)
                {
                    return;
                }

                if (session.connectionState != EConnectionState.ECONNECTION_STATE_CONNECTED)
                {
                    CLogger.Debug("Softphone SendDTMF on none established.");
                    return;
                }

                string strCode = code.ToString();
                switch (code)
                {
                    case 10:
                        strCode = "*";
                        break;

                    case 11:
                        strCode = "#";
                        break;
                }

                if (myDevice.SipConfiguration.DtmfMethod == EDtmfMethod.DTMF_SIP_INFO_METHOD)
                {
                    session.Account?.SendDTMF(session.getSessionId(), pjsua_dtmf_method.PJSUA_DTMF_METHOD_SIP_INFO, strCode, 160);
                }
                else
                {
                    session.Account?.SendDTMF(session.getSessionId(), pjsua_dtmf_method.PJSUA_DTMF_METHOD_RFC2833, strCode, 160);
                }
            }
            catch (Exception ex)
            {
                CLogger.Error(ex);
            }
        }

        /// <summary>
        /// Dispatches toolkit XML commands. The message is parsed once as ModuleCommand to read
        /// Command, then again as the specific type. The variants ending in Active or Queued choose
        /// the session from current call states rather than from ids in the message.
        /// </summary>
        public void OnToolkitMessageEvent(object evt)
        {
            try
            {
                CGenericMessageEvent gm = evt as CGenericMessageEvent;
                PlugIn.ModuleCommand moduleCommand =
                    gm.Message.XmlDeserializeUTF8<PlugIn.ModuleCommand>();
                if (moduleCommand != null)
                {
                    switch (moduleCommand.Command)
                    {
                        case "MakeCall":
                            var mc = gm.Message.XmlDeserializeUTF8<MakeCall>();
                            this.MakeCallSip(mc.Number);
                            break;

                        case "AnswerCall":
                            var ac = gm.Message.XmlDeserializeUTF8<AnswerCall>();
                            this.AnswerCallSip(ac.Cid, false);
                            break;

                        case "ClearCall":
                            var cc = gm.Message.XmlDeserializeUTF8<ClearCall>();
                            this.ReleaseCallSip(cc.Cid, string.Empty);
                            break;

                        case "DivertCall":
                            var dc = gm.Message.XmlDeserializeUTF8<DivertCall>();
                            this.DivertCallSip(dc.Cid, null, dc.szTo);
                            break;

                        case "HoldCall":
                            var hc = gm.Message.XmlDeserializeUTF8<HoldCall>();
                            this.HoldCallSip(hc.Cid, string.Empty);
                            break;

                        case "RetrieveCall":
                            var rc = gm.Message.XmlDeserializeUTF8<RetrieveCall>();
                            this.UnHoldCallSip(rc.Cid, string.Empty);
                            break;

                        // Releases the connected call, or failing that the first ringing call in
                        // either direction.
                        case "ClearConnectionActive":
                            var clearConnection = gm.Message.XmlDeserializeUTF8<ClearConnectionActive>();
                            var established = getEstablishedSession();
                            var delivereds = getDeliveredSessions();
                            if (established != null)
                            {
                                this.ReleaseCallSip(established.getSessionId().ToString(), null);
                            }
                            else if (delivereds != null && delivereds.Count() > 0)
                            {
                                this.ReleaseCallSip(delivereds[0].getSessionId().ToString(), null);
                            }

                            break;

                        case "ConsultXFerCallActive":
                            var consultXFerActive = gm.Message.XmlDeserializeUTF8<ConsultXFerCallActive>();
                            var established2 = getEstablishedSession();
                            this.TransferCallSip(established2.getSessionId().ToString(), myDevice.Number, null, null);
                            break;

                        case "AnswerCallQueued":
                            var answerCallQueued = gm.Message.XmlDeserializeUTF8<AnswerCallQueued>();
                            var deliveredIn = getDeliveredInSessions();
                            if (deliveredIn != null && deliveredIn.Count() > 0)
                            {
                                this.AnswerCallSip(deliveredIn[0].getSessionId().ToString(), false);
                            }

                            break;

                        case "DivertCallActive":
                            var divertCallActive = gm.Message.XmlDeserializeUTF8<DivertCallActive>();
                            var delivered = getDeliveredInSessions();
                            if (delivered != null && delivered.Count() > 0)
                            {
                                this.DivertCallSip(delivered[0].getSessionId().ToString(), null, divertCallActive.szTo);
                            }

                            break;

                        case "ConsultXFer":
                            var consultXfer = gm.Message.XmlDeserializeUTF8<ConsultXFer>();
                            this.TransferCallSip(consultXfer.CallIdEstablished, this.myDevice.Number,
                                consultXfer.CallIdHeld, null);
                            break;

                        case "JoinConferenceCall":
                            var joinConferenceCall = gm.Message.XmlDeserializeUTF8<JoinConferenceCall>();
                            this.MakeConferenceCallSip(joinConferenceCall.ConfId, joinConferenceCall.CallId);
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                CLogger.Error(ex);
            }
        }

        /// <summary>
        /// Unsupported actions log a NotImplementedException instead of throwing it.
        /// </summary>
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

        #region SIP CORE METHODS

        /// <summary>
        /// Starts uninitialized. The server-event subscription lets onServerMessageEvent trigger
        /// initialization when the server connects, and the last constructed instance becomes
        /// Instance.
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
            myAccounts = new ConcurrentDictionary<string, MyAccount>();
            directoryCacheManager = new DirectoryCacheManager();
            sipParser = new SIPParser();
            _enableSoftphoneParams = String.Empty;
            CMessengerManager.GENERICEVENT_SERVER.Receive(this, (m) => onServerMessageEvent(m));
            ipAddressChanged = false;
            registrationTask = null;
            _audioManager = SimpleIoc.Default.GetInstance<IAudioManager>();
            _instance = this;
        }


        /// <summary>
        /// pjsip needs every thread it did not create to be registered before that thread uses the
        /// library; this registers the calling thread once under the given name.
        /// </summary>
        private void checkThread(string name)
        {
            if (!ep.libIsThreadRegistered())
            {
                ep.libRegisterThread(name);
            }
        }

        /// <summary>
        /// Same, with the name built from the managed thread id, such as PJThId-7.
        /// </summary>
        private void checkThread()
        {
            var name = "PJThId-" + Thread.CurrentThread.ManagedThreadId;
            if (!ep.libIsThreadRegistered())
            {
                ep.libRegisterThread(name);
            }
        }

        /// <summary>
        /// True when no registration task exists or the last one has finished.
        /// </summary>
        private bool canRunRegistrationTask()
        {
            if (registrationTask == null)
            {
                return true;
            }

            return registrationTask.IsCompleted;
        }

        /// <summary>
        /// On SERVER_EVENT_CONNECTED while still initializing, INIT_SOFTPHONE is broadcast so
        /// initialization can start; other server events are ignored.
        /// </summary>
        private void onServerMessageEvent(NotificationMessage<TWS_Models.Messenger.CServerEvent> obj)
        {
            TWS_Models.Messenger.CServerEvent serverEvent = obj.Content;

            if (serverEvent != null)
            {
                switch (serverEvent.Message.ToString())
                {
                    case "SERVER_EVENT_DISCONNECTED":
                        break;

                    case "SERVER_EVENT_CONNECTING":
                        break;

                    case "SERVER_EVENT_CONNECTED":
                        CLogger.Info(
                            $"SERVER_EVENT_CONNECTED WITH SIP INITED: {this._SIPInited} AND MANAGER STATE: {this.managerState}");
                        if (managerState == EManagerState.initializing)
                        {
                            CMessengerManager.INIT_SOFTPHONE.Send();
                        }
                        else if (this._SIPInited)
                        {
                            canRunRegistrationTask();
                        }


                        break;

                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Tears down through the PortSIP library. Ringing incoming calls are rejected with 486
        /// (SIP Busy Here), active ones hung up and every session reset; then the account is
        /// unregistered, the sessions cleared and the library released. Does nothing when not
        /// initialized.
        /// </summary>
        public void UnInit()
        {
            if (!_SIPInited)
            {
                return;
            }

            foreach (SessionExt session in _callSessions.Values)
            {
                if (session.getRecvCallState())
                {
                    _sdkLib.rejectCall(session.getSessionId(), 486);
                }
                else if (session.getSessionState())
                {
                    _sdkLib.hangUp(session.getSessionId());
                }

                session.reset();
            }

            Unregister();
            _callSessions.Clear();
            _sdkLib.removeUser();
            if (_SIPInited)
            {
                _sdkLib.unInitialize();
                _sdkLib.releaseCallbackHandlers();
                _SIPInited = false;

                CMessengerManager.SOFTPHONE_STATES.Send(new CResult {InfoMessage = "Softphone UnInit."});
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

        public void Register()
        {
        }

        /// <summary>
        /// Runs only when logged in. It unregisters and disposes the default account, destroys the
        /// endpoint on a separate thread registered with pjsip, and reports SERVICE_NOT_READY.
        /// </summary>
        public void Unregister()
        {
            try
            {
                if (_SIPLogined)
                {
                    checkThread();
                    defaultAccount.UnRegister();
                    defaultAccount.Dispose();
                    System.Threading.Thread working_thread = new System.Threading.Thread(delegate()
                    {
                        try
                        {
                            checkThread("pjsua2.stop.2");
                            ep.libDestroy();
                            ep.Dispose();
                        }
                        catch (Exception ex)
                        {
                        }
                    });
                    working_thread.Start();
                    // Join(1000) returns after one second even if libDestroy is still running, so
                    // the event below may go out before destruction ends.
                    working_thread.Join(1000);

                    _SIPLogined = false;
                    EServerError state = EServerError.SERVICE_NOT_READY;
                    sendGenericServerEvent(state);
                }
            }
            catch (Exception ex)
            {
                CLogger.Error(ex);
            }
        }

        /// <summary>
        /// Stores the user, the web services and the first device, reserves the account slot and
        /// starts the headset manager on every call. The SDK is created only once; later calls just
        /// report that it is already initialized.
        /// </summary>
        public void Init(CUser user, IWebServicesManager webServicesManager, CComputerDevice[] devicesOptions,
            string enableSoftphoneParams, NLog.LogLevel logLevel, string logPath)
        {
            CMessengerManager.SOFTPHONE_STATES.Send(new CResult
                {InfoMessage = "Softphone Initializing", WasNew = true});
            try
            {
                _webServicesManager = webServicesManager;
                managerState = EManagerState.initializing;
                myUser = user;
                myDevice = user.User.Devices[0];
                myAccounts.TryAdd(myDevice.Number, null);
                InitHeadsetManager();
                if (_SIPInited)
                {
                    CMessengerManager.SOFTPHONE_STATES.Send(new CResult {InfoMessage = "Softphone already initialized"});
                    return; //Already Inited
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
        /// Applies the decoded AEC, VAD, CNG, AGC, ANS, QOS and RPORT flags to the PortSIP library
        /// and stores the contact filter flag. Returns early unless initialized.
        /// </summary>
        private void InitSettings()
        {
            try
            {
                if (!_SIPInited)
                {
                    return;
                }

                CEnableSoftphoneParams eSoftPhone = CEnableSoftphoneParams.Convert(_enableSoftphoneParams);
                _sendAastraId = eSoftPhone.AASTRA;

                _sdkLib.enableAEC(eSoftPhone.AEC);
                _sdkLib.enableVAD(eSoftPhone.VAD);
                _sdkLib.enableCNG(eSoftPhone.CNG);
                _sdkLib.enableAGC(eSoftPhone.AGC);
                _sdkLib.enableANS(eSoftPhone.ANS);
                _sdkLib.enableAudioQos(eSoftPhone.QOS);
                _sdkLib.enableRport(eSoftPhone.RPORT);
                incommingContactFilter = eSoftPhone.ICOF;
            }
            catch (Exception ex)
            {
                CLogger.Error(ex);
            }
        }

        public void SetAgentMode(bool isAgentMode)
        {
            _isAgentMode = isAgentMode;
        }

        /// <summary>
        /// Builds the registration config from the device's SIP settings, decrypting the password
        /// in place on the device configuration. A username such as 201@dom splits into user 201
        /// and domain dom, a username without @ gets an empty domain, and with no username the
        /// device number is the user.
        /// </summary>
        CTWSUserConfig GetTWSUserConfig()
        {
            CCryptage crypt = new CCryptage();

            CTWSUserConfig twsConfig = new CTWSUserConfig();

            if (myDevice.SipConfiguration != null &&
                !String.IsNullOrWhiteSpace(myDevice.SipConfiguration.Password))
            {
                myDevice.SipConfiguration.Password = crypt.DecrypterChaineOuPas(myDevice.SipConfiguration.Password);
            }

            if (!String.IsNullOrEmpty(myDevice.SipConfiguration.Username))
            {
                if (myDevice.SipConfiguration.Username.Contains('@'))
                {
                    string[] sArray = myDevice.SipConfiguration.Username.Split('@');
                    twsConfig.sipuser = sArray[0];
                    twsConfig.sipDomain = sArray[1];
                }
                else
                {
                    twsConfig.sipuser = myDevice.SipConfiguration.Username;
                    twsConfig.sipDomain = string.Empty;
                }
            }
            else
            {
                twsConfig.sipuser = myDevice.Number;
            }

            twsConfig.userName = twsConfig.sipuser;
            twsConfig.password = myDevice.SipConfiguration.Password;
            twsConfig.sipServer = myDevice.SipConfiguration.Proxy;
            twsConfig.displayName = myUser.User.Lastname;
            twsConfig.authName = twsConfig.sipuser;

            twsConfig.stunServer = string.Empty;
            twsConfig.stunServerPort = 0;
            twsConfig.outboundServer = string.Empty;
            twsConfig.outboundServerPort = 0;

            twsConfig.sipServerPort = myDevice.SipConfiguration.ProxyPort;
            // Port 0 means unset: the server port falls back to 5060, the standard SIP port, and
            // the local port to the first free port from 6000.
            if (twsConfig.sipServerPort == 0)
            {
                twsConfig.sipServerPort = 5060;
            }

            Random ran = new Random();
            twsConfig.localSIPPort = 5060;

            if (myDevice.SipConfiguration.ClientPort == 0)
            {
                twsConfig.localSIPPort = GetAvailablePort(6000);
            }
            else
            {
                twsConfig.localSIPPort = myDevice.SipConfiguration.ClientPort;
            }

            CLogger.Info("localSIPPort = " + twsConfig.localSIPPort);
            // UDP unless the device asks for TCP or TLS.
            twsConfig.transportType = TRANSPORT_TYPE.TRANSPORT_UDP;
            switch (myDevice.SipConfiguration.SipTransport)
            {
                case ESipTransport.SIP_TRANSPORT_TCP:
                    twsConfig.transportType = TRANSPORT_TYPE.TRANSPORT_TCP;
                    break;

                case ESipTransport.SIP_TRANSPORT_TLS:
                    twsConfig.transportType = TRANSPORT_TYPE.TRANSPORT_TLS;
                    break;
            }

            return twsConfig;
        }

        /// <summary>
        /// Turns a call party into a CSpeaker whose cause follows the state: alerting gives
        /// WORKING, connected APPROVAL, held TRANSFER, diverted AWAY and idle BREAK; other states
        /// leave Cause at its default. A user without a PersonGuid gets a new GUID.
        /// </summary>
        public static CSpeaker getSpeakerFromContact(CGenericUser gu, CGenericConnection gc)
        {
            CSpeaker sp = null;

            sp = new CSpeaker();

            if (gu.PersonGuid != null)
            {
                sp.PersonGuid = gu.PersonGuid;
                sp.Firstname = gu.Firstname;
                sp.Lastname = gu.Lastname;
                sp.Phone = gu.m_publicUserNumber;
                sp.Company = gu.Company;
                sp.Picture = gu.Picture;
                switch (gc.m_currentState)
                {
                    case EConnectionState.ECONNECTION_STATE_ALERTING:
                        sp.Cause = ESpeakerCause.WORKING;
                        break;

                    case EConnectionState.ECONNECTION_STATE_CONNECTED:
                        sp.Cause = ESpeakerCause.APPROVAL;
                        break;

                    case EConnectionState.ECONNECTION_STATE_HELD:
                        sp.Cause = ESpeakerCause.TRANSFER;
                        break;

                    case EConnectionState.ECONNECTION_STATE_DIVERTED:
                        sp.Cause = ESpeakerCause.AWAY;
                        break;

                    case EConnectionState.ECONNECTION_STATE_IDLE:
                        sp.Cause = ESpeakerCause.BREAK;
                        break;
                }

                sp.Type = ESpeakerType.Desk;
                sp.On = DateTime.Now;
            }
            else
            {
                sp.PersonGuid = Guid.NewGuid().ToString();
                sp.Firstname = gu.Firstname;
                sp.Lastname = gu.Lastname;
                sp.Phone = gu.m_publicUserNumber;
                sp.Company = gu.Company;
                sp.Picture = gu.Picture;
                switch (gc.m_currentState)
                {
                    case EConnectionState.ECONNECTION_STATE_ALERTING:
                        sp.Cause = ESpeakerCause.WORKING;
                        break;

                    case EConnectionState.ECONNECTION_STATE_CONNECTED:
                        sp.Cause = ESpeakerCause.APPROVAL;
                        break;

                    case EConnectionState.ECONNECTION_STATE_HELD:
                        sp.Cause = ESpeakerCause.TRANSFER;
                        break;

                    case EConnectionState.ECONNECTION_STATE_DIVERTED:
                        sp.Cause = ESpeakerCause.AWAY;
                        break;

                    case EConnectionState.ECONNECTION_STATE_IDLE:
                        sp.Cause = ESpeakerCause.BREAK;
                        break;
                }

                sp.Type = ESpeakerType.Desk;
                sp.On = DateTime.Now;
            }

            return sp;
        }

        /// <summary>
        /// Day-of-month counts as whole days, so day 2 at 01:00:05 gives 5 + 3600 + 2*86400 =
        /// 176405.
        /// </summary>
        private int convertInSecond(DateTime dt)
        {
            return dt.Second + dt.Minute * 60 + dt.Hour * 3600 + dt.Day * 24 * 3600;
        }

        /// <summary>
        /// Ignores fractions of a second: 1 day 2 h 3 min 4 s gives 4 + 180 + 7200 + 86400 = 93784.
        /// </summary>
        private int convertInSecond(TimeSpan ts)
        {
            return ts.Seconds + ts.Minutes * 60 + ts.Hours * 3600 + ts.Days * 24 * 3600;
        }

        /// <summary>
        /// Convert.ToInt32 throws OverflowException for ids outside the int range.
        /// </summary>
        private int ConvertToIntLong(long id)
        {
            return Convert.ToInt32(id);
        }

        /// <summary>
        /// Six random values from 1 to 255 in unpadded hex, so each part has one or two digits and
        /// the result is 6 to 12 characters; 10 and 255, for example, become A and FF.
        /// </summary>
        public static string GetRandomMac()
        {
            var part = new[]
            {
                Random.Next(0x01, 0x100).ToString("X"), Random.Next(0x01, 0x100).ToString("X"),
                Random.Next(0x01, 0x100).ToString("X"), Random.Next(0x01, 0x100).ToString("X"),
                Random.Next(0x01, 0x100).ToString("X"), Random.Next(0x01, 0x100).ToString("X"),
            };

            return string.Join("", part);
        }

        /*
         * Returns the first port, starting from the given one, that no active
         * TCP connection, TCP listener or UDP listener is using.
         */
        public static int GetAvailablePort(int startingPort)
        {
            if (startingPort > UInt16.MaxValue)
            {
                throw new ArgumentException(String.Format("Can't be greater than {0}", UInt16.MaxValue),
                    "startingPort");
            }

            IPGlobalProperties ipGlobalProperties = IPGlobalProperties.GetIPGlobalProperties();
            IEnumerable<IPEndPoint> tcpConnInfoArray = ipGlobalProperties.GetActiveTcpConnections()
                .Select(c => c.LocalEndPoint);
            IPEndPoint[] tcpListenerArray = ipGlobalProperties.GetActiveTcpListeners();
            IPEndPoint[] udpListenerArray = ipGlobalProperties.GetActiveUdpListeners();

            // Ports held by active TCP connections, TCP listeners and UDP listeners all count as
            // taken, whatever their address.
            IEnumerable<int> inUsePortSet = tcpConnInfoArray.Concat(tcpListenerArray).Concat(udpListenerArray)
                .Select(e => e.Port);
            // The range runs from startingPort to 65535 inclusive, so 6000 checks 59536 ports. If
            // all are taken, FirstOrDefault returns 0.
            return Enumerable.Range(startingPort, UInt16.MaxValue - startingPort + 1).Except(inUsePortSet)
                .FirstOrDefault();
        }

        /// <summary>
        /// Brings up the SIP stack in order: announce a server event, build the config, create and
        /// initialize the endpoint with the log writer, start the dispatcher thread, open the UDP
        /// SIP transport on the local port, start the library, pick audio devices, then register
        /// the default account. An exception is logged and leaves every later step undone.
        /// </summary>
        private void InitSDK(CComputerDevice[] devicesOptions, NLog.LogLevel logLevel, string logPath)
        {
            try
            {
                TWS_Models.Messenger.CServerEvent cEvent = new TWS_Models.Messenger.CServerEvent("", "ServerEvent");
                CMessengerManager.GENERICEVENT_SERVER.Send(cEvent);

                CTWSUserConfig c = GetTWSUserConfig();

                ep = new Endpoint();
                writer = new MyLogWriter(logPath);
                ep.libCreate();
                UaConfig ua_cfg = new UaConfig();
                ua_cfg.userAgent = "TWS_SIP_PJ";

                EpConfig ep_cfg = new EpConfig();
                ep_cfg.logConfig.writer = writer;
                ep_cfg.uaConfig = ua_cfg;
                // Clears only the 0x80 bit of the log decoration flags and leaves the others.
                ep_cfg.logConfig.decor &= 0xffffff7F;
                ep.libInit(ep_cfg);
                
                CLogger.Info($"Init SIP SDK transport={c.transportType} localPort={c.localSIPPort} log={logPath ?? ""}");

                // Set before the device and account steps, because loadDevices and the device
                // setup return early while uninitialized.
                _SIPInited = true;
                CancellationTokenSource cs = new CancellationTokenSource();
                dispatcher = new Dispatcher();
                // The thread registers with pjsip as ActionThread and runs the dispatcher until
                // its token is cancelled. Since it keeps running, Join(1000) always waits the full
                // second.
                System.Threading.Thread working_thread = new System.Threading.Thread(delegate()
                {
                    ep.libRegisterThread("ActionThread");
                    dispatcher.Run(cs.Token);
                });
                working_thread.SetApartmentState(ApartmentState.STA);
                working_thread.IsBackground = true;
                working_thread.Start();
                working_thread.Join(1000);

                // Account media transport config starting at port 40000, with a port range of 50.
                AccountMediaConfig cfg = new AccountMediaConfig();
                cfg.transportConfig = new TransportConfig();
                cfg.transportConfig.port = 40000;
                cfg.transportConfig.portRange = 50;
                TransportConfig tc = new TransportConfig();
                tc.port = Convert.ToUInt32(c.localSIPPort);
                ep.transportCreate(pjsip_transport_type_e.PJSIP_TRANSPORT_UDP, tc);

                CLogger.Info(
                    $"setUser SIP user={c.userName ?? ""} display={c.displayName ?? ""} auth={c.authName ?? ""} domain={c.sipDomain ?? ""} server={c.sipServer ?? ""} port={c.sipServerPort}");

                ep.libStart();
                loadDevices();

                setInitDevice(devicesOptions, EComputerDeviceType.COMPUTER_DEVICE_TYPE_OUTPUT);
                setInitDevice(devicesOptions, EComputerDeviceType.COMPUTER_DEVICE_TYPE_INPUT);
                setInitDevice(devicesOptions, EComputerDeviceType.COMPUTER_DEVICE_TYPE_HANDSFREE_OUTPUT);
                setInitDevice(devicesOptions, EComputerDeviceType.COMPUTER_DEVICE_TYPE_HANDSFREE_INPUT);

                defaultAccount.Register(c, cfg);

                CLogger.Info($"register SIP user={c.userName ?? ""} on server={c.sipServer ?? ""} port={c.sipServerPort}");

                // From here on, headset events sent with the token HeadsetEvent reach
                // onHeadsetEvent.
                CMessengerManager.HEADSET_EVENT.Receive(this, "HeadsetEvent", m => onHeadsetEvent(m));
            }
            catch (Exception ex)
            {
                CLogger.Error(ex);
            }
        }

        /// <summary>
        /// Picks the device for one type. The first saved option that matches an enumerated device
        /// by name and id, or else by name alone, wins; with no match, the first device in name
        /// order is used and set in use.
        /// </summary>
        private void setInitDevice(CComputerDevice[] devicesOptions, EComputerDeviceType deviceType)
        {
            CLogger.Info($"set init {deviceType}");
            CComputerDevice cd = null;
            ObservableCollection<CComputerDevice> collection = GetDevices(deviceType);
            CLogger.Info($"Load devices");
            collection.ToList().ForEach(u => CLogger.Info("- " + u.Name));

            CLogger.Info($"options found {devicesOptions.Where(u => u.ComputerDeviceType == deviceType).Count()}/{devicesOptions.Length}");

            foreach (var computerDevice in devicesOptions.Where(u => u.ComputerDeviceType == deviceType))
            {
                CLogger.Info($"Check device : " + computerDevice.Name);
                cd = collection.FirstOrDefault(u => u.Name == computerDevice.Name && u.Id == computerDevice.Id);
                if (cd == null)
                {
                    cd = collection.FirstOrDefault(u => u.Name == computerDevice.Name);
                }

                if (cd != null) break;
            }

            if (cd == null)
            {
                cd = collection.FirstOrDefault();
            }

            CLogger.Info($"Selected device : " + cd?.Name);
            SetDevice(cd, EComputerDeviceActionType.COMPUTER_DEVICE_ACTION_TYPE_IN_USE);
        }

        /// <summary>
        /// Maps NLog levels to PortSIP levels: Off to none, Fatal and Error to error, Warn and Info
        /// to their namesakes, and Debug, Trace or anything else to debug.
        /// </summary>
        public static PORTSIP_LOG_LEVEL GetPORTSIP_LOG_DEBUG(NLog.LogLevel logLevel)
        {
            if (logLevel == NLog.LogLevel.Off)
            {
                return PORTSIP_LOG_LEVEL.PORTSIP_LOG_NONE;
            }
            else if (logLevel == NLog.LogLevel.Fatal || logLevel == NLog.LogLevel.Error)
            {
                return PORTSIP_LOG_LEVEL.PORTSIP_LOG_ERROR;
            }
            else if (logLevel == NLog.LogLevel.Warn)
            {
                return PORTSIP_LOG_LEVEL.PORTSIP_LOG_WARNING;
            }
            else if (logLevel == NLog.LogLevel.Info)
            {
                return PORTSIP_LOG_LEVEL.PORTSIP_LOG_INFO;
            }
            else
            {
                return PORTSIP_LOG_LEVEL.PORTSIP_LOG_DEBUG;
            }
        }

        /// <summary>
        /// Answer and hang-up buttons act on the tracked target connections, and mute and unmute
        /// forward the hang-up target's id. The call-specific events use the connection id carried
        /// in the event.
        /// </summary>
        private void onHeadsetEvent(NotificationMessage<CHeadsetEvent> obj)
        {
            try
            {
                CHeadsetEvent headsetEvent = obj.Content;
                if (headsetEvent.headsetEvent == EHeadsetEvent.HEADSET_EVENT_ANSWER &&
                    nextConnexionToAnswser != null)
                {
                    AnswerCallSip(nextConnexionToAnswser.m_connectionId, false, false);
                }
                else if (headsetEvent.headsetEvent == EHeadsetEvent.HEADSET_EVENT_HANGUP &&
                         nextConnexionToHangup != null)
                {
                    ReleaseCallSip(nextConnexionToHangup.m_connectionId, null);
                }
                else if (headsetEvent.headsetEvent == EHeadsetEvent.HEADSET_EVENT_MUTE)
                {
                    CMessengerManager.SOFTPHONE_MUTED_EVENT.Send(nextConnexionToHangup.m_connectionId);
                }
                else if (headsetEvent.headsetEvent == EHeadsetEvent.HEADSET_EVENT_UNMUTE)
                {
                    CMessengerManager.SOFTPHONE_UNMUTED_EVENT.Send(nextConnexionToHangup.m_connectionId);
                }
                else if (headsetEvent.headsetEvent == EHeadsetEvent.HEADSET_EVENT_CALL_ANSWER)
                {
                    AnswerCallSip(headsetEvent.cnid, false);
                }
                else if (headsetEvent.headsetEvent == EHeadsetEvent.HEADSET_EVENT_CALL_RELEASE)
                {
                    ReleaseCallSip(headsetEvent.cnid, null);
                }
                else if (headsetEvent.headsetEvent == EHeadsetEvent.HEADSET_EVENT_CALL_HOLD)
                {
                    HoldCallSip(headsetEvent.cnid, null);
                }
                else if (headsetEvent.headsetEvent == EHeadsetEvent.HEADSET_EVENT_CALL_RESUME)
                {
                    UnHoldCallSip(headsetEvent.cnid, null);
                }
            }
            catch (Exception ex)
            {
                CLogger.Error(ex);
            }
        }

        /// <summary>
        /// Walks the NICs that PortSIP reports and stops at the first address without a colon, that
        /// is, the first IPv4 address. If every address has one, the last value read is returned.
        /// </summary>
        private string getLocalIP()
        {
            StringBuilder ip = new StringBuilder();
            ip.Length = 64;

            int nicCount = _sdkLib.getNICNums();
            for (int i = 0; i < nicCount; ++i)
            {
                _sdkLib.getLocalIpAddress(i, ip, 64);
                if (ip.ToString().IndexOf(':') == -1)
                {
                    break;
                }
            }

            return ip.ToString();
        }
        #endregion

        #region Functions

        /// <summary>
        /// Resets the PortSIP audio codec list to PCMU, PCMA, G722 and DTMF, added in that order.
        /// </summary>
        private void UpdateAudioCodecs()
        {
            if (!_SIPInited)
            {
                return;
            }

            _sdkLib.clearAudioCodec();
            _sdkLib.addAudioCodec(AUDIOCODEC_TYPE.AUDIOCODEC_PCMU);
            _sdkLib.addAudioCodec(AUDIOCODEC_TYPE.AUDIOCODEC_PCMA);
            _sdkLib.addAudioCodec(AUDIOCODEC_TYPE.AUDIOCODEC_G722);
            _sdkLib.addAudioCodec(AUDIOCODEC_TYPE.AUDIOCODEC_DTMF);
        }

        private void UpdateVideoCodecs()
        {
            if (!_SIPInited)
            {
                return;
            }

            _sdkLib.clearVideoCodec();
            _sdkLib.addVideoCodec(VIDEOCODEC_TYPE.VIDEO_CODEC_H264);
        }

        /// <summary>
        /// Forwards call transitions to the headset manager, but leaves the headset alone when the
        /// manager's presence flag is set and more than one connection exists. Connections whose
        /// sub-state equals their state are skipped, so a call from onInviteTrying (both ALERTING)
        /// is announced only after onInviteSessionProgress sets sub-state NONE.
        /// </summary>
        public void SetHeadsetState(CGenericConnection cnx)
        {
            try
            {
                bool useHeadsetManager = true;
                if (_headsetManager?.jabraPresent == true && genericConnexions.Count > 1)
                {
                    useHeadsetManager = false;
                }

                if (_headsetManager != null && useHeadsetManager &&
                    cnx.m_currentSubState != cnx.m_currentState)
                {
                    switch (cnx.m_currentState)
                    {
                        //Alerting
                        case EConnectionState.ECONNECTION_STATE_ALERTING:
                            if (cnx.m_connectionDirection == EConnectionDirection.ECONNECTION_DIRECTION_IN)
                            {
                                _headsetManager.OnIcommingCall(Convert.ToInt32(cnx.m_connectionId));
                            }
                            else
                            {
                                _headsetManager.OnOutgoingCall(Convert.ToInt32(cnx.m_connectionId));
                            }

                            break;

                        // Incoming calls, and outgoing calls that are not coming back from a held
                        // sub-state, count as answered; a held sub-state means a resume.
                        case EConnectionState.ECONNECTION_STATE_CONNECTED:
                            if (cnx.m_connectionDirection == EConnectionDirection.ECONNECTION_DIRECTION_IN)
                            {
                                _headsetManager.OnAnswerCall(Convert.ToInt32(cnx.m_connectionId));
                            }
                            else if (cnx.m_currentSubState == EConnectionState.ECONNECTION_STATE_HELD)
                            {
                                _headsetManager.OnResumeCall(Convert.ToInt32(cnx.m_connectionId));
                            }
                            else if (cnx.m_connectionDirection == EConnectionDirection.ECONNECTION_DIRECTION_OUT)
                            {
                                _headsetManager.OnAnswerCall(Convert.ToInt32(cnx.m_connectionId));
                            }

                            break;

                        case EConnectionState.ECONNECTION_STATE_HELD:
                            _headsetManager.OnHoldCall(Convert.ToInt32(cnx.m_connectionId));
                            break;

                        case EConnectionState.ECONNECTION_STATE_RETRIEVED:
                            _headsetManager.OnResumeCall(Convert.ToInt32(cnx.m_connectionId));

                            break;

                        case EConnectionState.ECONNECTION_STATE_IDLE:
                            _headsetManager.OnTerminateCall(Convert.ToInt32(cnx.m_connectionId));
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                CLogger.Error(ex);
            }
        }

        /// <summary>
        /// Takes the headset manager from the IoC container only when one is registered; otherwise
        /// the null checks skip every headset call.
        /// </summary>
        protected void InitHeadsetManager()
        {
            _headsetManager = null;
            try
            {
                if (SimpleIoc.Default.IsRegistered<IHeadsetManager>())
                {
                    _headsetManager = SimpleIoc.Default.GetInstance<IHeadsetManager>();
                    _headsetManager.Init();
                }
            }
            catch (Exception ex)
            {
                CLogger.Error(ex);
            }
        }

        private void HeadSetMuteCall()
        {
            if (_headsetManager != null)
            {
                _headsetManager.OnMuteCall();
            }
        }

        private void HeadSetUnMuteCall()
        {
            if (_headsetManager != null)
            {
                _headsetManager.OnUnmuteCall();
            }
        }

        /// <summary>
        /// Refreshes the device maps from the pjsip device list on a registered thread and records
        /// the current output volume. Skipped before initialization.
        /// </summary>
        private void loadDevices()
        {
            if (!_SIPInited)
            {
                return;
            }

            try
            {
                checkThread();

                uint device_count = ep.audDevManager().getDevCount();

                _audioDevices.Clear();
                _microDevices.Clear();
                AudioDevInfo devInfo = null;
                for (int i = 0; i < device_count; i++)
                {
                    devInfo = ep.audDevManager().getDevInfo(i);
                    if (devInfo.outputCount > 0)
                    {
                        _audioDevices.TryAdd(i, devInfo.name);
                    }

                    if (devInfo.inputCount > 0)
                    {
                        _microDevices.TryAdd(i, devInfo.name);
                    }
                }

                _audioVolume = Convert.ToInt32(ep.audDevManager().getOutputVolume());
            }
            catch (Exception ex)
            {
                CLogger.Error(ex);
            }
        }

        private void StopRingEndCall(string uuid)
        {
        }

        /// <summary>
        /// Switches capture and playback to the handsfree pair; SetDevice calls this or the next
        /// method to reapply the active set after a selection.
        /// </summary>
        public void ActivateHandsFreeDevices()
        {
            _isHandsFree = true;
            setAudioDeviceProcesses(_handsfreeMicroIndex, _handsfreeAudioIndex);
        }

        public void ActivateAudioDevices()
        {
            _isHandsFree = false;
            setAudioDeviceProcesses(_microDeviceIndex, _audioDeviceIndex);
        }

        private void setAudioDeviceProcesses(int recordingDeviceId, int playoutDeviceId)
        {
            try
            {
                checkThread();

                writer.write(
                    $"SoftphoneManager():setAudioDeviceProcesses rec: {recordingDeviceId} play: {playoutDeviceId} ");

                ep.audDevManager().setCaptureDev(recordingDeviceId);
                ep.audDevManager().setPlaybackDev(playoutDeviceId);
            }
            catch (Exception ex)
            {
                CLogger.Error(ex);
            }
        }


        public void SetVolume(EComputerDeviceType deviceType)
        {
        }

        /// <summary>
        /// Validates the device against a fresh enumeration, falling back to a device with the same
        /// name and then to the first one, then applies selection and volume according to the
        /// action bits. Volumes are stored per device type, but the current mode decides which one
        /// is applied.
        /// </summary>
        public void SetDevice(CComputerDevice computerDevice, EComputerDeviceActionType deviceActionType)
        {
            try
            {
                writer.write(
                    $"SoftphoneManager():SetDevice: {computerDevice.ComputerDeviceType} {computerDevice.Name} - action: {deviceActionType}");
                if (computerDevice == null)
                {
                    return;
                }

                var collection = GetDevices(computerDevice.ComputerDeviceType);
                if (collection == null || collection.Count <= 0)
                {
                    return;
                }

                // Ids can shift between enumerations, so a device with the same name is accepted
                // when the exact id is gone.
                if (!collection.Any(u => u.Name == computerDevice.Name && u.Id == computerDevice.Id))
                {
                    computerDevice =
                        collection.FirstOrDefault(u => u.Name == computerDevice.Name);
                }

                if (computerDevice == null)
                {
                    computerDevice = collection.First();
                }

                // Passes only when the action's bits are a subset of DEVICE_SELECTION_ACTIONS.
                if ((DEVICE_SELECTION_ACTIONS & (int) deviceActionType) == (int) deviceActionType)
                {
                    switch (computerDevice.ComputerDeviceType)
                    {
                        case EComputerDeviceType.COMPUTER_DEVICE_TYPE_OUTPUT:
                            _audioDeviceIndex = computerDevice.Id;
                            if (_headsetManager != null)
                                _headsetManager.SetActiveDevice(computerDevice.Name);
                            break;

                        case EComputerDeviceType.COMPUTER_DEVICE_TYPE_INPUT:
                            _microDeviceIndex = computerDevice.Id;
                            break;

                        case EComputerDeviceType.COMPUTER_DEVICE_TYPE_HANDSFREE_OUTPUT:
                            _handsfreeAudioIndex = computerDevice.Id;
                            break;

                        case EComputerDeviceType.COMPUTER_DEVICE_TYPE_HANDSFREE_INPUT:
                            _handsfreeMicroIndex = computerDevice.Id;
                            break;
                    }

                    // Reapplies capture and playback for the active mode, so selecting a handsfree
                    // device while in normal mode changes nothing audible until handsfree is
                    // activated.
                    if (_isHandsFree)
                    {
                        ActivateHandsFreeDevices();
                    }
                    else
                    {
                        ActivateAudioDevices();
                    }
                }

                if ((DEVICE_VOLUME_ACTIONS & (int) deviceActionType) == (int) deviceActionType)
                {
                    int volume = computerDevice.Volume;

                    switch (computerDevice.ComputerDeviceType)
                    {
                        case EComputerDeviceType.COMPUTER_DEVICE_TYPE_OUTPUT:
                            _audioVolume = volume;
                            break;

                        case EComputerDeviceType.COMPUTER_DEVICE_TYPE_INPUT:
                            _microVolume = volume;
                            break;
                        case EComputerDeviceType.COMPUTER_DEVICE_TYPE_HANDSFREE_OUTPUT:
                            _handsfreeAudioVolume = volume;
                            break;

                        case EComputerDeviceType.COMPUTER_DEVICE_TYPE_HANDSFREE_INPUT:
                            _handsfreeMicroVolume = volume;
                            break;
                    }

                    int returnValue = 0;
                    // Output volume goes through pjsip for the active mode, so setting the
                    // handsfree output volume in normal mode stores it but applies _audioVolume.
                    if (computerDevice.ComputerDeviceType == EComputerDeviceType.COMPUTER_DEVICE_TYPE_OUTPUT ||
                        computerDevice.ComputerDeviceType == EComputerDeviceType.COMPUTER_DEVICE_TYPE_HANDSFREE_OUTPUT)
                    {
                        if (!_isHandsFree)
                        {
                            ep.audDevManager().setOutputVolume((uint) _audioVolume);
                            writer.write(
                                $"SoftphoneManager():SetoutputVolume: {computerDevice.ComputerDeviceType} {computerDevice.Name} - action: {_audioVolume}");
                        }
                        else
                        {
                            ep.audDevManager().setOutputVolume((uint) _handsfreeAudioVolume);
                            writer.write(
                                $"SoftphoneManager():SetoutputVolume: {computerDevice.ComputerDeviceType} {computerDevice.Name} - action: {_handsfreeAudioVolume}");
                        }
                    }
                    else if (computerDevice.ComputerDeviceType == EComputerDeviceType.COMPUTER_DEVICE_TYPE_INPUT ||
                             computerDevice.ComputerDeviceType ==
                             EComputerDeviceType.COMPUTER_DEVICE_TYPE_HANDSFREE_INPUT)
                    {
                        // Input volume is set on the OS capture endpoint through NAudio as a 0 to
                        // 1 scalar, so 75 becomes 0.75. The endpoint is matched as in
                        // muteMicrophone: a single device, or by name containment.
                        var mmDeviceEnumerator = new MMDeviceEnumerator();
                        MMDeviceCollection devices =
                            mmDeviceEnumerator.EnumerateAudioEndPoints(DataFlow.Capture, DeviceState.Active);
                        MMDevice device = null;
                        if (devices.Count == 1)
                        {
                            device = devices[0];
                        }
                        else
                        {
                            foreach (var d in devices)
                            {
                                if (d.FriendlyName.Contains(computerDevice.Name) ||
                                    computerDevice.Name.Contains(d.FriendlyName))
                                {
                                    device = d;
                                    break;
                                }
                            }
                        }

                        if (device != null)
                        {
                            if (!_isHandsFree)
                            {
                                device.AudioEndpointVolume.MasterVolumeLevelScalar = _microVolume / 100.0f;
                                writer.write(
                                    $"SoftphoneManager():MasterVolumeLevelScalar: {computerDevice.ComputerDeviceType} {computerDevice.Name} - action: {device.AudioEndpointVolume.MasterVolumeLevelScalar}");
                            }
                            else
                            {
                                device.AudioEndpointVolume.MasterVolumeLevelScalar = _handsfreeMicroVolume / 100.0f;
                                writer.write(
                                    $"SoftphoneManager():MasterVolumeLevelScalar: {computerDevice.ComputerDeviceType} {computerDevice.Name} - action: {device.AudioEndpointVolume.MasterVolumeLevelScalar}");
                            }
                        }
                    }

                    if (returnValue != 0)
                    {
                        throw new Exception("Set volume Failed.");
                    }
                }
            }
            catch (Exception ex)
            {
                CLogger.Error(ex);
            }
        }

        /// <summary>
        /// Reloads the device maps on every call and returns new CComputerDevice objects sorted by
        /// name, with the pjsip device index as id.
        /// </summary>
        public ObservableCollection<CComputerDevice> GetDevices(
            EComputerDeviceType computerDeviceType)
        {
            ObservableCollection<CComputerDevice> collection = new ObservableCollection<CComputerDevice>();

            loadDevices();

            try
            {
                var device = getDevices(computerDeviceType);
                if (device != null)
                {
                    foreach (var d in device)
                    {
                        CComputerDevice computerDevice = new CComputerDevice()
                        {
                            Id = d.Key, Name = d.Value, ComputerDeviceType = computerDeviceType
                        };
                        collection.Add(computerDevice);
                    }
                }
            }
            catch (Exception ex)
            {
                CLogger.Error(ex);
            }

            return collection.OrderBy(u => u.Name).ToObservableCollection();
        }

        /// <summary>
        /// Returns the stored device for a type with its volume filled in. If the stored index is
        /// not in the list, it returns the first device by name with no volume set, and null only
        /// on an exception.
        /// </summary>
        public CComputerDevice GetSelectedDevice(EComputerDeviceType computerDeviceType)
        {
            try
            {
                var collection = GetDevices(computerDeviceType);
                int index = 0;
                switch (computerDeviceType)
                {
                    case EComputerDeviceType.COMPUTER_DEVICE_TYPE_OUTPUT:
                        index = this._audioDeviceIndex;
                        break;
                    case EComputerDeviceType.COMPUTER_DEVICE_TYPE_INPUT:
                        index = this._microDeviceIndex;
                        break;
                    case EComputerDeviceType.COMPUTER_DEVICE_TYPE_HANDSFREE_OUTPUT:
                        index = this._handsfreeAudioIndex;
                        break;
                    case EComputerDeviceType.COMPUTER_DEVICE_TYPE_HANDSFREE_INPUT:
                        index = this._handsfreeMicroIndex;
                        break;
                    case EComputerDeviceType.COMPUTER_DEVICE_TYPE_VIDEO:
                        index = this._videoDeviceIndex;
                        break;

                    case EComputerDeviceType.COMPUTER_DEVICE_TYPE_CONFERENCE_VIDEO:
                        index = this._confVideoDeviceIndex;
                        break;

                    case EComputerDeviceType.COMPUTER_DEVICE_TYPE_CONFERENCE_INPUT:
                        index = this._confMicroDeviceIndex;
                        break;
                }

                CComputerDevice cd = collection.FirstOrDefault(u => u.Id == index);
                if (cd == null)
                {
                    return collection.FirstOrDefault();
                }
                else
                {
                    cd.Volume = getVolume(computerDeviceType);
                }

                return cd;
            }
            catch (Exception ex)
            {
                CLogger.Error(ex);
            }

            return null;
        }

        private ConcurrentDictionary<int, string> getDevices(EComputerDeviceType computerDeviceType)
        {
            switch (computerDeviceType)
            {
                case EComputerDeviceType.COMPUTER_DEVICE_TYPE_OUTPUT:
                case EComputerDeviceType.COMPUTER_DEVICE_TYPE_HANDSFREE_OUTPUT:

                    return _audioDevices;
                case EComputerDeviceType.COMPUTER_DEVICE_TYPE_INPUT:
                case EComputerDeviceType.COMPUTER_DEVICE_TYPE_HANDSFREE_INPUT:
                case EComputerDeviceType.COMPUTER_DEVICE_TYPE_CONFERENCE_INPUT:
                    return _microDevices;
                case EComputerDeviceType.COMPUTER_DEVICE_TYPE_VIDEO:
                case EComputerDeviceType.COMPUTER_DEVICE_TYPE_CONFERENCE_VIDEO:
                    return _videoDevices;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Returns the pjsip output volume for output types and 80 for every other type.
        /// </summary>
        private int getVolume(EComputerDeviceType computerDeviceType)
        {
            int volume = 80;
            try
            {
                checkThread();

                switch (computerDeviceType)
                {
                    case EComputerDeviceType.COMPUTER_DEVICE_TYPE_OUTPUT:
                    case EComputerDeviceType.COMPUTER_DEVICE_TYPE_HANDSFREE_OUTPUT:
                        volume = Convert.ToInt32(ep.audDevManager().getOutputVolume());
                        break;
                }
            }
            catch (Exception ex)
            {
                CLogger.Error(ex);
            }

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


        private void logException(string text, Exception ex)
        {
            CLogger.Error(ex);
        }
        #endregion

        /*******************************************************************/

        public class CTWSUserConfig
        {
            /// <summary>
            /// Registration parameters assembled by GetTWSUserConfig, where userName and authName
            /// always equal sipuser.
            /// </summary>
            public string sipuser;
            public string userName;
            public string password;
            public string sipDomain;
            public string sipServer;
            public string displayName;
            public string authName;

            /// <summary>
            /// GetTWSUserConfig always leaves the stun and outbound servers blank with port 0.
            /// </summary>
            public string stunServer;
            public string outboundServer;
            public int stunServerPort;
            public int outboundServerPort;

            public int sipServerPort;
            public int localSIPPort;
            public TRANSPORT_TYPE transportType;
        }

        /// <summary>
        /// Only initializing, registerfailure and registered are assigned by this class.
        /// </summary>
        public enum EManagerState
        {
            none,
            /// <summary>
            /// Set by the constructor and by Init; onServerMessageEvent requests initialization
            /// only while in this state.
            /// </summary>
            initializing,
            notregistered,
            /// <summary>
            /// Set by onRegisterFailure. Both registration callbacks compare the previous state
            /// against it to compute WasNew.
            /// </summary>
            registerfailure,
            registering,
            registered,
            refresh
        }
    }
}
