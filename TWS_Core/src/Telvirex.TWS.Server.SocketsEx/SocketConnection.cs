using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using TWS_Logger;

namespace Telvirex.TWS.Server.SocketsEx
{
    /// <summary>
    /// An ISocketConnection over a connected Socket: Start raises OnConnected and starts a background
    /// thread that reads the messages and hands each to the service's OnReceived; the end of the stream,
    /// an error or Disconnect close it and raise OnDisconnected, then Closed.
    /// </summary>
    public class SocketConnection : ISocketConnection
    {
        static long s_lastId;

        readonly Socket m_socket;
        readonly NetworkStream m_stream;
        readonly ISocketService m_service;
        readonly CFraming m_framing;
        readonly int m_bufferSize;
        readonly object m_sendLock = new object();
        int m_closed;
        long m_lastActivity;

        /// <param name="bufferSize">Size of the reads from the socket.</param>
        public SocketConnection(Socket socket, string name, ISocketService service, CFraming framing, int bufferSize)
        {
            m_socket = socket ?? throw new ArgumentNullException(nameof(socket));
            m_service = service ?? throw new ArgumentNullException(nameof(service));
            m_framing = framing ?? throw new ArgumentNullException(nameof(framing));
            m_bufferSize = bufferSize;
            m_socket.NoDelay = true;
            m_stream = new NetworkStream(socket, false);
            ConnectionId = Interlocked.Increment(ref s_lastId);
            Name = name;
            LocalEndPoint = socket.LocalEndPoint as IPEndPoint;
            RemoteEndPoint = socket.RemoteEndPoint as IPEndPoint;
            Touch();
        }

        /// <summary>Raised once, after OnDisconnected.</summary>
        public event Action<SocketConnection> Closed;

        public long ConnectionId { get; }

        public string Name { get; }

        public IPEndPoint LocalEndPoint { get; }

        public IPEndPoint RemoteEndPoint { get; }

        public bool Connected => Volatile.Read(ref m_closed) == 0;

        public object CustomData { get; set; }

        /// <summary>UTC time of the last message sent or received.</summary>
        public DateTime LastActivity => new DateTime(Interlocked.Read(ref m_lastActivity), DateTimeKind.Utc);

        public void Start()
        {
            Call(() => m_service.OnConnected(new ConnectionEventArgs(this)));
            new Thread(ReceiveLoop) { IsBackground = true, Name = "SocketsEx " + Name + " #" + ConnectionId }.Start();
        }

        public bool Send(byte[] message)
        {
            if (!Connected)
                return false;
            byte[] frame = m_framing.Encode(message);
            try
            {
                lock (m_sendLock)
                    m_stream.Write(frame, 0, frame.Length);
            }
            catch (Exception ex) when (ex is IOException || ex is SocketException || ex is ObjectDisposedException)
            {
                CLogger.Debug("SocketsEx: {0} #{1}: send failed ({2}).", Name, ConnectionId, ex.Message);
                Close();
                return false;
            }
            Touch();
            Call(() => m_service.OnSent(new MessageEventArgs(this, message)));
            return true;
        }

        public void Disconnect()
        {
            Close();
        }

        void ReceiveLoop()
        {
            try
            {
                CFrameReader reader = m_framing.CreateReader(new BufferedStream(m_stream, Math.Max(m_bufferSize, 512)), m_bufferSize);
                byte[] message;
                while ((message = reader.Read()) != null)
                {
                    Touch();
                    Call(() => m_service.OnReceived(new MessageEventArgs(this, message)));
                }
            }
            catch (Exception ex) when (ex is IOException || ex is SocketException || ex is ObjectDisposedException)
            {
                if (Connected)
                    CLogger.Debug("SocketsEx: {0} #{1}: {2}", Name, ConnectionId, ex.Message);
            }
            catch (Exception ex)
            {
                CLogger.Error(ex, true);
            }
            finally
            {
                Close();
            }
        }

        void Close()
        {
            if (Interlocked.Exchange(ref m_closed, 1) != 0)
                return;
            try { m_socket.Shutdown(SocketShutdown.Both); }
            catch (Exception) { }
            m_socket.Close();
            Call(() => m_service.OnDisconnected(new ConnectionEventArgs(this)));
            try { Closed?.Invoke(this); }
            catch (Exception ex) { CLogger.Error(ex, true); }
        }

        void Touch()
        {
            Interlocked.Exchange(ref m_lastActivity, DateTime.UtcNow.Ticks);
        }

        /// <summary>A service that throws does not stop the connection.</summary>
        void Call(Action callback)
        {
            try { callback(); }
            catch (Exception ex) { CLogger.Error(ex, true); }
        }
    }
}
