using System;
using System.Reflection;
using Daltatia.SipAPI.Sip.Header;
using Daltatia.SipAPI.Util;

namespace Daltatia.SipAPI.Sip.Parser
{
    public class ParserFactory
    {
        /// <summary>
        /// The parser of one header line: NameMap names the header's class, and the parser of a class
        /// X is XParser; a header without one is read by HeaderParser as name and value text.
        /// </summary>
        public static HeaderParser createParser(string line)
        {
            string headerName = Lexer.getHeaderName(line);
            string headerValue = Lexer.getHeaderValue(line);
            if (headerName == null || headerValue == null)
            {
                throw new ParseException("The header name or value is null", 0);
            }
            Type headerClass = NameMap.getClassFromName(headerName);
            Type parserClass = headerClass == null ? null
                : typeof(ParserFactory).Assembly.GetType(typeof(ParserFactory).Namespace + "." + headerClass.Name + "Parser");
            if (parserClass == null || !typeof(HeaderParser).IsAssignableFrom(parserClass))
            {
                return new HeaderParser(line);
            }
            return (HeaderParser)Activator.CreateInstance(parserClass,
                BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { line }, null);
        }
    }
}
