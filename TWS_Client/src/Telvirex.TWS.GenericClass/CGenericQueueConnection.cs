namespace Telvirex.TWS.GenericClass
{
    /// <summary>
    /// A call waiting in a call queue, as the client shows it: the queue's device it waits on.
    /// </summary>
    public class CGenericQueueConnection
    {
        public string m_deviceNumber;
    }
}
