using System.Text;
using Daltatia.SipAPI.Sip.Address;
using Daltatia.SipAPI.Sip.Message;
using Daltatia.SipAPI.Util;

namespace Daltatia.SipAPI.Sip.Parser
{
    /// <summary>
    /// Reads whole SIP messages and addresses from text.
    /// </summary>
    public class SIPParser
    {
        /// <summary>
        /// A message: its first line (a status line when it starts with the SIP version, else a
        /// request line), its header lines (a line starting with a space or tab continues the one
        /// before) each added through SIPMessage.addHeader, which keeps those it cannot parse as
        /// unrecognized, and the body after the first empty line.
        /// </summary>
        public SIPMessage parse(string msgString)
        {
            string text = msgString.TrimStart('\r', '\n');
            string[] lines = text.Split('\n');
            string firstLine = lines[0].TrimEnd('\r');
            if (firstLine.Length == 0)
            {
                throw new ParseException("Empty message", 0);
            }
            SIPMessage message;
            if (firstLine.StartsWith(Gen.SIP_VERSION_STRING))
            {
                SIPResponse response = new SIPResponse();
                response.setStatusLine(new StatusLineParser(firstLine + "\n").parse());
                message = response;
            }
            else
            {
                SIPRequest request = new SIPRequest();
                request.setRequestLine(new RequestLineParser(firstLine + "\n").parse());
                message = request;
            }
            StringBuilder header = null;
            int i = 1;
            for (; i < lines.Length; i++)
            {
                string line = lines[i].TrimEnd('\r');
                if (line.Length == 0)
                {
                    break;
                }
                if (header != null && (line[0] == ' ' || line[0] == '\t'))
                {
                    header.Append(' ').Append(line.Trim());
                    continue;
                }
                if (header != null)
                {
                    message.addHeader(header.Append('\n').ToString());
                }
                header = new StringBuilder(line);
            }
            if (header != null)
            {
                message.addHeader(header.Append('\n').ToString());
            }
            if (i + 1 < lines.Length)
            {
                string body = string.Join("\n", lines, i + 1, lines.Length - i - 1);
                if (body.Length > 0)
                {
                    message.setMessageContent(body);
                }
            }
            return message;
        }

        /// <summary>
        /// An address: "Name" &lt;uri&gt;, Name &lt;uri&gt; or a bare URI.
        /// </summary>
        public SipAddress parseAddress(string address)
        {
            return new AddressParser(address).address();
        }
    }
}
