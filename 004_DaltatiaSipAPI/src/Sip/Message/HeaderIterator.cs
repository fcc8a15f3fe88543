using System;
using System.Collections;
using Daltatia.SipAPI.Sip.Header;

namespace Daltatia.SipAPI.Sip.Message
{
    /// <summary>
    /// Walks the one header a message holds under a name (SIPMessage.getHeaders(name) for a header
    /// that is not a list).
    /// </summary>
    public class HeaderIterator : IEnumerator
    {
        private readonly SIPHeader sipHeader;

        private bool toRead = true;

        private bool read;

        public HeaderIterator(SIPMessage sipMessage, SIPHeader sipHeader)
        {
            this.sipHeader = sipHeader;
        }

        public object Current
        {
            get
            {
                if (!read)
                {
                    throw new InvalidOperationException();
                }
                return sipHeader;
            }
        }

        public bool MoveNext()
        {
            read = toRead;
            toRead = false;
            return read;
        }

        public void Reset()
        {
            toRead = true;
            read = false;
        }
    }
}
