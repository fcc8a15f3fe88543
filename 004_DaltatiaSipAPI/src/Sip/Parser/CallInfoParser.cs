namespace Daltatia.SipAPI.Sip.Parser
{

	using CallInfo = Daltatia.SipAPI.Sip.Header.CallInfo;
	using CallInfoList = Daltatia.SipAPI.Sip.Header.CallInfoList;
	using SIPHeader = Daltatia.SipAPI.Sip.Header.SIPHeader;
	using GenericURI = Daltatia.SipAPI.Sip.Address.GenericURI;
	using ParseException = Daltatia.SipAPI.Util.ParseException;

	/// <summary>
	/// CallInfo Header parser.
	/// </summary>
	public class CallInfoParser : ParametersParser
	{
		/// <summary>
		/// constructor
		/// </summary>
		/// <param name="callInfo">String containing a Call Info Header.
		///  </param>
		public CallInfoParser(string callInfo) : base(callInfo)
		{
		}



		/// <param name="lexer">Lexer to use.
		/// @since v1.0 </param>
		protected CallInfoParser(Lexer lexer) : base(lexer)
		{

		}
		/// <exception cref="ParseException"> if there is an error in parsing
		/// ParseException.getErrorOffset can be used to retrieve the error location </exception>
		/// <returns> a CallInfo Header.
		/// @since v1.0 </returns>
		public override SIPHeader parse()
		{


			// Each entry is a '<' URI '>' with optional parameters, and entries are collected
			// until the line feed, which is not consumed.
			CallInfoList callInfoList = new CallInfoList();
			try
			{
				this.headerName(TokenTypes.CALL_INFO);
				while (this.lexer.lookAhead(0) != '\n')
				{
					CallInfo callInfo = new CallInfo();
					callInfo.setHeaderName(SIPHeader.CALL_INFO);
					this.lexer.SPorHT();
					// A URI without angle brackets is rejected by this match.
					this.lexer.match('<');
					URLParser urlParser = new URLParser(this.lexer);
					GenericURI uri = urlParser.uriReference();
					callInfo.setInfo(uri);
					this.lexer.match('>');
					this.lexer.SPorHT();
					parse(callInfo);
					callInfoList.add(callInfo);
					// Entries after a comma are parsed the same way but are not given the header
					// name.
					while (this.lexer.lookAhead(0) == ',')
					{
						this.lexer.match(',');
						this.lexer.SPorHT();
						callInfo = new CallInfo();
						this.lexer.SPorHT();
						this.lexer.match('<');
						urlParser = new URLParser(this.lexer);
						uri = urlParser.uriReference();
						callInfo.setInfo(uri);
						this.lexer.match('>');
						this.lexer.SPorHT();
						parse(callInfo);
						callInfoList.add(callInfo);
					}
				}
				return callInfoList;
			}
			finally
			{
			}
		}
	}

}
