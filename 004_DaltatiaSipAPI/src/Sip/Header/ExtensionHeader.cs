namespace Daltatia.SipAPI.Sip.Header
{
    /// <summary>
    /// A header kept as its name and its value text: any header without a parser of its own (e.g.
    /// X-... headers), and the base of the one-value headers.
    /// </summary>
    public class ExtensionHeader : SIPHeader
    {
        protected string value;

        public ExtensionHeader(string name, string value) : base(name)
        {
            this.value = value;
        }

        /// <summary>
        /// Several headers of one name are kept together, each written on its own line.
        /// </summary>
        public override SIPHeaderList getSIPHeaderList()
        {
            return new ExtensionHeaderList(headerName);
        }

        protected internal override string encodeBody()
        {
            return value;
        }
    }
}
