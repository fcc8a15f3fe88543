using MongoDB.Bson;
using System.Numerics;
using MongoDB.Bson.IO;
using System.Linq;
using SELDAREX_Manager;
using DaldaLia;
using Telvirex.SELDAREX.GenericClass;
using SELDAREX_WebManager_NS;
using SELDAREX_Models.Tools;

/********************************************
 * Software specific Includes
 ********************************************/

using PortSIP;
using PortSIP.Events;
using SELDAREX_Toolkit;
using SELDAREX_Models;
using SELDAREX_Models.Calls;
using static SELDAREX_Constants;

namespace DorraRex
{
    public class AutoAnswer
    {
        private string queue;
        private string from;
        private string to;

        public AutoAnswer(string _queue)
        {
            queue = _queue;
        }
    }

    /// <summary>
    /// Pairs a session id with the target that the call is diverted to.
    /// </summary>
    public class AutoDivertCall
    {
        public long sessionId;
        public string to;

        public AutoDivertCall(long _sessionId, string _szTo)
        {
            sessionId = _sessionId;
            to = _szTo;
        }
    }
}
