namespace Daltatia.SipAPI.Sip.Parser
{


	using ContentEncoding = Daltatia.SipAPI.Sip.Header.ContentEncoding;
	using ContentEncodingList = Daltatia.SipAPI.Sip.Header.ContentEncodingList;
	using SIPHeader = Daltatia.SipAPI.Sip.Header.SIPHeader;
	using ParseException = Daltatia.SipAPI.Util.ParseException;
	using Token = Daltatia.SipAPI.Util.Token;

	/// <summary>
	/// ContentEncoding parser.
	/// </summary>
	public class ContentEncodingParser : HeaderParser
	{
		/// <summary>
		/// constructor
		/// </summary>
		/// <param name="contentEncoding">a String containing a ContentEncoding Header.
		///  </param>
		public ContentEncodingParser(string contentEncoding) : base(contentEncoding)
		{
		}


		/// <param name="lexer">Lexer to use.
		/// @since v1.0 </param>
		protected internal ContentEncodingParser(Lexer lexer) : base(lexer)
		{
		}

		/// <exception cref="ParseException"> if there is an error in parsing
		/// ParseException.getErrorOffset can be used to retrieve the error location </exception>
		/// <returns> a ContentEncodingList.
		/// @since v1.0 </returns>
		public override SIPHeader parse()
		{


			ContentEncodingList contentEncodingList = new ContentEncodingList();


			try
			{
				this.headerName(TokenTypes.CONTENT_ENCODING);

				// Encodings are collected until the line feed, which is left unconsumed. A single
				// header may list several encodings.
				while (this.lexer.lookAhead(0) != '\n')
				{
					ContentEncoding contentEncoding = new ContentEncoding();
					contentEncoding.setHeaderName(SIPHeader.CONTENT_ENCODING);
					this.lexer.SPorHT();
					this.lexer.match(TokenTypes.ID);
					Token token = lexer.getNextToken();
					contentEncoding.setEncoding(token.getTokenValue());
					this.lexer.SPorHT();
					contentEncodingList.add(contentEncoding);
					while (this.lexer.lookAhead(0) == ',')
					{
						// Entries after the first are not given the header name.
						contentEncoding = new ContentEncoding();
						this.lexer.match(',');
						this.lexer.SPorHT();
						this.lexer.match(TokenTypes.ID);
						// White space is skipped between the match and taking the token. Whether
						// this changes the token taken depends on the lexer.
						this.lexer.SPorHT();
						token = this.lexer.getNextToken();
						contentEncoding.setEncoding(token.getTokenValue());
						this.lexer.SPorHT();
						contentEncodingList.add(contentEncoding);

					}
				}


				return contentEncodingList;
			}
			catch (ParseException ex)
			{
				// Lexer failures are rethrown as a parse exception from this parser, with the
				// message kept.
				throw this.createParseException(ex.Message);
			}
			finally
			{
			}
		}
	}

}
