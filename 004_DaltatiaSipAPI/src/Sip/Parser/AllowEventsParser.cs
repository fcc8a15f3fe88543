namespace Daltatia.SipAPI.Sip.Parser
{

	using AllowEvents = Daltatia.SipAPI.Sip.Header.AllowEvents;
	using AllowEventsList = Daltatia.SipAPI.Sip.Header.AllowEventsList;
	using SIPHeader = Daltatia.SipAPI.Sip.Header.SIPHeader;
	using ParseException = Daltatia.SipAPI.Util.ParseException;
	using Token = Daltatia.SipAPI.Util.Token;

	/// <summary>
	/// AllowEventsParser parser.
	/// 
	/// 
	/// </summary>
	public class AllowEventsParser : HeaderParser
	{
		/// <summary>
		/// constructor 
		/// </summary>
		/// <param name="allowEvents">a String containing an allowEvents header value
		///  </param>
		public AllowEventsParser(string allowEvents) : base(allowEvents)
		{
		}



		/// <param name="lexer">Lexer to use.
		/// @since v1.0 </param>
		protected internal AllowEventsParser(Lexer lexer) : base(lexer)
		{
		}
		/// <exception cref="ParseException"> if there is an error in parsing the
		/// ParseException.getErrorOffset can be used to find the error location. </exception>
		/// <returns> an AllowEventsHeader class. </returns>
		public override SIPHeader parse()
		{


			// At least one event type is required, entries are separated by commas, and the header
			// must end with a line feed.
			AllowEventsList allowEventsList = new AllowEventsList();
			try
			{
				this.headerName(TokenTypes.ALLOW_EVENTS);
				AllowEvents allowEvents = new AllowEvents();
				allowEvents.setHeaderName(SIPHeader.ALLOW_EVENTS);
				this.lexer.SPorHT();
				this.lexer.match(TokenTypes.ID);
				Token t = lexer.getNextToken();
				// Only the first event gets the header name set.
				allowEvents.setEventType(t.getTokenValue());
				allowEventsList.add(allowEvents);
				this.lexer.SPorHT();
				while (this.lexer.lookAhead(0) == ',')
				{
					this.lexer.match(',');
					this.lexer.SPorHT();
					allowEvents = new AllowEvents();
					this.lexer.match(TokenTypes.ID);
					t = this.lexer.getNextToken();
					allowEvents.setEventType(t.getTokenValue());
					allowEventsList.add(allowEvents);
					this.lexer.SPorHT();
				}
				// White space before the closing line feed is tolerated. Any other trailing text
				// makes the match on '\n' fail.
				this.lexer.SPorHT();
				this.lexer.match('\n');
				return allowEventsList;
			}
			finally
			{
			}
		}
	}

}
