/*
 * Holds a response's status line on top of SIPMessage's headers and body; encode writes the status
 * line, then the base encoding.
 */
using Daltatia.SipAPI.Sip.Header;

namespace Daltatia.SipAPI.Sip.Message
{
    /// <summary>
    /// A response: its status line, then the headers and body SIPMessage keeps.
    /// </summary>
    public class SIPResponse : SIPMessage
    {
        protected StatusLine statusLine;

        public void setStatusLine(StatusLine statusLine)
        {
            this.statusLine = statusLine;
        }

        public override string getFirstLine()
        {
            return statusLine?.encode();
        }

        /// <summary>
        /// Both version calls go straight to the status line, so one must be set first;
        /// getFirstLine gives null without it instead.
        /// </summary>
        public override void setSIPVersion(string sipVersion)
        {
            statusLine.setSipVersion(sipVersion);
        }

        public override string getSIPVersion()
        {
            return statusLine.getSipVersion();
        }

        /// <summary>
        /// Uses SIPRequest.dialogId, so a response and its request give the same lower-cased
        /// Call-ID:local:remote id.
        /// </summary>
        public override string getDialogId(bool isServerTransaction)
        {
            return SIPRequest.dialogId(this, isServerTransaction);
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
