using System;

namespace V3
{
    /// <summary>
    /// A user's profile: the user, its parameters, the people it follows and its phone queues.
    /// </summary>
    public class CUserProfile
    {
        public CUser User { get; set; }
        public CMiniParameter[] Parameters { get; set; }
        public CContact[] People { get; set; }
        public CPhoneQueue[] PhoneQueues { get; set; }
    }
}
