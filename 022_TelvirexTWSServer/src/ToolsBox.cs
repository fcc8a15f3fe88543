using System.Text;

namespace Telvirex.TWS.Server
{
    public static class ToolsBox
    {
        /// <summary>
        /// The text of a number as the PBX sends it (ASCII, ending at the first 0 byte); "" for none.
        /// </summary>
        public static void ByteToString(out string value, ref byte[] bytes)
        {
            value = bytes == null ? "" : Encoding.ASCII.GetString(bytes).Split('\0')[0];
        }
    }
}
