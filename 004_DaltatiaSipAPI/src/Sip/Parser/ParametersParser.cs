using System;
using Daltatia.SipAPI.Util;
using Daltatia.SipAPI.Sip.Header;
namespace Daltatia.SipAPI.Sip.Parser
{
	/// <summary> A generic parser for headers that consist of
	/// parameters.  The general syntax of the headers that this parser
	/// addresses is as follows:
	/// 
	/// *( ";" name [ "=" value ] )
	/// </summary>
	public abstract class ParametersParser : HeaderParser
	{
        /*
         * Constructor
         *
         * lexer - Lexer, loaded with source text to parse
         */
        protected internal ParametersParser(Lexer lexer):base(lexer)
		{
		}
		
		/// <summary>
		/// Subclasses pass the raw header text, which the base wraps in a Lexer.
		/// </summary>
		protected internal ParametersParser(System.String buffer):base(buffer)
		{
		}
		
		/*
		* Parse the given source text with this parser
		*
		*/
		public void  parse(ParametersHeader parametersHeader)
		{
			// Parses zero or more ";name[=value]" pairs; with no leading ';' the header is left
			// unchanged.
			lexer.SPorHT();
				
			while (lexer.lookAhead(0) == ';')
			{
				// Skips the ';' so nameValue starts at the parameter name.
				lexer.consume(1);

				// eat whitespace before the name
				lexer.SPorHT();

				// Each pair goes through setParameter, so a repeated name is handled by the
				// header's own rules.
				parametersHeader.setParameter( nameValue() );

				lexer.SPorHT();
			}
		}
	}
}
