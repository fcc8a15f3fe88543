/*
 * Each protector's key is an HMAC-SHA256 of its purpose strings under one random master key that
 * lives only in this process. Different purpose lists therefore get different keys, and tickets
 * made before a restart no longer open. Protect writes the IV, the AES ciphertext and an HMAC over
 * both; Unprotect checks that HMAC before it decrypts.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Microsoft.Owin.Security.DataProtection;

namespace DranoNex
{
    /// <summary>
    /// Protects the OAuth tickets with AES and an HMAC under a key made at start: the DPAPI protector that
    /// OWIN takes by default does not load on Mono. Both hosts of the process share the key.
    /// </summary>
    public class CDataProtectionProvider : IDataProtectionProvider
    {
        /// <summary>
        /// Made once, when the class is first used, and kept only in memory.
        /// </summary>
        static readonly byte[] m_masterKey = NewKey();

        static byte[] NewKey()
        {
            var key = new byte[32];
            using (var rng = RandomNumberGenerator.Create())
                rng.GetBytes(key);
            return key;
        }

        public IDataProtector Create(params string[] purposes)
        {
            // The purposes joined by "\n" are the HMAC input; the 32-byte hash serves as an
            // AES-256 key.
            using (var hmac = new HMACSHA256(m_masterKey))
                return new CDataProtector(hmac.ComputeHash(Encoding.UTF8.GetBytes(string.Join("\n", purposes))));
        }

        class CDataProtector : IDataProtector
        {
            readonly byte[] m_key;

            public CDataProtector(byte[] key) { m_key = key; }

            public byte[] Protect(byte[] userData)
            {
                using (var aes = Aes.Create())
                {
                    aes.Key = m_key;
                    aes.GenerateIV();
                    byte[] cipher;
                    using (var encryptor = aes.CreateEncryptor())
                        cipher = encryptor.TransformFinalBlock(userData, 0, userData.Length);
                    byte[] data = aes.IV.Concat(cipher).ToArray();
                    // Layout is IV (16 bytes), ciphertext, MAC (32 bytes). Under the default PKCS7
                    // padding, 20 bytes of data pad to 32, giving 80 bytes in all.
                    return data.Concat(Mac(data)).ToArray();
                }
            }

            public byte[] Unprotect(byte[] protectedData)
            {
                // Input shorter than an IV plus a MAC, or whose MAC differs, yields null rather
                // than an exception.
                if (protectedData == null || protectedData.Length < 16 + 32)
                    return null;
                byte[] data = protectedData.Take(protectedData.Length - 32).ToArray();
                if (!Mac(data).SequenceEqual(protectedData.Skip(data.Length)))
                    return null;
                using (var aes = Aes.Create())
                {
                    aes.Key = m_key;
                    aes.IV = data.Take(16).ToArray();
                    using (var decryptor = aes.CreateDecryptor())
                        return decryptor.TransformFinalBlock(data, 16, data.Length - 16);
                }
            }

            byte[] Mac(byte[] data)
            {
                using (var hmac = new HMACSHA256(m_key))
                    return hmac.ComputeHash(data);
            }
        }
    }
}
