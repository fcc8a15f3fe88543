/*
 * Enumerations the other projects use for states, types and settings, kept together in one
 * namespace. Most members take implicit values that count from 0 in the order written. Many enums
 * add aliases (X = Y) that share a value, so Enum.TryParse, which EErrorParser.Parse uses for
 * EError, accepts every spelling. Enum.ToString on a shared value returns only one of its names,
 * and which one is not specified. Several enums have no members, so their only usable value is the
 * unnamed default 0, which prints as "0".
 */
using System;

namespace TWS_Constants
{
    /// <summary>
    /// No members, so a variable of this type holds the default 0, which has no name; the same
    /// holds for each other empty enum below.
    /// </summary>
    public enum EActionPublicStatus {  }
    /// <summary>
    /// Values are comptooltip 0, person 1, Call 3 and recording 7, and reschat and webchat count on
    /// from recording as 8 and 9. The names call, SCR, ACTION_AUTHENTICATE_EDITION and FAVORITES
    /// are all set to Call, so these five names are the single value 3 and cannot be told apart
    /// once stored.
    /// </summary>
    public enum EActionType { comptooltip, person, Call = 3, recording = 7, reschat, webchat, call = Call, SCR = Call, ACTION_AUTHENTICATE_EDITION = Call, FAVORITES = Call }
    public enum EAlerterContentType { Label, Outlook, Process, Url }
    public enum EApiKeyScope { CALL, UserScope }
    public enum EApiKeyType { PRIVATE, TokenBased }
    public enum EApplication { BLENDED, CallReportingClient, MAIN, Unset, appVTI }
    /// <summary>
    /// ECCoStateIdle is set to ECCO_STATE_IDLE, which is 7 as the eighth name. Because it is
    /// written last, it takes no new number and leaves all the counted values unchanged.
    /// </summary>
    public enum ECCoState { CALL_CLEARED, CALL_HELDWITHINDICATION, CALL_INITIATED, CALL_ONGOING, CCO_CONSULTATION_ESTABLISHED, ECCO_STATE_ACTIVE, ECCO_STATE_ALERTING, ECCO_STATE_IDLE, ECCO_STATE_PENDING, GENERIC_STATE_NULL, GENERIC_STATE_WAIT_FOR_DIAL_TONE, ecAlertPending, ecInactive, ecOngoing, ecPending, ECCoStateIdle = ECCO_STATE_IDLE }
    public enum ECCoType { CCO_CONSULTATION, CCO_INSTANTANEOUS_MONITORING, CCO_TYPE_CONF, CONFERENCE, DEFAULT, ECCO_TYPE_CONFERENCE, ECCO_TYPE_NONE, ECCO_TYPE_VIRTUAL, GENERIC_TYPE_CALL, GENERIC_TYPE_CONFERENCE, NONE, ecLeg, ecPark, ecPickup, ecStandard }
    public enum ECalendarState { Busy, Meeting, OutOfOffice, Vacation }
    public enum ECallDirectionType { Everybody }
    /// <summary>
    /// Values are all 0, incomming 1, missed 2 and outgoing 3. Name parsing is case-sensitive by
    /// default, so "All" or "Missed" would not parse.
    /// </summary>
    public enum ECallLogType { all, incomming, missed, outgoing }
    /// <summary>
    /// Values are Internal 0, External 1 and All 2. All is a value of its own and not a combination
    /// of the other two, since the enum carries no [Flags].
    /// </summary>
    public enum ECallbackNumberType { Internal, External, All }
    public enum ECodec { G711 }
    public enum ECollaborationType { BOTH, CALENDAR, DIRECTORY }
    public enum EComputerDeviceActionType { COMPUTER_DEVICE_ACTION_TYPE_IN_USE, SELECT_DEVICE }
    public enum EComputerDeviceType { AUDIO, AllDevices, COMPUTER_DEVICE_TYPE_CONFERENCE_INPUT, COMPUTER_DEVICE_TYPE_CONFERENCE_VIDEO, COMPUTER_DEVICE_TYPE_HANDSFREE_INPUT, COMPUTER_DEVICE_TYPE_HANDSFREE_OUTPUT, COMPUTER_DEVICE_TYPE_INPUT, COMPUTER_DEVICE_TYPE_OUTPUT, COMPUTER_DEVICE_TYPE_VIDEO, HandsfreeAudio, HandsfreeRecorder, MICRO, MICRO_CONFERENCE, VIDEO, VIDEO_CAPTURE_CONFERENCE }
    /// <summary>
    /// Only two values exist, and every provider name resolves to OUTGOING (0) or INCOMMING (1).
    /// For example, ecInboundLocal and Inbound both give 1, so a parsed provider name stores only
    /// the direction.
    /// </summary>
    public enum EConnectionDirection { OUTGOING, INCOMMING, CREATE_CONFERENCE = OUTGOING, ECONNECTION_DIRECTION_OUT = OUTGOING, EDIRECTION_OUTGOING = OUTGOING, OUT = OUTGOING, SENDER = OUTGOING, Outgoing = OUTGOING, ECONNECTION_DIRECTION_IN = INCOMMING, EXTERNAL_INCOMING = INCOMMING, IN = INCOMMING, INBOUND = INCOMMING, ecInbound = INCOMMING, ecInboundLocal = INCOMMING, In = INCOMMING, Inbound = INCOMMING } // the call log's IncomingCall: 0 outgoing, 1 incoming (one value per direction under each provider's names)
    /// <summary>
    /// The four mixed-case names at the end (Connected, Disconnected, Initiated, Queued) alias the
    /// upper-case members. Since Enum.TryParse(string, out T) is case-sensitive, each of these
    /// spellings parses only because it is written out here.
    /// </summary>
    public enum EConnectionState { Alerting, Busy, CONNECTED, CS_DISCONNECTED, Conferenced, DISCONNECTED, ECONNECTION_STATE_ALERTING, ECONNECTION_STATE_CONFERENCE_HELD, ECONNECTION_STATE_CONFERENCING, ECONNECTION_STATE_CONNECTED, ECONNECTION_STATE_DIVERTED, ECONNECTION_STATE_FAILED, ECONNECTION_STATE_HELD, ECONNECTION_STATE_IDLE, ECONNECTION_STATE_NONE, ECONNECTION_STATE_RELEASED, ECONNECTION_STATE_RETRIEVED, FAILED, Held, INCONFERENCE, INITIATED, INUSE, Null, ONHOLD, PROCEEDING, PROGRESS, QUEUED, REMOTEHELD, RETRIEVED, Remaining, STATE_CONN_INVALID, UNKNOWN, csActive, csAlerting, csIdle, csInactive, csReject, csVoicemailAccessReject, Connected = CONNECTED, Disconnected = DISCONNECTED, Initiated = INITIATED, Queued = QUEUED }
    public enum EContactInfoType { Address, BUSINESS_PHONE, InstantMessaging, PHONE_MOBILE, Phone, TYPE_PHONE, Undefinded, cimtMobile }
    public enum EContactType { Normal, USER, DUO, GROUP_COLLAB, User = USER } // USER is the general contact type (1) of the clean-up task
    public enum EDeviceAction { dvCallForwardOff, dvDoNotDisturbOff, dvUnknown }
    public enum EDeviceType { Phone }
    public enum EDialingPlanRuleDirection { FromCallerToPbx, FromPbxToCaller }
    public enum EDialingPlanRuleType { Call, Sms, Reverse }
    public enum EDirectoryPhoneType { Assistant, AssistantPhone, HEADER, Home, HomePhone, Mobile, MobilePhone, None, Standard, StandardPhone, Work, WorkPhone }
    /// <summary>
    /// Pairs such as A5000Ext and A5000_EXT, or OUTLOOK and Outlook, are one value each. Other
    /// near-spellings, such as AD and ActiveDirectory, Exchange and Exchange2010, or SQL and
    /// SQLServer, are separate members with distinct values.
    /// </summary>
    public enum EDirectoryServerType { A5000Ext, A5000Int, AD, ActiveDirectory, COLLABORATION, CardDav, DasTelefonbuch, DomainUsers, EXCHANGE2010O365RELAY, Exchange, Exchange2010, GenericQuery, Google, GoogleApps, Gsuite, LDAP, LDAPUSERS, LotusDomino, ODBC, OFFICE365_GRAPHAPI, OUTLOOK, Office365, SQL, SQLServer, Salesforce, TWSM, Zimbra, A5000_EXT = A5000Ext, A5000_INT = A5000Int, Outlook = OUTLOOK }
    public enum EDirectoryType { CALENDARDIRECTORY, Private, PrivateCompany, Public, REAL }
    public enum EDirectoryUpdateStatus { CANCEL, COMPLETE, IN_PROGRESS, STATUS_ERROR, UNKNOWN }
    public enum EDisplayContact {  }
    public enum EDtmfMethod { DTMF_SIP_INFO_METHOD, INFO }
    /// <summary>
    /// Each value is its position: NO_ERROR 0, BASE_EXCEPTION 1, up through AUTHORIZATION_ERROR 16
    /// to WS_START_MONITOR_ERROR 22. Inserting a member anywhere before the end therefore renumbers
    /// every later code, and SUCCESS is another name for 0. EErrorParser.Parse accepts names or
    /// numbers, so "SUCCESS" gives NO_ERROR and "18" gives WS_INVALID_LOGIN. An undefined number
    /// such as "99" also parses successfully, to (EError)99 rather than BASE_EXCEPTION.
    /// </summary>
    public enum EError { NO_ERROR, BASE_EXCEPTION, BadParam, BadRequest, DEVICE_NOT_FOUND, EER_DENIED_ACCESS, EER_INTERNAL, EER_MISSING_PARAMETER_IPCC, EER_NO_OPENED_CONNEXION, NoConnected, USER_VAR_NOT_INITIALIZED, UnknownContact, VAERR_INVALID_PARAMETER, VAERR_NO_AUTHORIZATION, VAERR_USER_NOT_IN_ADMIN_GROUPS, WS_EMP, AUTHORIZATION_ERROR, WS_APP_NOT_AUTHORIZED, WS_INVALID_LOGIN, WS_NOT_MY_DEVICE, WS_NO_MONITOR, WS_RESOLVE_USER, WS_START_MONITOR_ERROR, SUCCESS = NO_ERROR }
    public enum EEventReason { BlankValue, errStateMachine }
    public enum EEventType { GENERIC, GENERIC0, GENERIC_EVENT_CALL, GENERIC_EVENT_CALL_SUPERVISION, GENERIC_EVENT_SERVER_EVENT, PresenceEvent, SERVER_EVENT }
    public enum EForwardPBXType { ALL_CALLS, ON_NO_ANSWER, ON_NO_ANSWER_ON_ALTERNATE, ON_NO_ANSWER_ON_PRIMARY, ON_TEMP_BUSY, ON_TEMP_BUSY_ON_ALTERNATE, ON_TEMP_BUSY_ON_PRIMARY, UNCONDITIONALLY, UNCONDITIONALLY_ON_ALTERNATE, UNCONDITIONALLY_ON_PRIMARY }
    public enum EForwardType { ALL, ALL_CALLS, ALL_EXTERNAL, ALL_INTERNAL, BLOCK_EXTERNAL, Busy, BusyIn, BusyOut, NoAnswer, None, NoneIn, NoneOut, ON_NO_ANSWER, ON_NO_ANSWER_ON_ALTERNATE, ON_NO_ANSWER_ON_PRIMARY, ON_TEMP_BUSY, ON_TEMP_BUSY_ON_ALTERNATE, ON_TEMP_BUSY_ON_PRIMARY, PBX_CONDITIONNAL, SERVICE, UNCONDITIONALLY, UNCONDITIONALLY_ON_ALTERNATE, UNCONDITIONALLY_ON_PRIMARY, Unconditional, UnconditionalIn, UnconditionalOut }
    public enum EForwardTypeOrigin { ALL, EXTERNAL, INTERNAL, InCall, Nothing, OutCall }
    public enum EForwardTypeShort { Busy, DEFAULT_BUSY, DEFAULT_IMMEDIATE, DEFAULT_NOANSWER, EXPERT, NoAnswer, None, Unconditional }
    public enum EGroupType {  }
    /// <summary>
    /// Contact, Domain and Group alias CONTACT, DOMAIN and GROUP, while USER, SIPUser and OneNumber
    /// remain distinct values.
    /// </summary>
    public enum EGuidType { ADMIN, CONTACT, DEVICE, DEVICE_SC_KIND, DIRECTORY, DOMAIN, EGT_Device, GROUP, OneNumber, SIPUser, USER, Contact = CONTACT, Domain = DOMAIN, Group = GROUP }
    public enum EHeadsetEvent { ANSWER, END_CALL, HARD_ANSWER, HARD_RELEASE, HEADSET_EVENT_ANSWER, HEADSET_EVENT_CALL_ANSWER, HEADSET_EVENT_CALL_HOLD, HEADSET_EVENT_CALL_RELEASE, HEADSET_EVENT_CALL_RESUME, HEADSET_EVENT_HANGUP, HEADSET_EVENT_MUTE, HEADSET_EVENT_UNMUTE, HOLD, MUTE, UNHOLD, UNMUTE }
    public enum EInstallType {  }
    public enum EMediaProtocol { RTP, RTP_XLAW }
    public enum EMediaTransport {  }
    public enum EMediaType { Voice, Video }
    public enum EMobileState { Offline, Online }
    public enum EMonitorType { CTI, Softphone }
    public enum ENumMapNumberType { ALTERNATE_NUMBER, PRIMARY_NUMBER }
    public enum EParameterType {  }
    public enum EPbxType { AALIS, AASTRA, AASTRA_nVX, ALCATEL, ALCATEL_OXE, APPLE, ASTERISK, AVAYA, AVAYA_OS, Alcatel_VTI_XML, Ascotel, EASY, ELIOM, MicroSip, MitelOpenInterface, PHONE_TOKEN, SCCP, SIP, SkypeForBusiness, TIGASE, TOP, VIRTUAL, WebRTC, ZOOM }
    public enum EPluginSIP { POLYCOM }
    /// <summary>
    /// Basic/None, Calendar/TWSCalendar, TWSPresence/TWS and Timestamp/Outlook share the values 0
    /// to 3 in pairs. Busy restarts the count at 10, and the members after it count on to
    /// wPresWorking at 25, which leaves 4 to 9 with no name.
    /// </summary>
    public enum EPresenceType { Basic = 0, None = 0, Calendar = 1, TWSCalendar = 1, TWSPresence = 2, TWS = 2, Timestamp = 3, Outlook = 3, Busy = 10, Connect, Dnd, FIXED_TERMINAL, MilleniumState, Mobile, ONLINE, PHONE, SIP, SOCIAL_NETWORK, TWSState, USER, wPresCustom, wPresPermanent, wPresTimerActivity, wPresWorking } // the V3 rule instants: type = instant / 10 (V3 names and V4 names)
    public enum EProtocol { ARI_PROTOCOL, ATCP3_PROTOCOL, CSTA_PROTOCOL, Cisco, Csta, ETHERNET, IAX2, LOCATEL130, Mitai, Mitel, None, PHONE_TOKEN, PJSIP, SIP, SIP_PROTOCOL, STANDARD, UDP, VTI_PROTOCOL, Vti }
    public enum ERTCPSoftphoneCodec { ALAW, G722, G729, ULAW }
    public enum ERecordConfigType {  }
    public enum ERole {  }
    public enum ERoleType {  }
    public enum ERuleActivationState { Activated, Deactivated, Forward }
    public enum ERuleContactType { C_DIRECTORY_RULE, C_GROUP, C_PERSONAL_RULE }
    /// <summary>
    /// Values run from mon 0 to sun 6, whereas System.DayOfWeek has Sunday 0 and Monday 1. Casting
    /// between the two therefore shifts each day by one, so that mon becomes Sunday.
    /// </summary>
    public enum ERuleDaysOfWeek { mon, tue, wed, thur, fri, sat, sun }
    public enum ERuleFilterType { None } // no member named by the code; None is the default value (0), which the XML services write
    public enum ERuleFilterWhatType { ERF_WHAT_DIRECTORY, ERF_WHAT_GROUP, ERF_WHAT_PERSON }
    public enum ERuleSearchType { None } // no member named by the code; None is the default value (0), which the XML services write
    public enum ERuleType { None } // no member named by the code; None is the default value (0), which the XML services write
    public enum EScriptStartEvent {  }
    public enum EScriptType {  }
    public enum EServerError { ERROR_CONNECTED, ERROR_DISCONNECTED, SERVER_EVENT_CONNECTED, SERVICE_NOT_READY }
    public enum EServerType { ExchangeEwsServer, ExchangeWebServices, GoogleCalendar, OFFICE365_GRAPHAPI, Salesforce, SalesforceV2, Zimbra }
    public enum EServiceDeviceType { sdAgent }
    public enum ESipTransport { SIP_TRANSPORT_TCP, SIP_TRANSPORT_TLS, TCP, TLS }
    public enum ESocketServerType { PROTOCOL_TYPE_TCP, SYNCHRONE }
    public enum ESortContact {  }
    public enum ESpeaker { SPEAKER, OTHER_END }
    /// <summary>
    /// OnHold shares ON_HOLD's value, while Answering, Called and the other mixed-case causes are
    /// separate members with their own numbers.
    /// </summary>
    public enum ESpeakerCause { APPROVAL, AWAY, Answering, BREAK, CONFERENCED, CONNECTED, Called, DISCONNECTED, Forwarded, INTERRUPT, IN_CALL, InProgress, ON_HOLD, ParticipantOnHold, Queued, Redirected, TRANSFER, WORKING, OnHold = ON_HOLD }
    public enum ESpeakerType { Desk, Dial, LOCAL, USER }
    public enum EStateReason { BlankValue, RemoteAccepted, RemoteAlert, RemoteHold, csAutoAnswerOk, csCallInSilence, csDisconnectForRetrieve, csForward, csipeerCallReceived }
    /// <summary>
    /// Values follow the written order: HOUR 0, DAY 1, DAY_OF_WEEK 2, MONTH 3 and YEAR 4.
    /// </summary>
    public enum EStatsPeriode { HOUR, DAY, DAY_OF_WEEK, MONTH, YEAR }
    public enum ESystemVersion { AlphaFive }
    public enum ETWSState { Available, Busy, CalendarBusy, DoNotDisturb, Messaging, Offline, Online, PhoneBusy }
    public enum EToken { WBS_TOKEN }
    public enum ETwsVariant { Aastra, None }
    public enum ETypeList {  }
    public enum EUserImportSynchroType {  }
    public enum EUserType {  }
    /// <summary>
    /// No members: as with the other empty enums, only the unnamed default 0 exists, and parsing
    /// any name into this type fails.
    /// </summary>
    public enum EVideoCodec {  }
}
