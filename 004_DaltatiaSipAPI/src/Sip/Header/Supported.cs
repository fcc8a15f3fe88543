/*
 * Represents one option tag of a Supported header. getSIPHeaderList hands out a new SupportedList,
 * with its header name set to SUPPORTED_LIST, on every call.
 */
using System;
using Daltatia.SipAPI.Util;
using Gen = Daltatia.SipAPI.Util.Gen;

namespace Daltatia.SipAPI.Sip.Header
{
	public class Supported:SIPHeader
	{
		public const  System.String NAME = "Supported";
		protected System.String optionTag;
		
		public override SIPHeaderList getSIPHeaderList()
		{
			SupportedList supportedList = new SupportedList();
			supportedList.setHeaderName(SIPHeader.SUPPORTED_LIST);
			return supportedList;
		}
		
		/// <summary>
		/// Writes the name, a colon, then a space and the tag when one is set, and finally the line
		/// end. Without a tag the line is just the name and colon.
		/// </summary>
		public override System.String encode()
		{
			System.String retval = headerName + Gen.COLON;
			if (optionTag != null)
				retval = retval + Gen.SP + optionTag;
			retval += (Gen.EOL);
			return retval;
		}
		
		/// <summary>
		/// Returns an empty string rather than null when no tag is set.
		/// </summary>
		protected internal override System.String encodeBody()
		{
			if (optionTag == null)
				return "";
			else
				return optionTag;
		}
		
		public void  setOptionTag(System.String optionTag)
		{
			if (optionTag == null)
				throw new System.ArgumentNullException("Null optionTag");
			this.optionTag = optionTag;
		}
		
		public System.String getOptionTag()
		{
			return this.optionTag;
		}
	}
}
