/*
 * Min-Expires holds a number of seconds as a non-negative int.
 */
namespace Daltatia.SipAPI.Sip.Header
{
    public class MinExpires : SIPHeader
    {
        protected int expires;

        public MinExpires() : base(MIN_EXPIRES)
        {
        }

        public void setExpires(int expires)
        {
            // Zero is accepted, and it is also the value before any set.
            if (expires < 0)
            {
                throw new System.ArgumentException("bad argument " + expires);
            }
            this.expires = expires;
        }

        protected internal override string encodeBody()
        {
            return expires.ToString();
        }
    }
}
