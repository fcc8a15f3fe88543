/*
 * Call-ID holds its identifier as opaque text.
 */
namespace Daltatia.SipAPI.Sip.Header
{
    public class CallID : SIPHeader
    {
        protected string callId;

        public CallID() : base(CALL_ID)
        {
        }

        public string getCallId()
        {
            return callId;
        }

        public void setCallId(string callId)
        {
            this.callId = callId;
        }

        protected internal override string encodeBody()
        {
            // Returned as set. Before setCallId it is null, and SIPHeader.encode then writes an
            // empty body.
            return callId;
        }
    }
}
