// Stand-in for the PortSIP VoIP SDK (a proprietary native library with a .NET wrapper, not to be had here): the
// members the softphone manager (009 DorraRex) calls. It opens no socket and sends no SIP traffic. Each call that
// would reach the SIP stack is accepted (0, or a new session id) and, where the SDK answers through a callback,
// the answer comes on the stand-in's own callback thread, as the SDK's does: a REGISTER is answered 200, and a call
// goes trying, ringing, answered and connected. The SIP text handed to those callbacks is built from what the
// caller set (user, domain, server, ports, the number called). setLicenseKey refuses every key. There are no audio
// or video devices. A call's session is kept until it is hung up; an action on another session is refused.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace PortSIP
{
    public enum TRANSPORT_TYPE { TRANSPORT_UDP = 0, TRANSPORT_TLS = 1, TRANSPORT_TCP = 2 }
    public enum PORTSIP_LOG_LEVEL { PORTSIP_LOG_NONE = -1, PORTSIP_LOG_ERROR = 1, PORTSIP_LOG_WARNING = 2, PORTSIP_LOG_INFO = 3, PORTSIP_LOG_DEBUG = 4 }
    public enum AUDIOCODEC_TYPE { AUDIOCODEC_PCMU = 0, AUDIOCODEC_PCMA = 8, AUDIOCODEC_G722 = 9, AUDIOCODEC_G729 = 18, AUDIOCODEC_DTMF = 101 }
    public enum VIDEOCODEC_TYPE { VIDEO_CODE_NONE = -1, VIDEO_CODEC_H264 = 125 }
    public enum DIRECTION_MODE { DIRECTION_NONE, DIRECTION_SEND_RECV, DIRECTION_SEND, DIRECTION_RECV }
    public enum RECORD_MODE { RECORD_NONE, RECORD_RECV, RECORD_SEND, RECORD_BOTH }
    public enum AUDIO_RECORDING_FILEFORMAT { FILEFORMAT_WAVE = 1 }
    public enum DTMF_METHOD { DTMF_RFC2833 = 0, DTMF_INFO = 1 }

    /// <summary>
    /// The SDK's callbacks that this stand-in raises.
    /// </summary>
    public interface SIPCallbackEvents
    {
        int onRegisterSuccess(string statusText, int statusCode, string sipMessage);
        int onInviteTrying(long sessionId);
        int onInviteRinging(long sessionId, string statusText, int statusCode, string sipMessage);
        int onInviteAnswered(long sessionId, string callerDisplayName, string caller, string calleeDisplayName, string callee, string audioCodecNames, string videoCodecNames, bool existsAudio, bool existsVideo, string sipMessage);
        int onInviteConnected(long sessionId);
    }

    public class PortSIPLib
    {
        const int Refused = -1;
        static int _lastSessionId;

        readonly SIPCallbackEvents _events;
        BlockingCollection<Action> _callbacks;
        string _localIP = "127.0.0.1";
        int _localPort;
        string _user, _displayName, _domain, _server;
        int _serverPort;
        int _cseq;

        /// <summary>
        /// The sessions of the calls asked for and not hung up.
        /// </summary>
        readonly HashSet<long> _sessions = new HashSet<long>();

        public PortSIPLib(SIPCallbackEvents events)
        {
            _events = events;
        }

        public void createCallbackHandlers()
        {
            _callbacks = new BlockingCollection<Action>();
            var queue = _callbacks;
            var thread = new Thread(() =>
            {
                foreach (Action callback in queue.GetConsumingEnumerable())
                {
                    try { callback(); }
                    catch (Exception ex) { Trace.TraceError("PortSIP stand-in callback: {0}", ex); }
                }
            }) { IsBackground = true, Name = "PortSIP callbacks" };
            thread.Start();
        }

        public void releaseCallbackHandlers()
        {
            _callbacks?.CompleteAdding();
        }

        void raise(Action callback)
        {
            if (_callbacks != null && !_callbacks.IsAddingCompleted)
                _callbacks.Add(callback);
        }

        /// <summary>
        /// The transport, log, agent, device and TLS arguments are ignored, and no log file is
        /// written at logFilePath, unlike the SDK.
        /// </summary>
        public int initialize(TRANSPORT_TYPE transport, string localIP, int localSIPPort, PORTSIP_LOG_LEVEL logLevel, string logFilePath, int maxLines, string agent, int audioDeviceLayer, int videoDeviceLayer, string tlsCertificatesRootPath, string tlsCipherList, bool verifyTLSCertificate)
        {
            if (localIP != "0.0.0.0")
                _localIP = localIP;
            _localPort = localSIPPort;
            return 0;
        }

        public void unInitialize()
        {
            lock (_sessions) _sessions.Clear();
        }

        public int setUser(string userName, string displayName, string authName, string password, string userDomain, string sipServer, int sipServerPort, string stunServer, int stunServerPort, string outboundServer, int outboundServerPort)
        {
            _user = userName;
            _displayName = displayName;
            _domain = string.IsNullOrEmpty(userDomain) ? sipServer : userDomain;
            _server = sipServer;
            _serverPort = sipServerPort;
            return 0;
        }

        public void removeUser()
        {
            _user = null;
        }

        /// <summary>
        /// No licence key is valid here.
        /// </summary>
        public int setLicenseKey(string key) => Refused;

        public int registerServer(int expires, int retryTimes)
        {
            if (_user == null)
                return Refused;
            string text = response(200, "OK", "REGISTER", $"<sip:{_user}@{_domain}>") +
                          $"Contact: <sip:{_user}@{_localIP}:{_localPort}>;expires={expires}\r\nContent-Length: 0\r\n\r\n";
            raise(() => _events.onRegisterSuccess("OK", 200, text));
            return 0;
        }

        public int unRegisterServer(int waitMS) => 0;

        string response(int code, string reason, string method, string to)
        {
            return $"SIP/2.0 {code} {reason}\r\n" +
                   $"Via: SIP/2.0/UDP {_localIP}:{_localPort};rport={_localPort};received={_localIP};branch=z9hG4bK{Environment.TickCount}\r\n" +
                   $"From: \"{_displayName}\" <sip:{_user}@{_domain}>;tag={_localPort}\r\n" +
                   $"To: {to};tag={code}\r\n" +
                   $"Call-ID: {_user}-{_localPort}@{_localIP}\r\n" +
                   $"CSeq: {Interlocked.Increment(ref _cseq)} {method}\r\n";
        }

        public int call(string callee, bool sendSdp, bool videoCall)
        {
            if (_user == null)
                return Refused;
            long id = Interlocked.Increment(ref _lastSessionId);
            lock (_sessions) _sessions.Add(id);
            string uri = callee.Contains("@") ? callee : $"sip:{callee}@{_domain}";
            if (!uri.StartsWith("sip:"))
                uri = "sip:" + uri;
            raise(() =>
            {
                // the first answer of the network comes after the caller has taken the session id
                Thread.Sleep(50);
                _events.onInviteTrying(id);
            });
            raise(() => _events.onInviteRinging(id, "Ringing", 180, response(180, "Ringing", "INVITE", $"<{uri}>") + "Content-Length: 0\r\n\r\n"));
            raise(() => _events.onInviteAnswered(id, _displayName, $"sip:{_user}@{_domain}", "", uri, "PCMU", "", true, false,
                response(200, "OK", "INVITE", $"<{uri}>") + $"Contact: <{uri}>\r\nContent-Length: 0\r\n\r\n"));
            raise(() => _events.onInviteConnected(id));
            return (int)id;
        }

        int onCall(long sessionId) { lock (_sessions) return _sessions.Contains(sessionId) ? 0 : Refused; }
        int end(long sessionId) { lock (_sessions) return _sessions.Remove(sessionId) ? 0 : Refused; }

        public int hangUp(long sessionId) => end(sessionId);
        public int rejectCall(long sessionId, int code) => end(sessionId);
        public int answerCall(long sessionId, bool videoCall) => onCall(sessionId);
        public int hold(long sessionId) => onCall(sessionId);
        public int unHold(long sessionId) => onCall(sessionId);
        public int refer(long sessionId, string referTo) => onCall(sessionId);
        public int attendedRefer(long sessionId, long replaceSessionId, string referTo) => onCall(sessionId);
        public int forwardCall(long sessionId, string forwardTo) => onCall(sessionId);
        public int acceptRefer(long referId, string referSignaling) => Refused;
        public int rejectRefer(long referId) => 0;

        public int sendDtmf(long sessionId, DTMF_METHOD dtmfMethod, int code, int dtmfDuration, bool playDtmfTone) => onCall(sessionId);

        public int startRecord(long sessionId, string recordFilePath, string recordFileName, bool appendTimeStamp, AUDIO_RECORDING_FILEFORMAT audioFileFormat, RECORD_MODE audioRecordMode, VIDEOCODEC_TYPE videoFileCodecType, RECORD_MODE videoRecordMode) => onCall(sessionId);
        public int stopRecord(long sessionId) => onCall(sessionId);

        public int createAudioConference() => 0;
        public void destroyConference() { }
        public int joinToConference(long sessionId) => onCall(sessionId);
        public int removeFromConference(long sessionId) => onCall(sessionId);

        public int muteMicrophone(bool mute) => 0;
        public int sendSubscription(string to, string eventName) => 0;

        public int addSipMessageHeader(long sessionId, string methodName, int msgType, string headerName, string headerValue) => 0;
        public int modifySipMessageHeader(long sessionId, string methodName, int msgType, string headerName, string headerValue) => 0;
        public int enableCallbackSignaling(bool enableSending, bool enableReceived) => 0;
        public int setRtpPortRange(int minimumRtpPort, int maximumRtpPort) => 0;

        public void clearAudioCodec() { }
        public int addAudioCodec(AUDIOCODEC_TYPE codecType) => 0;
        public void clearVideoCodec() { }
        public int addVideoCodec(VIDEOCODEC_TYPE codecType) => 0;

        public int enableAEC(bool state) => 0;
        public int enableVAD(bool state) => 0;
        public int enableCNG(bool state) => 0;
        public int enableAGC(bool state) => 0;
        public int enableANS(bool state) => 0;
        public int enableAudioQos(bool state) => 0;
        public int enableRport(bool enable) => 0;

        static List<string> localAddresses()
        {
            return NetworkInterface.GetAllNetworkInterfaces().SelectMany(n => n.GetIPProperties().UnicastAddresses)
                .Where(a => a.Address.AddressFamily == AddressFamily.InterNetwork).Select(a => a.Address.ToString()).ToList();
        }

        public int getNICNums() => localAddresses().Count;

        public int getLocalIpAddress(int index, StringBuilder ip, int ipSize)
        {
            var addresses = localAddresses();
            if (index < 0 || index >= addresses.Count)
                return Refused;
            ip.Clear().Append(addresses[index]);
            return 0;
        }

        // no audio or video device on this machine
        public int getNumOfPlayoutDevices() => 0;
        public int getNumOfRecordingDevices() => 0;
        public int getNumOfVideoCaptureDevices() => 0;
        public int getPlayoutDeviceName(int index, StringBuilder nameUTF8, int nameUTF8Length) => Refused;
        public int getRecordingDeviceName(int index, StringBuilder nameUTF8, int nameUTF8Length) => Refused;
        public int getVideoCaptureDeviceName(int index, StringBuilder uniqueIdUTF8, int uniqueIdUTF8Length, StringBuilder deviceNameUTF8, int deviceNameUTF8Length) => Refused;
        public int setAudioDeviceId(int recordingDeviceId, int playoutDeviceId) => Refused;
        public int getSpeakerVolume() => 0;
        public int getMicVolume() => 0;
        public int setSpeakerVolume(int volume) => Refused;
        public int setMicVolume(int volume) => Refused;
    }
}
