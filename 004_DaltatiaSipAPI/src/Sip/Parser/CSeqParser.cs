namespace Daltatia.SipAPI.Sip.Parser
{

	using CSeq = Daltatia.SipAPI.Sip.Header.CSeq;
	using SIPHeader = Daltatia.SipAPI.Sip.Header.SIPHeader;
	using Debug = Daltatia.SipAPI.Util.Debug;
	using ParseException = Daltatia.SipAPI.Util.ParseException;

	/// <summary>
	/// CSeq header parser.
	/// 
	/// </summary>
	public class CSeqParser : HeaderParser
	{
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="cseq">String containing a CSEQ Header line.
		///  </param>
		public CSeqParser(string cseq) : base(cseq)
		{
		}

		/// <param name="lexer">Lexer to use.
		/// @since v1.0 </param>
		protected internal CSeqParser(Lexer lexer) : base(lexer)
		{

		}
		/// <returns> a CSeq header
		/// @since v1.0 </returns>
		public override SIPHeader parse()
		{


			try
			{
				CSeq cSeq = new CSeq();

				// The name and colon are matched directly here, so white space is allowed on both
				// sides of the colon.
				this.lexer.match(TokenTypes.CSEQ);
				this.lexer.SPorHT();
				this.lexer.match(':');
				this.lexer.SPorHT();
				string number = this.lexer.number();
				// The sequence number must fit in an int. For example, "4294967296" overflows and
				// becomes a parse error.
				cSeq.setSequenceNumber(int.Parse(number));
				this.lexer.SPorHT();
				string meth = this.method();
				cSeq.setMethod(meth);
				this.lexer.SPorHT();
				this.lexer.match('\n');
				return cSeq;
			}
			catch (System.FormatException e)
			{
				Debug.printStackTrace(e);
				// Format errors are reported with a fixed message instead of the framework's
				// message.
				throw this.createParseException("bad integer format");
			}
			catch (System.ArgumentException e)
			{
				Debug.printStackTrace(e);
				throw this.createParseException(e.Message);
			}
			catch (System.OverflowException e)
			{
				Debug.printStackTrace(e);
				throw this.createParseException(e.Message);
			}
		}
	}
}
