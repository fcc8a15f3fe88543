/*
 * Max-Forwards holds the remaining hop count as an int.
 */
namespace Daltatia.SipAPI.Sip.Header
{
    public class MaxForwards : SIPHeader
    {
        protected int maxForwards;

        public MaxForwards() : base(MAX_FORWARDS)
        {
        }

        /// <summary>
        /// RFC 3261 allows 0 to 255 hops.
        /// </summary>
        public void setMaxForwards(int maxForwards)
        {
            // Both ends are inclusive: 0 and 255 pass and 256 throws. Without a set, the count is
            // 0.
            if (maxForwards < 0 || maxForwards > 255)
            {
                throw new System.ArgumentException("bad max forwards value " + maxForwards);
            }
            this.maxForwards = maxForwards;
        }

        protected internal override string encodeBody()
        {
            return maxForwards.ToString();
        }
    }
}
