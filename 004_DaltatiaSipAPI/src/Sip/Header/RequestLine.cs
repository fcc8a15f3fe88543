/*
 * The request line is the first line of a request.
 */
using Daltatia.SipAPI.Sip.Address;
using Gen = Daltatia.SipAPI.Util.Gen;

namespace Daltatia.SipAPI.Sip.Header
{
    /// <summary>
    /// The first line of a request: method, request URI and SIP version.
    /// </summary>
    public class RequestLine : SIPObject
    {
        protected GenericURI uri;

        protected string method;

        /// <summary>
        /// Starts as Gen.SIP_VERSION_STRING until setSipVersion replaces it.
        /// </summary>
        protected string sipVersion = Gen.SIP_VERSION_STRING;

        public GenericURI getUri()
        {
            return uri;
        }

        public void setUri(GenericURI uri)
        {
            this.uri = uri;
        }

        public void setMethod(string method)
        {
            this.method = method;
        }

        public string getSipVersion()
        {
            return sipVersion;
        }

        public void setSipVersion(string sipVersion)
        {
            this.sipVersion = sipVersion;
        }

        public override string encode()
        {
            // setUri must run before encode, since encode calls uri.encode(). The line carries its
            // own Gen.EOL, like a header.
            return method + Gen.SP + uri.encode() + Gen.SP + sipVersion + Gen.EOL;
        }
    }
}
