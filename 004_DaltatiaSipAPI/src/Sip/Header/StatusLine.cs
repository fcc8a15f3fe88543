/*
 * Holds the parts of a SIP response status line: version, numeric code and optional reason phrase.
 * It renders them as one line ending in a line break. The stored version text can be split into
 * its major and minor parts by scanning it for '/' and '.'.
 */
using System;
using Daltatia.SipAPI.Util;
using Gen = Daltatia.SipAPI.Util.Gen;

namespace Daltatia.SipAPI.Sip.Header
{
    public class StatusLine : SIPObject
    {
        /// <summary>
        /// Stored by setMatchStatusClass; no other member shown here reads it.
        /// </summary>
        protected bool matchStatusClass;
        protected String sipVersion;
        protected int statusCode;
        protected String reasonPhrase;

        public void setMatchStatusClass(bool flag)
        {
            matchStatusClass = flag;
        }

        /// <summary>
        /// Starts with the default version string and no reason phrase.
        /// </summary>
        public StatusLine()
        {
            reasonPhrase = null;
            sipVersion = Gen.SIP_VERSION_STRING;
        }

        /// <summary>
        /// Writes Gen.SIP_VERSION_STRING, a space and the code, then a space and the reason only
        /// when one is set, and ends with EOL. A null reason leaves no trailing space.
        /// </summary>
        public override string encode()
        {
            string encoding = Gen.SIP_VERSION_STRING + Gen.SP + statusCode.ToString();
            if (reasonPhrase != null)
            {
                encoding = encoding + Gen.SP + reasonPhrase;
            }
            encoding += Gen.EOL;
            return encoding;
        }

        public String getSipVersion()
        {
            return sipVersion;
        }

        public int getStatusCode()
        {
            return statusCode;
        }

        public String getReasonPhrase()
        {
            return reasonPhrase;
        }

        public void setSipVersion(String s)
        {
            sipVersion = s;
        }

        public void setStatusCode(int statusCode)
        {
            this.statusCode = statusCode;
        }

        public void setReasonPhrase(string reasonPhrase)
        {
            this.reasonPhrase = reasonPhrase;
        }

        /// <summary>
        /// Collects the characters that follow a '/' until a '.' is reached. Example: "SIP/2.0"
        /// yields "2". Returns null when the version is null, has no '/', or has nothing between
        /// '/' and '.'.
        /// </summary>
        public string getVersionMajor()
        {
            if (sipVersion == null)
            {
                return null;
            }

            string version = null;
            bool flag = false;
            for (int i = 0; i < sipVersion.Length; i++)
            {
                // The '.' test runs before appending so the dot is excluded, and the '/' test runs
                // after so the slash is excluded.
                if (sipVersion[i] == '.')
                {
                    flag = false;
                }
                if (flag)
                {
                    if (version == null)
                    {
                        version = sipVersion[i].ToString() ?? "";
                    }
                    else
                    {
                        version += sipVersion[i].ToString();
                    }
                }
                if (sipVersion[i] == '/')
                {
                    flag = true;
                }
            }
            return version;
        }

        /// <summary>
        /// Collects every character after the first '.'. Example: "SIP/2.0" yields "0", while
        /// "SIP/2.0.1" yields "0.1" because later dots are kept. Returns null when there is no '.'
        /// or when the dot is the last character.
        /// </summary>
        public string getVersionMinor()
        {
            if (sipVersion == null)
            {
                return null;
            }
            string version = null;
            bool flag = false;
            for (int i = 0; i < sipVersion.Length; i++)
            {
                if (flag)
                {
                    if (version == null)
                    {
                        version = sipVersion[i].ToString() ?? "";
                    }
                    else
                    {
                        version += sipVersion[i].ToString();
                    }
                }
                if (sipVersion[i] == '.')
                {
                    flag = true;
                }
            }
            return version;
        }
    }
}
