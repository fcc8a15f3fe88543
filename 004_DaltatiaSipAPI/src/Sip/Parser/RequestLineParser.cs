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
            lexer = new Lexer("method_keywordLexer", requestLine);
        }

        public RequestLine parse()
        {
            RequestLine retval = new RequestLine();
            retval.setMethod(method());
            lexer.SPorHT();
            retval.setUri(new URLParser(lexer).uriReference());
            lexer.SPorHT();
            lexer.selectLexer("request_lineLexer");
            retval.setSipVersion(sipVersion());
            lexer.SPorHT();
            lexer.match('\n');
            return retval;
        }
    }
}
