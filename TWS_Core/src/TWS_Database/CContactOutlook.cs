namespace TWS_Database
{
    /// <summary>
    /// A contact of a user's Outlook, as the client sends it for import into the domain's Outlook directory
    /// (whose Fields name these properties).
    /// </summary>
    public class CContactOutlook
    {
        public string EntryID { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string CompanyName { get; set; }
        public string Email1Address { get; set; }
        public string BusinessTelephoneNumber { get; set; }
        public string MobileTelephoneNumber { get; set; }
        public string HomeTelephoneNumber { get; set; }
    }
}
