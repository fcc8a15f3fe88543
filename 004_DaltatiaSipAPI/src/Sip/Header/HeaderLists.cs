// The lists of headers of one name, each holding one header class. ExtensionHeaderList holds
// extension headers of any name, so it takes its name from the caller.
using System.Collections.Generic;
using System.Linq;

namespace Daltatia.SipAPI.Sip.Header
{
    /// <summary>
    /// Contact.getSIPHeaderList returns a new instance of this, so several Contact headers gather
    /// here.
    /// </summary>
    public class ContactList : SIPHeaderList
    {
        public ContactList() : base(typeof(Contact), SIPHeader.CONTACT)
        {
        }

        public IEnumerable<Contact> getContacts()
        {
            // Cast is lazy: entries are converted as the sequence is walked, and an entry that is
            // not a Contact throws InvalidCastException at that point.
            return hlist.Cast<Contact>();
        }
    }

    /// <summary>
    /// Each list below passes its header class and header name to SIPHeaderList. Only those two
    /// arguments set the lists apart.
    /// </summary>
    public class ViaList : SIPHeaderList
    {
        public ViaList() : base(typeof(Via), SIPHeader.VIA)
        {
        }
    }

    /// <summary>
    /// Route.getSIPHeaderList returns a new one of these.
    /// </summary>
    public class RouteList : SIPHeaderList
    {
        public RouteList() : base(typeof(Route), SIPHeader.ROUTE)
        {
        }
    }

    public class RecordRouteList : SIPHeaderList
    {
        public RecordRouteList() : base(typeof(RecordRoute), SIPHeader.RECORD_ROUTE)
        {
        }
    }

    public class ErrorInfoList : SIPHeaderList
    {
        public ErrorInfoList() : base(typeof(ErrorInfo), SIPHeader.ERROR_INFO)
        {
        }
    }

    public class ContentLanguageList : SIPHeaderList
    {
        public ContentLanguageList() : base(typeof(ContentLanguage), SIPHeader.CONTENT_LANGUAGE)
        {
        }
    }

    public class ContentEncodingList : SIPHeaderList
    {
        public ContentEncodingList() : base(typeof(ContentEncoding), SIPHeader.CONTENT_ENCODING)
        {
        }
    }

    public class CallInfoList : SIPHeaderList
    {
        public CallInfoList() : base(typeof(CallInfo), SIPHeader.CALL_INFO)
        {
        }
    }

    public class AllowList : SIPHeaderList
    {
        public AllowList() : base(typeof(Allow), SIPHeader.ALLOW)
        {
        }
    }

    public class AllowEventsList : SIPHeaderList
    {
        public AllowEventsList() : base(typeof(AllowEvents), SIPHeader.ALLOW_EVENTS)
        {
        }
    }

    public class AlertInfoList : SIPHeaderList
    {
        public AlertInfoList() : base(typeof(AlertInfo), SIPHeader.ALERT_INFO)
        {
        }
    }

    public class AcceptList : SIPHeaderList
    {
        public AcceptList() : base(typeof(Accept), SIPHeader.ACCEPT)
        {
        }
    }

    public class AcceptLanguageList : SIPHeaderList
    {
        public AcceptLanguageList() : base(typeof(AcceptLanguage), SIPHeader.ACCEPT_LANGUAGE)
        {
        }
    }

    /// <summary>
    /// This name comes from ProxyAuthenticate.NAME rather than a SIPHeader constant, as ReasonList
    /// and ProxyRequireList do with their classes.
    /// </summary>
    public class ProxyAuthenticateList : SIPHeaderList
    {
        public ProxyAuthenticateList() : base(typeof(ProxyAuthenticate), ProxyAuthenticate.NAME)
        {
        }
    }

    public class ReasonList : SIPHeaderList
    {
        public ReasonList() : base(typeof(Reason), Reason.NAME)
        {
        }
    }

    /// <summary>
    /// SUPPORTED_LIST in SIPHeader is Supported.NAME itself, so the list and the header carry one
    /// name; UnsupportedList does the same.
    /// </summary>
    public class SupportedList : SIPHeaderList
    {
        public SupportedList() : base(typeof(Supported), SIPHeader.SUPPORTED_LIST)
        {
        }
    }

    public class UnsupportedList : SIPHeaderList
    {
        public UnsupportedList() : base(typeof(Unsupported), SIPHeader.UNSUPPORTED_LIST)
        {
        }
    }

    public class ProxyRequireList : SIPHeaderList
    {
        public ProxyRequireList() : base(typeof(ProxyRequire), ProxyRequire.NAME)
        {
        }
    }

    public class ExtensionHeaderList : SIPHeaderList
    {
        /// <summary>
        /// ExtensionHeader.getSIPHeaderList passes its own headerName here, so every extension name
        /// gets a separate list, e.g. X-Foo headers go into a list named X-Foo.
        /// </summary>
        public ExtensionHeaderList(string hname) : base(typeof(ExtensionHeader), hname)
        {
        }
    }
}
