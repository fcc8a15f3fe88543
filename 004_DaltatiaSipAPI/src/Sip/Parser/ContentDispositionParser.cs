namespace Daltatia.SipAPI.Sip.Parser
{

	using ContentDisposition = Daltatia.SipAPI.Sip.Header.ContentDisposition;
	using SIPHeader = Daltatia.SipAPI.Sip.Header.SIPHeader;
	using ParseException = Daltatia.SipAPI.Util.ParseException;
	using Token = Daltatia.SipAPI.Util.Token;

	/// <summary>
	/// ContentDisposition Header.
	/// 
	/// </summary>
	public class ContentDispositionParser : ParametersParser
	{
		/// <summary>
		/// constructor
		/// </summary>
		/// <param name="contentDisposition">String containing a ContentDisposition Header.
		///  </param>
		public ContentDispositionParser(string contentDisposition) : base(contentDisposition)
		{
		}



		/// <param name="lexer">Lexer to use.
		/// @since v1.0 </param>
		protected internal ContentDispositionParser(Lexer lexer) : base(lexer)
		{

		}
		/// <returns> a ContentDispositionHeader.
		/// @since v1.0 </returns>
		public override SIPHeader parse()
		{



			try
			{
				// The header is a disposition type followed by optional parameters, and the line
				// must end with a line feed.
				this.headerName(TokenTypes.CONTENT_DISPOSITION);
				ContentDisposition contentDisposition = new ContentDisposition();
				contentDisposition.setHeaderName(SIPHeader.CONTENT_DISPOSITION);
				this.lexer.SPorHT();
				this.lexer.match(TokenTypes.ID);
				Token token = lexer.getNextToken();
				contentDisposition.setDispositionType(token.getTokenValue());
				this.lexer.SPorHT();
				// Reads any ";name=value" parameters onto the same header object.
				parse(contentDisposition);
				this.lexer.SPorHT();
				/// This is a pretty weird header so be prepared to do a lot of mop up
				/// work here.
				this.lexer.match('\n');
				return contentDisposition;
			}
			catch (ParseException ex)
			{
				// The error is rethrown as a new parse exception created by this parser, keeping
				// only the message.
				throw this.createParseException(ex.Message);
			}
			finally
			{
			}
		}
	}

}
