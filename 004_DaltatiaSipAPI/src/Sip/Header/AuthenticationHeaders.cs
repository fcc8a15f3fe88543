/*
 * Authorization and WWW-Authenticate share AuthenticationHeader's body and differ only in the
 * header name passed to it.
 */
namespace Daltatia.SipAPI.Sip.Header
{
    public class Authorization : AuthenticationHeader
    {
        public Authorization() : base(AUTHORIZATION)
        {
        }
    }

    public class WWWAuthenticate : AuthenticationHeader
    {
        public WWWAuthenticate() : base(WWW_AUTHENTICATE)
        {
        }
    }
}
