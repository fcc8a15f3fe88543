/*
 * Contact is an address header that can also be the wildcard form.
 */
namespace Daltatia.SipAPI.Sip.Header
{
    public class Contact : AddressParametersHeader
    {
        /// <summary>
        /// When set, this flag overrides the address and parameters completely.
        /// </summary>
        protected bool wildCardFlag;

        public Contact() : base(CONTACT)
        {
        }

        public void setWildCardFlag(bool w)
        {
            wildCardFlag = w;
        }

        public override SIPHeaderList getSIPHeaderList()
        {
            return new ContactList();
        }

        protected internal override string encodeBody()
        {
            // "*" replaces the whole body, so no address or parameters are written.
            return wildCardFlag ? "*" : base.encodeBody();
        }
    }
}
