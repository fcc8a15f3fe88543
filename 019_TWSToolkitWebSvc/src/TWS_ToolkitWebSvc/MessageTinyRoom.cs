namespace TWS_ToolkitWebSvc
{
    public class MessageTinyRoom
    {
        // GUID user
        public string UserGuid { get; set; }

        // EnableVideo
        public bool EnableVideo { get; set; }

        // EnableMicro
        public bool EnableMicro { get; set; }

        // Timeout
        public int Timeout { get; set; }

        // DisplayName
        public string DisplayName { get; set; }

        // Url
        public string Url { get; set; }

        // room guid
        public string RoomGuid { get; set; }
        /// <summary>
        /// Website server.
        /// </summary>
        public string Servername { get; set; }
    }
}
