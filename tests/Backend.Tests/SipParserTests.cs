/*
 * Exercises the SIP library directly, without the running service: the character tokenizer,
 * building and encoding a To header, keeping Content-Length in step with a request body, and
 * parsing address text. Each test builds its objects and compares encode() output or parse results
 * with exact strings, so any change in spacing, parameter order or line endings shows up.
 */
using Daltatia.SipAPI.Sip.Address;
using Daltatia.SipAPI.Sip.Header;
using Daltatia.SipAPI.Sip.Message;
using Daltatia.SipAPI.Sip.Parser;
using Daltatia.SipAPI.Util;
using Xunit;

namespace Backend.Tests
{
    /// <summary>
    /// 004's SIP library: the tokenizer and the encoding of headers and messages, which do not rest on its
    /// hidden strings; and how far parsing SIP text goes while its keyword tables are hidden.
    /// </summary>
    public class SipParserTests
    {
        [Fact]
        public void TokenizerReadsAQuotedStringAndANumber()
        {
            // The input holds a quoted string with escaped quotes, two spaces, a number and a
            // semicolon. Each lexer call starts where the previous one stopped.
            var lexer = new Lexer("charLexer", "\"Alice \\\"A\\\"\"  4711;x");
            // The outer quotes are dropped, but the backslash escapes stay as written.
            Assert.Equal("Alice \\\"A\\\"", lexer.quotedString());
            // Skips the two spaces before the number.
            lexer.SPorHT();
            Assert.Equal("4711", lexer.number());
            // number stops at the first non-digit, leaving the semicolon as the next character.
            Assert.Equal(';', lexer.lookAhead(0));

            // Without an opening quote nothing is read and null comes back, while an unclosed
            // quote throws.
            Assert.Null(new Lexer("charLexer", "x").quotedString());
            Assert.Throws<ParseException>(() => new Lexer("charLexer", "\"open").quotedString());
            // The error offset is 0 because the first character, x, is already not a digit.
            Assert.Equal(0, Assert.Throws<ParseException>(() => new Lexer("charLexer", "x1").number()).getErrorOffset());
        }

        [Fact]
        public void HeaderEncodesItself_AnAddressSpecInAngleBrackets()
        {
            var hostPort = new HostPort();
            hostPort.setHost(new Host("example.com"));
            hostPort.setPort(5070);
            var uri = new SipUri();
            uri.setScheme("sip");
            uri.setUser("alice");
            uri.setHostPort(hostPort);
            uri.setUriParameter(new NameValue("transport", "tcp"));
            var address = new SipAddress();
            address.setURI(uri);
            // ADDRESS_SPEC encodes the URI in angle brackets with no display name.
            address.setAddressType(SipAddress.ADDRESS_SPEC);
            var to = new To();
            to.setHeaderName(To.NAME);
            to.setAddress(address);
            to.setTag("1");
            to.setParameter("x", "y");
            // Setting the tag again replaces 1 with 9fx, and the encoded header keeps tag ahead of
            // x=y even though x was set between the two tags.
            to.setTag("9fx");
            Assert.Equal("To:<sip:alice@example.com:5070;transport=tcp>;tag=9fx;x=y\r\n", to.encode());

            // NAME_ADDR puts the quoted display name and a space before the bracketed URI.
            address.setAddressType(SipAddress.NAME_ADDR);
            address.setDisplayName("Alice");
            Assert.Equal("To:\"Alice\" <sip:alice@example.com:5070;transport=tcp>;tag=9fx;x=y\r\n", to.encode());
            Assert.Equal(to.encode(), ((To)to.clone()).encode());
            // A blank tag is rejected, and isHostname is true for a name but false for a dotted
            // IPv4 address.
            Assert.Throws<ParseException>(() => to.setTag(" "));
            Assert.True(hostPort.getHost().isHostname());
            Assert.False(new Host("10.0.0.1").isHostname());
        }

        [Fact]
        public void MessageKeepsContentLengthInStepWithItsBody()
        {
            var line = new RequestLine();
            line.setMethod("MESSAGE");
            line.setUri(new GenericURI("sip:bob@example.com"));
            var request = new SIPRequest();
            request.setRequestLine(line);
            // Sets the Content-Type header and the length in one step; hello gives Content-Length:
            // 5.
            request.setMessageContent("text", "plain", "hello");
            Assert.Equal("MESSAGE sip:bob@example.com SIP/2.0\r\nContent-Type: text/plain\r\nContent-Length: 5\r\n\r\nhello",
                request.encode());
            // Five characters give 6, so the length counts bytes and é takes two, as in UTF-8.
            request.setMessageContent("text", "plain", "h\u00e9llo");
            Assert.EndsWith("Content-Length: 6\r\n\r\nh\u00e9llo", request.encode());

            // After removal, the header stays at 0 with an empty body after the blank line.
            request.removeContent();
            Assert.EndsWith("Content-Length: 0\r\n\r\n", request.encode());
        }

        [Fact]
        public void AddressParsesIntoDisplayNameAndUriText()
        {
            var parser = new SIPParser();
            // The display name comes back without quotes, and the URI encodes back with its port
            // and parameter.
            var address = parser.parseAddress("\"Bob\" <sip:bob@example.com:5060;transport=udp>");
            Assert.Equal("Bob", address.getDisplayName());
            Assert.Equal("sip:bob@example.com:5060;transport=udp", address.getURI().encode());

            // Plain URI text without brackets parses as an addr-spec and encodes unchanged.
            address = parser.parseAddress("sip:bob@example.com");
            Assert.Equal(SipAddress.ADDRESS_SPEC, address.getAddressType());
            Assert.Equal("sip:bob@example.com", address.encode());
            // Text with no scheme is not an address and throws.
            Assert.Throws<ParseException>(() => parser.parseAddress("bob"));
        }
    }
}
