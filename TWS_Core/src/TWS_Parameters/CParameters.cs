namespace TWS_Parameters
{
    /// <summary>
    /// Names of the parameters (CParameter) the scheduled tasks of the generic services read.
    /// </summary>
    public static class CParameters
    {
        /// <summary>Time of day of the clean-up of recorded calls ("HH:mm[:ss]").</summary>
        public const string Task_Clean_RecordTime_Name = "Task_Clean_RecordTime";
        /// <summary>Age in days beyond which a recorded call goes (zero or less: none goes).</summary>
        public const string Task_Clean_RecordDay_Name = "Task_Clean_RecordDay";
        /// <summary>Number of the newest recorded calls kept whatever their age.</summary>
        public const string Task_Clean_RecordKeep_Name = "Task_Clean_RecordKeep";
        /// <summary>Whether the clean-up goes user by user, each with its own day and keep values.</summary>
        public const string Task_Clean_ByUser_Name = "Task_Clean_ByUser";
        /// <summary>Time of day of the database compaction ("HH:mm[:ss]").</summary>
        public const string Task_Clean_CompactDatabaseTime_Name = "Task_Clean_CompactDatabaseTime";
        /// <summary>Day of the compaction as "day:mode": mode 0 day of week (1-7, 7 Sunday), 1 day of month, 2 day of year.</summary>
        public const string Task_Clean_CompactDatabaseDay_Name = "Task_Clean_CompactDatabaseDay";
    }

    /// <summary>
    /// Values of the data model the tasks name.
    /// </summary>
    public static class CDataModel
    {
        /// <summary>The type of a general contact (a contact of the directory).</summary>
        public const int GeneralContact = 1;
    }
}
