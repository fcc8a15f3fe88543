// Stand-in for the pjsua2 C# binding (SWIG proxies) and its native library libpjsua2 (neither packaged nor to be
// had here): the members 003's two proxies and 009 QuabeRex call, in the binding's namespace pjsip. It opens no
// socket and sends no SIP traffic. What would reach the SIP stack is accepted, and where the library answers
// through a callback the answer comes on the endpoint's own thread, as the library's worker does: an account
// created with a registrar is registered (onRegState 200), a call made is answered (onCallState CALLING, then
// CONFIRMED, with onCallMediaState) and a call hung up is disconnected (onCallState DISCONNECTED). The SIP text in
// those callbacks is built from what the caller set. There is no audio device. The native handles of 003's
// proxies are plain numbers whose values are kept here.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;

[assembly: InternalsVisibleTo("QuabeRex")]

namespace pjsip
{
    public enum pjsip_status_code
    {
        PJSIP_SC_NULL = 0, PJSIP_SC_TRYING = 100, PJSIP_SC_RINGING = 180, PJSIP_SC_OK = 200,
        PJSIP_SC_MOVED_TEMPORARILY = 302, PJSIP_SC_REQUEST_TERMINATED = 487, PJSIP_SC_BUSY_EVERYWHERE = 600
    }

    public enum pjsip_inv_state
    {
        PJSIP_INV_STATE_NULL, PJSIP_INV_STATE_CALLING, PJSIP_INV_STATE_INCOMING, PJSIP_INV_STATE_EARLY,
        PJSIP_INV_STATE_CONNECTING, PJSIP_INV_STATE_CONFIRMED, PJSIP_INV_STATE_DISCONNECTED
    }

    public enum pjmedia_type { PJMEDIA_TYPE_NONE, PJMEDIA_TYPE_AUDIO, PJMEDIA_TYPE_VIDEO }
    public enum pjsua_call_flag { PJSUA_CALL_UNHOLD = 1 }
    public enum pjsua_dtmf_method { PJSUA_DTMF_METHOD_RFC2833, PJSUA_DTMF_METHOD_SIP_INFO }
    public enum pjsip_transport_type_e { PJSIP_TRANSPORT_UNSPECIFIED, PJSIP_TRANSPORT_UDP, PJSIP_TRANSPORT_TCP, PJSIP_TRANSPORT_TLS }

    /// <summary>
    /// The native side of 003's proxies: each object a number, with the values set on it.
    /// </summary>
    internal static class pjsua2PINVOKE
    {
        /// <summary>
        /// The SDK's status-code enum has far more members than the few listed here.
        /// </summary>
        static long s_last;
        static readonly ConcurrentDictionary<IntPtr, float> s_levels = new ConcurrentDictionary<IntPtr, float>();

        static IntPtr next() => new IntPtr(Interlocked.Increment(ref s_last));

        internal static class SWIGPendingException
        {
            /// <summary>
            /// No native error is ever pending here, so no exception is raised after a proxy call;
            /// the real binding reports errors that libpjsua2 raised.
            /// </summary>
            public static bool Pending => false;
            public static Exception Retrieve() => null;
        }

        public static IntPtr AudioMediaPort_SWIGUpcast(IntPtr cPtr) => cPtr;
        public static IntPtr new_AudioMediaPort() => next();
        public static void delete_AudioMediaPort(HandleRef port) { }
        public static void AudioMediaPort_createPort(HandleRef port, string name, HandleRef format) { }
        public static void AudioMediaPort_onFrameRequested(HandleRef port, HandleRef frame) { }
        public static void AudioMediaPort_onFrameRequestedSwigExplicitAudioMediaPort(HandleRef port, HandleRef frame) { }
        public static void AudioMediaPort_onFrameReceived(HandleRef port, HandleRef frame) { }
        public static void AudioMediaPort_onFrameReceivedSwigExplicitAudioMediaPort(HandleRef port, HandleRef frame) { }
        public static void AudioMediaPort_director_connect(HandleRef port, Delegate onFrameRequested, Delegate onFrameReceived) { }

        public static IntPtr new_AudioMediaTransmitParam() => next();
        public static void delete_AudioMediaTransmitParam(HandleRef param) => s_levels.TryRemove(param.Handle, out _);
        public static void AudioMediaTransmitParam_level_set(HandleRef param, float level) => s_levels[param.Handle] = level;
        public static float AudioMediaTransmitParam_level_get(HandleRef param) => s_levels.TryGetValue(param.Handle, out float level) ? level : 1.0f;
    }

    public class MediaFrame
    {
        readonly HandleRef swigCPtr;
        internal MediaFrame(IntPtr cPtr, bool cMemoryOwn) { swigCPtr = new HandleRef(this, cPtr); }
        internal static HandleRef getCPtr(MediaFrame obj) => obj == null ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
    }

    public class MediaFormatAudio
    {
        readonly HandleRef swigCPtr = new HandleRef(null, IntPtr.Zero);
        internal static HandleRef getCPtr(MediaFormatAudio obj) => obj == null ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
    }

    /// <summary>
    /// A media port of the conference bridge; transmissions between ports are kept, no audio flows.
    /// </summary>
    public class AudioMedia : IDisposable
    {
        protected bool swigCMemOwn;
        readonly HashSet<AudioMedia> _sinks = new HashSet<AudioMedia>();

        public AudioMedia() { }
        internal AudioMedia(IntPtr cPtr, bool cMemoryOwn) { swigCMemOwn = cMemoryOwn; }

        public void startTransmit(AudioMedia sink) { lock (_sinks) _sinks.Add(sink); }
        public void stopTransmit(AudioMedia sink) { lock (_sinks) _sinks.Remove(sink); }

        protected virtual void Dispose(bool disposing) { swigCMemOwn = false; }
        public void Dispose() { Dispose(true); GC.SuppressFinalize(this); }
    }

    /// <summary>
    /// A recorder port; nothing reaches it, so its file is not written.
    /// </summary>
    public class AudioMediaRecorder : AudioMedia
    {
        public void createRecorder(string file_name, uint enc_type = 0, int max_size = 0, uint options = 0) { }
    }

    public class AudioDevInfo
    {
        public string name;
        public uint inputCount;
        public uint outputCount;
    }

    /// <summary>
    /// The sound devices: none on this machine.
    /// </summary>
    public class AudDevManager
    {
        readonly AudioMedia _capture = new AudioMedia(), _playback = new AudioMedia();
        uint _volume;

        public uint getDevCount() => 0;
        public AudioDevInfo getDevInfo(int id) => throw new ArgumentOutOfRangeException(nameof(id), "no audio device");
        /// <summary>
        /// Only id 0 is accepted, so -1 throws in this stub; pjsua2 takes -1 as the default capture
        /// device.
        /// </summary>
        public void setCaptureDev(int id) { if (id != 0) throw new ArgumentOutOfRangeException(nameof(id), "no audio device"); }
        public void setPlaybackDev(int id) { if (id != 0) throw new ArgumentOutOfRangeException(nameof(id), "no audio device"); }
        public uint getOutputVolume() => _volume;
        /// <summary>
        /// The volume is only stored and the keep flag is ignored; pjsua2 sets it on the sound
        /// device.
        /// </summary>
        public void setOutputVolume(uint volume, bool keep = true) { _volume = volume; }
        public AudioMedia getCaptureDevMedia() => _capture;
        public AudioMedia getPlaybackDevMedia() => _playback;
    }

    public class LogEntry
    {
        public int level;
        public string msg;
    }

    public class LogWriter : IDisposable
    {
        protected bool swigCMemOwn;
        public virtual void write(LogEntry entry) { }
        public void Dispose() { swigCMemOwn = false; }
    }

    public class LogConfig
    {
        public LogWriter writer;
        public uint decor = 0xFFFF;
    }

    public class UaConfig
    {
        public string userAgent;
    }

    public class EpConfig
    {
        public LogConfig logConfig = new LogConfig();
        public UaConfig uaConfig = new UaConfig();
    }

    public class TransportConfig
    {
        public uint port;
        public uint portRange;
    }

    /// <summary>
    /// The library: its worker thread raises the callbacks, one after the other.
    /// </summary>
    public class Endpoint : IDisposable
    {
        internal static Endpoint Instance { get; private set; }
        BlockingCollection<Action> _callbacks;
        readonly AudDevManager _audDevManager = new AudDevManager();
        [ThreadStatic] static bool t_registered;

        public Endpoint() { Instance = this; }

        public void libCreate()
        {
            _callbacks = new BlockingCollection<Action>();
            var queue = _callbacks;
            new Thread(() =>
            {
                t_registered = true;
                foreach (Action callback in queue.GetConsumingEnumerable())
                {
                    try { callback(); }
                    catch (Exception ex) { Trace.TraceError("pjsua2 stand-in callback: {0}", ex); }
                }
            }) { IsBackground = true, Name = "pjsua2 worker" }.Start();
        }

        /// <summary>
        /// The config is ignored, so no log entry ever reaches logConfig.writer and the user agent
        /// is never used; pjsua2 hands its log lines to that writer.
        /// </summary>
        public void libInit(EpConfig config) { }
        public void libStart() { }
        public void libDestroy() { _callbacks?.CompleteAdding(); }
        public void Dispose() { libDestroy(); }

        /// <summary>
        /// Every call gives id 0 and the port settings are ignored; pjsua2 gives each new transport
        /// its own id.
        /// </summary>
        public int transportCreate(pjsip_transport_type_e type, TransportConfig config) => 0;

        public bool libIsThreadRegistered() => t_registered;
        public void libRegisterThread(string name) { t_registered = true; }
        public AudDevManager audDevManager() => _audDevManager;

        internal void raise(Action callback)
        {
            if (_callbacks != null && !_callbacks.IsAddingCompleted)
                _callbacks.Add(callback);
        }
    }

    public class SipHeader
    {
        public string hName;
        public string hValue;
    }

    public class AuthCredInfo
    {
        public string scheme, realm, username, data;

        public AuthCredInfo() { }

        public AuthCredInfo(string scheme, string realm, string user_name, int data_type, string data)
        {
            this.scheme = scheme; this.realm = realm; username = user_name; this.data = data;
        }
    }

    public class AccountRegConfig
    {
        public string registrarUri;
        public uint timeoutSec;
        public List<SipHeader> headers = new List<SipHeader>();
    }

    public class AccountSipConfig
    {
        public List<AuthCredInfo> authCreds = new List<AuthCredInfo>();
    }

    public class AccountNatConfig
    {
        public int sdpNatRewriteUse;
    }

    public class AccountMediaConfig
    {
        public TransportConfig transportConfig = new TransportConfig();
    }

    public class AccountConfig
    {
        public string idUri;
        public AccountRegConfig regConfig = new AccountRegConfig();
        public AccountSipConfig sipConfig = new AccountSipConfig();
        public AccountNatConfig natConfig = new AccountNatConfig();
        public AccountMediaConfig mediaConfig = new AccountMediaConfig();
    }

    public class AccountInfo
    {
        public int id;
        public string uri;
        public pjsip_status_code regStatus;
    }

    public class OnRegStateParam
    {
        public pjsip_status_code code;
        public string reason;
        public override string ToString() => (int)code + " " + reason;
    }

    public class SipRxData { public string wholeMsg = ""; }
    public class SipTxData { public string wholeMsg = ""; }
    public class TsxStateEventSrc { public SipRxData rdata = new SipRxData(); public SipTxData tdata = new SipTxData(); }
    public class TsxStateEvent { public TsxStateEventSrc src = new TsxStateEventSrc(); }
    public class SipEventBody { public TsxStateEvent tsxState = new TsxStateEvent(); }
    public class SipEvent { public SipEventBody body = new SipEventBody(); }

    public class OnIncomingCallParam
    {
        public int callId;
        public SipRxData rdata = new SipRxData();
    }

    public class Account : IDisposable
    {
        static int s_lastId;
        readonly AccountInfo _info = new AccountInfo { id = Interlocked.Increment(ref s_lastId) };

        /// <summary>
        /// The account; with a registrar it registers (onRegState).
        /// </summary>
        public void create(AccountConfig cfg, bool make_default = false)
        {
            _info.uri = cfg.idUri;
            if (string.IsNullOrEmpty(cfg.regConfig.registrarUri))
                return;
            Endpoint.Instance.raise(() =>
            {
                _info.regStatus = pjsip_status_code.PJSIP_SC_OK;
                onRegState(new OnRegStateParam { code = pjsip_status_code.PJSIP_SC_OK, reason = "OK" });
            });
        }

        public void shutdown() { }

        public AccountInfo getInfo() => _info;

        public virtual void onRegState(OnRegStateParam prm) { }
        public virtual void onIncomingCall(OnIncomingCallParam prm) { }

        public void Dispose() { shutdown(); }
    }

    public class SipTxOption
    {
        public string targetUri;
        public List<SipHeader> headers = new List<SipHeader>();
    }

    public class CallSetting
    {
        public uint flag;
    }

    public class CallOpParam
    {
        public pjsip_status_code statusCode;
        public string reason;
        public CallSetting opt = new CallSetting();
        public SipTxOption txOption = new SipTxOption();

        public CallOpParam(bool useDefaultCallSetting = false) { }
    }

    public class CallSendDtmfParam
    {
        public string digits;
        public pjsua_dtmf_method method;
        public uint duration;
    }

    public class CallMediaInfo
    {
        public pjmedia_type type;
    }

    public class CallInfo
    {
        public int id;
        public int accId;
        public string localUri;
        public string remoteUri;
        public pjsip_inv_state state;
        public List<CallMediaInfo> media = new List<CallMediaInfo>();
    }

    public class OnCallStateParam { public SipEvent e = new SipEvent(); }
    public class OnCallTsxStateParam { public SipEvent e = new SipEvent(); }
    public class OnCallMediaStateParam { }
    public class OnCallTransferStatusParam { public pjsip_status_code statusCode; public string reason; }

    /// <summary>
    /// A call; hold, transfer and DTMF are accepted and change nothing here.
    /// </summary>
    public class Call : IDisposable
    {
        static int s_lastId;
        readonly Account _account;
        readonly CallInfo _info = new CallInfo();
        readonly AudioMedia _audio = new AudioMedia();

        public Call(Account acc, int call_id = -1)
        {
            _account = acc;
            _info.id = call_id;
            _info.accId = acc.getInfo().id;
            _info.localUri = acc.getInfo().uri;
        }

        public int getId() => _info.id;
        public CallInfo getInfo() => _info;

        public AudioMedia getAudioMedia(int med_idx)
        {
            if (med_idx < 0 || med_idx >= _info.media.Count)
                throw new ArgumentOutOfRangeException(nameof(med_idx));
            return _audio;
        }

        string message(int code, string reason)
        {
            return $"SIP/2.0 {code} {reason}\r\nFrom: <{_info.localUri}>;tag={_info.accId}\r\nTo: <{_info.remoteUri}>;tag={code}\r\n" +
                   $"Call-ID: {_info.id}@{_info.localUri}\r\nCSeq: 1 INVITE\r\nContent-Length: 0\r\n\r\n";
        }

        void state(pjsip_inv_state state, string received)
        {
            _info.state = state;
            var prm = new OnCallStateParam();
            prm.e.body.tsxState.src.rdata.wholeMsg = received;
            onCallState(prm);
        }

        /// <summary>
        /// The call to dst_uri, answered by the other end.
        /// </summary>
        public void makeCall(string dst_uri, CallOpParam prm)
        {
            _info.id = Interlocked.Increment(ref s_lastId);
            _info.remoteUri = dst_uri;
            Endpoint.Instance.raise(() => state(pjsip_inv_state.PJSIP_INV_STATE_CALLING, ""));
            Endpoint.Instance.raise(() =>
            {
                _info.media.Add(new CallMediaInfo { type = pjmedia_type.PJMEDIA_TYPE_AUDIO });
                state(pjsip_inv_state.PJSIP_INV_STATE_CONFIRMED, message(200, "OK"));
                onCallMediaState(new OnCallMediaStateParam());
            });
        }

        public void answer(CallOpParam prm) { }

        public void hangup(CallOpParam prm)
        {
            Endpoint.Instance.raise(() => state(pjsip_inv_state.PJSIP_INV_STATE_DISCONNECTED, ""));
        }

        public void setHold(CallOpParam prm) { }
        public void reinvite(CallOpParam prm) { }

        public void xfer(string dest, CallOpParam prm) { }
        public void xferReplaces(Call dest_call, CallOpParam prm) { }

        public void dialDtmf(string digits) { }
        public void sendDtmf(CallSendDtmfParam param) { }

        public string dump(bool with_media, string indent) => $"{indent}call {_info.id} {_info.state} to {_info.remoteUri}";

        public virtual void onCallState(OnCallStateParam prm) { }
        public virtual void onCallMediaState(OnCallMediaStateParam prm) { }
        public virtual void onCallTsxState(OnCallTsxStateParam prm) { }
        public virtual void onCallTransferStatus(OnCallTransferStatusParam prm) { }

        public void Dispose() { }
    }
}
