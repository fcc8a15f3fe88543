using System;
using System.Text;

namespace Daltatia.SipAPI.Util {
    /**
     * HostName parser. Used to parse host name, host port and
     * host address. Extends the generic parser.
     * @see ParserCore
     * @version 1.0
     */

    public class HostNameParser : ParserCore {
        /**
         * Contructor. take a (line) buffer as a parameter. Creates and
         * initializes lexer.
         * @param hname the buffer to parse.
         */
        public HostNameParser(string hname) {
            // The parser works one character at a time.
            lexer = new LexerCore("charLexer", hname);
        }

        /**
         * Creates a HostNameParser from an exiting Lexer object. The
         * parser object can use this Lexer to recursively parse.
         * @param lexer
         */
        public HostNameParser(LexerCore lexer) {
            this.lexer = lexer;
            // A shared lexer is switched to the char lexer, so the caller's lexer stays in that
            // mode afterwards.
            this.lexer.selectLexer("charLexer");
        }

        /** Parse a domain label.
         *
         * @return the parsed domain label.
         *
         * @since v1.1
         */
        protected string domainLabel() {
            StringBuilder retval = new StringBuilder();

            while (lexer.hasMoreChars()) {
                char la = lexer.lookAhead(0);

                // Letters, digits and '-' make up a label. Any other character ends it without
                // being consumed. An empty label is returned as "".
                if (StringTokenizer.isAlpha(la)) {
                    lexer.consume(1);
                    retval.Append(la);
                } else if (StringTokenizer.isDigit(la)) {
                    lexer.consume(1);
                    retval.Append(la);
                } else if (la == '-') {
                    lexer.consume(1);
                    retval.Append(la);
                } else break;
            }

            return retval.ToString();
        }

        /**
         * Parse an IPV6 host address.
         */
        protected string ipv6Reference() {
            StringBuilder ipv6Reference = new StringBuilder();
            while (lexer.hasMoreChars()) {
                char la = lexer.lookAhead(0);
                // The brackets are kept in the result. For example, "[::1]" yields "[::1]", which
                // later encodes unchanged.
                if (StringTokenizer.isHexDigit(la)) {
                    lexer.consume(1);
                    ipv6Reference.Append(la);
                } else if (la == '.' || la == ':' || la == '[') {
                    lexer.consume(1);
                    ipv6Reference.Append(la);
                } else if (la == ']') {
                    lexer.consume(1);
                    ipv6Reference.Append(la);
                    return ipv6Reference.ToString();
                } else {
                    break;
                }
            }
            // Running out of input, or reaching a character outside the allowed set, before ']' is
            // a parse error.
            throw new ParseException(lexer.getBuffer() + " :Error parsing host", lexer.getPtr());

        }

        /** parse a host (domain name).
        *
        * @return a parsed host structure.
        *
        */
        public Host host() {

            StringBuilder retval = new StringBuilder();

            // This assumes at least one character remains, because lookAhead is called before
            // hasMoreChars.
            if (lexer.lookAhead(0) == '[')
            {
                retval.Append(ipv6Reference());
            }
            else
            {
                string label = domainLabel();

                retval.Append(label);

                // Labels separated by dots are joined. "a.b" yields "a.b", and "a..b" yields
                // "a..b" because empty labels are kept.
                while (lexer.hasMoreChars()) {
                    if (lexer.lookAhead(0) == '.') {
                        lexer.consume(1);

                        label = domainLabel();

                        retval.Append(".");
                        retval.Append(label);
                    } else break;
                }
            }

            string shost = retval.ToString();

            // An empty host means nothing was consumed, and that is reported as a parse error.
            if (shost.Equals("")) {
                throw new ParseException
                    (lexer.getBuffer() + " :Error parsing host", lexer.getPtr());
            }
            return new Host(shost);

        }

        /** parse a host port order pair.
        *
        * @return a parsed host with port structure.
        *
        * @since v1.0
        */
        public HostPort hostPort() {

            Host h = host();

            HostPort retval = new HostPort();

            retval.setHost(h);

            // The port is optional. Without a ':' the HostPort keeps port -1.
            if (lexer.hasMoreChars() && lexer.lookAhead(0) == ':') {
                lexer.consume(1);
                try {
                    string port = lexer.number();

                    // A missing, non-numeric or out-of-range number is reported as one port parse
                    // error.
                    retval.setPort(int.Parse(port));
                } catch (Exception) {
                    throw new ParseException(lexer.getBuffer() +
                        " :Error parsing port in hostPort", lexer.getPtr());
                }
            }

            return retval;

        }

    }
}
