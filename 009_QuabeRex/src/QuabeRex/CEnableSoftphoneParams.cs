/*
 * Holds on/off switches for softphone audio processing and SIP options, filled from JSON by
 * Convert. AEC and RPORT default to on, and all the others default to off.
 */
using System;
using Newtonsoft.Json;
using TWS_Logger;

namespace QuabeRex
{
    public class CEnableSoftphoneParams
    {
        private bool _vad = false;
        private bool _cng = false;
        private bool _agc = false;
        private bool _ans = false;
        
        private bool _aec = true;
        public bool AEC { get { return _aec; } set { _aec = value; } }
        public bool VAD { get { return _vad; } set { _vad = value; } }
        public bool CNG { get { return _cng; } set { _cng = value; } }
        public bool AGC { get { return _agc; } set { _agc = value; } }
        public bool ANS { get { return _ans; } set { _ans = value; } }
        
        private bool _qos = false;
        public bool QOS { get { return _qos; } set { _qos = value; } }
        
        private bool _rport = true;
        public bool RPORT { get { return _rport; } set { _rport = value; } }

        private bool _contactFilter = false;
        /// <summary>
        /// ICOF is backed by _contactFilter and AASTRA by _aastraid, so the JSON keys must match
        /// these property names and not the field names.
        /// </summary>
        public bool ICOF { get { return _contactFilter; } set { _contactFilter = value; } }

        private bool _aastraid = false;
        public bool AASTRA { get { return _aastraid; } set { _aastraid = value; } }

        public CEnableSoftphoneParams() { }

        /// <summary>
        /// Returns the parsed instance. If parsing throws, the error is logged and a default
        /// instance is returned. If parsing yields null, as for the JSON text "null", a default
        /// instance is also returned. Properties missing from the JSON keep their field defaults.
        /// </summary>
        public static CEnableSoftphoneParams Convert(string json)
        {
            CEnableSoftphoneParams nEnableSoftphoneParams = new CEnableSoftphoneParams();
            try
            {
                nEnableSoftphoneParams = JsonConvert.DeserializeObject<CEnableSoftphoneParams>(json) ?? nEnableSoftphoneParams;
            }
            catch (Exception ex)
            {
                CLogger.Error(ex);
            }
            return nEnableSoftphoneParams;
        }
    }
}
