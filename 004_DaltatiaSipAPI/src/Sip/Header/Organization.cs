/*
 * Single-valued header whose body is the organization text, written out unchanged; it offers no
 * list type for grouping.
 */
namespace Daltatia.SipAPI.Sip.Header
{
    using System;
    public class Organization : SIPHeader
    {
        public const string NAME = "Organization";
        protected string organization;
        /// <summary>
        /// Returning null means instances of this header are not gathered into a SIPHeaderList.
        /// </summary>
        public override SIPHeaderList getSIPHeaderList()
        {
            return null;
        }
        protected internal override string encodeBody()
        {
            return organization;
        }
        public string getOrganization()
        {
            return organization;
        }
        public void setOrganization(string o)
        {
            // A null value is rejected, but the field stays null until the first set, so
            // encodeBody returns null for a fresh instance.
            if (o == null)
            {
                throw new System.ArgumentNullException(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(12408));
            }
            organization = o;
        }
    }
}
