using System;
using Daltatia.SipAPI.Util;
using Daltatia.SipAPI.Sip.Header;

namespace Daltatia.SipAPI.Sip.Parser
{
	/// <summary> Mime Version Header parser
	///	<br/>
	/// takes a message text.
	/// 
	/// <pre>
	/// MIME-Version  =  "MIME-Version" HCOLON 1*DIGIT "." 1*DIGIT
	/// </pre>
	/// 
	/// </summary>
	public class MimeVersionParser : HeaderParser
	
	
	{
		/// <summary> Constructor : takes a message as input.	</summary>
		public MimeVersionParser(System.String mimeVersion):base(mimeVersion)
		{
		}
		
		/// <summary>
		/// Protected, so only subclasses can share an existing Lexer.
		/// </summary>
		protected MimeVersionParser(Lexer lexer):base(lexer)
		{
		}

		/// <summary> parse the text into the MimeVersion
		///	header, that implements the MimeVersionHeader interface.
		/// <pre>
		/// MIME-Version  =  "MIME-Version" HCOLON 1*DIGIT "." 1*DIGIT
		/// </pre>
		/// </summary>
		public override SIPHeader parse()
		{
			MimeVersion mimeVersion = new MimeVersion();
			try 
			{
				headerName(TokenTypes.MIME_VERSION);
				// The name is set explicitly because the parsed token may differ in letter case
				// from the canonical form.
				mimeVersion.setHeaderName("MIME-Version");
					
				try 
				{
					System.String major = lexer.number();
					mimeVersion.setMajorVersion(System.Int32.Parse(major));
					// Exactly one dot separates major and minor; "1" alone or "1.0.2" fails at
					// this match or at the newline match.
					lexer.match('.');
					System.String minor = lexer.number();
					mimeVersion.setMinorVersion(System.Int32.Parse(minor));
				}
				catch (System.FormatException ex)
				{
					throw createParseException(ex.Message);
				}
				catch (System.OverflowException ex)
				{
					throw createParseException(ex.Message);
				}
				catch (System.ArgumentException ex)
				{
					throw createParseException(ex.Message);
				}
				// Whitespace checks run outside the numeric try, so errors there propagate
				// unwrapped.
				lexer.SPorHT();
				lexer.match('\n');
				return mimeVersion;
			}
			finally
			{
			}
		}
	}
}
