using Daltatia.SipAPI.Util;

namespace Daltatia.SipAPI.Sip.Message
{
    /// <summary>
    /// Base of the SIP messages.
    /// </summary>
    public abstract class MessageObject : GenericObject
    {
    }
}
