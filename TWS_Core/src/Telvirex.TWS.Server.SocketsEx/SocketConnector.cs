using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using TWS_Logger;

namespace Telvirex.TWS.Server.SocketsEx
{
    /// <summary>
    /// One named connector of a SocketClient: connects to its end point, and after a failure or a lost
    /// connection tries again every reconnectInterval ms, up to reconnectAttempts failures in a row
    /// (negative: no limit; 0: no new try at all).
    /// </summary>
    internal sealed class SocketConnector
    {
        const int CONNECT_TIMEOUT = 10000;

        readonly ISocketService m_service;
        readonly CFraming m_framing;
        readonly int m_bufferSize;
        readonly int m_reconnectAttempts;
        readonly int m_reconnectInterval;
        readonly object m_lock = new object();
        Timer m_timer;
        SocketConnection m_connection;
        bool m_stopped = true;
        int m_failures;

        public SocketConnector(string name, IPEndPoint remoteEndPoint, ISocketService service, CFraming framing, int bufferSize,
            int reconnectAttempts, int reconnectInterval)
        {
            Name = name;
            RemoteEndPoint = remoteEndPoint ?? throw new ArgumentNullException(nameof(remoteEndPoint));
            m_service = service;
            m_framing = framing;
            m_bufferSize = bufferSize;
            m_reconnectAttempts = reconnectAttempts;
            m_reconnectInterval = Math.Max(reconnectInterval, 100);
        }

        public string Name { get; }

        public IPEndPoint RemoteEndPoint { get; }

        public SocketConnection Connection
        {
            get { lock (m_lock) return m_connection; }
        }

        public void Start()
        {
            lock (m_lock)
            {
                if (!m_stopped)
                    return;
                m_stopped = false;
                m_failures = 0;
                Schedule(0);
            }
        }

        public void Stop()
        {
            SocketConnection connection;
            lock (m_lock)
            {
                m_stopped = true;
                m_timer?.Dispose();
                m_timer = null;
                connection = m_connection;
                m_connection = null;
            }
            connection?.Disconnect();
        }

        void Schedule(int dueTime)
        {
            m_timer?.Dispose();
            m_timer = new Timer(_ => Connect(), null, dueTime, Timeout.Infinite);
        }

        void Connect()
        {
            lock (m_lock)
                if (m_stopped || m_connection != null)
                    return;

            var socket = new Socket(RemoteEndPoint.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
            try
            {
                IAsyncResult connecting = socket.BeginConnect(RemoteEndPoint, null, null);
                if (!connecting.AsyncWaitHandle.WaitOne(CONNECT_TIMEOUT))
                    throw new TimeoutException("no answer in " + CONNECT_TIMEOUT + " ms");
                socket.EndConnect(connecting);
            }
            catch (Exception ex)
            {
                socket.Close();
                lock (m_lock)
                {
                    if (m_stopped)
                        return;
                    m_failures++;
                    if (m_reconnectAttempts >= 0 && m_failures > m_reconnectAttempts)
                    {
                        CLogger.Warn("SocketsEx: {0}: no connection to {1} ({2}); no more tries.", Name, RemoteEndPoint, ex.Message);
                        return;
                    }
                    Schedule(m_reconnectInterval);
                }
                CLogger.Debug("SocketsEx: {0}: no connection to {1} ({2}); next try in {3} ms.", Name, RemoteEndPoint, ex.Message, m_reconnectInterval);
                return;
            }

            var connection = new SocketConnection(socket, Name, m_service, m_framing, m_bufferSize);
            connection.Closed += OnClosed;
            lock (m_lock)
            {
                if (m_stopped)
                {
                    socket.Close();
                    return;
                }
                m_connection = connection;
                m_failures = 0;
            }
            CLogger.Info("SocketsEx: {0}: connected to {1}.", Name, RemoteEndPoint);
            connection.Start();
        }

        void OnClosed(SocketConnection connection)
        {
            lock (m_lock)
            {
                if (m_connection == connection)
                    m_connection = null;
                if (m_stopped)
                    return;
                if (m_reconnectAttempts == 0)
                {
                    CLogger.Info("SocketsEx: {0}: disconnected from {1}.", Name, RemoteEndPoint);
                    return;
                }
                Schedule(m_reconnectInterval);
            }
            CLogger.Info("SocketsEx: {0}: disconnected from {1}; next try in {2} ms.", Name, RemoteEndPoint, m_reconnectInterval);
        }
    }
}
