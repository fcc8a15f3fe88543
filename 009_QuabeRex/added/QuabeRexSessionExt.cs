namespace QuabeRex
{
    /// <summary>
    /// A call of the pjsua2 softphone: DorraRex's session state with the account that holds the call, and the
    /// call's statistics taken at its end.
    /// </summary>
    public class SessionExt : DorraRex.SessionExt
    {
        public MyAccount Account { get; set; }
        public string callStats;
    }
}
