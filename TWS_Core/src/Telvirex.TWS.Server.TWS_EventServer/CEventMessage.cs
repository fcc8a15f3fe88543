namespace Telvirex.TWS.Server.TWS_EventServer
{
    /// <summary>
    /// An event message the event server receives from a client or hands on to one, as its delegates
    /// (OnEventClientHandler, OnEventServerHandler, CallMethodDelegate) carry it.
    /// </summary>
    public class CEventMessage
    {
    }
}
