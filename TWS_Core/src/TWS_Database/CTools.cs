using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace TWS_Database
{
    public static class CTools
    {
        /// <summary>
        /// The object as UTF-8 XML.
        /// </summary>
        public static string XmlSerialize<T>(T value)
        {
            var serializer = new XmlSerializer(typeof(T));
            using (var stream = new MemoryStream())
            {
                using (var writer = XmlWriter.Create(stream, new XmlWriterSettings { Encoding = new UTF8Encoding(false) }))
                    serializer.Serialize(writer, value);
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        /// <summary>
        /// A new U with the public properties of obj that U has under the same name and type (a shallow copy).
        /// </summary>
        public static U CopyObject<U, T>(this T obj) where T : class
        {
            U copy = (U)Activator.CreateInstance(typeof(U));
            foreach (var property in obj.GetType().GetProperties().Where(p => p.CanRead && p.GetIndexParameters().Length == 0))
            {
                var target = typeof(U).GetProperty(property.Name);
                if (target != null && target.CanWrite && target.PropertyType.IsAssignableFrom(property.PropertyType))
                    target.SetValue(copy, property.GetValue(obj));
            }
            return copy;
        }

        /// <summary>
        /// The MD5 hash of the UTF-8 text, in lower-case hexadecimal.
        /// </summary>
        public static string Md5Hash(this string value)
        {
            using (var md5 = MD5.Create())
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(value)).Select(b => b.ToString("x2")));
        }

        public static bool IsValidEmail(this string value)
        {
            try { return new System.Net.Mail.MailAddress(value).Address == value; }
            catch (FormatException) { return false; }
        }

        const string CRYPT_KEY = "TWS_Database.CTools";

        /// <summary>
        /// The text encrypted as stored passwords are (AES, base 64), or with another key; Uncrypt gives it back.
        /// </summary>
        public static string Crypt(this string value, string key = CRYPT_KEY)
        {
            if (string.IsNullOrEmpty(value))
                return value;
            using (var aes = Aes.Create())
            {
                aes.Key = CryptKey(key);
                aes.GenerateIV();
                byte[] data = Encoding.UTF8.GetBytes(value);
                byte[] encrypted = aes.CreateEncryptor().TransformFinalBlock(data, 0, data.Length);
                return Convert.ToBase64String(aes.IV.Concat(encrypted).ToArray());
            }
        }

        public static string Uncrypt(this string value, string key = CRYPT_KEY)
        {
            if (string.IsNullOrEmpty(value))
                return value;
            byte[] data = Convert.FromBase64String(value);
            using (var aes = Aes.Create())
            {
                aes.Key = CryptKey(key);
                aes.IV = data.Take(16).ToArray();
                return Encoding.UTF8.GetString(aes.CreateDecryptor().TransformFinalBlock(data, 16, data.Length - 16));
            }
        }

        /// <summary>
        /// The address of a file named relative to a server (an absolute address is kept as it is).
        /// </summary>
        public static string BuildUri(string baseUrl, string url)
        {
            return new Uri(new Uri(baseUrl), url).AbsoluteUri;
        }

        static byte[] CryptKey(string key)
        {
            using (var sha = SHA256.Create())
                return sha.ComputeHash(Encoding.UTF8.GetBytes(key));
        }

        /// <summary>
        /// The object read from its UTF-8 XML (as XmlSerialize writes it).
        /// </summary>
        public static T XmlDeserializeUTF8<T>(this string xml)
        {
            var serializer = new XmlSerializer(typeof(T));
            using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(xml)))
                return (T)serializer.Deserialize(stream);
        }

        /// <summary>
        /// The text in ASCII letters: accents dropped, other characters outside ASCII as '?'.
        /// </summary>
        public static string Correct(string text)
        {
            if (string.IsNullOrEmpty(text))
                return text;
            var letters = text.Normalize(NormalizationForm.FormD)
                .Where(c => System.Globalization.CharUnicodeInfo.GetUnicodeCategory(c) != System.Globalization.UnicodeCategory.NonSpacingMark)
                .Select(c => c < 128 ? c : '?');
            return new string(letters.ToArray());
        }
    }
}
