using Daltatia.SipAPI.Sip.Header;

namespace Daltatia.SipAPI.Sip.Parser
{
    /// <summary>
    /// Base of the header parsers. Its own parse reads any header as name and value text (an
    /// ExtensionHeader): ParserFactory uses it for headers without a parser of their own.
    /// </summary>
    public class HeaderParser : Parser
    {
        protected internal HeaderParser(string header)
        {
            lexer = new Lexer(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(1906), header);
        }

        protected internal HeaderParser(Lexer lexer)
        {
            this.lexer = lexer;
            this.lexer.selectLexer(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(1906));
        }

        /// <summary>
        /// Reads the header name (the keyword tok) and the ':' after it.
        /// </summary>
        protected void headerName(int tok)
        {
            lexer.match(tok);
            lexer.SPorHT();
            lexer.match(':');
            lexer.SPorHT();
        }

        public virtual SIPHeader parse()
        {
            string line = lexer.getRest();
            string body = Lexer.getHeaderValue(line);
            return new ExtensionHeader(Lexer.getHeaderName(line), body == null ? "" : body.Trim());
        }
    }
}
