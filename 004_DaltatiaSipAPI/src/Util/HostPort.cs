using System;
using System.Net;
using System.Text;

namespace Daltatia.SipAPI.Util {
    /**
     * Host and port tuple.
    * from bnf.
     * Warning: InternetAddresses are lazily evaluated to save time.
     * @since 1.0
     */
    public class HostPort : GenericObject {
        /**
         * hold on to a host and port pair.
         */
        protected Host host;

        /**
         * port (default is -1 for "not set" state).
         */
        protected int port;

        /**
         * Constructor.
         *
         * @since v1.0
         */
        public HostPort() {
            host = null;
            // -1 means no port is set. Encoding, equality and clone all check for this value.
            port = -1;
        }

        /**
         * Encode in canonical form.
         *
         * @since v1.0
         */
        public override string encode() {
            StringBuilder retval = new StringBuilder();

            // Encoding requires a host, and a HostPort with a null host throws here.
            retval.Append(host.encode());

            // The port is printed only when it is set. For example, host "a" with port 5060 gives
            // "a:5060".
            if (port != -1) {
                retval.Append(COLON).Append(port.ToString());
            }

            return retval.ToString();
        }

        /**Overloaded equals method.
         *
         * @since v1.0
         */
        public override bool Equals(Object other) {
            if (other == null || !GetType().Equals(other.GetType())) {
                return false;
            }

            HostPort that = (HostPort)other;

            // This check fails when only one side has a port. Host comparison uses Host.Equals and
            // needs a non-null host.
            if ((port == -1 && that.port != -1) ||
               (port != -1 && that.port == -1)) {
                return false;
            }

            if ((port == that.port) && (host.Equals(that.host))) {
                return true;
            }

            return false;
        }

        /** Define a hashCode function.
         *
         */
        public override int GetHashCode() {
            return port.GetHashCode();
        }

        /**
         * Getter for the Host part of the tuple.
         *
         * @since v1.0
         */
        public Host getHost() {
            return host;
        }

        /**
         * Getter for the port part of the tuple.
         *
         * @since v1.0
         */
        public int getPort() {
            return port;
        }

        /**
         * Returns true if the port is set (not equal to -1).
         *
         * @since 1.1
         */
        public bool hasPort() {
            if (port == -1) {
                return false;
            } else {
                return true;
            }
        }

        /**
         * Removes the port by setting it equal to -1.
         */
        public void removePort() {
            port = -1;
        }

        /**
         * Setter for host.
         *
         * @param h is the host to set.
         */
        public void setHost(Host h) {
            host = h;
        }

        /**
         * Setter for port.
         *
         * @param p is the port to set.
         *
         * @since v1.0
         */
        public void setPort(int p) {
            port = p;
        }

        /**
         * Return the Inet address corresponding to this host. Calls
         * host.getInetAddress()
         *
         * @since 1.1
         */
        public IPAddress getInetAddress() {
            if (host == null) {
                return null;
            }

            return host.getInetAddress();
        }

        public override Object clone() {
            HostPort retval = new HostPort();

            if (host != null) {
                // The host is cloned deeply, so changing the copy's host does not affect this
                // object.
                retval.host = (Host)host.clone();
            }

            if (port != -1) {
                retval.port = port;
            }

            return retval;
        }
    }
}
