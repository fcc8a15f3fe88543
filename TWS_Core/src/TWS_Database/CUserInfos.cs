/*
 * Holds a user's account settings: username, password, voice-mail password, culture, an Init value
 * and whether the account is enabled.
 */
using System;
using System.Collections.Generic;
using TWS_Constants;

namespace TWS_Database
{
    public class CUserInfos
    {
        public string Culture { get; set; }
        public bool Enabled { get; set; }
        public string Init { get; set; }
        public string Password { get; set; }
        public string Username { get; set; }
        public string VoicemailPassword { get; set; }
    }
}
