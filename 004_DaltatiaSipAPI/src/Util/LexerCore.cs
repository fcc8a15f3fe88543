using System.Collections;

namespace Daltatia.SipAPI.Util {
    /// <summary>
    /// Splits SIP text into tokens. Words are looked up, upper-cased, in the keyword table of the
    /// current lexer (tables are kept by name in lexerTables and filled by Lexer); a word that is no
    /// keyword is an ID token. Token numbers above START are words, those below are characters.
    /// </summary>
    public class LexerCore : StringTokenizer {
        public const int START = 2048;

        public const int END = START + 2048;

        public const int ID = END - 1;

        protected static Hashtable lexerTables = new Hashtable();

        protected Hashtable currentLexer;

        protected string currentLexerName;

        protected Token currentMatch;

        public LexerCore(string lexerName, string buffer) : base(buffer) {
            currentLexer = new Hashtable();
            currentLexerName = lexerName;
        }

        /// <summary>
        /// Makes the table registered under lexerName current, registering an empty one first when
        /// there is none.
        /// </summary>
        protected void addLexer(string lexerName) {
            lock (lexerTables) {
                currentLexer = (Hashtable)lexerTables[lexerName];
                if (currentLexer == null) {
                    currentLexer = new Hashtable();
                    lexerTables[lexerName] = currentLexer;
                }
            }
        }

        protected void addKeyword(string name, int value) {
            lock (lexerTables) {
                currentLexer[name] = value;
            }
        }

        public virtual void selectLexer(string lexerName) {
            currentLexerName = lexerName;
        }

        /// <summary>
        /// The token the last match(ID or keyword) read.
        /// </summary>
        public Token getNextToken() {
            return currentMatch;
        }

        /// <summary>
        /// Reads ntokens tokens without moving on; consume() then moves past them.
        /// </summary>
        public Token[] peekNextToken(int ntokens) {
            int old = ptr;
            Token[] retval = new Token[ntokens];
            for (int i = 0; i < ntokens; i++) {
                Token tok = new Token();
                if (startsId()) {
                    tok.tokenValue = ttoken();
                    object type = currentLexer[tok.tokenValue.ToUpper()];
                    tok.tokenType = type != null ? (int)type : ID;
                } else {
                    char nextChar = getNextChar();
                    tok.tokenValue = nextChar.ToString();
                    tok.tokenType = nextChar;
                }
                retval[i] = tok;
            }
            savedPtr = ptr;
            ptr = old;
            return retval;
        }

        /// <summary>
        /// Reads the expected token: ID (any word), a keyword number (a word whose table entry is that
        /// number) or a single character; anything else is a parse error.
        /// </summary>
        public Token match(int tok) {
            if (tok > START && tok < END) {
                if (!startsId()) {
                    throw new ParseException(buffer + "\nID expected", ptr);
                }
                string id = ttoken();
                if (tok != ID) {
                    object type = currentLexer[id.ToUpper()];
                    if (type == null || (int)type != tok) {
                        throw new ParseException(buffer + "\nUnexpected Token : " + id, ptr);
                    }
                }
                currentMatch = new Token();
                currentMatch.tokenValue = id;
                currentMatch.tokenType = tok;
            } else {
                char next = lookAhead(0);
                if (next != (char)tok) {
                    throw new ParseException(buffer + "\nExpecting  >>>" + (char)tok + "<<< got >>>" + next + "<<<", ptr);
                }
                consume(1);
            }
            return currentMatch;
        }

        /// <summary>
        /// Skips spaces and tabs.
        /// </summary>
        public void SPorHT() {
            char c = lookAhead(0);
            while (c == ' ' || c == '\t') {
                consume(1);
                c = lookAhead(0);
            }
        }

        public static bool isTokenChar(char c) {
            if (isAlphaDigit(c)) {
                return true;
            }
            switch (c) {
                case '-': case '.': case '!': case '%': case '*': case '_': case '+': case '`': case '\'': case '~':
                    return true;
                default:
                    return false;
            }
        }

        public bool startsId() {
            return isTokenChar(lookAhead(0));
        }

        /// <summary>
        /// Reads a word: the token characters from here on.
        /// </summary>
        public string ttoken() {
            int startIdx = ptr;
            while (hasMoreChars() && isTokenChar(lookAhead(0))) {
                consume(1);
            }
            return buffer.Substring(startIdx, ptr - startIdx);
        }

        /// <summary>
        /// Reads a quoted string and gives its text without the quotes (escapes kept as written), or
        /// null when no quote comes next. A missing closing quote is a parse error.
        /// </summary>
        public string quotedString() {
            int startIdx = ptr + 1;
            if (lookAhead(0) != '\"') {
                return null;
            }
            consume(1);
            while (true) {
                char next = getNextChar();
                if (next == '\"') {
                    break;
                }
                if (next == '\\') {
                    consume(1);
                }
            }
            return buffer.Substring(startIdx, ptr - 1 - startIdx);
        }

        /// <summary>
        /// Reads the digits from here on; no digit first is a parse error.
        /// </summary>
        public string number() {
            int startIdx = ptr;
            if (!isDigit(lookAhead(0))) {
                throw new ParseException(buffer + ": Unexpected token at " + lookAhead(0), ptr);
            }
            while (isDigit(lookAhead(0))) {
                consume(1);
            }
            return buffer.Substring(startIdx, ptr - startIdx);
        }

        /// <summary>
        /// The unread rest of the buffer, or null at its end.
        /// </summary>
        public string getRest() {
            if (ptr >= bufferLen) {
                return null;
            }
            return buffer.Substring(ptr);
        }

        public int markInputPosition() {
            return ptr;
        }

        public void rewindInputPosition(int position) {
            ptr = position;
        }

        public string getBuffer() {
            return buffer;
        }

        public int getPtr() {
            return ptr;
        }
    }
}
