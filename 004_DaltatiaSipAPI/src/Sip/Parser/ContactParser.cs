namespace Daltatia.SipAPI.Sip.Parser
{


	using Contact = Daltatia.SipAPI.Sip.Header.Contact;
	using ContactList = Daltatia.SipAPI.Sip.Header.ContactList;
	using SIPHeader = Daltatia.SipAPI.Sip.Header.SIPHeader;
	using ParseException = Daltatia.SipAPI.Util.ParseException;

	/// <summary>
	/// ContactParser
	/// </summary>
	public class ContactParser : AddressParametersParser
	{
		/// <summary>
		/// ContactHeader string to parse
		/// </summary>
		/// <param name="contact">- a String containing the ContactHeader.
		///  </param>
		public ContactParser(string contact) : base(contact)
		{
		}


		/// <param name="lexer">Lexer to use.
		/// @since v1.0 </param>
		protected internal ContactParser(Lexer lexer) : base(lexer)
		{
		}
		/// <exception cref="ParseException"> if there is an error while parsing
		/// ParseException.getErrorOffset can be used to retrieve the ParseException location. </exception>
		/// <returns> Returns SIPHeader (ContactList object). </returns>
		public override SIPHeader parse()
		{

			// A contact is either '*' or an address with parameters, and contacts are separated by
			// commas.
			this.headerName(TokenTypes.CONTACT);
			ContactList cl = new ContactList();
			while (true)
			{
				Contact contact = new Contact();
				// Handle * case
					if (this.lexer.lookAhead(0) == '*')
				{
					this.lexer.match('*');
					// A wildcard contact has no address, and no parameters are read after it.
					contact.setWildCardFlag(true);
				}
				else
				{
            /// If not a wild card then there must be an address spec.
						this.parse(contact);
				}
				cl.add(contact);
				this.lexer.SPorHT();
				if (this.lexer.lookAhead(0) != ',')
				{
					break;
				}
				this.lexer.match(',');
				this.lexer.SPorHT();
			}
			// The line feed must follow the last contact, but it is left unconsumed.
			if (this.lexer.lookAhead(0) != '\n')
			{
				throw this.createParseException("Expecting <LF>");
			}
			else
			{
				return cl;
			}
		}
	}

}
