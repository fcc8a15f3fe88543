using System;
using Daltatia.SipAPI.Util;
using Daltatia.SipAPI.Sip.Header;
namespace Daltatia.SipAPI.Sip.Parser
{
	/// <summary> Organization Header parser.
	/// <br/>
	/// 
	/// This class takes a message and provides the user interface
	/// to access  parsed Organization Header header fields.
	/// 
	/// <pre>
	/// Organization  =  "Organization" HCOLON [TEXT-UTF8-TRIM]
	/// 
	/// </pre>
	/// 
	/// </summary>
	public class OrganizationParser : HeaderParser
	{
		/// <summary> Constructor - takes a message as input.
		/// 
		/// </summary>
		/// <param name="organization">Organization header
		/// </param>
		public OrganizationParser(System.String organization):base(organization)
		{
		}
		
		/// <summary>
		/// Protected, so only subclasses can share an existing Lexer.
		/// </summary>
		protected OrganizationParser(Lexer lexer):base(lexer)
		{
		}

		/// <summary> parse the Organization Header
		/// <pre>
		/// Organization  =  "Organization" HCOLON [TEXT-UTF8-TRIM]
		/// </pre>
		/// </summary>
		public override Daltatia.SipAPI.Sip.Header.SIPHeader parse()
		{
			Organization organizationHeader = new Organization();
			try 
			{
				headerName(TokenTypes.ORGANIZATION);
				organizationHeader.setHeaderName("ORGANIZATION");
				
				lexer.SPorHT();
				
				// The value is optional, so an empty remainder gives an empty organisation after
				// Trim.
				System.String rest = lexer.getRest();
							
				// Trim removes trailing whitespace and line ends that getRest leaves on the value.
				organizationHeader.setOrganization(rest.Trim());
				return organizationHeader;
			}
			finally
			{
			}
		}
		
	}
}
