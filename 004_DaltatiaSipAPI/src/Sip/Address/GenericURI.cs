using Daltatia.SipAPI.Sip.Header;
using Daltatia.SipAPI.Util;

namespace Daltatia.SipAPI.Sip.Address
{
    /// <summary>
    /// A URI kept as its text ("scheme:rest"); SipUri reads the parts of sip and sips URIs.
    /// </summary>
    public class GenericURI : SIPObject
    {
        protected string uriString;

        protected string scheme;

        protected GenericURI()
        {
        }

        public GenericURI(string uriString)
        {
            int i = uriString == null ? -1 : uriString.IndexOf(':');
            if (i <= 0)
            {
                throw new ParseException("GenericURI, Bad URI format: " + uriString, 0);
            }
            this.uriString = uriString;
            scheme = uriString.Substring(0, i);
        }

        public override string encode()
        {
            return uriString;
        }
    }
}
