namespace Daltatia.SipAPI.Util {
    /// <summary>
    /// Base of the parsers: the lexer they read from and the name/value rule they share.
    /// </summary>
    public abstract class ParserCore {
        protected LexerCore lexer;

        /// <summary>
        /// Reads name [separator value], the value a word or a quoted string. A name alone gives a
        /// flag parameter; a separator not followed by a value gives a null value.
        /// </summary>
        protected NameValue nameValue(char separator) {
            lexer.match(LexerCore.ID);
            Token name = lexer.getNextToken();
            lexer.SPorHT();
            if (lexer.lookAhead(0) != separator) {
                return new NameValue(name.getTokenValue(), "", true);
            }
            lexer.consume(1);
            lexer.SPorHT();
            try {
                if (lexer.lookAhead(0) == '\"') {
                    NameValue quoted = new NameValue(name.getTokenValue(), lexer.quotedString());
                    quoted.setQuotedValue();
                    return quoted;
                }
                lexer.match(LexerCore.ID);
                return new NameValue(name.getTokenValue(), lexer.getNextToken().getTokenValue());
            } catch (ParseException) {
                return new NameValue(name.getTokenValue(), null);
            }
        }

        protected NameValue nameValue() {
            return nameValue('=');
        }

        protected void dbg_enter(string rule) {
            if (Debug.parserDebug) {
                Debug.println("enter " + rule + " " + lexer.getRest());
            }
        }

        protected void dbg_leave(string rule) {
            if (Debug.parserDebug) {
                Debug.println("leave " + rule + " " + lexer.getRest());
            }
        }
    }
}
