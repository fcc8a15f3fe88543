namespace Daltatia.SipAPI.Util {
    /// <summary>
    /// Separators and fixed texts of the SIP grammar used when encoding headers and messages.
    /// </summary>
    public class Gen {
        public const string COLON = ":";
        public const string COMMA = ",";
        public const string EOL = "\r\n";
        public const string EQUALS = "=";
        public const string GREATER_THAN = ">";
        public const string LESS_THAN = "<";
        public const string SEMICOLON = ";";
        public const string SLASH = "/";
        public const string SP = " ";
        public const string EXPIRES = "expires";
        public const string RETRY_AFTER = "retry-after";
        public const string TAG = "tag";
        public const string SIP_VERSION_STRING = "SIP/2.0";
        // Top Via branches that start with this cookie are transaction ids (RFC 3261 8.1.1.7).
        public const string BRANCH_MAGIC_COOKIE = "z9hG4bK";
    }
}
