using Daltatia.SipAPI.Sip.Address;
using Gen = Daltatia.SipAPI.Util.Gen;

namespace Daltatia.SipAPI.Sip.Header
{
    /// <summary>
    /// A URI in angle brackets with parameters; Alert-Info has the same form.
    /// </summary>
    public class CallInfo : ParametersHeader
    {
        protected GenericURI info;

        public CallInfo() : base(CALL_INFO)
        {
        }

        public void setInfo(GenericURI info)
        {
            this.info = info;
        }

        protected internal override string encodeBody()
        {
            string retval = Gen.LESS_THAN + info.encode() + Gen.GREATER_THAN;
            return parameters.isEmpty() ? retval : retval + Gen.SEMICOLON + parameters.encode();
        }
    }
}
