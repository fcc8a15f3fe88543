/*
 * From is an address header whose tag is stored as the Gen.TAG parameter.
 */
using Gen = Daltatia.SipAPI.Util.Gen;

namespace Daltatia.SipAPI.Sip.Header
{
    public class From : AddressParametersHeader
    {
        public From() : base(FROM)
        {
        }

        public string getTag()
        {
            return getParameter(Gen.TAG);
        }

        public bool hasTag()
        {
            return hasParameter(Gen.TAG);
        }

        /// <summary>
        /// An empty tag is a parse error, as in To.setTag.
        /// </summary>
        public void setTag(string t)
        {
            // Whitespace-only tags are rejected too, but an accepted tag is stored untrimmed.
            if (t == null || t.Trim().Length == 0)
            {
                throw new Daltatia.SipAPI.Util.ParseException("bad tag", 0);
            }
            setParameter(Gen.TAG, t);
        }

        public string getUserAtHostPort()
        {
            // Null when no address is set; otherwise SipAddress's user@host:port, or the URI text
            // for non-sip URIs.
            return address?.getUserAtHostPort();
        }
    }
}
