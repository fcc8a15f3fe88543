using TWS_Constants;

namespace TWS_V3WebSvc
{
    /// <summary>
    /// The state of a directory sync or user import as V3 gives it (from the V4 CSyncResult).
    /// </summary>
    public class CInfosDetails
    {
        public EDirectoryUpdateStatus Status { get; set; }
        public string ErrorMessage { get; set; }
    }
}
