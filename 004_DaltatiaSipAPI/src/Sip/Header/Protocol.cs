/*
 * Holds a protocol name, version and transport with non-null defaults set by the constructor.
 * encode writes name, version and transport joined by the same separator string, with the name and
 * transport uppercased. equals compares the name and transport ignoring case and the version
 * exactly. It is a lowercase method, not an override of Object.Equals, so collections and == don't
 * use it.
 */
namespace Daltatia.SipAPI.Sip.Header
{
    using System;
    public class Protocol : SIPObject
    {
        protected string protocolName;
        protected string protocolVersion;
        protected string transport;
        /// <summary>
        /// The argument must not be null and must have exactly this runtime type; an instance of a
        /// subclass never compares equal.
        /// </summary>
        public bool equals(object other)
        {
            if (!other.GetType().Equals(this.GetType()))
            {
                return false;
            }
            Protocol that = (Protocol)other;
            if (!protocolName.ToUpper().Equals(that.protocolName.ToUpper()))
            {
                return false;
            }
            if (!transport.ToUpper().Equals(that.transport.ToUpper()))
            {
                return false;
            }
            // The version is compared with its case kept, unlike the name and transport.
            if (!protocolVersion.Equals(that.protocolVersion))
            {
                return false;
            }
            return true;
        }
        public override string encode()
        {
            // Uppercases on output only; the getters still return whatever case was stored. Every
            // field must be non-null here, which the constructor's defaults provide until a setter
            // changes them.
            return this.protocolName.ToUpper() + oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(148) + this.protocolVersion + oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(148) + this.transport.ToUpper();
        }
        public string getProtocolName()
        {
            return this.protocolName;
        }
        public string getProtocolVersion()
        {
            return this.protocolVersion;
        }
        public string getTransport()
        {
            return this.transport;
        }
        public void setProtocolName(string p)
        {
            protocolName = p;
        }
        public void setProtocolVersion(string p)
        {
            protocolVersion = p;
        }
        public void setTransport(string t)
        {
            transport = t;
        }
        /// <summary>
        /// Defaults make encode and equals usable on an instance that has not been configured.
        /// </summary>
        public Protocol()
        {
            protocolName = oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(3350);
            protocolVersion = oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(3390);
            transport = oZ2Q03abrOnTVu2WCO.joVDqWmS33mHTqj9MJ.LcHmT3bUY5(12660);
        }
    }
}
