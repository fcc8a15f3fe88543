namespace Daltatia.SipAPI.Sip.Parser
{

	using AddressParametersHeader = Daltatia.SipAPI.Sip.Header.AddressParametersHeader;
	using ParseException = Daltatia.SipAPI.Util.ParseException;

	/// <summary>
	/// The parser pareses the address param grammar.
	/// 
	/// 
	/// </summary>
	public class AddressParametersParser : ParametersParser
	{
		/// <param name="lexer">lexer to use.
		/// @since v1.0 </param>
		protected internal AddressParametersParser(Lexer lexer) : base(lexer)
		{
		}

		/// <param name="buffer">string containing address parameters to parse.
		/// @since v1.0 </param>
		protected internal AddressParametersParser(string buffer) : base(buffer)
		{
		}

		/// <param name="addressParametersHeader">- the parsed object to
		/// attach the parsed parameters.
		/// @since v1.0 </param>
		/// <exception cref="ParseException"> if there is an error in parsing
		/// ParseException.getErrorOffset gets the location of error. </exception>
		protected internal void parse(AddressParametersHeader addressParametersHeader)
		{

			// The address is read first and the parameters after it, because the parameters follow
			// the closing '>' or the address spec.
			this.dbg_enter("AddressParametersParser.parse");
			try
			{
				// Now parse the SIPAddress first
					/// Consume the address.
				AddressParser ap = new AddressParser(this.getLexer());
				// This shares this parser's lexer, so it advances the same input position, and it
				// leaves the lexer in its char mode.
				Daltatia.SipAPI.Sip.Address.SipAddress addr = ap.address();
				addressParametersHeader.setAddress(addr);
				// now the parameters
					base.parse(addressParametersHeader);
			}
			finally
			{
				dbg_leave("AddressParametersParser.parse");
			}
		}

	}

}
