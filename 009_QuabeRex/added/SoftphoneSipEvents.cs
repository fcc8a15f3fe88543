/*
 * Each PortSIP callback here goes straight to the SoftphoneManager method of the same name, with
 * the same arguments, and that method's int result goes back to the stack unchanged.
 */
using PortSIP;

namespace DorraRex
{
    /// <summary>
    /// The SIP stack's callbacks, handed on to the softphone manager's handlers of the same name.
    /// </summary>
    public class SoftphoneSipEvents : SIPCallbackEvents
    {
        /// <summary>
        /// Set once in the constructor; every callback calls into it.
        /// </summary>
        readonly SoftphoneManager _manager;

        public SoftphoneSipEvents(SoftphoneManager manager)
        {
            _manager = manager;
        }

        public int onRegisterSuccess(string statusText, int statusCode, string sipMessage) => _manager.onRegisterSuccess(statusText, statusCode, sipMessage);

        public int onInviteTrying(long sessionId) => _manager.onInviteTrying(sessionId);

        public int onInviteRinging(long sessionId, string statusText, int statusCode, string sipMessage) => _manager.onInviteRinging(sessionId, statusText, statusCode, sipMessage);

        /// <summary>
        /// All ten answer arguments are passed in the stack's order, so a change to either
        /// signature must keep them aligned.
        /// </summary>
        public int onInviteAnswered(long sessionId, string callerDisplayName, string caller, string calleeDisplayName, string callee, string audioCodecNames, string videoCodecNames, bool existsAudio, bool existsVideo, string sipMessage)
            => _manager.onInviteAnswered(sessionId, callerDisplayName, caller, calleeDisplayName, callee, audioCodecNames, videoCodecNames, existsAudio, existsVideo, sipMessage);

        public int onInviteConnected(long sessionId) => _manager.onInviteConnected(sessionId);
    }
}
