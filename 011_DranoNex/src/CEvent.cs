/*
 * Buffers events that arrive on an event socket, per user, and hands them to web clients through
 * long polling. ConnectToEventService creates the user table and the socket client. It must run
 * before Connect, Disconnect or GetEvent, which all lock that table. Each incoming message reaches
 * OnEventDelegateMethod, which wraps it into a typed event and queues it on the CUserEvent of its
 * user, but only if Connect has registered that user. Web clients take a token from Connect, poll
 * GetEvent with it, and finish with Disconnect, which wakes a waiting poll and drops users with no
 * clients left.
 */
using System;
using System.Collections.Generic;



namespace DranoNex
{
    public class CEvent
    {
        /// <summary>
        /// Socket client set by ConnectToEventService that hands each received message to
        /// OnEventDelegateMethod.
        /// </summary>
        public Telvirex.TWS.GenericClass.CGenericSocketClient _genericRecvEventProvider;
       
        private Telvirex.TWS.GenericClass.CGenericEventSerializer _genericEvtSerializer;
        /// <summary>
        /// Pending events per user, keyed by user guid. The dictionary is also the lock object for
        /// every access, from socket callbacks and from web calls alike.
        /// </summary>
        private System.Collections.Generic.Dictionary<string, CUserEvent> _userList;

        public void ConnectToEventService(string ip)
        {
            TWS_Logger.ClTrace.WriteLine("CEvent->ConnectToEventService()");
            _userList = new Dictionary<string, CUserEvent>();
            _genericEvtSerializer = new Telvirex.TWS.GenericClass.CGenericEventSerializer();
            _genericRecvEventProvider = new Telvirex.TWS.GenericClass.CGenericSocketClient(ip, new Telvirex.TWS.GenericClass.OnEventDelegate(this.OnEventDelegateMethod),
                true, true, TWS_Constants.ESocketServerType.PROTOCOL_TYPE_TCP, null, 0);
        }

        /// <summary>
        /// A string message is read as serialized XML, a CGenericEvent is used as is, and any other
        /// type is ignored. Events without objectName, or for users that Connect has not added, are
        /// dropped. Any exception is logged and that message is lost.
        /// </summary>
        private void OnEventDelegateMethod(object eventMessage)
        {
            lock (_userList)
            {
                try
                {
                    string user = null;
                    Telvirex.TWS.GenericClass.CGenericEvent genericEvt = null;
                    if (eventMessage is string)
                    {
                        genericEvt = _genericEvtSerializer.deserializeXmlToGenericEvent((string)eventMessage);
                    }
                    else if (eventMessage is Telvirex.TWS.GenericClass.CGenericEvent)
                    {
                        genericEvt = (Telvirex.TWS.GenericClass.CGenericEvent)eventMessage;
                    }
                    if (genericEvt != null)
                        if (genericEvt.objectName != null)
                        {
                            user = genericEvt.userGuid;
                            // A null userGuid makes ContainsKey throw, and the catch below logs
                            // it.
                            if (_userList.ContainsKey(user))
                            {
                                var userList1 = (CUserEvent)_userList[user];
                                // Payloads are checked in the order call, connection supervision,
                                // presence. Only the first non-null one is queued, and each gets
                                // the same four header fields copied from the generic event.
                                if (genericEvt.genericCallEvent != null)
                                {
                                    var genericEvt1 = genericEvt.genericCallEvent;

                                    Telvirex.TWS.GenericClass.CTLKCallEvent callEvt = new Telvirex.TWS.GenericClass.CTLKCallEvent();
                                    callEvt.objectGuid = genericEvt.objectGuid;
                                    callEvt.objectName = genericEvt.objectName;
                                    callEvt.userGuid = genericEvt.userGuid;
                                    callEvt.eventType = genericEvt.eventType;

                                    callEvt.genericCCOs = genericEvt1;

                                    userList1.AddEvent(callEvt);


                                    // When the user entry reports it can be removed after this
                                    // event, it leaves the table. The nested lock is already held
                                    // by this thread and Monitor locks are reentrant, so it does
                                    // not block.
                                    if (userList1.canRemove)
                                    {
                                        lock (_userList)
                                        {
                                            _userList.Remove(user);
                                        }
                                    }
                                }
                                else if (genericEvt.genericCallSupervisionEvent != null)
                                {
                                    Telvirex.TWS.GenericClass.CGenericConnectionSupervision genericEvt1 = genericEvt.genericCallSupervisionEvent;

                                    Telvirex.TWS.GenericClass.CTLKConnectionSupervisionEvent callSupEvt = new Telvirex.TWS.GenericClass.CTLKConnectionSupervisionEvent();
                                    callSupEvt.objectGuid = genericEvt.objectGuid;
                                    callSupEvt.objectName = genericEvt.objectName;
                                    callSupEvt.userGuid = genericEvt.userGuid;
                                    callSupEvt.eventType = genericEvt.eventType;

                                    callSupEvt.genericConnectionSupervision = genericEvt1;

                                    userList1.AddEvent(callSupEvt);


                                    if (userList1.canRemove)
                                    {
                                        lock (_userList)
                                        {
                                            _userList.Remove(user);
                                        }
                                    }
                                }
                                else if (genericEvt.genericPresenceEvent != null)
                                {
                                    var genericEvt1 = genericEvt.genericPresenceEvent;

                                    Telvirex.TWS.GenericClass.CTLKPresenceEvent presenceEvt = new Telvirex.TWS.GenericClass.CTLKPresenceEvent();
                                    presenceEvt.objectGuid = genericEvt.objectGuid;
                                    presenceEvt.objectName = genericEvt.objectName;
                                    presenceEvt.userGuid = genericEvt.userGuid;
                                    presenceEvt.eventType = genericEvt.eventType;

                                    presenceEvt.genericPresences = genericEvt1;

                                    userList1.AddEvent(presenceEvt);

                                    if (userList1.canRemove)
                                    {
                                        lock (_userList)
                                        {
                                            _userList.Remove(user);
                                        }
                                    }
                                }
                            }
                        }



                }
                catch (Exception ex)
                {
                    TWS_Logger.CLogger.Error(ex);
                }
            }
        }


        #region for WEB
        /// <summary>
        /// Registers the user once and returns a token of the form newGuid/userGuid. Every call
        /// makes a new guid, so one user can hold several tokens, each a separate client for
        /// GetEvent.
        /// </summary>
        public string Connect(string userGuid)
        {
            lock (_userList)
            {
                if (!_userList.ContainsKey(userGuid))
                {
                    _userList.Add(userGuid, new CUserEvent(userGuid));
                }
            }
            return (Guid.NewGuid().ToString() + "/" + userGuid);
        }

        /// <summary>
        /// The token is split on '/', with the first piece taken as client id and the second as
        /// user; later pieces are ignored. Fewer than two pieces returns -1, and an unknown user or
        /// client still returns 0.
        /// </summary>
        public int Disconnect(string idEventGuid)
        {
            var separator = "/".ToCharArray();
            string[] word = idEventGuid.Split(separator);

            if (word.Length < 2)
                return -1;

            string eventGuid = word[0];
            string user = word[1];

            lock (_userList)
            {
                if (_userList.ContainsKey(user))
                {
                    var userEvent = (CUserEvent)_userList[user];

                    // Setting the wait handle wakes a GetEvent call blocked on this token, which
                    // then returns null if nothing is queued.
                    if (userEvent.clientList.ContainsKey(eventGuid))
                        userEvent.clientList[eventGuid].evtEvent.Set();

                    userEvent.RemoveClient(eventGuid);

                    // The user leaves with its last client, so socket events for that user are
                    // dropped until Connect runs again.
                    if (userEvent.clientList.Count == 0)
                        _userList.Remove(user);
                }
            }

            return 0;
        }

        /// <summary>
        /// Returns the next queued event for this token, waiting up to 30 seconds for one. Returns
        /// null for a malformed token, an unregistered user, a timeout, or a wake-up from
        /// Disconnect with nothing queued.
        /// </summary>
        public Telvirex.TWS.GenericClass.CTLKGenericEvent GetEvent(string idEventGuid)
        {
            Telvirex.TWS.GenericClass.CTLKGenericEvent evt = null;

            var separator = "/".ToCharArray();
            string[] word = idEventGuid.Split(separator);

            if (word.Length < 2)
                return null;

            string eventGuid = word[0];
            string user = word[1];


            CUserEvent userEvent = null;
            lock (_userList)
            {
                if (_userList.ContainsKey(user))
                    userEvent = (CUserEvent)_userList[user];
            }
            if (userEvent != null)
            {


                // AddClient returns the client entry for this token. The table lock is already
                // released here, so the wait below does not hold up other users or incoming
                // events.
                var clientEvent = userEvent.AddClient(eventGuid);

                if (clientEvent.evtlist.Count > 0)
                {
                    evt = clientEvent.evtlist.Dequeue();
                }
                else
                {
                    // Blocks until the handle is signaled or 30000 ms pass. False means a timeout,
                    // and evt stays null.
                    bool isSignaled = clientEvent.evtEvent.WaitOne(30000, true);
                    if (isSignaled)
                    {
                        
                        if (clientEvent.evtlist.Count > 0)
                        {
                            evt = clientEvent.evtlist.Dequeue();
                        }
                    }
                }


                // An empty queue removes the client entry, and the next GetEvent with the same
                // token adds it again.
                if (clientEvent.evtlist.Count == 0)
                {
                    userEvent.RemoveClient(clientEvent.eventTokenGuid);
                }
            }

            return evt;
        }

       
        #endregion
        
    }
}
