/*
 * Authentication header variant whose getSIPHeaderList returns a new ProxyAuthenticateList, given
 * a header name through setHeaderName, so several instances can be grouped.
 */
namespace Daltatia.SipAPI.Sip.Header
{
    public class ProxyAuthenticate : AuthenticationHeader
    {
        public new const string NAME = "Proxy-Authenticate";
        public override SIPHeaderList getSIPHeaderList()
        {
            ProxyAuthenticateList list = new ProxyAuthenticateList();
            list.setHeaderName(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(2880));
            return list;
        }
    }
}
