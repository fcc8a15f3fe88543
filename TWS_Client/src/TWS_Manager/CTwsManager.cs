using Telvirex.TWS.GenericClass;

namespace TWS_Manager
{
    /// <summary>
    /// The client's links to the servers: its event manager.
    /// </summary>
    public static class CTwsManager
    {
        public static CEventManager EventManager { get; } = new CEventManager();
    }

    /// <summary>
    /// Sends the client's events to the event server (EventService of the settings).
    /// </summary>
    public class CEventManager
    {
        public bool SendGenericEvent(CGenericEvent evt) => CGenericSocketClient.SendGenericEventAndClose(evt);
    }
}
