/*
 * Holds a Timestamp header's time value and an optional delay, using -1 in delay to mean that no
 * delay is present.
 */
using System;
using Daltatia.SipAPI.Util;
using Gen = Daltatia.SipAPI.Util.Gen;

namespace Daltatia.SipAPI.Sip.Header
{
	public class TimeStamp:SIPHeader
	{
		public const  System.String NAME = "Timestamp";
		protected System.Single timeStamp;
		protected System.Single delay;
		
		public override SIPHeaderList getSIPHeaderList()
		{
			return null;
		}
		
		/// <summary>
		/// Both numbers are written in the invariant culture, so the decimal separator does not
		/// follow the machine's locale. Example: 54.5 with delay 0.25 gives "54.5 0.25"; after
		/// removeDelay the same header gives "54.5".
		/// </summary>
		protected internal override System.String encodeBody()
		{
			if (delay != - 1)
				return timeStamp.ToString(System.Globalization.NumberFormatInfo.InvariantInfo) + " " + delay.ToString(System.Globalization.NumberFormatInfo.InvariantInfo);
			else
				return timeStamp.ToString(System.Globalization.NumberFormatInfo.InvariantInfo);
		}
		
		public bool hasDelay()
		{
			if (delay == - 1)
				return false;
			else
				return true;
		}
		
		public void  removeDelay()
		{
			delay = - 1;
		}
		
		/// <summary>
		/// Negative values throw ArgumentException; zero is accepted.
		/// </summary>
		public void  setTimeStamp(float timeStamp)
		{
			if (timeStamp < 0.0)
				throw new System.ArgumentException("bad time stamp");
			else
				this.timeStamp = timeStamp;
		}
		
		public System.Single getTimeStamp()
		{
			return timeStamp;
		}
		
		public System.Single getDelay()
		{
			return delay;
		}
		
		/// <summary>
		/// Accepts zero or more, plus exactly -1 as the no-delay marker; any other negative value
		/// throws.
		/// </summary>
		public void  setDelay(System.Single delay)
		{
			if (delay < 0.0 && delay!=-1)
				throw new System.ArgumentException("bad delay");
			else
				this.delay = delay;
		}
	}
}
