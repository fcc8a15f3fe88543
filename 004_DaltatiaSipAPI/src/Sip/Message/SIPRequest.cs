using Daltatia.SipAPI.Sip.Address;
using Daltatia.SipAPI.Sip.Header;
using Gen = Daltatia.SipAPI.Util.Gen;

namespace Daltatia.SipAPI.Sip.Message
{
    /// <summary>
    /// A request: its request line, then the headers and body SIPMessage keeps.
    /// </summary>
    public class SIPRequest : SIPMessage
    {
        protected RequestLine requestLine;

        public void setRequestLine(RequestLine requestLine)
        {
            this.requestLine = requestLine;
        }

        public GenericURI getRequestURI()
        {
            return requestLine?.getUri();
        }

        public override string getFirstLine()
        {
            return requestLine?.encode();
        }

        public override void setSIPVersion(string sipVersion)
        {
            requestLine.setSipVersion(sipVersion);
        }

        public override string getSIPVersion()
        {
            return requestLine.getSipVersion();
        }

        /// <summary>
        /// Call-ID, then the local tag, then the remote one: a client's local tag is the From tag, a
        /// server's the To tag.
        /// </summary>
        public override string getDialogId(bool isServerTransaction)
        {
            return dialogId(this, isServerTransaction);
        }

        internal static string dialogId(SIPMessage message, bool isServerTransaction)
        {
            string local = isServerTransaction ? message.getToTag() : message.getFromTag();
            string remote = isServerTransaction ? message.getFromTag() : message.getToTag();
            string retval = message.getCallId().getCallId();
            if (local != null)
            {
                retval += Gen.COLON + local;
            }
            if (remote != null)
            {
                retval += Gen.COLON + remote;
            }
            return retval.ToLower();
        }

        public override string encode()
        {
            return getFirstLine() + base.encode();
        }

        public override string ToString()
        {
            return encode();
        }
    }
}
