namespace Telvirex.TWS.Server.SocketsEx
{
    /// <summary>
    /// Delimiters of the CRLF framing.
    /// </summary>
    public static class CDelimiter
    {
        /// <summary>CR LF: the end of a message line. Ignored by DefinedByProtocol framing.</summary>
        public static byte[] STATICDELIMITER => new byte[] { 13, 10 };
    }
}
