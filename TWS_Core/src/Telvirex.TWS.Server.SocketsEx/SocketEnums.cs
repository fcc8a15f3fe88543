namespace Telvirex.TWS.Server.SocketsEx
{
    /// <summary>
    /// How the messages of a connection are cut out of the TCP stream (see CFraming).
    /// </summary>
    public enum DelimiterType
    {
        /// <summary>Text: each message is a line ended by the delimiter bytes (CR LF by default).</summary>
        CRLF,
        /// <summary>Binary frames: a 4-byte big-endian length of what follows, a flags byte, the message.</summary>
        DefinedByProtocol
    }

    /// <summary>
    /// The cipher of the messages of a connector.
    /// </summary>
    public enum EncryptType
    {
        NONE,
        /// <summary>AES-CBC with the connector's key, a random IV before each cipher text.</summary>
        AES
    }

    /// <summary>
    /// The compression of the messages of a connector.
    /// </summary>
    public enum CompressionType
    {
        None,
        /// <summary>Deflate (DefinedByProtocol frames only).</summary>
        Default
    }
}
