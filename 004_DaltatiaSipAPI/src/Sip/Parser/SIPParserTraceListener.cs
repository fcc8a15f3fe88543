/*
 * Callback contract that receives a message's raw text for tracing.
 */
namespace Daltatia.SipAPI.Sip.Parser
{
    public interface SIPParserTraceListener
    {
#pragma warning disable

        void handleTrace(string messageText);
#pragma warning restore
	}
}
