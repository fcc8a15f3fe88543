/*
 * Phone key names that GetV4PhoneType searches for within V4 contact phone keys.
 */
namespace TWS_V3WebSvc
{
    public struct EContactInfoKey
    {
        public static string work = "work";
        public static string home = "home";
        public static string mobile = "mobile";
        public static string assistant = "assistant";
        public static string standard = "standard";
    }
}
