namespace Daltatia.SipAPI.Sip.Parser
{

	using CallID = Daltatia.SipAPI.Sip.Header.CallID;
	using SIPHeader = Daltatia.SipAPI.Sip.Header.SIPHeader;
	using ParseException = Daltatia.SipAPI.Util.ParseException;

	/// <summary>
	/// Parser for CallID Header. (inherits from the Header parser.)
	/// 
	/// </summary>
	/// <seealso cref= Header </seealso>
	public class CallIDParser : HeaderParser
	{
		/// <summary>
		/// Creates new CallIDParser
		/// </summary>
		/// <param name="callID">a String containing the CallID Header.
		///  </param>
		public CallIDParser(string callID) : base(callID)
		{
		}



		/// <param name="lexer">Lexer to use.
		/// @since v1.0 </param>
		protected internal CallIDParser(Lexer lexer) : base(lexer)
		{
		}
		/// <returns> a SIPHeader (CallIDList object) </returns>
		/// <exception cref="ParseException"> If there was an error parsing </exception>
		public override SIPHeader parse()
		{


			// The name and colon are matched directly rather than through headerName.
			try
			{
				/// TokenNames.CALL_ID:
				this.lexer.match(TokenTypes.CALL_ID);
				this.lexer.SPorHT();
				this.lexer.match(':');
				this.lexer.SPorHT();

				/// callID = word [ "@" word ]
					CallID callID = new CallID();
				this.lexer.SPorHT();
				// The rest of the input is taken as the call id with no check against the word "@"
				// word form, so any text is accepted. Trim removes the surrounding white space and
				// line ending.
				string cid = this.lexer.getRest();

				callID.setCallId(cid.Trim());
				return callID;
			}
			finally
			{
			}
		}
	}

}
