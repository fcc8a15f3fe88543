/*
 * Plain data holders for call statistics: two small name and number records, a per-call record,
 * and CStatsData, an aggregate keyed by user, group and a year, month, day and hour bucket. None
 * of these classes compute anything, and callers fill every count, total and average in CStatsData
 * through its setters. The CStatsData copy constructor is the one link between instances: it
 * carries only the key fields over, so a new aggregate for the same bucket starts with zeroed
 * counters.
 */
using System;


namespace ObbeLia
{
    /// <summary>
    /// A bare name with an integer count; both fields are public and unchecked.
    /// </summary>
    public class CStatsTest
    {
        public string name;
        public int number;
    }

    /// <summary>
    /// Same shape as CStatsTest plus an inout integer, which accepts any int because no range is
    /// enforced.
    /// </summary>
    public class CStatsTestInOut
    {
        public string name;
        public int number;
        public int inout;
    }

    /// <summary>
    /// Describes one call; with only the empty constructor, a new instance holds defaults: null
    /// strings, zero ints and DateTime.MinValue dates.
    /// </summary>
    public class CStatsRawData
    {
        private string m_UserGuid;//kiosk guid
        private int m_CallYear;
        private int m_CallMonth;
        private int m_CallDay;
        /// <summary>
        /// The date exists both as split year, month and day ints and as DateTime values, and
        /// nothing here keeps the two in step.
        /// </summary>
        private DateTime m_CallDate;
        private DateTime m_CallDateStart;
        private DateTime m_CallDateEnd;
        private int m_CallHour;                 //all present time zone hour conver to utc hour
        private int m_LastCallDurationSeconds_s;    //from call start to end
        private int m_LastCallSpeakingtimeSeconds_s;//from friend speak to end
        private int m_LastCallPickupTimeSeconds_s;  //from call start to firends pickup
        private int m_LastCallResult;
        private int m_IncallId;
        private int m_CallInOut;    //1 == incoming, 2 == outgoing
        private int m_FromNumberBillingGroup;
        private string m_CallbackNumber;
        private string m_DestNumber;        //target user
        private string m_AppGuid;

        public CStatsRawData()
        {
        }
    }

    /// <summary>
    /// The counters and totals are independent settable values, so nothing enforces that Success
    /// plus UnSuccess equals TotalCalls or that an average matches its total divided by a count.
    /// </summary>
    public class CStatsData
    {
        private string m_UserGuid;//kiosk guid
        private string m_GroupGuid;
        private int m_CallYear;
        private int m_CallMonth;
        private int m_CallDayOfWeek;
        private int m_CallDay;
        private int m_CallHour;                 //all present time zone hour conver to utc hour

        private int m_N; //count of all calls
        private int m_Success;
        private int m_UnSuccess;
        private int m_TotalSpeakingTime;
        private int m_TotalCallTime;
        private int m_TotalPickupTime;
        /// <summary>
        /// Averages are stored as ints, so they hold whole values only, unlike the float minute and
        /// hour fields below.
        /// </summary>
        private int m_AvgCallTime;
        private int m_AvgPickupTime;

        /// <summary>
        /// The minute and hour fields are separate stores, not derived from the int totals; a
        /// caller that changes TotalCallTime must also set TotalCallTimeInMinute and
        /// TotalCallTimeInHour, or those go stale.
        /// </summary>
        private float m_TotalSpeakingTimeInMinute;
        private float m_TotalCallTimeInMinute;
        private float m_TotalPickupTimeInMinute;
        private float m_AvgCallTimeInMinute;
        private float m_AvgPickupTimeInMinute;

        private float m_TotalSpeakingTimeInHour;
        private float m_TotalCallTimeInHour;
        private float m_TotalPickupTimeInHour;
        private float m_AvgCallTimeInHour;
        private float m_AvgPickupTimeInHour;

        /// <summary>
        /// Both constructors set this to an empty string, so a new instance never starts with a
        /// null message.
        /// </summary>
        public string Message;

        public string UserGuid { get => m_UserGuid; set => m_UserGuid = value; }
        public string GroupGuid { get => m_GroupGuid; set => m_GroupGuid = value; }
        public int CallYear { get => m_CallYear; set => m_CallYear = value; }
        public int CallMonth { get => m_CallMonth; set => m_CallMonth = value; }
        public int CallDayOfWeek { get => m_CallDayOfWeek; set => m_CallDayOfWeek = value; }
        public int CallDay { get => m_CallDay; set => m_CallDay = value; }
        public int CallHour { get => m_CallHour; set => m_CallHour = value; }

        public int TotalCalls { get => m_N; set => m_N = value; }
        public int Success { get => m_Success; set => m_Success = value; }
        public int UnSuccess { get => m_UnSuccess; set => m_UnSuccess = value; }
        public int TotalSpeakingTime { get => m_TotalSpeakingTime; set => m_TotalSpeakingTime = value; }
        public int TotalCallTime { get => m_TotalCallTime; set => m_TotalCallTime = value; }
        public int TotalPickupTime { get => m_TotalPickupTime; set => m_TotalPickupTime = value; }
        public int AvgCallTime { get => m_AvgCallTime; set => m_AvgCallTime = value; }
        public int AvgPickupTime { get => m_AvgPickupTime; set => m_AvgPickupTime = value; }

        public float TotalSpeakingTimeInMinute { get => m_TotalSpeakingTimeInMinute; set => m_TotalSpeakingTimeInMinute = value; }
        public float TotalCallTimeInMinute { get => m_TotalCallTimeInMinute; set => m_TotalCallTimeInMinute = value; }
        public float TotalPickupTimeInMinute { get => m_TotalPickupTimeInMinute; set => m_TotalPickupTimeInMinute = value; }
        public float AvgCallTimeInMinute { get => m_AvgCallTimeInMinute; set => m_AvgCallTimeInMinute = value; }
        public float AvgPickupTimeInMinute { get => m_AvgPickupTimeInMinute; set => m_AvgPickupTimeInMinute = value; }

        public float TotalSpeakingTimeInHour { get => m_TotalSpeakingTimeInHour; set => m_TotalSpeakingTimeInHour = value; }
        public float TotalCallTimeInHour { get => m_TotalCallTimeInHour; set => m_TotalCallTimeInHour = value; }
        public float TotalPickupTimeInHour { get => m_TotalPickupTimeInHour; set => m_TotalPickupTimeInHour = value; }
        public float AvgCallTimeInHour { get => m_AvgCallTimeInHour; set => m_AvgCallTimeInHour = value; }
        public float AvgPickupTimeInHour { get => m_AvgPickupTimeInHour; set => m_AvgPickupTimeInHour = value; }

        /// <summary>
        /// Leaves every key and counter at its default: null guids and zero numbers.
        /// </summary>
        public CStatsData()
        {
            Message = string.Empty;
        }

        /// <summary>
        /// Copies only the key fields from template; counts, totals and averages stay zero, and
        /// Message is reset rather than copied. For example, a template with CallHour 14 and
        /// TotalCalls 5 gives a copy with CallHour 14 and TotalCalls 0. A null template throws
        /// NullReferenceException on the first read.
        /// </summary>
        public CStatsData(CStatsData template)
        {
            Message = string.Empty;
            UserGuid = template.UserGuid;
            GroupGuid = template.GroupGuid;
            CallYear = template.CallYear;
            CallMonth = template.CallMonth;
            CallDayOfWeek = template.CallDayOfWeek;
            CallDay = template.CallDay;
            CallHour = template.CallHour;
        }
    }
}
