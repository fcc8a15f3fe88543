using Telvirex.TWS.Server.SocketsEx;
using System;

namespace Telvirex.TWS.Server.TWS_EventServer
{
    /// <summary>
    /// Delegate OnEventClientHandler to select if a received message is an answer to an event message that was sent previously by Event Client
    /// </summary>
    public delegate void OnEventClientHandler(ISocketConnection conn, CEventMessage eventMessage);
    /// <summary>
    /// Delegate OnEventServerHandler to select messages that are awaiting to be answered
    /// </summary>
    public delegate void OnEventServerHandler(ISocketConnection conn, CEventMessage eventMessage);
}
