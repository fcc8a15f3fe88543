/*
 * Base of the challenge and credentials headers: a scheme word followed by parameters.
 */
using Gen = Daltatia.SipAPI.Util.Gen;

namespace Daltatia.SipAPI.Sip.Header
{
    /// <summary>
    /// A challenge or credentials header: a scheme and comma-separated parameters.
    /// </summary>
    public abstract class AuthenticationHeader : ParametersHeader
    {
        protected string scheme;

        protected AuthenticationHeader()
        {
            // Both constructors switch the separator to Gen.COMMA, so subclasses built either way
            // encode their parameters comma-separated.
            parameters.setSeparator(Gen.COMMA);
        }

        protected AuthenticationHeader(string name) : base(name)
        {
            parameters.setSeparator(Gen.COMMA);
        }

        public void setScheme(string scheme)
        {
            this.scheme = scheme;
        }

        protected internal override string encodeBody()
        {
            // The scheme and the parameter list are joined by Gen.SP.
            return scheme + Gen.SP + parameters.encode();
        }
    }
}
