/*
 * Authentication-Info: parameters only, joined with Gen.COMMA by the constructor.
 */
using Gen = Daltatia.SipAPI.Util.Gen;

namespace Daltatia.SipAPI.Sip.Header
{
    /// <summary>
    /// Comma-separated name=value pairs.
    /// </summary>
    public class AuthenticationInfo : ParametersHeader
    {
        public AuthenticationInfo() : base(AUTHENTICATION_INFO)
        {
            parameters.setSeparator(Gen.COMMA);
        }

        protected internal override string encodeBody()
        {
            // Unlike AuthenticationHeader, no scheme word comes before the parameters.
            return parameters.encode();
        }
    }
}
