/*
 * Reads a request line into a RequestLine; URLParser reads the URI from the same lexer, so the
 * position carries on to the SIP version.
 */
using Daltatia.SipAPI.Sip.Header;

namespace Daltatia.SipAPI.Sip.Parser
{
    /// <summary>
    /// Reads a request line: Method SP Request-URI SP SIP-Version.
    /// </summary>
    public class RequestLineParser : Parser
    {
        public RequestLineParser(string requestLine)
        {
            lexer = new Lexer(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(1976), requestLine);
        }

        public RequestLine parse()
        {
            RequestLine retval = new RequestLine();
            retval.setMethod(method());
            lexer.SPorHT();
            retval.setUri(new URLParser(lexer).uriReference());
            lexer.SPorHT();
            // URLParser switched the shared lexer to its own table, so another one is selected
            // before the version.
            lexer.selectLexer(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(3266));
            retval.setSipVersion(sipVersion());
            lexer.SPorHT();
            // SIPParser adds '\n' to the first line; anything but blanks after the version fails
            // this match.
            lexer.match('\n');
            return retval;
        }
    }
}
