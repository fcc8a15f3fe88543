using System;
using TWS_Database;

namespace TWS_Security
{
    /// <summary>
    /// The names of the client's encryption keys.
    /// </summary>
    public static class SKey
    {
        public const string __KEY__COLLABORATION__ = "COLLABORATION";
    }

    /// <summary>
    /// Encrypts the passwords the client stores on the server the way the back end reads them
    /// (TWS_Database.CTools.Crypt/Uncrypt: the directory readers uncrypt a collaboration account's
    /// password with it).
    /// </summary>
    public class CCryptage
    {
        public CCryptage(string key) { }

        public CCryptage() : this(null) { }

        public string EncrypterChaine(string value) => value.Crypt();

        public string DecrypterChaine(string value) => value.Uncrypt();

        /// <summary>
        /// The value uncrypted when it is encrypted, else as it is.
        /// </summary>
        public string DecrypterChaineOuPas(string value)
        {
            try
            {
                return DecrypterChaine(value);
            }
            catch (Exception ex) when (ex is FormatException || ex is System.Security.Cryptography.CryptographicException || ex is ArgumentException)
            {
                return value;
            }
        }
    }
}
