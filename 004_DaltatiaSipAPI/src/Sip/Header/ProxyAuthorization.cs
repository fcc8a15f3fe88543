/*
 * Authentication header variant that returns null from getSIPHeaderList, so it has no list type
 * for grouping.
 */
namespace Daltatia.SipAPI.Sip.Header
{
    public class ProxyAuthorization : AuthenticationHeader
    {
        public new const string NAME = "Proxy-Authorization";
        public override SIPHeaderList getSIPHeaderList()
        {
            return null;
        }
    }
}
