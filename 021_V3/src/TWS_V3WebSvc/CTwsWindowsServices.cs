namespace TWS_V3WebSvc
{
    /// <summary>
    /// The Windows services of the product: their names (or display names) start with this prefix.
    /// </summary>
    public static class CTwsWindowsServices
    {
        public const string SearchServiceNamePrefix = "TWS";
    }
}
