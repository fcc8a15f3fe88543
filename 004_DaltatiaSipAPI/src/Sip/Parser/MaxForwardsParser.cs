using System;
using Daltatia.SipAPI.Util;
using Daltatia.SipAPI.Sip.Header;
namespace Daltatia.SipAPI.Sip.Parser
{
	/// <summary> MaxForwards header parser.
	/// 
	/// takes a message text.
	/// 
	/// <pre>
	/// MaxForwards  = "Max-Forwards" ":" 1*DIGIT
	/// </pre>
	/// 
	/// </summary>
	public class MaxForwardsParser : HeaderParser
	{
		/// <summary> Constructor - takes a message text
		/// 
		/// </summary>
		/// <param name="maxf">String to be parsed
		/// </param>
		public MaxForwardsParser(System.String maxf):base(maxf)
		{
		}
		
		/// <summary>
		/// Lets a composite parser share one Lexer and its position with this header parser.
		/// </summary>
		protected internal MaxForwardsParser(Lexer lexer):base(lexer)
		{
		}

		/// <summary> parse the text into the MaxForwards header, that
		/// implements the MaxForwardsHeader interface.
		/// <pre>
		/// MaxForwards  = "Max-Forwards" ":" 1*DIGIT
		/// </pre>
		/// </summary>
		public override SIPHeader parse()
		{
			try 
			{
				MaxForwards maxf = new MaxForwards();
				// Consumes the header name and colon; a different header name fails here before
				// any digits are read.
				headerName(TokenTypes.MAX_FORWARDS);
					
				System.String number = lexer.number();
				// Int32.Parse rejects values above int.MaxValue with OverflowException, which is
				// rethrown as a parse error below.
				maxf.setMaxForwards(System.Int32.Parse(number));
				lexer.SPorHT();
				// The header must end at a newline after optional whitespace; trailing text makes
				// match fail.
				lexer.match('\n');
				return maxf;
			}
			catch (System.FormatException ex)
			{
				// Each numeric failure is turned into a ParseException that carries the buffer and
				// lexer position.
				throw createParseException(ex.Message);
			}
			catch (System.ArgumentException ex)
			{
				throw createParseException(ex.Message);
			}
			catch (System.OverflowException ex)
			{
				throw createParseException(ex.Message);
			}
			finally
			{
			}
		}
		
	}
}
