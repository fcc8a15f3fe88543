namespace Telvirex.TWS.GenericClass
{
    /// <summary>
    /// The state of a server (such as an EServerError name) and why.
    /// </summary>
    public class CGenericServerEvent
    {
        public string message;

        public string reason;

        public CGenericServerEvent()
        {
        }

        public CGenericServerEvent(string message)
        {
            this.message = message;
        }
    }
}
