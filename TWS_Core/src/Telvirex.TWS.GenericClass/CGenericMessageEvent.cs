namespace Telvirex.TWS.GenericClass
{
    /// <summary>
    /// A message for the applications of a user: its class (such as "MakeCall"), the application it is
    /// for (such as "TWS-CAL") and its text, most often XML.
    /// </summary>
    public class CGenericMessageEvent
    {
        public CGenericMessageEvent()
        {
        }

        public CGenericMessageEvent(string messageClass, string application, string message)
        {
            MessageClass = messageClass;
            Application = application;
            Message = message;
        }

        public string MessageClass { get; set; }

        public string Application { get; set; }

        public string Message { get; set; }
    }
}
