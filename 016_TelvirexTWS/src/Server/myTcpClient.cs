/*
 * Wraps an existing socket as a TcpClient with 16384-byte send and receive buffer sizes, and
 * exposes its local and remote endpoints.
 */
using System;
using System.Security.Cryptography;
using System.Net;
using System.Net.Sockets;

namespace Telvirex.TWS.Server
{
    public class myTcpClient : TcpClient
    {
        public System.Threading.Thread myThread;
        public myTcpClient(Socket s)
        {
            // Set buffer sizes to prevent overruns
            this.ReceiveBufferSize = 16384;
            this.SendBufferSize = 16384;

            Client = s;
        }

        public IPEndPoint getIpEndPoint()
        {
            // The as cast gives null when the local endpoint is not an IPEndPoint.
            return (Client.LocalEndPoint as IPEndPoint);
        }

        public String remoteEndPoint () {
            return Client.RemoteEndPoint.ToString();
        }
    }

    
}
