/*
 * Header holding a protocol token in a field plus a parameter list that carries the cause and
 * text. encodeBody writes the protocol and then, only if there are parameters, a separator
 * followed by the encoded list. getList supplies a named ReasonList so several Reason headers can
 * be grouped.
 */
namespace Daltatia.SipAPI.Sip.Header
{
    using System.Text;
    using Daltatia.SipAPI.Util;
    public class Reason : ParametersHeader
    {
        public new const string NAME = "Reason";
        public const string TEXT = ParameterNames.TEXT;
        public const string CAUSE = ParameterNames.CAUSE;
        protected string protocol;
        public override SIPHeaderList getSIPHeaderList()
        {
            ReasonList list = new ReasonList();
            list.setHeaderName(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(2278));
            return list;
        }
        /// <summary>
        /// Goes through getParameterAsInt, so a missing or non-numeric cause returns -1.
        /// </summary>
        public int getCause()
        {
            return getParameterAsInt(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(12848));
        }
        public void setCause(int cause)
        {
            // Stores the cause as a boxed int, so getCause takes the unboxing branch instead of
            // parsing. The same looked-up name string is used here and in getCause.
            parameters.set(new Daltatia.SipAPI.Util.NameValue(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(12848), (object)cause));
        }
        public void setProtocol(string protocol)
        {
            this.protocol = protocol;
        }
        public string getProtocol()
        {
            return protocol;
        }
        public void setText(string text)
        {
            // Writes the text directly into the list without quoting it, unlike
            // setQuotedParameter.
            parameters.set(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(12862), (object)text);
        }
        public string getText()
        {
            return parameters.getParameter(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(12862));
        }
        protected internal override string encodeBody()
        {
            System.Text.StringBuilder encoding = new System.Text.StringBuilder();
            // A null protocol adds nothing, so a header with parameters but no protocol starts
            // with the separator.
            encoding.Append(protocol);
            if (parameters != null && !parameters.isEmpty())
            {
                encoding.Append(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(76)).Append(parameters.encode());
            }
            return encoding.ToString();
        }
    }
}
