// Headers of an address and parameters that this library reads but does not parse itself: they are
// kept as SIPMessage's Route list and its Diversion and Identity fields.
namespace Daltatia.SipAPI.Sip.Header
{
    public class Route : AddressParametersHeader
    {
        public Route() : base(ROUTE)
        {
        }

        public override SIPHeaderList getSIPHeaderList()
        {
            return new RouteList();
        }
    }

    public class Diversion : AddressParametersHeader
    {
        public Diversion() : base(DIVERSION)
        {
        }
    }

    public class Identity : AddressParametersHeader
    {
        public Identity() : base(IDENTITY)
        {
        }
    }
}
