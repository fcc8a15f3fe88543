namespace Telvirex.TWS.GenericClass
{
    /// <summary>
    /// Sends CGenericEvents to the event server.
    /// </summary>
    public interface IGenericEventProvider
    {
        /// <summary>
        /// True when the event went out on a connection.
        /// </summary>
        bool sendGenericEvent(CGenericEvent evt, bool newConnection);
    }
}
