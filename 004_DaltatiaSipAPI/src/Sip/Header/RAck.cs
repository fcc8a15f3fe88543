/*
 * Header holding a response sequence number, a CSeq number and a method. Its body is written in
 * that order, joined by one separator string: with rSeq 5, cSeq 3 and a method name, the output is
 * 5, separator, 3, separator, method. The setters refuse zero and negative numbers. The fields
 * start at 0 and null, though, so encoding before the setters are called writes zeros. No list
 * type is offered.
 */
namespace Daltatia.SipAPI.Sip.Header
{
    using System;
    using System.Text;
    public class RAck : SIPHeader
    {
        public new const string NAME = "RAck";
        protected int cSeqNumber;
        protected int rSeqNumber;
        protected string method;
        public override SIPHeaderList getSIPHeaderList()
        {
            return null;
        }
        protected internal override string encodeBody()
        {
            // Appending a null method through StringBuilder adds nothing, so an unset method
            // leaves the body ending in the separator.
            return new System.Text.StringBuilder().Append(this.rSeqNumber).Append(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(22)).Append(this.cSeqNumber).Append(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(22)).Append(this.method).ToString();
        }
        public int getCSeqNumber()
        {
            return cSeqNumber;
        }
        public string getMethod()
        {
            return method;
        }
        public int getRSeqNumber()
        {
            return rSeqNumber;
        }
        /// <summary>
        /// Any value of 0 or below throws ArgumentException with the bad value added to the
        /// message, and the earlier number is kept.
        /// </summary>
        public void setCSeqNumber(int cSeqNumber)
        {
            if (cSeqNumber <= 0)
            {
                throw new System.ArgumentException(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(12796) + cSeqNumber);
            }
            this.cSeqNumber = cSeqNumber;
        }
        /// <summary>
        /// The method is stored without checks; null and empty are both accepted.
        /// </summary>
        public void setMethod(string method)
        {
            this.method = method;
        }
        public void setRSeqNumber(int rSeqNumber)
        {
            if (rSeqNumber <= 0)
            {
                throw new System.ArgumentException(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(12822) + rSeqNumber);
            }
            this.rSeqNumber = rSeqNumber;
        }
    }
}
