/*
 * Gathers what a user's profile carries: the user's contact, parameters, people, phone queues and
 * collaboration guids. Each list starts as null.
 */
using System;
using System.Collections.Generic;
using TWS_Constants;

namespace TWS_Database
{
    public class CUserProfile
    {
        public CContact User { get; set; }
        public List<CMiniParameter> Parameters { get; set; }
        public List<CContact> People { get; set; }
        public List<CPhoneQueue> PhoneQueues { get; set; }
        public List<string> CollaborationGuids { get; set; }
    }
}
