/*
 * Content-Type is a type/subtype pair plus parameters; Accept inherits this form.
 */
using Gen = Daltatia.SipAPI.Util.Gen;

namespace Daltatia.SipAPI.Sip.Header
{
    public class ContentType : ParametersHeader
    {
        protected string contentType;

        protected string contentSubType;

        public ContentType() : base(CONTENT_TYPE)
        {
        }

        /// <summary>
        /// This fills both parts directly, with no checks; parameters come only through
        /// ParametersHeader.
        /// </summary>
        public ContentType(string contentType, string contentSubType) : this()
        {
            this.contentType = contentType;
            this.contentSubType = contentSubType;
        }

        public void setContentType(string contentType)
        {
            this.contentType = contentType;
        }

        public void setContentSubType(string contentSubType)
        {
            this.contentSubType = contentSubType;
        }

        public string getCharset()
        {
            // The charset is read from the parameters, so it is null unless a parameter named
            // "charset" was set.
            return getParameter("charset");
        }

        protected internal override string encodeBody()
        {
            // For "application" and "sdp" this gives application, Gen.SLASH, sdp, followed by any
            // parameters after Gen.SEMICOLON.
            string retval = contentType + Gen.SLASH + contentSubType;
            return parameters.isEmpty() ? retval : retval + Gen.SEMICOLON + parameters.encode();
        }
    }
}
