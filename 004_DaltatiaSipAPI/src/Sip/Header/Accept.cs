namespace Daltatia.SipAPI.Sip.Header
{
    /// <summary>
    /// A media range the sender accepts: type/subtype and parameters, written as a Content-Type.
    /// </summary>
    public class Accept : ContentType
    {
        public Accept()
        {
            setHeaderName(ACCEPT);
        }
    }
}
