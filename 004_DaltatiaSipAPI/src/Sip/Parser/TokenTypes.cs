using Daltatia.SipAPI.Util;

namespace Daltatia.SipAPI.Sip.Parser
{
    /// <summary>
    /// Token numbers: the words of Lexer's keyword tables lie above LexerCore.START (Lexer.cs
    /// registers them as 2051-2121), the separators are their own character. SIP is 2051, the number
    /// Parser.sipVersion matches; the other names are numbered in the order of the library design
    /// this one follows (START + n). Which hidden word Lexer.cs files under which number cannot be
    /// read here (see the README), so only the names below are known to the code.
    /// </summary>
    public class TokenTypes
    {
        public const int START = LexerCore.START;
        public const int ID = LexerCore.ID;
        public const int COMMA = ',';

        public const int SIP = START + 3;
        public const int REGISTER = START + 4;
        public const int INVITE = START + 5;
        public const int ACK = START + 6;
        public const int BYE = START + 7;
        public const int OPTIONS = START + 8;
        public const int CANCEL = START + 9;
        public const int MIME_VERSION = START + 12;
        public const int ALERT_INFO = START + 13;
        public const int ACCEPT = START + 20;
        public const int ALLOW = START + 21;
        public const int AUTHORIZATION = START + 23;
        public const int CONTENT_LANGUAGE = START + 27;
        public const int MAX_FORWARDS = START + 31;
        public const int CONTENT_ENCODING = START + 35;
        public const int CONTENT_LENGTH = START + 36;
        public const int CONTENT_TYPE = START + 38;
        public const int CONTACT = START + 39;
        public const int CALL_ID = START + 40;
        public const int ORGANIZATION = START + 45;
        public const int CSEQ = START + 46;
        public const int ACCEPT_LANGUAGE = START + 47;
        public const int CALL_INFO = START + 51;
        public const int CONTENT_DISPOSITION = START + 52;
        public const int SUBSCRIBE = START + 53;
        public const int NOTIFY = START + 54;
        public const int SIPS = START + 57;
        public const int MIN_EXPIRES = START + 62;
        public const int AUTHENTICATION_INFO = START + 64;
        public const int ALLOW_EVENTS = START + 65;
        public const int PUBLISH = START + 67;
        public const int MESSAGE = START + 70;
        public const int INFO = START + 71;
        public const int UPDATE = START + 72;
        public const int REFER = START + 73;
        public const int PRACK = START + 74;
    }
}
