namespace Daltatia.SipAPI.Sip.Parser
{

	using ContentType = Daltatia.SipAPI.Sip.Header.ContentType;
	using SIPHeader = Daltatia.SipAPI.Sip.Header.SIPHeader;
	using ParseException = Daltatia.SipAPI.Util.ParseException;
	using Token = Daltatia.SipAPI.Util.Token;

	/// <summary>
	/// Parser for content type header.
	/// 
	/// </summary>
	public class ContentTypeParser : ParametersParser
	{
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="contentType">String containing a Content Type header.
		///  </param>
		public ContentTypeParser(string contentType) : base(contentType)
		{
		}



		/// <param name="lexer">Lexer to use.
		/// @since v1.0 </param>
		protected internal ContentTypeParser(Lexer lexer) : base(lexer)
		{

		}
		/// <returns> a Content Type header.
		/// @since v1.0 </returns>
		public override SIPHeader parse()
		{


			ContentType contentType = new ContentType();
			try
			{
				this.headerName(TokenTypes.CONTENT_TYPE);
				// No white space is skipped between the colon and the type, or around the slash,
				// other than what headerName and the SPorHT calls consume.
				this.lexer.match(TokenTypes.ID);
				Token type = lexer.getNextToken();
				this.lexer.SPorHT();
				contentType.setContentType(type.getTokenValue());
				this.lexer.match('/');
				this.lexer.match(TokenTypes.ID);
				Token subtype = lexer.getNextToken();
				this.lexer.SPorHT();
				contentType.setContentSubType(subtype.getTokenValue());
				// Parameters are read before the closing line feed, which must follow them
				// directly.
				parse(contentType);
				this.lexer.match('\n');
			}
			finally
			{
			}
			return contentType;
		}
	}

}
