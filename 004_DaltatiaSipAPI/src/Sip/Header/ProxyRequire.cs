/*
 * Header that holds one option tag and writes it as the body. getSIPHeaderList supplies a new
 * named ProxyRequireList, so several option tags can be gathered as separate entries in one list.
 */
namespace Daltatia.SipAPI.Sip.Header
{
    using System;
    public class ProxyRequire : SIPHeader
    {
        public const string NAME = "Proxy-Require";
        protected string optionTag;
        public override SIPHeaderList getSIPHeaderList()
        {
            ProxyRequireList list = new ProxyRequireList();
            list.setHeaderName(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(2724));
            return list;
        }
        protected internal override string encodeBody()
        {
            return this.optionTag;
        }
        /// <summary>
        /// A null tag is rejected, but a fresh instance has no tag, so encodeBody returns null
        /// until this has been called.
        /// </summary>
        public void setOptionTag(string optionTag)
        {
            if (optionTag == null)
            {
                throw new System.ArgumentNullException(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(12670));
            }
            this.optionTag = optionTag;
        }
        public string getOptionTag()
        {
            return optionTag;
        }
    }
}
