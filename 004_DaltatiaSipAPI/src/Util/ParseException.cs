using System;

namespace Daltatia.SipAPI.Util {
    /// <summary>
    /// A syntax error in SIP text, with the offset in the parsed buffer where it was found.
    /// </summary>
    public class ParseException : Exception {
        protected int errorOffset;

        public ParseException(string message, int errorOffset) : base(message) {
            this.errorOffset = errorOffset;
        }

        public int getErrorOffset() {
            return errorOffset;
        }
    }
}
