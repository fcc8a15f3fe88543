using System;
using Token = Daltatia.SipAPI.Util.Token;
using Daltatia.SipAPI.Util;

namespace Daltatia.SipAPI.Sip.Parser
{
	/// <summary> Baseclass to all header parsers.
	/// 
	/// This class provides basic methods for the header parsers to
	/// operate on the SIP messages.
	/// </summary>
	public abstract class Parser : ParserCore
	{
	/// <summary> Create new ParseException.
	/// 
	/// </summary>
	/// <param name="exceptionString">message describing the exception.
	/// </param>
	/// <returns> a new parse exception containing the position
	/// of the scanner and the message passed in.
	/// </returns>
		protected internal ParseException createParseException(System.String exceptionString)
		{
			// The message embeds the whole buffer plus the pointer offset, so the failing
			// character can be found.
			return new ParseException(lexer.getBuffer() + "\nError: " + exceptionString, lexer.getPtr());
		}
		
		protected internal Lexer getLexer()
		{
			// The cast throws InvalidCastException if the lexer is a LexerCore that is not a
			// Lexer.
			return (Lexer) lexer;
		}
		
		/// <summary> Extract the SIP version from the first line
		/// 
		/// </summary>
		/// <exception cref="ParseException"> Syntax Error
		/// </exception>
		/// <returns> the SIP version field.
		/// </returns>
		protected internal System.String sipVersion()
		
		{
			// Accepts only "SIP/2.0"; the keyword check and version check give distinct error
			// messages.
			try
			{
				// The token number must be the one registered for this keyword in the lexer table,
				// or match fails first.
				if (!((Token) lexer.match(2051)).getTokenValue().Equals("SIP"))
				{
					throw createParseException("Bad SIP version");
				}
				lexer.match('/');
				// The version is read as one ID token, so "2.0" must lex as a single identifier.
				if (!((Token) lexer.match(Lexer.ID)).getTokenValue().Equals("2.0"))
				{
					throw createParseException("Bad version ");
				}
				// The constant is returned rather than the parsed text, so callers always get one
				// canonical spelling.
				return SIPConstants.SIP_VERSION_STRING;
			}
			finally
			{
			}
		}
		
		/// <summary> get the method type from the source. This is used for parsing
		/// the message first line. Method type can contain embedded white space
		/// that needs to be eaten before the token is returned.
		/// <pre>
		/// Method         =  INVITEm / ACKm / OPTIONSm / BYEm
		/// / CANCELm / REGISTERm
		/// / extension-method
		/// extension-method = token
		/// </pre>
		/// </summary>
		protected internal System.String method()
		{
			try
			{
				// Peeks without consuming, so a rejected token stays in the input for the error
				// message.
				Token meth = (Token) lexer.peekNextToken(1)[0];
				// Lexer.ID is allowed so unregistered extension methods pass as plain tokens.
				if (meth.getTokenType() == Lexer.ACK || meth.getTokenType() == Lexer.BYE || meth.getTokenType() == Lexer.CANCEL || meth.getTokenType() == Lexer.ID || meth.getTokenType() == Lexer.INVITE || meth.getTokenType() == Lexer.OPTIONS || meth.getTokenType() == Lexer.REGISTER || meth.getTokenType() == Lexer.NOTIFY || meth.getTokenType() == Lexer.SUBSCRIBE || meth.getTokenType() == Lexer.PUBLISH || meth.getTokenType() == Lexer.INFO || meth.getTokenType() == Lexer.UPDATE || meth.getTokenType() == Lexer.MESSAGE || meth.getTokenType() == Lexer.REFER || meth.getTokenType() == Lexer.PRACK)
				{
					// Consumes only after validation, leaving the pointer at the method for the
					// error report.
					lexer.consume();
					return meth.getTokenValue();
				}
				else
				{
					throw createParseException("Bad method: " + meth.getTokenValue() + " [chk method spelling]");
				}
				
			}
			finally
			{
			}
		}
	}
}
