namespace Daltatia.SipAPI.Sip.Parser
{

	using ContentLength = Daltatia.SipAPI.Sip.Header.ContentLength;
	using SIPHeader = Daltatia.SipAPI.Sip.Header.SIPHeader;
	using ParseException = Daltatia.SipAPI.Util.ParseException;

	/// <summary>
	/// ContentLength parser.
	/// 
	/// </summary>
	public class ContentLengthParser : HeaderParser
	{
		/// <summary>
		/// constructor
		/// </summary>
		/// <param name="contentLength">String containing a Content Length Header.
		///  </param>
		public ContentLengthParser(string contentLength) : base(contentLength)
		{
		}


		/// <param name="lexer">Lexer to use.
		/// @since v1.0 </param>
		protected internal ContentLengthParser(Lexer lexer) : base(lexer)
		{
		}

		/// <returns> a Content Length Header.
		/// @since v1.0 </returns>
		public override SIPHeader parse()
		{


			try
			{
				ContentLength clength = new ContentLength();
				this.headerName(TokenTypes.CONTENT_LENGTH);
				// The value must be digits. int.Parse failures are mapped to parse exceptions
				// below, so a value like "99999999999" overflows and is reported as a parse error.
				string number = this.lexer.number();
				clength.setContentLength(int.Parse(number));
				this.lexer.SPorHT();
				// The line feed must follow the number, with only white space allowed in between.
				this.lexer.match('\n');
				return clength;

			}
			catch (System.FormatException ex)
			{
				throw this.createParseException(ex.Message);
			}
			catch (System.ArgumentException e)
			{
				throw this.createParseException(e.Message);
			}
			catch (System.OverflowException e)
			{
				throw this.createParseException(e.Message);
			}
			finally
			{
			}
		}
	}
}
