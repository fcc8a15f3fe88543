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
				return Gen.SIP_VERSION_STRING;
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
				if (meth.getTokenType() == TokenTypes.ACK || meth.getTokenType() == TokenTypes.BYE || meth.getTokenType() == TokenTypes.CANCEL || meth.getTokenType() == Lexer.ID || meth.getTokenType() == TokenTypes.INVITE || meth.getTokenType() == TokenTypes.OPTIONS || meth.getTokenType() == TokenTypes.REGISTER || meth.getTokenType() == TokenTypes.NOTIFY || meth.getTokenType() == TokenTypes.SUBSCRIBE || meth.getTokenType() == TokenTypes.PUBLISH || meth.getTokenType() == TokenTypes.INFO || meth.getTokenType() == TokenTypes.UPDATE || meth.getTokenType() == TokenTypes.MESSAGE || meth.getTokenType() == TokenTypes.REFER || meth.getTokenType() == TokenTypes.PRACK)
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
