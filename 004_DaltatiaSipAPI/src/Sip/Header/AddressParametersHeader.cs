using Daltatia.SipAPI.Sip.Address;
using Gen = Daltatia.SipAPI.Util.Gen;

namespace Daltatia.SipAPI.Sip.Header
{
    /// <summary>
    /// A header made of an address and parameters (From, Contact, Route, ...).
    /// </summary>
    public abstract class AddressParametersHeader : ParametersHeader
    {
        protected SipAddress address;

        protected AddressParametersHeader()
        {
        }

        protected AddressParametersHeader(string name) : base(name)
        {
        }

        public SipAddress getAddress()
        {
            return address;
        }

        public void setAddress(SipAddress address)
        {
            this.address = address;
        }

        /// <summary>
        /// A bare address spec is put in angle brackets so its own parameters stay apart from the
        /// header's.
        /// </summary>
        protected internal override string encodeBody()
        {
            if (address == null)
            {
                return null;
            }
            string body = address.getAddressType() == SipAddress.ADDRESS_SPEC
                ? Gen.LESS_THAN + address.encode() + Gen.GREATER_THAN
                : address.encode();
            return parameters.isEmpty() ? body : body + Gen.SEMICOLON + parameters.encode();
        }
    }
}
