using System.Net;

namespace Telvirex.TWS.Server.SocketsEx
{
    /// <summary>
    /// One TCP connection of the socket layer, framed as its CFraming says.
    /// </summary>
    public interface ISocketConnection
    {
        /// <summary>Unique in the process.</summary>
        long ConnectionId { get; }

        /// <summary>The name of the connector that opened it, or the name the server gave it.</summary>
        string Name { get; }

        IPEndPoint LocalEndPoint { get; }

        IPEndPoint RemoteEndPoint { get; }

        bool Connected { get; }

        /// <summary>Free for the service's own data.</summary>
        object CustomData { get; set; }

        /// <summary>
        /// Writes one message as one frame; false (and the connection closed) when the write fails.
        /// </summary>
        bool Send(byte[] message);

        /// <summary>
        /// Closes the connection; the service gets OnDisconnected once.
        /// </summary>
        void Disconnect();
    }
}
