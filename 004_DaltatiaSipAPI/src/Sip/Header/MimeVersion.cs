/*
 * MIME-Version stores its major and minor numbers separately.
 */
namespace Daltatia.SipAPI.Sip.Header
{
    public class MimeVersion : SIPHeader
    {
        protected int minorVersion;

        protected int majorVersion;

        public MimeVersion() : base(MIME_VERSION)
        {
        }

        public void setMajorVersion(int majorVersion)
        {
            this.majorVersion = majorVersion;
        }

        public void setMinorVersion(int minorVersion)
        {
            this.minorVersion = minorVersion;
        }

        protected internal override string encodeBody()
        {
            // 1 and 0 give "1.0"; with neither set, the result is "0.0". Neither number is
            // range-checked.
            return majorVersion + "." + minorVersion;
        }
    }
}
