namespace Daltatia.SipAPI.Sip.Parser
{

	using Accept = Daltatia.SipAPI.Sip.Header.Accept;
	using AcceptList = Daltatia.SipAPI.Sip.Header.AcceptList;
	using SIPHeader = Daltatia.SipAPI.Sip.Header.SIPHeader;
	using ParseException = Daltatia.SipAPI.Util.ParseException;
	using Token = Daltatia.SipAPI.Util.Token;

	/// <summary>
	/// Accept header parser.
	/// </summary>
	public class AcceptParser : ParametersParser
	{
		/// <summary>
		/// Accept string to parse
		/// </summary>
		/// <param name="accept">- a String containing the Accept header.
		/// </param>
		public AcceptParser(string accept) : base(accept)
		{

		}

		/// <param name="lexer">Lexer to use.
		/// @since v1.0
		///  </param>
		protected AcceptParser(Lexer lexer) : base(lexer)
		{
		}
		/// <exception cref="ParseException"> if there is an error in parsing
		/// ParseException.getErrorOffset gets the location of error. </exception>
		/// <returns> Returns SIPHeader (AcceptList object). </returns>
		public override SIPHeader parse()
		{


			// The first entry is required. Any further entries follow only after commas, and the
			// line feed is left unconsumed.
			AcceptList l = new AcceptList();

			try
			{

				this.headerName(TokenTypes.ACCEPT);
				/// Used as buffer
				Accept a = new Accept();
				// Only the first entry gets the header name set. Later entries are built without
				// it.
				a.setHeaderName(SIPHeader.ACCEPT);
				this.lexer.SPorHT();
				this.lexer.match(TokenTypes.ID);
				Token t = lexer.getNextToken();
				a.setContentType(t.getTokenValue());
				// Type and subtype must both be ID tokens joined by '/'. There is no white space
				// allowed before the slash.
				this.lexer.match('/');
				this.lexer.match(TokenTypes.ID);
				t = lexer.getNextToken();

				a.setContentSubType(t.getTokenValue());
				this.lexer.SPorHT();
				/// Get the parameters if there are any.
				parse(a);
				l.add(a);
				while (this.lexer.lookAhead(0) == ',')
				{
					this.lexer.match(',');
					this.lexer.SPorHT();
					a = new Accept();
					this.lexer.match(TokenTypes.ID);
					t = this.lexer.getNextToken();

					a.setContentType(t.getTokenValue());
					this.lexer.match('/');
					this.lexer.match(TokenTypes.ID);
					t = this.lexer.getNextToken();

					a.setContentSubType(t.getTokenValue());
					this.lexer.SPorHT();
					/// Get the parameters if there are any.
					parse(a);
					l.add(a);
				}
				return l;
			}
			finally
			{
			}
		}
	}

}
