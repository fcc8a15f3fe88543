using System;

namespace Telvirex.TWS.Server.SocketsEx
{
    /// <summary>
    /// What a SocketClient (or a server) tells its owner about its connections. Connected and Disconnected
    /// come once per connection; Received comes on the connection's receive thread, one message at a time.
    /// </summary>
    public interface ISocketService
    {
        void OnConnected(ConnectionEventArgs e);

        void OnReceived(MessageEventArgs e);

        void OnSent(MessageEventArgs e);

        void OnDisconnected(ConnectionEventArgs e);
    }

    /// <summary>
    /// An ISocketService that does nothing: services override what they need.
    /// </summary>
    public abstract class BaseSocketService : ISocketService
    {
        public virtual void OnConnected(ConnectionEventArgs e) { }

        public virtual void OnReceived(MessageEventArgs e) { }

        public virtual void OnSent(MessageEventArgs e) { }

        public virtual void OnDisconnected(ConnectionEventArgs e) { }
    }

    public class ConnectionEventArgs : EventArgs
    {
        public ConnectionEventArgs(ISocketConnection connection)
        {
            Connection = connection;
        }

        public ISocketConnection Connection { get; }
    }

    public class MessageEventArgs : ConnectionEventArgs
    {
        public MessageEventArgs(ISocketConnection connection, byte[] buffer) : base(connection)
        {
            Buffer = buffer;
        }

        /// <summary>One whole message, without its framing.</summary>
        public byte[] Buffer { get; }
    }
}
