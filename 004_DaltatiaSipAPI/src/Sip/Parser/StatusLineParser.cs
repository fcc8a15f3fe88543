/*
 * Reads a status line into a StatusLine: the version, a numeric status code, and the rest of the
 * line as the reason phrase.
 */
using Daltatia.SipAPI.Sip.Header;

namespace Daltatia.SipAPI.Sip.Parser
{
    /// <summary>
    /// Reads a status line: SIP-Version SP Status-Code SP Reason-Phrase.
    /// </summary>
    public class StatusLineParser : Parser
    {
        public StatusLineParser(string statusLine)
        {
            lexer = new Lexer(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(3302), statusLine);
        }

        public StatusLine parse()
        {
            StatusLine retval = new StatusLine();
            retval.setSipVersion(sipVersion());
            lexer.SPorHT();
            try
            {
                // number() makes sure at least one digit is present, so only overflow can fail
                // here; for example 99999999999 is beyond the int range and is reported as a
                // ParseException.
                retval.setStatusCode(int.Parse(lexer.number()));
            }
            catch (System.OverflowException ex)
            {
                throw createParseException(ex.Message);
            }
            lexer.SPorHT();
            string rest = lexer.getRest();
            // The rest still ends with the '\n' SIPParser adds, and Trim drops it: "OK\n" becomes
            // "OK".
            retval.setReasonPhrase(rest == null ? null : rest.Trim());
            return retval;
        }
    }
}
