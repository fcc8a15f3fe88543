/*
 * Base for SIP wire objects whose ToString returns encode, so printing any subclass gives its
 * encoded text.
 */
using Daltatia.SipAPI.Util;

namespace Daltatia.SipAPI.Sip.Header
{
    public abstract class SIPObject : GenericObject
    {
        public override abstract string encode();

        protected SIPObject()
        {
        }

        public override string ToString()
        {
            return encode();
        }
    }
}
