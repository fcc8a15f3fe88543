namespace Daltatia.SipAPI.Util {
    /// <summary>
    /// One token read by the lexer: its text and its type (a keyword number from the lexer's table,
    /// LexerCore.ID for any other word, or the character itself for a separator).
    /// </summary>
    public class Token {
        protected internal string tokenValue;

        protected internal int tokenType;

        public string getTokenValue() {
            return tokenValue;
        }

        public int getTokenType() {
            return tokenType;
        }
    }
}
