/*
 * Models the Subject header as one free-text value; getSIPHeaderList returns null for it.
 */
using System;
using Daltatia.SipAPI.Util;
using Gen = Daltatia.SipAPI.Util.Gen;

namespace Daltatia.SipAPI.Sip.Header
{
    public class Subject : SIPHeader
    {
        public const String NAME = "Subject";
        protected string subject;

        public override SIPHeaderList getSIPHeaderList()
        {
            return null;
        }

        protected internal override string encodeBody()
        {
            // An unset subject encodes as an empty body rather than null.
            if (subject != null)
            {
                return subject;
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Rejects null, so once set the subject is never null; an empty string is accepted.
        /// </summary>
        public void setSubject(String subject)
        {
            if (subject == null)
            {
                throw new ArgumentNullException("null subject");
            }
            this.subject = subject;
        }

        public String getSubject()
        {
            return subject;
        }
    }
}
