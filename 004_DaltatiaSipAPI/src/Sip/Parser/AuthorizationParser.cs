namespace Daltatia.SipAPI.Sip.Parser
{

	using AuthenticationHeader = Daltatia.SipAPI.Sip.Header.AuthenticationHeader;
	using Authorization = Daltatia.SipAPI.Sip.Header.Authorization;
	using SIPHeader = Daltatia.SipAPI.Sip.Header.SIPHeader;
	using NameValue = Daltatia.SipAPI.Util.NameValue;
	using ParseException = Daltatia.SipAPI.Util.ParseException;

	/// <summary>
	/// Parser for authorization header.
	/// 
	/// 
	/// 
	/// </summary>
	public class AuthorizationParser : ChallengeParser
	{

		/// <summary>
		/// Authorization string to parse
		/// </summary>
		/// <param name="authorization">- a String containing the authorization header.
		///  </param>
		public AuthorizationParser(string authorization) : base(authorization)
		{

		}


		/// <param name="lexer">Lexer to use.
		/// @since v1.0 </param>
		protected AuthorizationParser(Lexer lexer) : base(lexer)
		{
		}
		/// <exception cref="ParseException"> if there is an error in parsing Error location
		/// can be located via the ParseException.getErrorOffset() method. </exception>
		/// <returns> Returns SIPHeader (AuthorizationList object). </returns>
		public override SIPHeader parse()
		{

			// The scheme and the comma-separated parameters are read by the shared challenge logic
			// in ChallengeParser.
			this.dbg_enter("AuthorizationParser.Parse");
			try
			{
				this.headerName(TokenTypes.AUTHORIZATION);
				// This header name is not set explicitly here, unlike most other parsers in this
				// set.
				Authorization authorization = new Authorization();
				// Parse the challenge.
				parse(authorization);
				return authorization;
			}
			finally
			{
				dbg_leave("AuthorizationParser.Parse");
			}
		}
	}

}
