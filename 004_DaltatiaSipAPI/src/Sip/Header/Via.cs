/*
 * Models one Via hop: a sent protocol, an optional sent-by host and port, and the named parameters
 * kept by ParametersHeader. The branch and received accessors read from those parameters.
 * encodeBody writes the protocol, a space and the sent-by, then adds ';' and the parameters only
 * when there are any.
 */
using Daltatia.SipAPI.Util;
using Gen = Daltatia.SipAPI.Util.Gen;

namespace Daltatia.SipAPI.Sip.Header
{
    /// <summary>
    /// One hop of a request's path: protocol, sent-by host:port and parameters (branch,
    /// received, ...).
    /// </summary>
    public class Via : ParametersHeader
    {
        protected Protocol sentProtocol;

        protected HostPort sentBy;

        public Via() : base(VIA)
        {
            sentProtocol = new Protocol();
        }

        public HostPort getSentBy()
        {
            return sentBy;
        }

        public string getBranch()
        {
            return getParameter(ParameterNames.BRANCH);
        }

        public string getReceived()
        {
            return getParameter(ParameterNames.RECEIVED);
        }

        /// <summary>
        /// Gives -1 while no sent-by is set, rather than failing.
        /// </summary>
        public int getPort()
        {
            return sentBy == null ? -1 : sentBy.getPort();
        }

        public override SIPHeaderList getSIPHeaderList()
        {
            return new ViaList();
        }

        protected internal override string encodeBody()
        {
            string retval = sentProtocol.encode() + Gen.SP + (sentBy == null ? "" : sentBy.encode());
            // With no parameters nothing follows the sent-by; with a branch set the text ends in
            // ";branch=" and its value.
            return parameters.isEmpty() ? retval : retval + Gen.SEMICOLON + parameters.encode();
        }
    }
}
