/*
 * Content-Length holds the body length as a non-negative int.
 */
namespace Daltatia.SipAPI.Sip.Header
{
    public class ContentLength : SIPHeader
    {
        protected int contentLength;

        public ContentLength() : base(CONTENT_LENGTH)
        {
        }

        public ContentLength(int length) : this()
        {
            // This goes through the setter, so the constructor applies the same negative-value
            // check.
            setContentLength(length);
        }

        public int getContentLength()
        {
            return contentLength;
        }

        public void setContentLength(int contentLength)
        {
            // Zero is allowed, and 0 is also the value when no length is ever set.
            if (contentLength < 0)
            {
                throw new System.ArgumentException("negative content length: " + contentLength);
            }
            this.contentLength = contentLength;
        }

        protected internal override string encodeBody()
        {
            return contentLength.ToString();
        }
    }
}
