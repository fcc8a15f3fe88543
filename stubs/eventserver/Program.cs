// Stand-in for the product's event server (TWS_EventServer), which is not in this repository.
// It accepts the back end's SocketsEx connections (DefinedByProtocol frames: a 4-byte big-endian length, a
// flags byte, one CGenericEvent XML) on 127.0.0.1 and the EventService port of TWS_Settings.ini, or the port
// given as first argument, and those of the toolkit WCF service (019: CRLF lines, AES without a key, i.e. in
// clear) on the WEB_SOCKET_PORT port, and hands every message it receives on to the other connected clients,
// of either port. It keeps nothing: a client that connects later does not get earlier events.
// Usage: mono EventServer.exe [port]
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Telvirex.TWS.Server.SocketsEx;
using TWS_Context;
using TWS_Logger;

namespace EventServer
{
    static class Program
    {
        const int MAX_MESSAGE_SIZE = 16 * 1024 * 1024;

        static int Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : CContext.Ports[EPortsName.EventService.ToString()];
            int toolkitPort = CContext.Ports[EPortsName.WEB_SOCKET_PORT.ToString()];
            var relay = new RelayService();
            var listeners = new List<(TcpListener listener, CFraming framing)>
            {
                (new TcpListener(IPAddress.Loopback, port), new CFraming(DelimiterType.DefinedByProtocol, null, EncryptType.NONE, CompressionType.None, null, MAX_MESSAGE_SIZE)),
                (new TcpListener(IPAddress.Loopback, toolkitPort), new CFraming(DelimiterType.CRLF, null, EncryptType.AES, CompressionType.None, null, MAX_MESSAGE_SIZE))
            };
            try
            {
                listeners.ForEach(l => l.listener.Start());
            }
            catch (SocketException ex)
            {
                Console.Error.WriteLine("EventServer: cannot listen on 127.0.0.1:{0} and {1}: {2}", port, toolkitPort, ex.Message);
                return 1;
            }
            Console.WriteLine("EventServer (stand-in) listening on 127.0.0.1:{0} and {1}", port, toolkitPort);

            foreach (var (listener, framing) in listeners)
                new Thread(() => Accept(listener, framing, relay)) { IsBackground = true }.Start();
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }

        static void Accept(TcpListener listener, CFraming framing, RelayService relay)
        {
            while (true)
            {
                Socket socket = listener.AcceptSocket();
                new SocketConnection(socket, "EventServer", relay, framing, 8192).Start();
            }
        }
    }

    /// <summary>
    /// Hands each message received on one connection to every other connection.
    /// </summary>
    sealed class RelayService : BaseSocketService
    {
        readonly List<ISocketConnection> m_clients = new List<ISocketConnection>();

        public override void OnConnected(ConnectionEventArgs e)
        {
            lock (m_clients)
                m_clients.Add(e.Connection);
            CLogger.Debug("EventServer: client #{0} {1} connected.", e.Connection.ConnectionId, e.Connection.RemoteEndPoint);
        }

        public override void OnDisconnected(ConnectionEventArgs e)
        {
            lock (m_clients)
                m_clients.Remove(e.Connection);
            CLogger.Debug("EventServer: client #{0} disconnected.", e.Connection.ConnectionId);
        }

        public override void OnReceived(MessageEventArgs e)
        {
            ISocketConnection[] clients;
            lock (m_clients)
                clients = m_clients.ToArray();
            foreach (ISocketConnection client in clients)
                if (client != e.Connection)
                    client.Send(e.Buffer);
        }
    }
}
