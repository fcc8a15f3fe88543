namespace TWS_Manager
{
    /// <summary>
    /// The server the client is signed in to: the base address of its web services and media files,
    /// set when the client connects.
    /// </summary>
    public static class CSeldarexManager
    {
        public static string SELDAREX_Url { get; set; }
    }
}
