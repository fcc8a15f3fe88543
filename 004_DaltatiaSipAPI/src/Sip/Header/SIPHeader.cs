using System;
using Daltatia.SipAPI.Util;
using Gen = Daltatia.SipAPI.Util.Gen;

namespace Daltatia.SipAPI.Sip.Header
{
    /// <summary>
    /// Base of every header: its name and its body; encodes as "Name: body" and a line end.
    /// </summary>
    public abstract class SIPHeader : SIPObject
    {
        public const string ACCEPT = "Accept";
        public const string ACCEPT_LANGUAGE = "Accept-Language";
        public const string ALERT_INFO = "Alert-Info";
        public const string ALLOW = "Allow";
        public const string ALLOW_EVENTS = "Allow-Events";
        public const string AUTHENTICATION_INFO = "Authentication-Info";
        public const string AUTHORIZATION = "Authorization";
        public const string CALL_ID = "Call-ID";
        public const string CALL_INFO = "Call-Info";
        public const string CONTACT = "Contact";
        public const string CONTENT_DISPOSITION = "Content-Disposition";
        public const string CONTENT_ENCODING = "Content-Encoding";
        public const string CONTENT_LANGUAGE = "Content-Language";
        public const string CONTENT_LENGTH = "Content-Length";
        public const string CONTENT_TYPE = "Content-Type";
        public const string CSEQ = "CSeq";
        public const string DISPOSITION_TYPE = CONTENT_DISPOSITION;
        public const string DIVERSION = "Diversion";
        public const string ERROR_INFO = "Error-Info";
        public const string EXPIRES = "Expires";
        public const string FROM = "From";
        public const string IDENTITY = "Identity";
        public const string IN_REPLY_TO = "In-Reply-To";
        public const string MAX_FORWARDS = "Max-Forwards";
        public const string MIME_VERSION = "MIME-Version";
        public const string MIN_EXPIRES = "Min-Expires";
        public const string ORGANIZATION = Organization.NAME;
        public const string PRIORITY = Priority.NAME;
        public const string PROXY_AUTHORIZATION = ProxyAuthorization.NAME;
        public const string RECORD_ROUTE = RecordRoute.NAME;
        public const string RETRY_AFTER = "Retry-After";
        public const string ROUTE = "Route";
        public const string SERVER = "Server";
        public const string SUPPORTED_LIST = Supported.NAME;
        public const string UNSUPPORTED_LIST = Unsupported.NAME;
        public const string VIA = "Via";
        public const string WARNING = "Warning";
        public const string WWW_AUTHENTICATE = "WWW-Authenticate";

        protected string headerName;

        protected SIPHeader()
        {
        }

        protected SIPHeader(string hname)
        {
            headerName = hname;
        }

        public string getHeaderName()
        {
            return headerName;
        }

        public string getName()
        {
            return headerName;
        }

        public void setHeaderName(string hdrname)
        {
            headerName = hdrname;
        }

        /// <summary>
        /// The header's value as written after the name.
        /// </summary>
        public string getValue()
        {
            return encodeBody();
        }

        protected internal abstract string encodeBody();

        /// <summary>
        /// The list this header joins when a message holds several of its name, or null when it
        /// stands alone.
        /// </summary>
        public virtual SIPHeaderList getSIPHeaderList()
        {
            return null;
        }

        public override string encode()
        {
            return headerName + Gen.COLON + Gen.SP + encodeBody() + Gen.EOL;
        }

        /// <summary>
        /// Headers of one class with the same encoding are equal (GenericObject.Equals would hold for
        /// any two, and SIPMessage and SIPHeaderList find headers to remove through Equals).
        /// </summary>
        public override bool Equals(object other)
        {
            return other != null && other.GetType() == GetType() && encode() == ((SIPHeader)other).encode();
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
