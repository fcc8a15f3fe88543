/*
 * Single-valued header whose body is a priority word. It lists the four usual values as constants,
 * matching those in ParameterNames, but setPriority accepts any non-null string. No list type is
 * offered for grouping.
 */
namespace Daltatia.SipAPI.Sip.Header
{
    using System;
    public class Priority : SIPHeader
    {
        public const string NAME = "Priority";
        public const string EMERGENCY = "emergency";
        public const string URGENT = "urgent";
        public const string NORMAL = "normal";
        public const string NON_URGENT = "non-urgent";
        protected string priority;
        public override SIPHeaderList getSIPHeaderList()
        {
            return null;
        }
        protected internal override string encodeBody()
        {
            return priority;
        }
        public string getPriority()
        {
            return priority;
        }
        /// <summary>
        /// Only null is refused; a word outside the four constants is stored and encoded unchanged.
        /// </summary>
        public void setPriority(string p)
        {
            if (p == null)
            {
                throw new System.ArgumentNullException(oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(12546));
            }
            priority = p;
        }
    }
}
