using Daltatia.SipAPI.Sip.Header;
using Daltatia.SipAPI.Util;

namespace Daltatia.SipAPI.Sip.Address
{
    /// <summary>
    /// An address of a From/To/Contact-like header: a URI with an optional display name, written
    /// either as a name address ("Name" &lt;uri&gt;) or as a bare address spec (uri).
    /// </summary>
    public class SipAddress : SIPObject
    {
        public const int NAME_ADDR = 1;

        public const int ADDRESS_SPEC = 2;

        protected int addressType = NAME_ADDR;

        protected string displayName;

        protected GenericURI address;

        public int getAddressType()
        {
            return addressType;
        }

        public void setAddressType(int atype)
        {
            addressType = atype;
        }

        public string getDisplayName()
        {
            return displayName;
        }

        public void setDisplayName(string displayName)
        {
            this.displayName = displayName;
        }

        public GenericURI getURI()
        {
            return address;
        }

        public void setURI(GenericURI address)
        {
            this.address = address;
        }

        /// <summary>
        /// User, host and host:port are read from a sip URI; for any other URI they are null.
        /// </summary>
        public string getUser()
        {
            return (address as SipUri)?.getUser();
        }

        public string getHost()
        {
            return (address as SipUri)?.getHost();
        }

        public HostPort getHostPort()
        {
            return (address as SipUri)?.getHostPort();
        }

        public string getUserAtHostPort()
        {
            return address is SipUri ? ((SipUri)address).getUserAtHostPort() : address?.encode();
        }

        public override string encode()
        {
            string retval = displayName != null ? "\"" + displayName + "\" " : "";
            if (address == null)
            {
                return retval;
            }
            if (addressType == NAME_ADDR || displayName != null)
            {
                return retval + "<" + address.encode() + ">";
            }
            return retval + address.encode();
        }

        public override bool Equals(object other)
        {
            return other is SipAddress && encode() == ((SipAddress)other).encode();
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
