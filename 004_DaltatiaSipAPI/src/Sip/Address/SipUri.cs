/*
 * Holds a sip or sips URI as separate parts and rebuilds its text on demand. The setters fill the
 * scheme, user, password, host/port, URI parameters and query headers, and encode joins whichever
 * parts are set, in that order. SipAddress and From rely on getUser, getHost and
 * getUserAtHostPort.
 */
using System.Text;
using Daltatia.SipAPI.Util;

namespace Daltatia.SipAPI.Sip.Address
{
    /// <summary>
    /// A sip or sips URI: scheme:[user[:password]@]host[:port][;params][?headers].
    /// </summary>
    public class SipUri : GenericURI
    {
        protected string user;

        protected string password;

        protected HostPort hostPort;

        protected NameValueList uriParms = new NameValueList();

        protected NameValueList qheaders = new NameValueList();

        public SipUri()
        {
            // Query headers are joined with '&' after the '?'. The URI parameters keep
            // NameValueList's own separator.
            qheaders.setSeparator("&");
        }

        public void setScheme(string scheme)
        {
            this.scheme = scheme;
        }

        public void setUser(string user)
        {
            this.user = user;
        }

        public string getUser()
        {
            return user;
        }

        public void setUserPassword(string password)
        {
            this.password = password;
        }

        public void setHostPort(HostPort hostPort)
        {
            this.hostPort = hostPort;
        }

        public HostPort getHostPort()
        {
            return hostPort;
        }

        public string getHost()
        {
            // Null when there is no host/port or no host in it; otherwise the host's own encoding,
            // without the port.
            return hostPort == null || hostPort.getHost() == null ? null : hostPort.getHost().encode();
        }

        public void setUriParameter(NameValue parameter)
        {
            uriParms.set(parameter);
        }

        public void setQHeader(NameValue header)
        {
            qheaders.set(header);
        }

        public string getUserAtHostPort()
        {
            // With no host/port the host part is empty text. A null user drops the "user@" prefix,
            // so only host:port remains.
            string hp = hostPort == null ? "" : hostPort.encode();
            return user == null ? hp : user + "@" + hp;
        }

        public override string encode()
        {
            // If setScheme was never called, the scheme is null and the builder starts empty, so
            // the text begins with ':'.
            StringBuilder retval = new StringBuilder(scheme).Append(':');
            if (user != null)
            {
                retval.Append(user);
                // The password is written only inside the user part; without a user it is left
                // out.
                if (password != null)
                {
                    retval.Append(':').Append(password);
                }
                retval.Append('@');
            }
            if (hostPort != null)
            {
                retval.Append(hostPort.encode());
            }
            // Each section is written only when it holds an entry, so an empty list leaves no bare
            // ';' or '?'.
            if (!uriParms.isEmpty())
            {
                retval.Append(';').Append(uriParms.encode());
            }
            if (!qheaders.isEmpty())
            {
                retval.Append('?').Append(qheaders.encode());
            }
            return retval.ToString();
        }
    }
}
