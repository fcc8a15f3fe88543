/*
 * Address header that is encoded like RecordRoute, address type 2 again adding the delimiter pair,
 * but returns null when no address is set. It has no list type.
 */
namespace Daltatia.SipAPI.Sip.Header
{
    using Daltatia.SipAPI.Sip.Address;
    public class ReferBy : AddressParametersHeader
    {
        public new const string NAME = "Refer-By";
        public override SIPHeaderList getSIPHeaderList()
        {
            return null;
        }
        protected internal override string encodeBody()
        {
            // With no address, there is no body at all, and the parameters are not encoded either.
            if (this.address == null)
            {
                return null;
            }
            string retval = "";
            if (this.address.getAddressType() == 2)
            {
                retval = retval + oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(840);
            }
            retval += address.encode();
            if (this.address.getAddressType() == 2)
            {
                retval += oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(834);
            }
            // The parameter list is assumed to be non-null here, which the base constructors
            // provide unless setParameters replaced it.
            if (!this.parameters.isEmpty())
            {
                retval += oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(76) + this.parameters.encode();
            }
            return retval;
        }
    }
}
