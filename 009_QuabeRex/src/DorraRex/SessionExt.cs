/*
 * Extends a PortSIP session with call-centre data: the CCO id and its type, state and direction,
 * the caller and callee names, diversion, resolved users by key, and start and end times. The
 * constructor gives every session its own new log GUID. Its times start at DateTime.MinValue and
 * both connection states start invalid, so unset values can be told apart from real ones.
 */
using System;
using System.Collections.Generic;
using Telvirex.TWS.GenericClass;
using TWS_Constants;

namespace DorraRex
{
    public class SessionExt : PortSIP.Session
    {
        public int ccoId;
        public ECCoState eccoState;
        public ECCoType eccoType;
        public EConnectionDirection connectionDirection;
        public EConnectionState connectionState;
        public EConnectionState connectionSubState;
        public string callerDisplayName;
        public string caller;
        public string calleeDisplayName;
        public string callee;
        public string diversion;
        public string identity;
        public Dictionary<string, CGenericUser> genericUsers;
        public string callLogId;
        public DateTime timeStart;
        public DateTime timeStart1;
        public DateTime timeEnd;

        /// <summary>
        /// Starts at -1 rather than 0, so 0 stays a usable value.
        /// </summary>
        public int referIdlinked = -1;
        public bool updateUI;

        public SessionExt()
        {
            genericUsers = new Dictionary<string, CGenericUser>();
            updateUI = true;

            timeStart = DateTime.MinValue;
            timeStart1 = DateTime.MinValue;
            timeEnd = DateTime.MinValue;
            // A new GUID is made per session, so two SessionExt objects never share a log id, even
            // for the same call.
            callLogId = Guid.NewGuid().ToString();
            connectionState = EConnectionState.STATE_CONN_INVALID;
            connectionSubState = EConnectionState.STATE_CONN_INVALID;
        }

        /// <summary>
        /// Conference CCOs report their own ccoId, and every other type reports the SIP session id.
        /// For example, a CCO_TYPE_CONF session with ccoId 7 returns 7, while any other type
        /// returns getSessionId().
        /// </summary>
        public long getCcoId()
        {
            if (eccoType == ECCoType.CCO_TYPE_CONF)
            {
                return ccoId;
            }

            return getSessionId();
        }
    }
}
