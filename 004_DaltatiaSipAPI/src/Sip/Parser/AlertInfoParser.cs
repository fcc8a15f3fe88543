namespace Daltatia.SipAPI.Sip.Parser
{


	using AlertInfo = Daltatia.SipAPI.Sip.Header.AlertInfo;
	using AlertInfoList = Daltatia.SipAPI.Sip.Header.AlertInfoList;
	using SIPHeader = Daltatia.SipAPI.Sip.Header.SIPHeader;
	using GenericURI = Daltatia.SipAPI.Sip.Address.GenericURI;
	using ParseException = Daltatia.SipAPI.Util.ParseException;

	/// <summary>
	/// AlertInfoHeader parser.
	/// 
	/// 
	/// 
	/// </summary>
	public class AlertInfoParser : ParametersParser
	{
		/// <summary>
		/// constructor
		/// </summary>
		/// <param name="alertInfo">String containing an Alert-Info header.
		///  </param>
		public AlertInfoParser(string alertInfo) : base(alertInfo)
		{
		}



		/// <param name="lexer">Lexer to use.
		/// @since v1.0 </param>
		protected AlertInfoParser(Lexer lexer) : base(lexer)
		{

		}
		/// <exception cref="ParseException"> if there is an error in parsing
		/// ParseException.getErrorOffset can be used to retrieve error location. </exception>
		/// <returns> an AlertInfo Header. </returns>
		public override SIPHeader parse()
		{


			// Each entry is a '<' URI '>' followed by optional parameters, and the line feed that
			// ends the header is never consumed here.
			AlertInfoList alertInfoList = new AlertInfoList();
			try
			{
				this.headerName(TokenTypes.ALERT_INFO);
				while (this.lexer.lookAhead(0) != '\n')
				{
					AlertInfo alertInfo = new AlertInfo();
					alertInfo.setHeaderName(SIPHeader.ALERT_INFO);
					this.lexer.SPorHT();
					// The URI must be enclosed in angle brackets. A bare URI fails this match.
					this.lexer.match('<');
					URLParser urlParser = new URLParser(this.lexer);
					GenericURI uri = urlParser.uriReference();
					alertInfo.setAlertInfo(uri);
					this.lexer.match('>');
					this.lexer.SPorHT();
					parse(alertInfo);
					alertInfoList.add(alertInfo);
					// Comma-separated entries are handled here. The outer loop runs again only if
					// something other than a comma or a line feed follows.
					while (this.lexer.lookAhead(0) == ',')
					{
						this.lexer.match(',');
						this.lexer.SPorHT();
						// Entries after a comma are not given a header name, unlike the first one.
						alertInfo = new AlertInfo();

						this.lexer.SPorHT();
						this.lexer.match('<');
						urlParser = new URLParser(this.lexer);
						uri = urlParser.uriReference();
						alertInfo.setAlertInfo(uri);
						this.lexer.match('>');
						this.lexer.SPorHT();
						parse(alertInfo);
						alertInfoList.add(alertInfo);
					}
				}
				return alertInfoList;
			}
			finally
			{
			}
		}
	}

}
