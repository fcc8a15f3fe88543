namespace Daltatia.SipAPI.Sip.Parser
{

	using ContentLanguage = Daltatia.SipAPI.Sip.Header.ContentLanguage;
	using ContentLanguageList = Daltatia.SipAPI.Sip.Header.ContentLanguageList;
	using SIPHeader = Daltatia.SipAPI.Sip.Header.SIPHeader;
	using ParseException = Daltatia.SipAPI.Util.ParseException;
	using Token = Daltatia.SipAPI.Util.Token;

	/// <summary>
	/// ContentLanguage Header.
	/// 
	/// </summary>
	public class ContentLanguageParser : HeaderParser
	{
		/// <summary>
		/// constructor
		/// </summary>
		/// <param name="contentLanguage">String containing a Content Language Header.
		///  </param>
		public ContentLanguageParser(string contentLanguage) : base(contentLanguage)
		{
		}


		/// <param name="lexer">Lexer to use.
		/// @since v1.0 </param>
		protected internal ContentLanguageParser(Lexer lexer) : base(lexer)
		{
		}
		/// <returns> ContentLanguageList.
		/// @since v1.0 </returns>
		public override SIPHeader parse()
		{


			// Languages are collected until the line feed, which is left unconsumed.
			ContentLanguageList contentLanguageList = new ContentLanguageList();



			try
			{
				this.headerName(TokenTypes.CONTENT_LANGUAGE);

				while (this.lexer.lookAhead(0) != '\n')
				{
					ContentLanguage contentLanguage = new ContentLanguage();
					contentLanguage.setHeaderName(SIPHeader.CONTENT_LANGUAGE);
					this.lexer.SPorHT();
					this.lexer.match(TokenTypes.ID);
					Token token = lexer.getNextToken();
					// The CultureInfo constructor throws CultureNotFoundException for a tag it
					// does not know; that exception is caught below and turned
					// into a parse exception.
					contentLanguage.setContentLanguage(new System.Globalization.CultureInfo(token.getTokenValue()));
					this.lexer.SPorHT();
					contentLanguageList.add(contentLanguage);
					while (this.lexer.lookAhead(0) == ',')
					{
						contentLanguage = new ContentLanguage();
						this.lexer.match(',');
						this.lexer.SPorHT();
						this.lexer.match(TokenTypes.ID);
						this.lexer.SPorHT();
						token = this.lexer.getNextToken();
						// The same culture lookup applies to every entry after a comma.
						contentLanguage.setContentLanguage(new System.Globalization.CultureInfo(token.getTokenValue()));
						this.lexer.SPorHT();
						contentLanguageList.add(contentLanguage);
					}
				}
				return contentLanguageList;

			}
			catch (ParseException ex)
			{
				throw this.createParseException(ex.Message);
			}
			catch (System.Globalization.CultureNotFoundException ex)
			{
				throw this.createParseException(ex.Message);
			}
			finally
			{
			}
		}
	}

}
