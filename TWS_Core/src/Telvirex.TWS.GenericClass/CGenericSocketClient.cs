using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Telvirex.TWS.Server.SocketsEx;
using TWS_Constants;
using TWS_Context;
using TWS_Logger;

namespace Telvirex.TWS.GenericClass
{
    /// <summary>
    /// A connection to the event server (DefinedByProtocol frames, one CGenericEvent XML each) that hands
    /// the events it receives to an OnEventDelegate; and the one-shot sending of an event.
    /// </summary>
    public class CGenericSocketClient : IDisposable
    {
        public const string DEFAULT_SERVER_IP = "127.0.0.1";
        public const int RECONNECT_INTERVAL = 5000;
        public const int MAX_MESSAGE_SIZE = 16 * 1024 * 1024;
        const int CONNECT_TIMEOUT = 5000;
        const int CLOSE_TIMEOUT = 2000;

        readonly CGenericEventProvider m_provider;
        readonly SocketClient m_client;
        readonly BlockingCollection<object> m_queue;

        /// <param name="serverIp">Address of the event server; null or "": 127.0.0.1.</param>
        /// <param name="onEvent">Gets the events received; null: they are dropped.</param>
        /// <param name="autoReconnect">Reconnect, every RECONNECT_INTERVAL ms, whenever the connection fails.</param>
        /// <param name="rawXml">onEvent gets the XML (string) rather than the CGenericEvent.</param>
        /// <param name="socketType">SYNCHRONE: onEvent runs on the receive thread; PROTOCOL_TYPE_TCP: on a
        /// thread of its own, in the order of arrival, so that a slow handler does not hold the socket.</param>
        /// <param name="userGuid">Only the events of this user go to onEvent; null: all.</param>
        /// <param name="port">Port of the event server; 0: EventService of the settings.</param>
        public CGenericSocketClient(string serverIp, OnEventDelegate onEvent, bool autoReconnect, bool rawXml, ESocketServerType socketType,
            string userGuid, int port)
        {
            OnEventDelegate deliver = onEvent;
            if (onEvent != null && socketType == ESocketServerType.PROTOCOL_TYPE_TCP)
            {
                m_queue = new BlockingCollection<object>();
                new Thread(() => Dispatch(onEvent)) { IsBackground = true, Name = "CGenericSocketClient events" }.Start();
                deliver = evt => m_queue.Add(evt);
            }

            m_provider = new CGenericEventProvider(EToken.WBS_TOKEN, deliver, userGuid, rawXml, false);
            m_client = new SocketClient(m_provider, DelimiterType.DefinedByProtocol, CDelimiter.STATICDELIMITER, 8192, MAX_MESSAGE_SIZE, 0, -1);
            m_client.AddConnector("TWS_EventService", ServerEndPoint(serverIp, port), EncryptType.NONE, CompressionType.None, null,
                autoReconnect ? -1 : 0, RECONNECT_INTERVAL);
            m_client.Start();
        }

        /// <summary>True while the connection is up.</summary>
        public bool IsConnected => m_provider.IsConnected;

        /// <summary>
        /// Sends the event on this connection, or on a new one when it is down. True when it went out.
        /// </summary>
        public bool Send(CGenericEvent evt)
        {
            return m_provider.sendGenericEvent(evt, false);
        }

        public void Close()
        {
            m_client.Stop();
            m_queue?.CompleteAdding();
        }

        public void Dispose()
        {
            Close();
        }

        /// <summary>
        /// Connects to the event server (127.0.0.1, EventService port), sends the event and closes. Errors
        /// are logged; true when the event went out.
        /// </summary>
        public static bool SendGenericEventAndClose(CGenericEvent evt)
        {
            string xml = new CGenericEventSerializer().serializeGenericEventToXml(evt);
            return xml != null && SendAndClose(Encoding.UTF8.GetBytes(xml), null, 0);
        }

        /// <summary>
        /// Sends one message in one frame on a new connection, then waits (CLOSE_TIMEOUT at most) for the
        /// server to close its side, so that nothing unread on this side resets the connection.
        /// </summary>
        internal static bool SendAndClose(byte[] message, string serverIp, int port)
        {
            IPEndPoint endPoint = null;
            try
            {
                endPoint = ServerEndPoint(serverIp, port);
                byte[] frame = new CFraming(DelimiterType.DefinedByProtocol, null, EncryptType.NONE, CompressionType.None, null, 0).Encode(message);
                using (var socket = new Socket(endPoint.AddressFamily, SocketType.Stream, ProtocolType.Tcp))
                {
                    IAsyncResult connecting = socket.BeginConnect(endPoint, null, null);
                    if (!connecting.AsyncWaitHandle.WaitOne(CONNECT_TIMEOUT))
                        throw new TimeoutException("no answer in " + CONNECT_TIMEOUT + " ms");
                    socket.EndConnect(connecting);
                    socket.NoDelay = true;
                    int sent = 0;
                    while (sent < frame.Length)
                        sent += socket.Send(frame, sent, frame.Length - sent, SocketFlags.None);
                    socket.Shutdown(SocketShutdown.Send);

                    try
                    {
                        socket.ReceiveTimeout = CLOSE_TIMEOUT;
                        var drain = new byte[8192];
                        DateTime until = DateTime.UtcNow.AddMilliseconds(CLOSE_TIMEOUT);
                        while (DateTime.UtcNow < until && socket.Receive(drain) > 0)
                        {
                        }
                    }
                    catch (SocketException)
                    {
                        // The frame is out; a late or reset close changes nothing.
                    }
                }
                return true;
            }
            catch (Exception ex) when (ex is SocketException || ex is TimeoutException || ex is ObjectDisposedException)
            {
                CLogger.Error("CGenericSocketClient: event not sent to the event server {0} ({1}).", endPoint, ex.Message);
                return false;
            }
        }

        static IPEndPoint ServerEndPoint(string serverIp, int port)
        {
            string host = string.IsNullOrEmpty(serverIp) ? DEFAULT_SERVER_IP : serverIp;
            if (!IPAddress.TryParse(host, out IPAddress address))
                address = Dns.GetHostAddresses(host).First(a => a.AddressFamily == AddressFamily.InterNetwork);
            return new IPEndPoint(address, port > 0 ? port : CContext.Ports[EPortsName.EventService.ToString()]);
        }

        void Dispatch(OnEventDelegate onEvent)
        {
            foreach (object evt in m_queue.GetConsumingEnumerable())
            {
                try { onEvent(evt); }
                catch (Exception ex) { CLogger.Error(ex, true); }
            }
        }
    }
}
