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
            lexer = new Lexer("command_keywordLexer", header);
        }

        protected internal HeaderParser(Lexer lexer)
        {
            this.lexer = lexer;
            this.lexer.selectLexer("command_keywordLexer");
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
            string name = lexer.getNextToken(':');
            lexer.consume(1);
            string body = lexer.getRest();
            return new ExtensionHeader(name.Trim(), body == null ? "" : body.Trim());
        }
    }
}
