namespace Daltatia.SipAPI.Sip.Parser
{
	using AuthenticationInfo = Daltatia.SipAPI.Sip.Header.AuthenticationInfo;
	using SIPHeader = Daltatia.SipAPI.Sip.Header.SIPHeader;
	using ParseException = Daltatia.SipAPI.Util.ParseException;
	using NameValue = Daltatia.SipAPI.Util.NameValue;
	/// <summary>
	/// AuthenticationInfo parser.
	/// </summary>
	public class AuthenticationInfoParser : ParametersParser
	{
		/// <summary>
		/// constructor
		/// </summary>
		/// <param name="authenticationInfo">String containing an Authentication Info header.
		///  </param>
		public AuthenticationInfoParser(string authenticationInfo) : base(authenticationInfo)
		{
		}



		/// <param name="lexer">Lexer to use.
		/// @since v1.0 </param>
		protected AuthenticationInfoParser(Lexer lexer) : base(lexer)
		{
		}
		/// <exception cref="ParseException"> if there is an error in parsing
		/// ParseException.getErrorOffset gets the location of error. </exception>
		/// <returns> an AuthenticationInfo Header. </returns>
		public override SIPHeader parse()
		{



			// The header is a comma-separated list of name=value pairs. There must be at least
			// one, and all are stored on the same header object.
			try
			{
				this.headerName(TokenTypes.AUTHENTICATION_INFO);
				AuthenticationInfo au = new AuthenticationInfo();
				au.setHeaderName(SIPHeader.AUTHENTICATION_INFO);
				this.lexer.SPorHT();
				NameValue nv = this.nameValue();
				// A repeated parameter name goes through setParameter again, so what happens to it
				// depends on the header class.
				au.setParameter(nv);
				this.lexer.SPorHT();
				while (this.lexer.lookAhead(0) == ',')
				{
					this.lexer.match(',');
					this.lexer.SPorHT();
					nv = this.nameValue();
					au.setParameter(nv);
					this.lexer.SPorHT();
				}
				// The trailing line feed is not consumed here.
				this.lexer.SPorHT();
				return au;
			}
			finally
			{
			}
		}
	}

}
