/*
 * Header carrying an address and parameters. encodeBody encloses the encoded address in a pair of
 * delimiter strings only when the address type is 2, then adds a separator and the parameters when
 * there are any. getSIPHeaderList supplies a named RecordRouteList so several entries can be
 * grouped.
 */
namespace Daltatia.SipAPI.Sip.Header
{
    using System.Text;
    using Daltatia.SipAPI.Sip.Address;
    public class RecordRoute : AddressParametersHeader
    {
        public new const string NAME = "Record-Route";
        public override SIPHeaderList getSIPHeaderList()
        {
            RecordRouteList list = new RecordRouteList();
            list.setHeaderName(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(3070));
            return list;
        }
        protected internal override string encodeBody()
        {
            System.Text.StringBuilder encoding = new System.Text.StringBuilder();
            // The same type test guards both the opening and the closing delimiter, so they are
            // always added as a pair. Unlike ReferBy, address is not checked for null here.
            if (address.getAddressType() == 2)
            {
                encoding.Append(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(840));
            }
            encoding.Append(address.encode());
            if (address.getAddressType() == 2)
            {
                encoding.Append(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(834));
            }
            // Any non-empty list is appended after one separator.
            if (!parameters.isEmpty())
            {
                encoding.Append(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(76) + parameters.encode());
            }
            return encoding.ToString();
        }
    }
}
