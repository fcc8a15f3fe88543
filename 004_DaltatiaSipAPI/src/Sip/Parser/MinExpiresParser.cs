using System;
using Daltatia.SipAPI.Util;
using Daltatia.SipAPI.Sip.Header;

namespace Daltatia.SipAPI.Sip.Parser
{
	/// <summary> MinExpires header parser.
	/// <br/>
	/// takes a message text with the MinExpires header in it and
	/// parses it map to a MinExpiresHeader object.
	/// 
	/// <pre>
	/// MinExpires  = "Min-Expires" HCOLON delta-seconds
	/// 
	/// </pre>
	/// 
	/// </summary>
	public class MinExpiresParser:HeaderParser
	{
	/// <summary> Constructor - takes the message to parse as input.	    
	/// </summary>
	/// <param name="minExpires">String to be parsed
	/// </param>
		public MinExpiresParser(System.String minExpires):base(minExpires)
		{
		}
		
		/// <summary>
		/// Protected, so only subclasses can share an existing Lexer.
		/// </summary>
		protected MinExpiresParser(Lexer lexer):base(lexer)
		{
		}

	/// <summary> parse the message into the MinExpires object.
	/// 
	/// </summary>
	/// <throws>  ParseException which signifies a parsing error. </throws>
		public override SIPHeader parse()
		{
			MinExpires minExpires = new MinExpires();
			try
			{
				headerName(TokenTypes.MIN_EXPIRES);
				// Stored upper-case as written here, unlike the canonical spelling used by other
				// headers.
				minExpires.setHeaderName("MIN-EXPIRES");
				
				// The number representing the earliest acceptable time
				// between successive REGISTERs.
				System.String number = lexer.number();
				
				try 
				{
					// Every exception from parsing, including overflow, is wrapped so callers see
					// only a parse error.
					minExpires.setExpires(System.Int32.Parse(number));
				}
				catch (System.Exception ex)
				{
	                throw createParseException(ex.Message);
				}
				
				lexer.SPorHT();
				// The value must be the last item on the line; trailing parameters are not
				// accepted.
				lexer.match('\n');
				
				return minExpires;
			}
			finally
			{
			}
		}
	}
}
