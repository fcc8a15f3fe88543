/*
 * A call record with its application, device, user, speakers, and start and end times.
 * IncomingCall and Success are stored as integers, next to a second start time named TimeStart1.
 */
using System;
using System.Collections.Generic;
using TWS_Constants;

namespace TWS_Database
{
    public class CCall
    {
        public EApplication App { get; set; }
        public string Device { get; set; }
        public string Guid { get; set; }
        public int IncomingCall { get; set; }
        public List<CSpeaker> Speakers { get; set; }
        public int Success { get; set; }
        public DateTime TimeEnd { get; set; }
        public DateTime TimeStart { get; set; }
        public DateTime TimeStart1 { get; set; }
        public string UserGuid { get; set; }
        public string UserName { get; set; }
    }
}
