namespace TWS_Constants
{
    /// <summary>
    /// Constant values shared by the parts.
    /// </summary>
    public static class CConstantValues
    {
        /// <summary>
        /// The separator of the lists passed as one string (guids, group-by columns); each character separates.
        /// </summary>
        public const string SPLIT_STR = ",";

        /// <summary>
        /// The short name of the statistics application (ObbeLia), to which admins are authorized.
        /// </summary>
        public const string SHORT_NAME = "TWS-STA";
    }
}
