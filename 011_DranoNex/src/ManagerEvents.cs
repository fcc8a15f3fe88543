/*
 * Buffers events per user for waiting consumers. A CUserEvent keeps one CClient per event token,
 * and AddEvent copies each event into every client's queue and signals its AutoResetEvent. A
 * client is removed only when RemoveClient runs more than a minute after the last AddClient.
 * Dictionary and timestamp changes inside CUserEvent go through a lock on clientList.
 */
using System;
using System.Collections.Generic;
using TWS_Database;
using TWS_Context;
using Telvirex.TWS.Sockets;
using Telvirex.TWS.GenericClass;
using TWS_Constants;
using TWS_Logger;

namespace DranoNex
{
    /// <summary>
    /// One event consumer: evtlist holds pending events, and evtEvent starts unsignalled and is set
    /// on every enqueue, so a waiting reader wakes once per signal.
    /// </summary>
    public class CClient
    {
        public string eventTokenGuid;
        public Queue<CTLKGenericEvent> evtlist;
        public DateTime lastRequest;
        public System.Threading.AutoResetEvent evtEvent;

        public CClient(string idGuid)
        {
            this.eventTokenGuid = idGuid;
            this.evtlist = new Queue<CTLKGenericEvent>();
            this.evtEvent = new System.Threading.AutoResetEvent(false);
        }
    }

    public class CUserEvent
    {
        public String userGuid;
        public int clientLength;
        public Dictionary<string, CClient> clientList;
        public bool canRemove;
        DateTime lastRequest;
        DateTime idleRequest;

        public CUserEvent(string _userGuid)
        {
            this.clientList = new Dictionary<string, CClient>();
            this.canRemove = false;
        }

        /// <summary>
        /// Returns the existing client for a token or registers a new one, so repeated calls with
        /// the same token share one queue. Both timestamps reset to now.
        /// </summary>
        public CClient AddClient(string eventTokenGuid)
        {
            CClient c = null;
            lock (clientList)
            {
                this.idleRequest = this.lastRequest = DateTime.Now;
                if (!this.clientList.ContainsKey(eventTokenGuid))
                {
                    c = new CClient(eventTokenGuid);
                    this.clientList.Add(eventTokenGuid, c);
                }
                else
                {
                    c = this.clientList[eventTokenGuid];
                }
            }
            return c;
        }

        public void RemoveClient(string eventTokenGuid)
        {
            lock (clientList)
            {
                if (this.clientList.ContainsKey(eventTokenGuid))
                {
                    this.idleRequest = DateTime.Now;

                    // Removal needs more than 60 seconds since the last AddClient. With a client
                    // added at t=0, a call at t=30 s keeps it and a call at t=65 s removes it.
                    if ((this.idleRequest - this.lastRequest).TotalSeconds > 60)
                    {
                        this.clientList.Remove(eventTokenGuid);
                    }
                }
            }
        }

        public int AddEvent(CTLKGenericEvent evt)
        {
            int result = -1;

            lock (clientList)
            {
                if (this.clientList.Count > 0)
                {

                    // The same event object is queued to every client. The method returns 0 when
                    // at least one client exists; otherwise it returns -1 and refreshes
                    // idleRequest.
                    foreach (var client in this.clientList.Values)
                    {
                        client.evtlist.Enqueue(evt);
                        client.evtEvent.Set();
                    }
                    result = 0;
                }
                else
                {
                    idleRequest = DateTime.Now;
                    result = -1;
                }
            }
            return result;
        }

    }
}
