using TWS_Constants;

namespace Telvirex.TWS.GenericClass
{
    /// <summary>
    /// Sends the events of the server's own controllers to the event server, over one connection kept for
    /// them (made on the first event); an event that finds it down goes over a connection of its own.
    /// </summary>
    public class CEventsController
    {
        static readonly object s_lock = new object();
        static CEventsController s_instance;

        readonly object m_lock = new object();
        CGenericSocketClient m_client;

        public static CEventsController Instance
        {
            get
            {
                lock (s_lock)
                    return s_instance ?? (s_instance = new CEventsController());
            }
        }

        /// <summary>
        /// True when the event went out (errors are logged).
        /// </summary>
        public bool SendGenericEvent(CGenericEvent evt)
        {
            CGenericSocketClient client;
            lock (m_lock)
                client = m_client ?? (m_client = new CGenericSocketClient(null, null, true, false, ESocketServerType.SYNCHRONE, null, 0));
            return client.Send(evt);
        }
    }
}
