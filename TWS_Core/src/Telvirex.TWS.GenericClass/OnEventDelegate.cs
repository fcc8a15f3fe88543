namespace Telvirex.TWS.GenericClass
{
    /// <summary>
    /// Receives one event of the event server: its XML (string) or the CGenericEvent, as the receiver asked.
    /// </summary>
    public delegate void OnEventDelegate(object eventMessage);
}
