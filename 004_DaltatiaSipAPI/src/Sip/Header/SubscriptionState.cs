/*
 * Models the Subscription-State header: a state value plus optional reason, expires and
 * retry-after parts, then any generic parameters inherited from ParametersHeader. The setters
 * validate their input, and encodeBody assembles the parts in a fixed order.
 */
using System;
using Daltatia.SipAPI.Util;
using Gen = Daltatia.SipAPI.Util.Gen;

namespace Daltatia.SipAPI.Sip.Header
{
    public class SubscriptionState : ParametersHeader
    {
        public const string NAME = "Subscription-State";

        protected int expires;
        protected int retryAfter;
        protected string reasonCode;
        protected string state;

        public override SIPHeaderList getSIPHeaderList()
        {
            return null;
        }


        /// <summary>
        /// Zero and negative values throw ArgumentException, so any value set here is at least 1.
        /// setRetryAfter applies the same rule.
        /// </summary>
        public void setExpires(int expires)
        {
            if (expires <= 0)
            {
                throw new ArgumentException("invalid argument");
            }
            this.expires = expires;

        }

        public int getExpires()
        {
            return expires;
        }

        public void setRetryAfter(int retryAfter)
        {
            if (retryAfter <= 0)
            {
                throw new ArgumentException("retry after specified");
            }
            this.retryAfter = retryAfter;
        }

        public int getRetryAfter()
        {
            return retryAfter;
        }

        public string getReasonCode()
        {
            return reasonCode;
        }

        /// <summary>
        /// Null is rejected. An empty string is stored and would be encoded as an empty reason
        /// value.
        /// </summary>
        public void setReasonCode(string reasonCode)
        {
            if (reasonCode==null)

            {
                throw new ArgumentNullException("bad reason");
            }

            this.reasonCode = reasonCode;
        }

        public string getState()
        {
            return state;
        }

        public void setState(string state)
        {
            if (state==null)
            {
                throw new ArgumentNullException("null state arg");
            }
            this.state = state;
        }

        /// <summary>
        /// Parts are written in a fixed order: state, reason, expires, retry-after, then the other
        /// parameters. The reason code is written as the reason parameter after the ';'.
        /// </summary>
        protected internal override string encodeBody()
        { 
            // Example: state "terminated" with reason "timeout" gives terminated, SEMICOLON,
            // "reason", EQUALS, timeout. The expires and retry-after parts follow unless those
            // fields hold -1.
            string retval = ""; 
            if  (state != null) {
                retval += state; 
            }
            if  (reasonCode != null) 
                retval += Gen.SEMICOLON + "reason" + Gen.EQUALS + reasonCode;
            // -1 marks an absent value; any other value is written as a named parameter.
            if  (expires != -1)
                retval += Gen.SEMICOLON + Gen.EXPIRES + Gen.EQUALS + expires.ToString();
            if  (retryAfter != -1)
                retval += Gen.SEMICOLON + Gen.RETRY_AFTER + Gen.EQUALS + retryAfter.ToString();
            // Generic parameters come last, after their own SEMICOLON.
            if  (!parameters.isEmpty())
                retval += Gen.SEMICOLON + parameters.encode();
            return retval; 
        }
    }
}
