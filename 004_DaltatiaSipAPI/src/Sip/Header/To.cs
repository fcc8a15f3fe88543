/*
 * Models the To header: an address with optional parameters, chiefly the tag. encodeBody renders
 * the address, adds angle brackets when its address type is 2, then appends any parameters, and
 * encode prefixes the header name and colon. The host, display-name and user@host accessors return
 * null when no address is set. The tag accessors go through the inherited parameter list.
 */
using System;
using Daltatia.SipAPI.Util;
using Gen = Daltatia.SipAPI.Util.Gen;

namespace Daltatia.SipAPI.Sip.Header
{
    public class To : AddressParametersHeader
    {
        public const string NAME = "To";

        public override SIPHeaderList getSIPHeaderList()
        {
            return null;
        }

        /// <summary>
        /// Compares only the addresses of two headers of exactly the same runtime type; parameters
        /// such as the tag are ignored. A header with no address is never equal to anything,
        /// including itself.
        /// </summary>
        public override bool Equals(object otherHeader)
        {
            if (address == null)
            {
                return false;
            }
            if (otherHeader == null || !otherHeader.GetType().Equals(GetType()))
            {
                return false;
            }
            return ((To)otherHeader).getAddress().Equals(address);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string encode()
        {
            var retval = headerName;
            retval = retval + Gen.COLON + encodeBody() + Gen.EOL;
            return retval;
        }

        /// <summary>
        /// Returns null when there is no address. encode then writes the name and colon straight
        /// before the line end, because concatenating null adds nothing.
        /// </summary>
        protected internal override string encodeBody()
        {
            if (address == null)
            {
                return null;
            }

            string retval = "";
            // Brackets wrap only the encoded address and come before the parameters, giving
            // <address> then SEMICOLON and the parameters.
            if (address.getAddressType() == 2)
            {
                retval += Gen.LESS_THAN;
            }
            retval += address.encode();
            if (address.getAddressType() == 2)
            {
                retval += Gen.GREATER_THAN;
            }
            if (!parameters.isEmpty())
            {
                retval = retval + Gen.SEMICOLON + parameters.encode();
            }
            return retval;
        }

        public Daltatia.SipAPI.Util.HostPort getHostPort()
        {
            if (address == null)
            {
                return null;
            }
            return address.getHostPort();
        }

        public string getDisplayName()
        {
            if (address == null)
            {
                return null;
            }
            return address.getDisplayName();
        }

        /// <summary>
        /// Returns null when there is no parameter list; otherwise returns whatever getParameter
        /// gives for the tag name.
        /// </summary>
        public string getTag()
        {
            if (parameters == null)
            {
                return null;
            }
            return getParameter(Gen.TAG);
        }

        public bool hasTag()
        {
            if (parameters == null)
            {
                return false;
            }
            return hasParameter(Gen.TAG);
        }

        /// <summary>
        /// Does nothing when there is no parameter list.
        /// </summary>
        public void removeTag()
        {
            if (parameters != null)
            {
                parameters.delete(Gen.TAG);
            }
        }

        /// <summary>
        /// Null throws ArgumentNullException, and empty or whitespace-only text throws
        /// ParseException at offset 0. Otherwise the tag parameter is stored or replaced.
        /// </summary>
        public void setTag(string t)
        {
            if (t == null)
            {
                throw new ArgumentNullException("null tag parameter");
            }
            if (t.Trim().Equals(""))
            {
                throw new Daltatia.SipAPI.Util.ParseException("bad tag", 0);
            }
            setParameter(Gen.TAG, t);
        }

        public string getUserAtHostPort()
        {
            if (address == null)
            {
                return null;
            }
            return address.getUserAtHostPort();
        }

        public override string ToString()
        {
            return encode();
        }
    }
}
