namespace Daltatia.SipAPI.Sip.Parser
{

	using Allow = Daltatia.SipAPI.Sip.Header.Allow;
	using AllowList = Daltatia.SipAPI.Sip.Header.AllowList;
	using SIPHeader = Daltatia.SipAPI.Sip.Header.SIPHeader;
	using ParseException = Daltatia.SipAPI.Util.ParseException;
	using Token = Daltatia.SipAPI.Util.Token;

	/// <summary>
	/// Allow List Parser
	/// </summary>
	public class AllowParser : HeaderParser
	{
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="allow">a string containing an allow header value
		///  </param>
		public AllowParser(string allow) : base(allow)
		{
		}


		/// <param name="lexer">Lexer to use.
		/// @since v1.0 </param>
		protected internal AllowParser(Lexer lexer) : base(lexer)
		{
		}
		/// <exception cref="ParseException"> if there is an error in the parse.
		/// ParseException.getErrorOffset can be used to retrieve the error location. </exception>
		/// <returns> an AllowList. </returns>
		public override SIPHeader parse()
		{


			// At least one method is required, methods are separated by commas, and the line must
			// end with a line feed.
			AllowList allowList = new AllowList();
			try
			{
				this.headerName(TokenTypes.ALLOW);
				Allow allow = new Allow();
				allow.setHeaderName(SIPHeader.ALLOW);
				this.lexer.SPorHT();
				this.lexer.match(TokenTypes.ID);
				Token t = lexer.getNextToken();
				// The method token is stored as it appears, with no check against known methods.
				allow.setMethod(t.getTokenValue());
				allowList.add(allow);
				this.lexer.SPorHT();
				while (this.lexer.lookAhead(0) == ',')
				{
					this.lexer.match(',');
					this.lexer.SPorHT();
					allow = new Allow();
					this.lexer.match(TokenTypes.ID);
					t = this.lexer.getNextToken();
					allow.setMethod(t.getTokenValue());
					allowList.add(allow);
					this.lexer.SPorHT();
				}
				this.lexer.SPorHT();
				// Unlike some list parsers here, this one consumes the terminating line feed.
				this.lexer.match('\n');
				return allowList;
			}
			finally
			{
			}
		}
	}

}
