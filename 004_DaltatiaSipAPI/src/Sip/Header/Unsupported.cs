/*
 * Represents one option tag of an Unsupported header. getSIPHeaderList offers a new
 * UnsupportedList named UNSUPPORTED_LIST on every call.
 */
using System;
using Daltatia.SipAPI.Util;
using Gen = Daltatia.SipAPI.Util.Gen;

namespace Daltatia.SipAPI.Sip.Header
{
	public class Unsupported:SIPHeader
	{
		public const  System.String NAME = "Unsupported";
		protected System.String optionTag;
		
		public override SIPHeaderList getSIPHeaderList()
		{
			UnsupportedList unsupportedList = new UnsupportedList();
			unsupportedList.setHeaderName(SIPHeader.UNSUPPORTED_LIST);
			return unsupportedList;
		}
		
		/// <summary>
		/// Returns the tag as stored, so the body is null until setOptionTag runs, whereas
		/// Supported returns an empty string in that case.
		/// </summary>
		protected internal override System.String encodeBody()
		{
			return optionTag;
		}
		
		public System.String getOptionTag()
		{
			return this.optionTag;
		}
		
		public void  setOptionTag(System.String o)
		{
			if (o == null)
				throw new System.ArgumentNullException("null optionTag");
			else
				this.optionTag = o;
		}
	}
}
