using Daltatia.SipAPI.Sip.Address;
using Daltatia.SipAPI.Util;

namespace Daltatia.SipAPI.Sip.Parser
{
    /// <summary>
    /// Reads a URI: a sip or sips URI (its scheme a keyword of the URL lexer's table) into its
    /// parts, any other as its text.
    /// </summary>
    public class URLParser : Parser
    {
        public URLParser(LexerCore lexer)
        {
            this.lexer = lexer;
            this.lexer.selectLexer(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(1162));
        }

        public GenericURI uriReference()
        {
            Token[] tokens = lexer.peekNextToken(2);
            int scheme = tokens[0].getTokenType();
            if (scheme == TokenTypes.SIP || scheme == TokenTypes.SIPS)
            {
                if (tokens[1].getTokenType() != ':')
                {
                    throw createParseException("Expecting ':'");
                }
                return sipURL(tokens[0].getTokenValue().ToLower());
            }
            try
            {
                return new GenericURI(readWhile(";/?:@&=+$,"));
            }
            catch (ParseException ex)
            {
                throw createParseException(ex.Message);
            }
        }

        /// <summary>
        /// scheme ":" [user [":" password] "@"] hostport *(";" param) ["?" header *("&" header)]
        /// </summary>
        protected SipUri sipURL(string scheme)
        {
            SipUri retval = new SipUri();
            retval.setScheme(scheme);
            // past the scheme and the ':' looked at in uriReference
            lexer.consume();
            int startOfUser = lexer.markInputPosition();
            string user = readWhile("&=+$,;?/");
            string password = null;
            if (lexer.lookAhead(0) == ':')
            {
                lexer.consume(1);
                password = readWhile("&=+$,");
            }
            if (lexer.lookAhead(0) == '@')
            {
                lexer.consume(1);
                retval.setUser(user);
                retval.setUserPassword(password);
            }
            else
            {
                // no user part: what was read is the host (and port)
                lexer.rewindInputPosition(startOfUser);
            }
            retval.setHostPort(new HostNameParser(lexer).hostPort());
            while (lexer.lookAhead(0) == ';')
            {
                lexer.consume(1);
                retval.setUriParameter(nameValue());
            }
            if (lexer.lookAhead(0) == '?')
            {
                do
                {
                    lexer.consume(1);
                    retval.setQHeader(nameValue());
                } while (lexer.lookAhead(0) == '&');
            }
            return retval;
        }

        /// <summary>
        /// Reads unreserved characters (letters, digits, -_.!~*'()), escapes (%HH) and the
        /// characters in extra.
        /// </summary>
        private string readWhile(string extra)
        {
            int startIdx = lexer.getPtr();
            while (true)
            {
                char la = lexer.lookAhead(0);
                if (la == '%' && StringTokenizer.isHexDigit(lexer.lookAhead(1)) && StringTokenizer.isHexDigit(lexer.lookAhead(2)))
                {
                    lexer.consume(3);
                }
                else if (la != '\0' && (StringTokenizer.isAlphaDigit(la) || "-_.!~*'()".IndexOf(la) >= 0 || extra.IndexOf(la) >= 0))
                {
                    lexer.consume(1);
                }
                else
                {
                    break;
                }
            }
            return lexer.getBuffer().Substring(startIdx, lexer.getPtr() - startIdx);
        }
    }
}
