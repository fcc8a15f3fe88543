using System.Text;

namespace Daltatia.SipAPI.Util {
    public class Utils {
        /// <summary>
        /// Two lower-case hex digits per byte, e.g. { 0x0a, 0xff } gives "0aff".
        /// </summary>
        public static string toHexString(byte[] b) {
            StringBuilder retval = new StringBuilder(b.Length * 2);
            foreach (byte x in b) {
                retval.Append(x.ToString("x2"));
            }
            return retval.ToString();
        }
    }
}
