/*
 * Content-Disposition is a disposition type plus optional parameters.
 */
using Gen = Daltatia.SipAPI.Util.Gen;

namespace Daltatia.SipAPI.Sip.Header
{
    public class ContentDisposition : ParametersHeader
    {
        protected string dispositionType;

        public ContentDisposition() : base(CONTENT_DISPOSITION)
        {
        }

        public void setDispositionType(string dispositionType)
        {
            this.dispositionType = dispositionType;
        }

        protected internal override string encodeBody()
        {
            // With no parameters, only the type is written, with no trailing Gen.SEMICOLON.
            return parameters.isEmpty() ? dispositionType : dispositionType + Gen.SEMICOLON + parameters.encode();
        }
    }
}
