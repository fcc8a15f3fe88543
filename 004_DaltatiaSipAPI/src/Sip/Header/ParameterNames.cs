/*
 * Holds in one place the string constants for header parameter names and a few parameter values,
 * so that header classes agree on spelling. Reason, for example, aliases TEXT and CAUSE from here.
 * Because these are const fields, their values are compiled into every referencing assembly, so
 * changing one means rebuilding those callers too. Most names are lowercase tokens; DIGEST is the
 * one capitalized value.
 */
namespace Daltatia.SipAPI.Sip.Header
{
    public class ParameterNames
    {
        public const string NEXT_NONCE = "nextnonce";
        public const string TAG = "tag";
        public const string USERNAME = "username";
        public const string URI = "uri";
        public const string DOMAIN = "domain";
        public const string CNONCE = "cnonce";
        public const string PASSWORD = "password";
        public const string RESPONSE = "response";
        public const string RESPONSE_AUTH = "rspauth";
        public const string OPAQUE = "opaque";
        public const string ALGORITHM = "algorithm";
        /// <summary>
        /// The only capitalized value here; any code comparing it against input must decide for
        /// itself whether case matters.
        /// </summary>
        public const string DIGEST = "Digest";
        public const string SIGNED_BY = "signed-by";
        public const string SIGNATURE = "signature";
        public const string NONCE = "nonce";
        /// <summary>
        /// NONCE_COUNT and NC hold the same text, so code using either name reads and writes the
        /// same parameter.
        /// </summary>
        public const string NONCE_COUNT = "nc";
        public const string PUBKEY = "pubkey";
        public const string COOKIE = "cookie";
        public const string REALM = "realm";
        public const string VERSION = "version";
        public const string STALE = "stale";
        public const string QOP = "qop";
        public const string NC = "nc";
        public const string PURPOSE = "purpose";
        public const string CARD = "card";
        public const string INFO = "info";
        public const string ACTION = "action";
        public const string PROXY = "proxy";
        public const string REDIRECT = "redirect";
        public const string EXPIRES = "expires";
        public const string Q = "q";
        public const string RENDER = "render";
        public const string SESSION = "session";
        public const string ICON = "icon";
        public const string ALERT = "alert";
        public const string HANDLING = "handling";
        public const string REQUIRED = "required";
        public const string OPTIONAL = "optional";
        /// <summary>
        /// These four priority values repeat the constants declared on Priority.
        /// </summary>
        public const string EMERGENCY = "emergency";
        public const string URGENT = "urgent";
        public const string NORMAL = "normal";
        public const string NON_URGENT = "non-urgent";
        public const string DURATION = "duration";
        public const string BRANCH = "branch";
        public const string HIDDEN = "hidden";
        public const string RECEIVED = "received";
        public const string MADDR = "maddr";
        public const string TTL = "ttl";
        public const string TRANSPORT = "transport";
        public const string TEXT = "text";
        public const string CAUSE = "cause";
        public const string ID = "id";
    }
}
