namespace TWS_V3WebSvc
{
    /// <summary>
    /// The token a V3 client is given (TWS_AuthenticationWebSvc.TWS_GetMyToken): its guid and its user's.
    /// </summary>
    public class MiniToken
    {
        public string Guid { get; set; }
        public string UserGuid { get; set; }
    }
}
