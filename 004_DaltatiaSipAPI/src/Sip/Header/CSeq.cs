/*
 * CSeq pairs a sequence number with a method name.
 */
using Gen = Daltatia.SipAPI.Util.Gen;

namespace Daltatia.SipAPI.Sip.Header
{
    public class CSeq : SIPHeader
    {
        protected int seqno;

        protected string method;

        public CSeq() : base(CSEQ)
        {
        }

        public int getSequenceNumber()
        {
            return seqno;
        }

        public void setSequenceNumber(int sequenceNumber)
        {
            // Zero is accepted, and so is the default value before any set.
            if (sequenceNumber < 0)
            {
                throw new System.ArgumentException("negative sequence number: " + sequenceNumber);
            }
            seqno = sequenceNumber;
        }

        public string getMethod()
        {
            return method;
        }

        public void setMethod(string method)
        {
            this.method = method;
        }

        protected internal override string encodeBody()
        {
            // The int is concatenated as text, so 1 and "INVITE" give "1", Gen.SP, "INVITE". A
            // null method adds nothing after the separator.
            return seqno + Gen.SP + method;
        }
    }
}
