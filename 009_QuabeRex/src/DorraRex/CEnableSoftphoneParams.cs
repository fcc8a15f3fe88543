/*
 * Holds on/off switches for softphone options and builds them from a JSON object whose keys match
 * the property names. Convert has Json.NET deserialize the string. If that throws, the error is
 * logged and a freshly constructed instance with default values is returned. Keys missing from the
 * JSON keep their field defaults, because Json.NET builds the object through the parameterless
 * constructor and only sets the properties it finds.
 */
using Newtonsoft.Json;

namespace DorraRex
{
    /***************************************************
       Aec Vad Cng Agc Ans Qos ContactFilter Rport
    {"AEC":true,"VAD":false,"CNG":false,"AGC":false,"ANS":false,"QOS":false,"ICOF":true,"RPORT":true}
    custom_config="{\"AEC\":true,\"VAD\":false,\"CNG\":false,\"AGC\":false,\"ANS\":false,\"QOS\":false,\"ICOF\":true,\"RPORT\":true}"
****************************************************/
    public class CEnableSoftphoneParams

    {
        /// <summary>
        /// Only AEC, RPORT and UsePJ start true; every other switch starts false until the JSON
        /// sets it.
        /// </summary>
        private bool _aec = true;
        private bool _vad;
        private bool _cng;
        private bool _agc;
        private bool _ans;
        private bool _qos;
        private bool _rport = true;
        private bool _contactFilter;
        private bool _aastraid;
        private bool _usePJ = true;

        public CEnableSoftphoneParams()
        {
        }

        public static CEnableSoftphoneParams Convert(string json)
        {
            // This default instance is what the caller gets when the JSON is malformed, for
            // example AEC=true, VAD=false, RPORT=true.
            var converted = new CEnableSoftphoneParams();
            try
            {
                converted = JsonConvert.DeserializeObject<CEnableSoftphoneParams>(json);
            }
            catch (System.Exception ex)
            {
                // The exception is only logged, never rethrown, so a caller cannot tell a parse
                // failure from a JSON that spells out the defaults.
                TWS_Logger.CLogger.Error(ex);
            }

            return converted;
        }

        public bool AEC
        {
            get => _aec;
            set => _aec = value;
        }

        public bool VAD
        {
            get => _vad;
            set => _vad = value;
        }

        public bool CNG
        {
            get => _cng;
            set => _cng = value;
        }

        public bool AGC
        {
            get => _agc;
            set => _agc = value;
        }

        public bool ANS
        {
            get => _ans;
            set => _ans = value;
        }

        public bool QOS
        {
            get => _qos;
            set => _qos = value;
        }

        public bool RPORT
        {
            get => _rport;
            set => _rport = value;
        }

        /// <summary>
        /// The JSON key ICOF maps to the contact-filter field, so the key and the field name
        /// differ.
        /// </summary>
        public bool ICOF
        {
            get => _contactFilter;
            set => _contactFilter = value;
        }

        public bool AASTRA
        {
            get => _aastraid;
            set => _aastraid = value;
        }

        public bool UsePJ
        {
            get => _usePJ;
            set => _usePJ = value;
        }
    }
}
