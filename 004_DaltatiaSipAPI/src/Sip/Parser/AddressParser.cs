namespace Daltatia.SipAPI.Sip.Parser
{

	using GenericURI = Daltatia.SipAPI.Sip.Address.GenericURI;
	using SipAddress = Daltatia.SipAPI.Sip.Address.SipAddress;
	using ParseException = Daltatia.SipAPI.Util.ParseException;

	/// <summary>
	/// This parser parses an (display name, SIPURI) pair. It handles named
	/// address as well as address specification. For named addresses, it parses the
	/// display string and for address specification, it generates a display string.
	/// It also parses ParameterAddresses which are used to specify name address
	/// parameter specification as well as address parameter specification used in
	/// the Route and other headers. 
	/// </summary>
	/// <remarks>
	///  When parsing addr-spec or name-addr constructs, applications MUST be
	///  prepared to accept an optional comment following the right- angle-
	///  bracket (">") of the "SIP" or "SIPS" URI.
	/// 
	///  Applications and proxies that require additional information about
	///  the entity referenced in the header field (for example, their name),
	///  but who do not otherwise distinguish the names of proxies or
	///  redirect servers with which they interface, SHOULD use the display-
	///  name of the address.
	///  For example:
	///  <example>
	///  Route: <sip:proxy.example.com;lr>
	///  </example>
	///
	/// 
	/// Note: the concept of display name permits support of redirection
	/// servers or proxy servers that support internationalization.
	/// 
	/// </remarks>
	public class AddressParser : Parser
	{
		/// <param name="lexer">the lexer to set.
		/// @since v1.0 </param>
		protected internal AddressParser(Lexer lexer)
		{
			// The lexer is shared with the calling parser. Switching it to the char lexer changes
			// the mode the caller sees afterwards.
			this.lexer = lexer;
			this.lexer.selectLexer("charLexer");
		}
		/// <param name="address">sip address.
		/// @since v1.0 </param>
		public AddressParser(string address)
		{
			this.lexer = new Lexer("charLexer", address);
		}

		/// <returns> a sip address.
		/// @since v1.0 </returns>
		protected internal SipAddress nameAddr()
		{

			try
			{
				// A leading '<' means a name address with no display name.
				if (this.lexer.lookAhead(0) == '<')
				{
					this.lexer.match('<');
					this.lexer.selectLexer("charLexer");
					this.lexer.SPorHT();
					URLParser uriParser = new URLParser(this.lexer);
					GenericURI uri = uriParser.uriReference();
						SipAddress addr = new SipAddress();
					addr.setAddressType(SipAddress.NAME_ADDR);
					addr.setURI(uri);
					this.lexer.SPorHT();
					this.lexer.match('>');
					return addr;
				}
				else
				{

					SipAddress addr = new SipAddress();
					addr.setAddressType(SipAddress.NAME_ADDR);
					/// We need to deal with two cases: Tokens and Quoted Strings
					/// We basically read until we get to a '<'
					string displayName = null;
					// A quoted display name is read as a quoted string. Otherwise every character
					// up to '<' is taken, including spaces inside the name.
					if (this.lexer.lookAhead(0) == '\"')
					{
						displayName = this.lexer.quotedString();
						this.lexer.SPorHT();
					}
					else
					{
						displayName = this.lexer.getNextToken('<');
					}
					/// Getting rid of the trailing white space and assigning
					/// the display name.
					addr.setDisplayName(displayName.Trim());
					this.lexer.match('<');
					this.lexer.SPorHT();
					URLParser uriParser = new URLParser(this.lexer);
					GenericURI uri = uriParser.uriReference();

					addr.setAddressType(SipAddress.NAME_ADDR);
					addr.setURI(uri);
					this.lexer.SPorHT();
					this.lexer.match('>');
					return addr;
				}

			}
			finally
			{
			}
		}

		/// <returns> a sip address from the lexer.
		/// @since v1.0 </returns>
		public SipAddress address()
		{

			SipAddress add = null;
			/// Skip to one of the following: An '<' for name address
			/// A '"' for a display name or a ':' for a sip address specification
			try
			{
				// Scans ahead without consuming anything to decide the form. The first '<' or '"'
				// selects a name address, and the first ':' or '/' selects a bare address spec.
				int k = 0;
				while (this.lexer.hasMoreChars())
				{
					if (this.lexer.lookAhead(k) == '<' || this.lexer.lookAhead(k) == '\"' || this.lexer.lookAhead(k) == ':' || this.lexer.lookAhead(k) == '/')
					{
						break;
					}
					else if (this.lexer.lookAhead(k) == '\0')
					{
						// A NUL in the lookahead means the input ran out before any deciding
						// character.
						throw this.createParseException("unexpected EOL");
					}
					k++;
				}
				// The lookahead stays at offset k only for this decision. nameAddr and the URL
				// parser both start again from the current position.
				if (this.lexer.lookAhead(k) == '<' || this.lexer.lookAhead(k) == '\"')
				{
					add = this.nameAddr();
				}
				else if (this.lexer.lookAhead(k) == ':' || this.lexer.lookAhead(k) == '/')
				{
						/// Aha , a SIP URL specification
					add = new SipAddress();
					URLParser uriParser = new URLParser(this.lexer);
					GenericURI uri = uriParser.uriReference();
					add.setAddressType(SipAddress.ADDRESS_SPEC);
					add.setURI(uri);
				}
				else
				{
					// This is reached when the input ends before any of the four deciding
					// characters appears.
					throw this.createParseException("bad address spec");
				}
				return add;
			}
			finally
			{
			}

		}
	}
}
