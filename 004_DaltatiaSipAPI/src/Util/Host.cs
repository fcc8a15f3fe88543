using System;
using System.Net;

namespace Daltatia.SipAPI.Util {
    /**
     * The host class.
     * Stores the name of a host and its address type - implemented in addition to
     * HostNameParser to address performance issues with address lookups.
     * Performance issues arise from looking up IP address for each parse - even when
     * just doing cloning.
     * Implementation stores the network address type as well.
     */
    public class Host : GenericObject {
        protected const int HOSTNAME = 1;

        protected const int IPV4ADDRESS = 2;

        protected const int IPV6ADDRESS = 3;

        // Data members

        // Hostname, obviously.

        /**
         * Host name data member.
         */
        protected string hostname;

        /**
         * Type of the string which holds the address.
         */
        protected int addressType;

        // For speed we cache the resolved address here
        private IPAddress inetAddress;

        /** Default constructor.
         *
         */
        public Host() {
            // A default host is treated as a name, so getIpAddress resolves it through DNS.
            addressType = HOSTNAME;
        }

        /** Constructor given string host name.
         *
         * @param hostName is the name of the host to set.
         */
        public Host(string hostName) {
            if (hostName == null) {
                throw new ArgumentException("bad hostname arg!");
            }

            hostname = hostName;

            // Any colon in the name marks it as IPv6, a dotted IPv4 literal as IPV4ADDRESS, and
            // anything else as HOSTNAME, which getIpAddress resolves through DNS. The value is
            // stored without trimming or lowercasing.
            if (inetIPv6Address(hostName)) {
                addressType = IPV6ADDRESS;
            } else if (Uri.CheckHostName(hostName) == UriHostNameType.IPv4) {
                addressType = IPV4ADDRESS;
            } else {
                addressType = HOSTNAME;
            }

        }

        /**
         * Constructor given a string host name passed down from a derived class.
         *
         * @param name is the name of the host.
         * @param addrType is the address type.
         */
        public Host(string name, int addrType) {
            // This constructor is the only one that trusts the caller's type. A null name throws
            // on Trim.
            addressType = addrType;
            hostname = name.Trim().ToLower();
        }

        /** Encode subroutine for this host name.
         *
         * @return the encoded version of the host.
         */
        public override string encode() {
            // An IPv6 literal stored without brackets gets them added, so "::1" encodes as
            // "[::1]". A value that is already bracketed is left as it is.
            if (addressType == IPV6ADDRESS && !inetBracketedIPv6Address(hostname)) {
                return "[" + hostname + "]";
            } else {
                return hostname;
            }
        }

        /** Overloaded equals method.
         *
         * @param obj is the other host to compare with.
         * @return true if this host equals the other host.
         */
        public override bool Equals(Object obj) {
            if (obj == null || !GetType().Equals(obj.GetType())) {
                return false;
            }

            // The comparison is ordinal and case-sensitive on the stored text. Setters that
            // lowercase the name make comparisons of DNS names consistent.
            return String.Equals(((Host)obj).hostname, hostname);
        }

        /** Return hash code function.
         *
         */
        public override int GetHashCode() {
            return base.GetHashCode();
        }

        /**
         * Return the hostname member.
         *
         * @return hostname.
         */
        public string getHostname() {
            return hostname;
        }

        /**
         * Return the host address member (same as host name)
         */
        public string getAddress() {
            return hostname;
        }

        /**
         * Return the IP address member.
         *
         * @return IP Address.
         */
        public string getIpAddress() {
            string hostStr = null;

            if (hostname == null) {
                return null;
            }

            // Only HOSTNAME values go through DNS. The first resolved address is cached and reused
            // until the name changes.
            if (addressType == HOSTNAME) {
                if (inetAddress == null) {
                    IPHostEntry hostAddresses = Dns.GetHostByName(hostname);
                    inetAddress = hostAddresses.AddressList[0];
                }

                hostStr = inetAddress.ToString();
            } else {
                hostStr = hostname;
            }

            return hostStr;
        }

        /**
         * Set the hostname member.
         *
         * @param h is the new hostname to set.
         *
         * @since v1.0
         */
        public void setHostname(string h) {
            // reset our cached InetAddress
            inetAddress = null;

            // Unlike the constructor, a value without a colon here becomes HOSTNAME. A null
            // argument changes the type and clears the cache but keeps the old name.
            if (inetIPv6Address(h)) {
                addressType = IPV6ADDRESS;
            } else {
                addressType = HOSTNAME;
            }

            if (h != null) {
                // DNS names are case-insensitive, so the value is lowercased for comparison.
                hostname = h.Trim().ToLower();
            }
        }

        /**
         * Set the hostAddress. If a bad hostname is passed in
         * later stages of the message chain will break. This method
       * can fail silently (should it) because the agent is not
         *bothering to check the return values of method calls.
         * @param address String address to set the host address to.
         * @since v1.1
         */
        public void setHostAddress(string address) {
            // reset our cached InetAddress
            inetAddress = null;
            // Address literals are trimmed but not lowercased. A value without a colon is typed as
            // IPv4.
            if (inetIPv6Address(address)) {
                addressType = IPV6ADDRESS;
            } else {
                addressType = IPV4ADDRESS;
            }

            if (address != null) {
                hostname = address.Trim();
            }
        }

        /**
         * Set the hostAddress. If a bad hostname is passed in
         * later stages of the message chain will break. This method
       * can fail silently (should it) because the agent is not
         *bothering to check the return values of method calls.
         * @param address String address to set the host address to.
         * @since v1.0
         */
        public void setAddress(string address) {
            setHostAddress(address);
        }

        /**
         * Check whether the address type for this address is HOSTNAME.
         *
         * @return true if this is a host name.
         * @since v1.0
         */
        public bool isHostname() {
            return addressType == HOSTNAME;
        }

        /**
         * Check whether the address type for this address is an
         * IP V4 or IP V6 literal.
         *
         * @return true if this is not a host name.
         * @since v1.0
         */
        public bool isIPAddress() {
            if (addressType == HOSTNAME) {
                return false;
            } else {
                return true;
            }
        }

        /**
         * Get the internet address record for this host (if any).
         * @return an internet address record.
         */
        public IPAddress getInetAddress() {
            // hostname not set yet, so we have no inetAddress yet
            if (this.hostname == null) {
                return null;
            }

            // if inetAddress is cached, no need to look it up again
            if (inetAddress != null) {
                return inetAddress;
            }

            // look up the internetAddress for this hostname
            IPHostEntry hostAddresses = Dns.GetHostByName(hostname);
            inetAddress = hostAddresses.AddressList[0];
            return inetAddress;
        }

        /**
         * More state checking.
         */
        private bool inetIPv6Address(string name) {
            return name != null && name.IndexOf(':') != -1;
        }

        private bool inetBracketedIPv6Address(string name) {
            // Callers must pass a non-empty string, because an empty one throws on index 0.
            return name[0] == '[' && name[name.Length - 1] == ']';
        }

        /**
         * Clone method. Does a clone that preserves the host type.
         */
        public override Object clone() {
            // Copying the type keeps an IPv6 or literal host from being reset to HOSTNAME. The
            // cached address is not copied, so the copy resolves again when needed.
            return new Host() {
                addressType = addressType,
                hostname = hostname,
            };
        }
    }
}
