using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;

namespace Telvirex.TWS.Server.SocketsEx
{
    /// <summary>
    /// The client side of the socket layer: named connectors to servers, all framed alike, all reporting to
    /// one ISocketService. Connectors connect on Start and reconnect on their own timer.
    /// </summary>
    public class SocketClient : IDisposable
    {
        readonly ISocketService m_service;
        readonly DelimiterType m_delimiterType;
        readonly byte[] m_delimiter;
        readonly int m_socketBufferSize;
        readonly int m_messageBufferSize;
        readonly int m_idleCheckInterval;
        readonly int m_idleTimeOut;
        readonly List<SocketConnector> m_connectors = new List<SocketConnector>();
        Timer m_idleTimer;
        bool m_started;

        /// <param name="socketBufferSize">Size of the reads from a socket.</param>
        /// <param name="messageBufferSize">Largest message read; longer ones are skipped.</param>
        /// <param name="idleCheckInterval">Period (ms) of the check for idle connections.</param>
        /// <param name="idleTimeOutValue">A connection with no message for this long (ms) is closed (and reconnected); 0 or less: never.</param>
        public SocketClient(ISocketService socketService, DelimiterType delimiterType, byte[] delimiter, int socketBufferSize,
            int messageBufferSize, int idleCheckInterval, int idleTimeOutValue)
        {
            m_service = socketService ?? throw new ArgumentNullException(nameof(socketService));
            m_delimiterType = delimiterType;
            m_delimiter = delimiter;
            m_socketBufferSize = socketBufferSize;
            m_messageBufferSize = messageBufferSize;
            m_idleCheckInterval = idleCheckInterval;
            m_idleTimeOut = idleTimeOutValue;
        }

        /// <param name="encryptKey">AES key shared with the server (16, 24 or 32 bytes); null: none.</param>
        /// <param name="reconnectAttempts">Failed tries in a row before the connector gives up; negative: no limit.</param>
        /// <param name="reconnectAttemptInterval">Time (ms) between two tries.</param>
        public void AddConnector(string name, IPEndPoint remoteEndPoint, EncryptType encryptType, CompressionType compressionType,
            byte[] encryptKey, int reconnectAttempts, int reconnectAttemptInterval)
        {
            var framing = new CFraming(m_delimiterType, m_delimiter, encryptType, compressionType, encryptKey, m_messageBufferSize);
            var connector = new SocketConnector(name, remoteEndPoint, m_service, framing, m_socketBufferSize, reconnectAttempts, reconnectAttemptInterval);
            lock (m_connectors)
            {
                m_connectors.Add(connector);
                if (m_started)
                    connector.Start();
            }
        }

        public void Start()
        {
            lock (m_connectors)
            {
                if (m_started)
                    return;
                m_started = true;
                foreach (SocketConnector connector in m_connectors)
                    connector.Start();
                if (m_idleTimeOut > 0 && m_idleCheckInterval > 0)
                    m_idleTimer = new Timer(_ => CloseIdleConnections(), null, m_idleCheckInterval, m_idleCheckInterval);
            }
        }

        /// <summary>
        /// Closes every connection; no more reconnection until the next Start.
        /// </summary>
        public void Stop()
        {
            SocketConnector[] connectors;
            lock (m_connectors)
            {
                m_started = false;
                m_idleTimer?.Dispose();
                m_idleTimer = null;
                connectors = m_connectors.ToArray();
            }
            foreach (SocketConnector connector in connectors)
                connector.Stop();
        }

        public void Dispose()
        {
            Stop();
        }

        void CloseIdleConnections()
        {
            SocketConnector[] connectors;
            lock (m_connectors)
                connectors = m_connectors.ToArray();
            foreach (SocketConnector connector in connectors)
            {
                SocketConnection connection = connector.Connection;
                if (connection != null && (DateTime.UtcNow - connection.LastActivity).TotalMilliseconds > m_idleTimeOut)
                    connection.Disconnect();
            }
        }
    }
}
