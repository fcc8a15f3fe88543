using System.Collections.Generic;
using System.Text;
using Telvirex.TWS.Server.SocketsEx;
using TWS_Constants;
using TWS_Logger;

namespace Telvirex.TWS.GenericClass
{
    /// <summary>
    /// The service of a SocketClient connected to the event server: sends CGenericEvents (XML, one message per
    /// frame) on its connections, and hands the events it receives to its OnEventDelegate.
    /// </summary>
    public class CGenericEventProvider : BaseSocketService, IGenericEventProvider
    {
        readonly OnEventDelegate m_onEvent;
        readonly string m_userGuid;
        readonly bool m_rawXml;
        readonly bool m_trace;
        readonly List<ISocketConnection> m_connections = new List<ISocketConnection>();
        readonly CGenericEventSerializer m_serializer = new CGenericEventSerializer();

        /// <param name="token">The kind of client.</param>
        /// <param name="onEvent">Gets the events received; null: they are dropped.</param>
        /// <param name="userGuid">Only the events of this user go to onEvent; null: all.</param>
        /// <param name="rawXml">onEvent gets the XML (string) rather than the CGenericEvent.</param>
        /// <param name="trace">Each event sent or received is written to the trace.</param>
        public CGenericEventProvider(EToken token, OnEventDelegate onEvent, string userGuid, bool rawXml, bool trace)
        {
            Token = token;
            m_onEvent = onEvent;
            m_userGuid = string.IsNullOrEmpty(userGuid) ? null : userGuid;
            m_rawXml = rawXml;
            m_trace = trace;
        }

        public EToken Token { get; }

        /// <summary>True while one connection at least is up.</summary>
        public bool IsConnected
        {
            get { lock (m_connections) return m_connections.Count > 0; }
        }

        public bool sendGenericEvent(CGenericEvent evt)
        {
            return sendGenericEvent(evt, false);
        }

        /// <summary>
        /// Sends the event on every connection of the provider; when none takes it, or with newConnection, on a
        /// new connection to the event server that is closed afterwards. True when the event went out.
        /// </summary>
        public bool sendGenericEvent(CGenericEvent evt, bool newConnection)
        {
            string xml = m_serializer.serializeGenericEventToXml(evt);
            if (xml == null)
                return false;
            byte[] message = Encoding.UTF8.GetBytes(xml);
            if (m_trace)
                ClTrace.WriteLine("CGenericEventProvider({0}).sendGenericEvent: {1} {2} for {3}", Token, evt.eventType, evt.objectName, evt.userGuid);

            bool sent = false;
            if (!newConnection)
            {
                ISocketConnection[] connections;
                lock (m_connections)
                    connections = m_connections.ToArray();
                foreach (ISocketConnection connection in connections)
                    sent |= connection.Send(message);
            }
            return sent || CGenericSocketClient.SendAndClose(message, null, 0);
        }

        public override void OnConnected(ConnectionEventArgs e)
        {
            lock (m_connections)
                m_connections.Add(e.Connection);
        }

        public override void OnDisconnected(ConnectionEventArgs e)
        {
            lock (m_connections)
                m_connections.Remove(e.Connection);
        }

        public override void OnReceived(MessageEventArgs e)
        {
            if (m_onEvent == null)
                return;
            string xml = Encoding.UTF8.GetString(e.Buffer);
            CGenericEvent evt = null;
            if (!m_rawXml || m_userGuid != null)
            {
                evt = m_serializer.deserializeXmlToGenericEvent(xml);
                if (evt == null || (m_userGuid != null && evt.userGuid != m_userGuid))
                    return;
            }
            if (m_trace)
                ClTrace.WriteLine("CGenericEventProvider({0}).OnReceived: {1} bytes", Token, e.Buffer.Length);
            m_onEvent(m_rawXml ? (object)xml : evt);
        }
    }
}
