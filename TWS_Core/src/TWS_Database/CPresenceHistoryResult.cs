using System;
using TWS_Constants;

namespace TWS_Database
{
    /// <summary>
    /// The number of users connected during one period of the presence history.
    /// </summary>
    public class CPresenceHistoryResult
    {
        public int Connected { get; set; }
        public DateTime DateEnd { get; set; }
        public DateTime DateStart { get; set; }
        public DayOfWeek DayOfWeek { get; set; }
        public EStatsPeriode Periode { get; set; }
    }
}
