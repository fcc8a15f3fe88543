/*
 * Declares callback signatures for delivering an event message to one user's connection or to
 * several users.
 */
namespace Telvirex.TWS.Server.TWS_EventServer.Helpers
{
    public delegate void CallMethodDelegate(string userguid, CEventMessage evt, bool isEvtMsgInBytes, SocketsEx.ISocketConnection conn);

    public delegate void CallMethodDelegate2(string refererId, string[] userguids, CEventMessage evt, bool isEvtMsgInBytes);
}
