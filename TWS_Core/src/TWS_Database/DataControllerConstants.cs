namespace TWS_Database
{
    /// <summary>
    /// The names of the parameters of a domain's reporting database (the external copy of its call logs).
    /// </summary>
    public static class DataControllerConstants
    {
        public const string m_strReportingDBConnectString = "ReportingDBConnectString";
        public const string m_strReportingDBCallHistoryTable = "ReportingDBCallHistoryTable";
        public const string m_strReportingDBCustomFields = "ReportingDBCustomFields";
        public const string m_strReportingDBStandardFields = "ReportingDBStandardFields";
    }
}
