/*
 * Buffers events arriving from an event service socket and hands them, grouped by user, to web
 * clients that poll for them. CEvent keeps one CUserEvent per user GUID. Each CUserEvent keeps one
 * CClient per event token, and each CClient has its own queue plus an AutoResetEvent that wakes a
 * waiting poller. ConnectToEventService must run first. Connect registers a user and returns a
 * "token#user" id. GetEvent registers the client on its first poll and waits for an event,
 * RecvEvent fans each incoming event out to all registered clients of its user, and Disconnect
 * wakes the poller and tries to drop the client and the user.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Telvirex.TWS.GenericClass;
using TWS_Logger;

namespace TWS_ToolkitWebSvc
{
    /// <summary>
    /// One poller's mailbox: events are queued in evtlist, and evtEvent is signalled so that a
    /// GetEvent waiting on this client wakes up.
    /// </summary>
    public class CClient
    {
        public string eventTokenGuid;
        public Queue<CTLKGenericEvent> evtlist;
        public DateTime lastRequest;

        /// <summary>
        /// Starts unsignalled and resets itself after releasing a waiter, so each Set wakes at most
        /// one WaitOne in GetEvent.
        /// </summary>
        public AutoResetEvent evtEvent;

        public CClient(string idGuid)
        {
            eventTokenGuid = idGuid;
            evtlist = new Queue<CTLKGenericEvent>();
            evtEvent = new AutoResetEvent(false);
        }
    }

    /// <summary>
    /// Holds all clients of one user, keyed by event token; clientList also serves as the lock for
    /// the dictionary and for the two timestamps.
    /// </summary>
    public class CUserEvent
    {
        public string userGuid;
        public int clientLength;
        public Dictionary<string, CClient> clientList;

        /// <summary>
        /// When set, RecvEvent drops this user from CEvent right after delivering an event to it.
        /// </summary>
        public bool canRemove;

        /// <summary>
        /// AddClient refreshes lastAddEventTime, and RemoveClient measures against it to decide
        /// whether a removal is allowed.
        /// </summary>
        DateTime lastAddEventTime;
        DateTime lastRemoveEventTime;

        public CUserEvent(string _userGuid)
        {
            clientList = new Dictionary<string, CClient>();
            canRemove = false;
        }

        /// <summary>
        /// Returns the existing client for the token or creates a new one, so repeated GetEvent
        /// polls with the same token share one queue; every call resets both timestamps to now.
        /// </summary>
        public CClient AddClient(string eventTokenGuid)
        {
            CClient client = null;
            lock (clientList)
            {
                lastRemoveEventTime = lastAddEventTime = DateTime.Now;
                if (!clientList.ContainsKey(eventTokenGuid))
                {
                    client = new CClient(eventTokenGuid);
                    clientList.Add(eventTokenGuid, client);
                }
                else
                {
                    client = clientList[eventTokenGuid];
                }

            }
            return client;
        }

        public void RemoveClient(string eventTokenGuid)
        {
            lock (clientList)
            {
                if (clientList.ContainsKey(eventTokenGuid))
                {
                    lastRemoveEventTime = DateTime.Now;
                    // Removal is allowed only when more than 60 s have passed since the user's
                    // last AddClient for any token: with an AddClient at t=0, a RemoveClient at
                    // t=45 keeps the client and one at t=61 removes it.
                    double timeSinceLastClientRemove = (lastRemoveEventTime - lastAddEventTime).TotalSeconds;
                    if (timeSinceLastClientRemove > 60)
                        clientList.Remove(eventTokenGuid);//timeout 60s
                }
            }

        }

        /// <summary>
        /// Enqueues the same event instance into every current client's queue and signals each one.
        /// It returns 0 when the event was delivered and -1 when the user has no clients, in which
        /// case the event is kept nowhere.
        /// </summary>
        public int AddEvent(CTLKGenericEvent evt)
        {
            int iresult = -1;
            lock (clientList)
            {
                if (clientList.Count > 0)
                {
                    foreach (CClient c in clientList.Values)
                    {
                        c.evtlist.Enqueue(evt);
                        c.evtEvent.Set();
                    }//foreach clients

                    iresult = 0;
                }
                else
                {
                    lastRemoveEventTime = DateTime.Now;
                }
            }
            return iresult;
        }
    }

    public class CEvent
    {
        public CGenericSocketClient _genericRecvEventProvider;
        CGenericEventSerializer evtSerializer;


        /// <summary>
        /// Keyed by user GUID, and used as the lock for Connect, Disconnect, RecvEvent and the
        /// lookup in GetEvent; ConnectToEventService creates it, so that call must come before the
        /// others.
        /// </summary>
        Dictionary<string, CUserEvent> userEventList;

        public void ConnectToEventService(string ip)
        {

            ClTrace.WriteLine("Event Service connecting...");

            evtSerializer = new CGenericEventSerializer();
            userEventList = new Dictionary<string, CUserEvent>();
            // RecvEvent is handed to the socket client as its delegate.
            _genericRecvEventProvider = new CGenericSocketClient(ip, RecvEvent, true, true, TWS_Constants.ESocketServerType.SYNCHRONE, null, 0);
        }

        /// <summary>
        /// Takes either an XML string, which is deserialized first, or an already built
        /// CGenericEvent, and ignores anything else. Events with no objectName, or for a user that
        /// has not called Connect, are dropped.
        /// </summary>
        void RecvEvent(object evt)
        {
            lock (userEventList)
            {
                try
                {
                    string sUserGuid;
                    CGenericEvent _gevt = null;
                    if (evt is string)
                    {
                        _gevt = evtSerializer.deserializeXmlToGenericEvent((string)evt);
                    }
                    else if (evt is CGenericEvent)
                    {
                        _gevt = (CGenericEvent)evt;
                    }
                    if (_gevt != null)
                    {
                        if (_gevt.objectName != null)
                        {
                            sUserGuid = _gevt.userGuid;

                            if (userEventList.ContainsKey(sUserGuid))
                            {
                                CUserEvent userEvent = userEventList[sUserGuid];
                                {
                                    // Only one payload is forwarded, checked in the order call,
                                    // call supervision, presence, so an event that carries several
                                    // of them passes on only the first non-null one.
                                    if (_gevt.genericCallEvent != null)
                                    {
                                        CGenericCCo[] _callArray = _gevt.genericCallEvent;
                                        CTLKCallEvent _callEvt = new CTLKCallEvent();
                                        _callEvt.objectGuid = _gevt.objectGuid;
                                        _callEvt.objectName = _gevt.objectName;
                                        _callEvt.userGuid = _gevt.userGuid;
                                        _callEvt.eventType = _gevt.eventType;
                                        _callEvt.genericCCOs = _callArray;
                                        userEvent.AddEvent(_callEvt);
                                        if (userEvent.canRemove)
                                        {
                                            lock (userEventList)
                                            {
                                                userEventList.Remove(sUserGuid);
                                            }
                                        }
                                    }//call
                                    else if (_gevt.genericCallSupervisionEvent != null)
                                    {
                                        CGenericConnectionSupervision _callSup = _gevt.genericCallSupervisionEvent;
                                        CTLKConnectionSupervisionEvent _supEvt = new CTLKConnectionSupervisionEvent();
                                        _supEvt.objectGuid = _gevt.objectGuid;
                                        _supEvt.objectName = _gevt.objectName;
                                        _supEvt.userGuid = _gevt.userGuid;
                                        _supEvt.eventType = _gevt.eventType;
                                        _supEvt.genericConnectionSupervision = _callSup;
                                        userEvent.AddEvent(_supEvt);
                                        if (userEvent.canRemove)
                                        {
                                            lock (userEventList)
                                            {
                                                userEventList.Remove(sUserGuid);
                                            }
                                        }
                                    }//call sup
                                    else if (_gevt.genericPresenceEvent != null)
                                    {
                                        CGenericPresence[] _npre = _gevt.genericPresenceEvent;
                                        CTLKPresenceEvent _prevt = new CTLKPresenceEvent();
                                        _prevt.objectGuid = _gevt.objectGuid;
                                        _prevt.objectName = _gevt.objectName;
                                        _prevt.userGuid = _gevt.userGuid;
                                        _prevt.eventType = _gevt.eventType;
                                        _prevt.genericPresences = _npre;
                                        userEvent.AddEvent(_prevt);
                                        if (userEvent.canRemove)
                                        {
                                            lock (userEventList)
                                            {
                                                userEventList.Remove(sUserGuid);
                                            }
                                        }
                                    }//pre
                                }
                            }
                        }
                    }

                }
                catch (Exception _ex)
                {
                    // Errors are logged and swallowed, so one bad event does not propagate out of
                    // the receive callback.
                    CLogger.Error(_ex);
                }
            }
        }

        /// <summary>
        /// Registers the user only once, keeping any existing CUserEvent, and returns a fresh id
        /// that joins a new GUID and the user GUID with '#', e.g. "g1#u1".
        /// </summary>
        public string Connect(string userGuid)
        {
            lock (userEventList)
            {
                if (!userEventList.ContainsKey(userGuid))
                {
                    userEventList.Add(userGuid, new CUserEvent(userGuid));
                }
            }
            return System.Guid.NewGuid().ToString() + "#" + userGuid;
        }

        public int Disconnect(string idEventGuid)
        {
            // An id without '#' splits into a single part and is rejected with -1; "g1#u1" gives
            // eventGuid "g1" and userGuid "u1".
            string[] data = idEventGuid.Split("#".ToCharArray());
            if (data.Length < 2)
                return -1;
            string eventGuid = data[0];
            string userGuid = data[1];

            lock (userEventList)
            {
                if (userEventList.ContainsKey(userGuid))
                {
                    CUserEvent userEvent = userEventList[userGuid];
                    if (userEvent.clientList.ContainsKey(eventGuid))
                        userEvent.clientList[eventGuid].evtEvent.Set();
                    userEvent.RemoveClient(eventGuid);
                    // The user entry is dropped only when no clients remain, which depends on
                    // RemoveClient's 60 s rule.
                    if (userEvent.clientList.Count == 0)
                    {
                        userEventList.Remove(userGuid);
                    }
                }
            }
            return 0;
        }

        public CTLKGenericEvent GetEvent(string idEventGuid)
        {
            CTLKGenericEvent evt = null;
            string[] data = idEventGuid.Split("#".ToCharArray());
            if (data.Length < 2)
                return null;
            string eventGuid = data[0];
            string userGuid = data[1];

            CUserEvent userEvent = null;
            lock (userEventList)
            {
                if (userEventList.ContainsKey(userGuid))
                    userEvent = userEventList[userGuid];
            }
            if (userEvent != null)
            {
                // AddClient doubles as registration: the first poll with a token creates its
                // queue, so events that arrived before that poll were never queued for it.
                CClient client = userEvent.AddClient(eventGuid);
                {
                    if (client.evtlist.Count > 0)
                    {
                        evt = client.evtlist.Dequeue();
                    }
                    else if (client.evtEvent.WaitOne(30000, true))
                    {
                        if (client.evtlist.Count > 0)
                        {
                            evt = client.evtlist.Dequeue();
                        }
                    }
                    // Once the queue is drained, the client is offered for removal, subject to the
                    // 60 s rule in RemoveClient.
                    if (client.evtlist.Count == 0)
                    {
                        {
                            userEvent.RemoveClient(client.eventTokenGuid);
                        }
                    }
                }
            }
            return evt;
        }


    }
}
