/*
 * Callback contract receiving a parse exception together with the message, header type, header
 * text and message text.
 */
using System;
using Daltatia.SipAPI.Sip.Message;

namespace Daltatia.SipAPI.Sip.Parser
{
    public interface SIPParserExceptionListener
    {
#pragma warning disable

        void handleException(
			Exception ex,
			SIPMessage sipMessage,
			Type headerClass,
			String headerText,
			String messageText);
#pragma warning restore
	}
}
