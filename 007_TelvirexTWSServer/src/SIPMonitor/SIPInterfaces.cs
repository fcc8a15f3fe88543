/*
 * Declares a socket event callback type distinct from the same-named SIP delegate.
 */
using Telvirex.TWS.Server.SocketsEx;

namespace Telvirex.TWS.Server.SIPMonitor
{
    public delegate void OnEventServerHandler(ISocketConnection conn, string eventMessage);
}
