/*
 * Two small holder classes. AutoAnswer keeps a queue name given at construction. AutoDivertCall
 * pairs a session id with the destination a call should be diverted to.
 */
using MongoDB.Bson;
using System.Numerics;
using MongoDB.Bson.IO;
using System.Linq;
using TWS_Manager;
using DaldaLia;
using Telvirex.TWS.GenericClass;
using TWS_WebManager;
using TWS_Models.Tools;

/********************************************
 * Software specific Includes
 ********************************************/

using PortSIP;
using PortSIP.Events;
using TWS_Toolkit;
using TWS_Models;
using TWS_Models.Calls;
using TWS_Constants;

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

    public class AutoDivertCall
    {
        /// <summary>
        /// Fields are public and set only by the constructor, so the pair is read directly by
        /// whoever handles the divert.
        /// </summary>
        public long sessionId;
        public string to;

        public AutoDivertCall(long _sessionId, string _szTo)
        {
            sessionId = _sessionId;
            to = _szTo;
        }
    }
}
