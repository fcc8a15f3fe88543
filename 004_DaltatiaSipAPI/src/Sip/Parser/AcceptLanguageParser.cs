namespace Daltatia.SipAPI.Sip.Parser
{


	using AcceptLanguage = Daltatia.SipAPI.Sip.Header.AcceptLanguage;
	using AcceptLanguageList = Daltatia.SipAPI.Sip.Header.AcceptLanguageList;
	using SIPHeader = Daltatia.SipAPI.Sip.Header.SIPHeader;
	using ParseException = Daltatia.SipAPI.Util.ParseException;
	using Token = Daltatia.SipAPI.Util.Token;

	/// <summary>
	/// AcceptLanguage parser.
	/// 
	/// </summary>
	public class AcceptLanguageParser : HeaderParser
	{
		/// <summary>
		/// AcceptLanguage string to parse
		/// </summary>
		/// <param name="acceptLanguage">- a String containing the AcceptLanguage header.
		/// </param>
		public AcceptLanguageParser(string acceptLanguage) : base(acceptLanguage)
		{
		}

		/// <param name="lexer">Lexer to use to parse the header.
		/// @since v1.0 </param>
		protected AcceptLanguageParser(Lexer lexer) : base(lexer)
		{
		}
		/// <exception cref="ParseException"> if there is an error in parsing
		/// ParseException.getErrorOffset can be used to retrieve
		/// the error location. </exception>
		/// <returns> Returns SIPHeader (AcceptLanguageList object). </returns>
		public override SIPHeader parse()
		{

			// Each entry is one language range with optional q parameters, and entries are
			// collected until the line feed that ends the header.
			AcceptLanguageList l = new AcceptLanguageList();

			try
			{

				this.headerName(TokenTypes.ACCEPT_LANGUAGE);


				while (this.lexer.lookAhead(0) != '\n')
				{
					AcceptLanguage al = new AcceptLanguage();

					al.setHeaderName(SIPHeader.ACCEPT_LANGUAGE);

					// An entry may start with ';', so it then has q parameters but no language
					// range.
					if (lexer.lookAhead(0) != ';')
					{
						this.lexer.match(TokenTypes.ID);
						Token t = lexer.getNextToken();
						al.setLanguageRange(t.getTokenValue());

					}
					// Only a 'q' parameter is accepted after a ';'. Any other parameter name makes
					// the match below fail.
					while(this.lexer.lookAhead(0) == ';')
					{

						this.lexer.match(';');
						this.lexer.SPorHT();
						/// Have a q param.
						this.lexer.match('q');
						this.lexer.SPorHT();
						this.lexer.match('=');
						this.lexer.SPorHT();
						this.lexer.match(TokenTypes.ID);
						Token t = this.lexer.getNextToken();
						try
						{
							// The invariant number format makes the parse independent of the host
							// culture, so "0.8" always reads as eight tenths.
							float q = float.Parse(t.getTokenValue(), System.Globalization.NumberFormatInfo.InvariantInfo);
							al.setQValue(q);
						}
						catch (System.FormatException fex)
						{
							throw this.createParseException(fex.Message);
						}
						catch (System.OverflowException oex)
						{
							throw this.createParseException(oex.Message);
						}
						catch (System.ArgumentException ae)
						{
							throw this.createParseException(ae.Message);
						}
						this.lexer.SPorHT();
					}
					// The entry is added even when it has neither a range nor a q value.
					l.add(al);

					// Without a comma the loop only skips white space, so a stray character that
					// is not a line feed must be consumed by the next entry's match or the parse
					// fails.
					if (lexer.lookAhead(0) == ',')
					{
						lexer.match(',');
						lexer.SPorHT();
					}
					else
					{
						lexer.SPorHT();
					}
				}
			}
			finally
			{
			}


				return l;
		}
	}

}
