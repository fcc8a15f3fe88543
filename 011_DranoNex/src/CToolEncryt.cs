/*
 * Builds a time-bound admin hash from a string with MD5 and the current UTC time rounded down to
 * five minutes.
 */
using System;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using TWS_Context;

namespace DranoNex
{
    public class CToolEncryt
    {
        static byte[] GetHash(string inputString)
        {
            MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();

            return md5.ComputeHash(Encoding.UTF8.GetBytes(inputString));

            
        }

        /// <summary>
        /// Writes each digest byte as two uppercase hex digits, giving 32 characters for the
        /// 16-byte MD5.
        /// </summary>
        static string GetHashString(string inputString)
        {
            StringBuilder sb = new StringBuilder();
            foreach (byte b in GetHash(inputString))
                sb.Append(b.ToString("X2"));

            return sb.ToString();
        }

        public static string GetAdminHashString(string inputString)
        {
            string encryptIn = inputString;
            string md5Hash1 = GetHashString(encryptIn).ToLower();

            // Rounds the minute down to a multiple of five, so 14:37 UTC gives minute 35 and a
            // stamp ending in 1435. The hash therefore changes every five minutes.
            DateTime now = new DateTime(DateTime.UtcNow.Year, DateTime.UtcNow.Month,
                                          DateTime.UtcNow.Day, DateTime.UtcNow.Hour, DateTime.UtcNow.Minute - (DateTime.UtcNow.Minute % 5), 0, DateTimeKind.Utc);

            string maDateString = now.ToString("yyyyMMddHHmm");

            // Hashes the lowercase hex of the first MD5 followed by the 12-digit stamp, and
            // returns the result in lowercase.
            return (GetHashString(md5Hash1 + maDateString)).ToLower();
        }
    }

}
