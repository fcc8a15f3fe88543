// Stand-in for the PortSIP SDK's Session (the state of one line): the members the softphone manager (009) calls.
namespace PortSIP
{
    public class Session
    {
        int _sessionId;
        bool _hold, _mute, _sessionState, _recvCallState, _earlyMedia, _referCall;
        long _originCallSessionId = -1;

        public int getSessionId() => _sessionId;
        public void setSessionId(int sessionId) => _sessionId = sessionId;
        public void setHoldState(bool state) => _hold = state;
        public void setMuteState(bool state) => _mute = state;
        public bool getMuteState() => _mute;
        public void setSessionState(bool state) => _sessionState = state;
        public bool getSessionState() => _sessionState;
        public bool getRecvCallState() => _recvCallState;
        public void setEarlyMeida(bool data) => _earlyMedia = data;
        public bool hasEarlyMedia() => _earlyMedia;
        public bool isReferCall() => _referCall;
        public long getOriginCallSessionId() => _originCallSessionId;

        public void setReferCall(bool referCall, long originCallSessionId)
        {
            _referCall = referCall;
            _originCallSessionId = originCallSessionId;
        }

        public void reset()
        {
            _sessionId = 0;
            _hold = _mute = _sessionState = _recvCallState = _earlyMedia = _referCall = false;
            _originCallSessionId = -1;
        }
    }
}
