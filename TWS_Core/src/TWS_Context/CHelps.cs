using TWS_Database;

namespace TWS_Context
{
    /// <summary>
    /// Encryption of texts with a key of the caller's (as CTools does with the key of stored passwords).
    /// </summary>
    public static class CHelps
    {
        public static string Crypt(string text, string key) => text.Crypt(key);

        public static string Uncrypt(string text, string key) => text.Uncrypt(key);
    }
}
