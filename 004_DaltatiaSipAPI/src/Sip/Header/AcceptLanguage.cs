/*
 * Holds one Accept-Language entry, a language range with an optional q value.
 */
using System.Globalization;
using Gen = Daltatia.SipAPI.Util.Gen;

namespace Daltatia.SipAPI.Sip.Header
{
    public class AcceptLanguage : SIPHeader
    {
        protected string languageRange;

        /// <summary>
        /// -1 marks "no q value", and setQValue's range check keeps a real value from ever being
        /// -1.
        /// </summary>
        protected float qValue = -1;

        public AcceptLanguage() : base(ACCEPT_LANGUAGE)
        {
        }

        public void setLanguageRange(string languageRange)
        {
            // Surrounding whitespace is dropped, so " en " is stored as "en".
            this.languageRange = languageRange.Trim();
        }

        /// <summary>
        /// A q value lies between 0 and 1.
        /// </summary>
        public void setQValue(float q)
        {
            if (q < 0.0 || q > 1.0)
            {
                throw new System.ArgumentException("qvalue out of range!");
            }
            qValue = q;
        }

        protected internal override string encodeBody()
        {
            string retval = languageRange ?? "";
            // The q part is written only when set. The invariant culture keeps 0.5 as "0.5"
            // whatever the machine's culture.
            return qValue == -1 ? retval : retval + Gen.SEMICOLON + "q" + Gen.EQUALS + qValue.ToString(CultureInfo.InvariantCulture);
        }
    }
}
