namespace Daltatia.SipAPI.Sip.Parser
{

	using AuthenticationHeader = Daltatia.SipAPI.Sip.Header.AuthenticationHeader;
	using NameValue = Daltatia.SipAPI.Util.NameValue;
	using ParseException = Daltatia.SipAPI.Util.ParseException;

	/// <summary>
	/// Challenge Header parser.
	/// 
	/// </summary>
	public abstract class ChallengeParser : HeaderParser
	{
		/// <summary>
		/// Challenge string to parse
		/// </summary>
		/// <param name="challenge">- a String containing the challenge header.
		///  </param>
		protected ChallengeParser(string challenge) : base(challenge)
		{
		}


		/// <param name="lexer">Lexer to use.
		/// @since v1.0 </param>
		protected ChallengeParser(Lexer lexer) : base(lexer)
		{
		}

		/// <param name="header">the Authentication header to parse.
		/// @since v1.0
		/// </param>
		protected void parseParameter(AuthenticationHeader header)
		{

			try
			{
				// Uses '=' as the separator between a parameter's name and its value.
				NameValue nameValue = this.nameValue('=');
				header.setParameter(nameValue);
			}
			finally
			{
			}
		}

		/// <summary>
		///  This should be called via the constructor.
		/// </summary>
		/// <param name="header">The header object.
		/// 
		/// 
		/// @since v1.0 </param>
		public void parse(AuthenticationHeader header)
		{

			// Pick out the scheme
			this.lexer.SPorHT();
			// The scheme must be a single ID token and comes before any parameters.
			this.lexer.match(TokenTypes.ID);
			Daltatia.SipAPI.Util.Token token = lexer.getNextToken();
			this.lexer.SPorHT();
			header.setScheme(token.getTokenValue());
			// rfc 3261 section 20

				try
				{
					while (this.lexer.lookAhead(0) != '\n')
					{
						this.parseParameter(header);
						this.lexer.SPorHT();
						// Parameters end at either a line feed or the NUL end of input, so a
						// header without a trailing line feed still parses.
						if (this.lexer.lookAhead(0) == '\n' || this.lexer.lookAhead(0) == 0)
						{
							break;
						}
						// Parameters must be separated by commas. Any other separator fails here.
						this.lexer.match(TokenTypes.COMMA);
						this.lexer.SPorHT();
					}
				}
				catch (ParseException ex)
				{
					throw ex;
				}
		}
	}

}
