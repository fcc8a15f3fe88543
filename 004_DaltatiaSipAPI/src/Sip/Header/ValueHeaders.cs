// Headers of one value, kept as text. Those without a setter have no parser in this library: they
// are there for SIPMessage's request/response header checks and getters.
using System.Globalization;

namespace Daltatia.SipAPI.Sip.Header
{
    /// <summary>
    /// Allow stores a single method. setMethod replaces the value rather than adding to it.
    /// </summary>
    public class Allow : ExtensionHeader
    {
        public Allow() : base(ALLOW, null)
        {
        }

        public void setMethod(string method)
        {
            value = method;
        }
    }

    public class AllowEvents : ExtensionHeader
    {
        /// <summary>
        /// Like the other headers here, this one starts with a null value. The body then encodes as
        /// empty text after the name until a setter runs.
        /// </summary>
        public AllowEvents() : base(ALLOW_EVENTS, null)
        {
        }

        public void setEventType(string eventType)
        {
            value = eventType;
        }
    }

    public class ContentEncoding : ExtensionHeader
    {
        public ContentEncoding() : base(CONTENT_ENCODING, null)
        {
        }

        public void setEncoding(string encoding)
        {
            value = encoding;
        }
    }

    public class ContentLanguage : ExtensionHeader
    {
        public ContentLanguage() : base(CONTENT_LANGUAGE, null)
        {
        }

        /// <summary>
        /// The culture's Name becomes the value, so new CultureInfo("fr-FR") is written as "fr-FR".
        /// </summary>
        public void setContentLanguage(CultureInfo language)
        {
            value = language.Name;
        }
    }

    /// <summary>
    /// Expires, ErrorInfo, InReplyTo, Server, RetryAfter and Warning have no setter in this file.
    /// Through these members their value stays null, so each encodes with an empty body.
    /// </summary>
    public class Expires : ExtensionHeader
    {
        public Expires() : base(EXPIRES, null)
        {
        }
    }

    public class ErrorInfo : ExtensionHeader
    {
        public ErrorInfo() : base(ERROR_INFO, null)
        {
        }
    }

    public class InReplyTo : ExtensionHeader
    {
        public InReplyTo() : base(IN_REPLY_TO, null)
        {
        }
    }

    public class Server : ExtensionHeader
    {
        public Server() : base(SERVER, null)
        {
        }
    }

    public class RetryAfter : ExtensionHeader
    {
        public RetryAfter() : base(RETRY_AFTER, null)
        {
        }
    }

    public class Warning : ExtensionHeader
    {
        public Warning() : base(WARNING, null)
        {
        }
    }
}
