namespace Daltatia.SipAPI.Util {
    /// <summary>
    /// Reads a text buffer one character at a time: ptr is the next character to read; savedPtr is
    /// where a look-ahead of whole tokens ended, so consume() can jump there.
    /// </summary>
    public class StringTokenizer {
        protected string buffer;

        protected int bufferLen;

        protected int ptr;

        protected int savedPtr;

        public StringTokenizer(string buffer) {
            this.buffer = buffer;
            bufferLen = buffer.Length;
            ptr = 0;
        }

        public bool hasMoreChars() {
            return ptr < bufferLen;
        }

        public static bool isHexDigit(char ch) {
            return isDigit(ch) || (ch >= 'a' && ch <= 'f') || (ch >= 'A' && ch <= 'F');
        }

        public static bool isAlpha(char ch) {
            if (ch <= 127) {
                return (ch >= 'a' && ch <= 'z') || (ch >= 'A' && ch <= 'Z');
            }
            return char.IsLower(ch) || char.IsUpper(ch);
        }

        public static bool isDigit(char ch) {
            if (ch <= 127) {
                return ch >= '0' && ch <= '9';
            }
            return char.IsDigit(ch);
        }

        public static bool isAlphaDigit(char ch) {
            return isAlpha(ch) || isDigit(ch);
        }

        /// <summary>
        /// The character k places ahead, or '\0' past the end of the buffer.
        /// </summary>
        public char lookAhead(int k) {
            if (ptr + k < bufferLen) {
                return buffer[ptr + k];
            }
            return '\0';
        }

        protected char getNextChar() {
            if (ptr >= bufferLen) {
                throw new ParseException(buffer + " getNextChar: End of buffer", ptr);
            }
            return buffer[ptr++];
        }

        /// <summary>
        /// Moves to where the last look-ahead of tokens ended.
        /// </summary>
        public void consume() {
            ptr = savedPtr;
        }

        public void consume(int k) {
            ptr += k;
        }

        /// <summary>
        /// The text up to (not including) delim; delim stays unread. The end of the buffer before
        /// delim is a parse error.
        /// </summary>
        public string getNextToken(char delim) {
            int startIdx = ptr;
            while (true) {
                char la = lookAhead(0);
                if (la == delim) {
                    break;
                }
                if (la == '\0') {
                    throw new ParseException(buffer + " :EOL reached before " + delim, ptr);
                }
                consume(1);
            }
            return buffer.Substring(startIdx, ptr - startIdx);
        }
    }
}
