namespace TWS_Constants
{
    public static class CConstants
    {
        /// <summary>
        /// The class of the message events sent to a user's data channel.
        /// </summary>
        public const string EVENT_DATA_CHANNEL_MESSAGES = "DataChannelMessages";
    }
}
