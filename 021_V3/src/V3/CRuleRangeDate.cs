/*
 * Describes when a rule applies. It holds a presence "instant" code, an inclusive date span stored
 * as local-midnight ticks, a daily time window in milliseconds since midnight, and a set of
 * weekdays packed as a bit sum. Constructors and setters normalize their inputs into these fields,
 * and IsInsideDate, IsInsideDay and IsInsideHour each test one of these against a DateTime. The
 * instant code keeps a presence type in its tens digit and a state value plus one in its units
 * digit; GetInstant, GetInstantObjects, GetInstantInt and the string helpers convert between that
 * code and enum values. Day bits run from Monday at 1, doubling up to Sunday at 64, and GetDays,
 * SetDays and GetDaysOfWeek translate between the code, a "16;4;1" style string and DayOfWeek
 * lists.
 */
using System;
using System.Collections.Generic;
using TWS_Constants;
using TWS_Logger;

namespace V3
{
    public class CRuleRangeDate
    {

        #region Fields

        /// <summary>
        /// Packed code equal to the presence type value times ten, plus the state value plus one.
        /// For type value t=3 and state value s=1 it is 3*10+1+1=32.
        /// </summary>
        private int _instant;
        /// <summary>
        /// Decoded from _instant by GetInstant and kept in step by the Instant setter and the
        /// constructors.
        /// </summary>
        private EPresenceType _instantType;
        private Object _instantObj;

        /// <summary>
        /// Ticks of local midnight on the first and last valid days. Both stay 0, which is
        /// DateTime.MinValue, until set.
        /// </summary>
        private long _dtStartDayTicks = 0;
        private long _dtEndDayTicks = 0;
        /// <summary>
        /// Milliseconds since midnight. -1 in either field means no hour limit (see IsInsideHour).
        /// </summary>
        private int _timeStart = 0;
        private int _timeEnd = 0;
        /// <summary>
        /// Sum of weekday bits: Monday, Wednesday and Friday give 1+4+16 = 21.
        /// </summary>
        private int _daysCode;
        /// <summary>
        /// Null only when no day code was ever applied, and IsInsideDay then accepts every day.
        /// </summary>
        private List<DayOfWeek> _days;

        #endregion

        #region Properties

        public int Instant
        {
            set 
            {
                _instant = value;
                // Re-decodes the code so InstantType and InstantEnumObject follow the new value.
                GetInstant(_instant);
            }
            get { return _instant; }
        }
        public EPresenceType InstantType { get { return _instantType; } }
        public Object InstantEnumObject { get { return _instantObj; } }

        public DateTime DateStart
        {
            // Keeps only the local calendar day of the value and drops its time. The getter
            // returns that midnight as a DateTime of unspecified kind.
            set { _dtStartDayTicks = new DateTime(value.ToLocalTime().Year, value.ToLocalTime().Month, value.ToLocalTime().Day).Ticks; }
            get { return new DateTime(_dtStartDayTicks); }
        }
        public DateTime DateEnd
        {
            set { _dtEndDayTicks = new DateTime(value.ToLocalTime().Year, value.ToLocalTime().Month, value.ToLocalTime().Day).Ticks; }
            get { return new DateTime(_dtEndDayTicks); }
        }
        public long DateStartDayTicks { get { return _dtStartDayTicks; } }
        public long DateEndDayTicks { get { return _dtEndDayTicks; } }
        public string TimeStart
        {
            get
            {
                String tmpStr = string.Empty;
                // Zero or negative gives an empty string, so midnight (0) also shows as empty. For
                // 30600000 ms: t=30600 s, h=8, m=(30600-28800)/60=30, giving "08:30"; seconds are
                // dropped.
                if (_timeStart > 0)
                {
                    int t, h, m;
                    t = _timeStart / 1000;	//in secondes
                    h = t / 3600;
                    m = (t - (h * 3600)) / 60;	//in minutes
                    tmpStr = h.ToString("00") + ":" + m.ToString("00");
                }
                return tmpStr;
            }
        }
        public int TimeStartInMSecond
        {
            get { return _timeStart; }
            set { _timeStart = value; }
        }


        public string TimeEnd
        {
            get
            {
                String tmpStr = string.Empty;
                // Same conversion as TimeStart: 86340000 ms gives "23:59".
                if (_timeEnd > 0)
                {
                    int t, h, m;
                    t = _timeEnd / 1000;	//in secondes
                    h = t / 3600;
                    m = (t - (h * 3600)) / 60;	//in minutes
                    tmpStr = h.ToString("00") + ":" + m.ToString("00"); 
                }
                return tmpStr;
            }
        }
        public int TimeEndInMSecond
        {
            get { return _timeEnd; }
            set { _timeEnd = value; }
        }
        
        public string Days
        {
            set
            {
                // Parses the "1;4;16" style string into its code, then rebuilds the DayOfWeek list
                // so IsInsideDay reflects it.
                _daysCode = SetDays(value);
                _days = GetDaysOfWeek(_daysCode);
            }
            get
            {
                // Lists the highest bit first, so 21 gives "16;4;1".
                return GetDays(_daysCode);
            }
        }
        public Int32 DaysInInt
        {
            get
            {
                return _daysCode;
            }
        }


        public static Int32 DaysMax
        {
            get
            {
                // 1+2+4+8+16+32+64 = 127, which covers every weekday.
                return SetDays("1;2;4;8;16;32;64");
            }
        }

        public static Int32 DaysMin
        {
            get
            {
                return 0;
            }
        }

        public static DateTime DateMax
        {
            get
            {
                return DateTime.MaxValue;
            }
        }

        public static DateTime DateMin
        {
            get
            {
                return new DateTime(1901, 1, 1);
            }
        }

        public static Int32 TimeMaxInMSecond
        {
            get
            {
                // 24*3600*1000 = 86,400,000 ms, one full day.
                return 24 * 3600 * 1000;
            }
        }

        public static Int32 TimeMinInMSecond
        {
            get
            {
                return 0;
            }
        }
        #endregion

        #region Constructors And Destructor

        public CRuleRangeDate()
        {
        }
        public CRuleRangeDate(int instant, DateTime dateStart, DateTime dateEnd, int timeStart, int timeEnd, int days)
        {
            // Raw milliseconds and the day code are stored as given; only the dates are
            // normalized.
            _instant = instant;
            GetInstant(_instant);

            // Both dates are converted to local time and cut to midnight so that IsInsideDate
            // compares whole calendar days.
            DateTime dtStart = dateStart.ToLocalTime();
            dtStart = new DateTime(dtStart.Year, dtStart.Month, dtStart.Day, 0, 0, 0);

            DateTime dtEnd = dateEnd.ToLocalTime();
            dtEnd = new DateTime(dtEnd.Year, dtEnd.Month, dtEnd.Day, 0, 0, 0);

            _timeStart = timeStart;
            _timeEnd = timeEnd;
            _dtStartDayTicks = dtStart.Ticks;
            _dtEndDayTicks = dtEnd.Ticks;
            _daysCode = days;
            // Code 0 gives an empty list, not null, so IsInsideDay then rejects every day.
            _days = GetDaysOfWeek(_daysCode);
        }

        public CRuleRangeDate( int instant, DateTime dateStart, DateTime dateEnd, string timeStart, string timeEnd, string days)
        {
            _instant = instant;
            GetInstant(_instant);

            DateTime dtStart = new DateTime(dateStart.ToLocalTime().Year, dateStart.ToLocalTime().Month, dateStart.ToLocalTime().Day, 0, 0, 0);
            DateTime dtEnd = new DateTime(dateEnd.ToLocalTime().Year, dateEnd.ToLocalTime().Month, dateEnd.ToLocalTime().Day, 0, 0, 0);

            // Empty strings stand for the whole day, "00:00" to "23:59". Null is handled below.
            if (timeStart != null && timeStart == string.Empty)
                timeStart = "00:00";
            if (timeEnd != null && timeEnd == string.Empty)
                timeEnd = "23:59";

            // Times are parsed only when both are non-null. If either is null, both become -1 and
            // the hour check is turned off.
            if (timeStart != null && timeEnd != null)
            {
                // A string with AM or PM after its first character is not parsed, which leaves the
                // field at 0. Other strings must be "H:MM" with numeric parts: "08:30" gives
                // (8*3600+30*60)*1000 = 30600000. A value without a colon throws
                // IndexOutOfRangeException, and non-digits throw FormatException.
                if (timeStart.ToUpper().IndexOf("AM") <= 0 && timeStart.ToUpper().IndexOf("PM") <= 0)
                {
                    string[] split = timeStart.Split(":".ToCharArray());
                    _timeStart = ((Convert.ToInt32(split[0]) * 3600) + (Convert.ToInt32(split[1]) * 60)) * 1000;
                }

                // "23:59" gives 86340000, so a moment at 23:59:30 (86370000 in IsInsideHour) falls
                // after the end.
                if (timeEnd.ToUpper().IndexOf("AM") <= 0 && timeEnd.ToUpper().IndexOf("PM") <= 0)
                {
                    string[] split = timeEnd.Split(":".ToCharArray());
                    _timeEnd = ((Convert.ToInt32(split[0]) * 3600) + (Convert.ToInt32(split[1]) * 60)) * 1000;
                }

            } else {
                _timeStart = _timeEnd = -1;
            }

            _dtStartDayTicks = dtStart.Ticks;
            _dtEndDayTicks = dtEnd.Ticks;
            // SetDays ignores unknown tokens in the string.
            _daysCode = SetDays(days);
            _days = GetDaysOfWeek(_daysCode);

        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns the presence types that the given instant code outranks, chosen by its tens
        /// digit. Calendar codes outrank Basic and TWSPresence. The TWSPresence code for Available
        /// includes Basic and Calendar, and any other TWSPresence state only Basic. Basic,
        /// Timestamp and unmatched types return null, so callers must handle null.
        /// </summary>
        public static EPresenceType[] GetPresencesTopPriorityThan(Int32 instant)
        {
            int iType;
            EPresenceType[] types = null;

            iType = Convert.ToInt32(instant / 10);
            switch (iType)
            {
                case (int)EPresenceType.Calendar:
                    types = new EPresenceType[2];
                    types[0] = EPresenceType.Basic;
                    types[1] = EPresenceType.TWSPresence;
                    break;

                case (int)EPresenceType.TWSPresence:
                    // Compares the whole code, tens and units digits, with the encoded Available
                    // state.
                    if (instant == GetInstantInt(EPresenceType.TWSPresence, ETWSState.Available))
                    {
                        types = new EPresenceType[3];
                        types[0] = EPresenceType.Basic;
                        types[2] = EPresenceType.Calendar;
                    }
                    else // this state is only top priority than basic
                    {
                        types = new EPresenceType[1];
                        types[0] = EPresenceType.Basic;
                    }
                    break;

                case (int)EPresenceType.Basic:
                    break;

                case (int)EPresenceType.Timestamp:
                    //nothing
                    break;
            }
            return types;
        }

        #endregion

        #region Private Methods

        private void GetInstant(Int32 instant)
        {
            // Defaults are set first, so every path, including Timestamp and unknown tens digits,
            // leaves a defined type and a null object unless a state is decoded.
            _instantType = EPresenceType.Basic;
            _instantObj = null;

            // Integer division and remainder split the code: 32 gives type value 3 and units digit
            // 2, which is state value 1.
            int iType = Convert.ToInt32(instant / 10);
            int istate = Convert.ToInt32(instant % 10);

            switch (iType)
            {
                case (int)EPresenceType.Basic:
                    _instantType = EPresenceType.Basic;
                    _instantObj = null;
                    break;

                case (int)EPresenceType.Calendar:
                    _instantType = EPresenceType.Calendar;

                    try
                    {
                        // The units digit is one above the enum value, so digit 1 maps to state
                        // value 0.
                        _instantObj = (ECalendarState)(istate - 1);
                    }
                    catch
                    {
                        _instantType = EPresenceType.Basic;
                        _instantObj = null;
                    }

                    break;

                case (int)EPresenceType.TWSPresence:
                    _instantType = EPresenceType.TWSPresence;

                    try
                    {
                        _instantObj = (ETWSState)(istate - 1);
                    }
                    catch
                    {
                        _instantType = EPresenceType.Basic;
                        _instantObj = null;
                    }
                    break;

                case (int)EPresenceType.Timestamp:
                    _instantType = EPresenceType.Timestamp;
                    break;

                default:
                    _instantType = EPresenceType.Basic;
                    _instantObj = null;
                    break;
            }
        }

        /// <summary>
        /// Static form of GetInstant. It decodes the code the same way and returns a two-element
        /// array with the type at index 0 and the state, or null, at index 1.
        /// </summary>
        public static Object[] GetInstantObjects(Int32 instant)
        {
            int iType;
            int istate;
            EPresenceType type = EPresenceType.Basic;
            Object state = null;
            Object[] elements = new Object[2];

            iType = Convert.ToInt32(instant / 10);
            istate = Convert.ToInt32(instant % 10);

            switch (iType)
            {
                case (int)EPresenceType.Basic:
                    type = EPresenceType.Basic;
                    state = null;
                    break;

                case (int)EPresenceType.Calendar:
                    type = EPresenceType.Calendar;

                    try
                    {
                        state = (ECalendarState)(istate - 1);
                    }
                    catch
                    {
                        type = EPresenceType.Basic;
                        state = null;
                    }
                    break;

                case (int)EPresenceType.TWSPresence:
                    type = EPresenceType.TWSPresence;

                    try
                    {
                        state = (ETWSState)(istate - 1);
                    }
                    catch
                    {
                        type = EPresenceType.Basic;
                        state = null;
                    }
                    break;

                case (int)EPresenceType.Timestamp:
                    type = EPresenceType.Timestamp;
                    break;

                default:
                    type = EPresenceType.Basic;
                    state = null;
                    break;
            }

            elements[0] = type;
            elements[1] = state;

            return elements;
        }

        /// <summary>
        /// Inverse of GetInstantObjects: the type value times ten, plus the state value plus one. A
        /// null state object returns 0 for every presence, even Basic or Timestamp.
        /// </summary>
        public static Int32 GetInstantInt(EPresenceType presence, Object presenceEnumObject)
        {
            Int32 iretX = 0;

            if (null == presenceEnumObject)
                return iretX;

            switch (presence)
            {
                case EPresenceType.Basic: iretX = (int)EPresenceType.Basic * 10; break;
                case EPresenceType.Calendar:
                    iretX = (int)EPresenceType.Calendar * 10;

                    try
                    {
                        // Unboxing an object of another enum type throws InvalidCastException,
                        // which is caught and gives 0.
                        iretX = iretX + (int)((ECalendarState)presenceEnumObject) + 1;
                    }
                    catch { iretX = 0; }
                    break;

                case EPresenceType.TWSPresence:
                    iretX = (int)EPresenceType.TWSPresence * 10;

                    try
                    {
                        iretX = iretX + (int)((ETWSState)presenceEnumObject) + 1;
                    }
                    catch { iretX = 0; }
                    break;

                case EPresenceType.Timestamp: iretX = (int)EPresenceType.Timestamp * 10; break;
                default: iretX = (int)EPresenceType.Basic * 10; break;
            }

            return iretX;
        }

        /// <summary>
        /// Subtracts each weekday bit in turn from 64 down to 1, appending the bit whenever the
        /// remainder stays non-negative, then drops the trailing ";". For 21: 64 and 32 fail, 16
        /// leaves 5, 8 fails, 4 leaves 1, 2 fails, 1 leaves 0, giving "16;4;1". Codes of 127 or
        /// more list all seven bits, and 0 or a negative code returns an empty string.
        /// </summary>
        private string GetDays(int daysCode)
        {
            String strDays = string.Empty;
            Int32 virtval = 0;
            Int32 currval = 0;

            if (daysCode > 0)
            {
                currval = daysCode;
                virtval = currval - 64;
                if (virtval < 0)
                    virtval = currval;
                else
                    strDays = strDays + (64).ToString() + ";";

                currval = virtval;
                virtval = virtval - 32;
                if (virtval < 0)
                    virtval = currval;
                else
                    strDays = strDays + (32).ToString() + ";";

                currval = virtval;
                virtval = virtval - 16;
                if (virtval < 0)
                    virtval = currval;
                else
                    strDays = strDays + (16).ToString() + ";";

                currval = virtval;
                virtval = virtval - 8;
                if (virtval < 0)
                    virtval = currval;
                else
                    strDays = strDays + (8).ToString() + ";";

                currval = virtval;
                virtval = virtval - 4;
                if (virtval < 0)
                    virtval = currval;
                else
                    strDays = strDays + (4).ToString() + ";";

                currval = virtval;
                virtval = virtval - 2;
                if (virtval < 0)
                    virtval = currval;
                else
                    strDays = strDays + (2).ToString() + ";";

                currval = virtval;
                virtval = virtval - 1;
                if (virtval < 0)
                    virtval = currval;
                else
                    strDays = strDays + (1).ToString() + ";";

                if (strDays.Length > 0)
                    strDays = strDays.Substring(0, strDays.Length - 1);
            }
            return strDays;
        }

        private List<DayOfWeek> GetDaysOfWeek(int daysCode)
        {

            List<DayOfWeek> daysOfWeek = null;
            // An empty day string splits into one empty token, which matches no case, so code 0
            // gives an empty list.
            String[] days = GetDays(daysCode).Split(";".ToCharArray());
            daysOfWeek = new List<DayOfWeek>(days.Length);

            for (int i = 0; i < days.Length; i++)
            {
                switch (days[i])
                {
                    case "1": daysOfWeek.Add(DayOfWeek.Monday); break;
                    case "2": daysOfWeek.Add(DayOfWeek.Tuesday); break;
                    case "4": daysOfWeek.Add(DayOfWeek.Wednesday); break;
                    case "8": daysOfWeek.Add(DayOfWeek.Thursday); break;
                    case "16": daysOfWeek.Add(DayOfWeek.Friday); break;
                    case "32": daysOfWeek.Add(DayOfWeek.Saturday); break;
                    case "64": daysOfWeek.Add(DayOfWeek.Sunday); break;
                    default:
                        break;
                }
            }

            return daysOfWeek;
        }


        /// <summary>
        /// Sums the recognized tokens and skips unknown ones. A repeated token adds twice, so "1;1"
        /// gives 2, which later reads as Tuesday. Null or empty input gives 0.
        /// </summary>
        private static int SetDays(string days)
        {
            int iRetVal = 0;
            if (days != null && days != string.Empty)
            {
                string[] codes = days.Split(";".ToCharArray());

                foreach (String strCode in codes)
                {
                    switch (strCode)
                    {
                        case "1": iRetVal = iRetVal + 1; break;
                        case "2": iRetVal = iRetVal + 2; break;
                        case "4": iRetVal = iRetVal + 4; break;
                        case "8": iRetVal = iRetVal + 8; break;
                        case "16": iRetVal = iRetVal + 16; break;
                        case "32": iRetVal = iRetVal + 32; break;
                        case "64": iRetVal = iRetVal + 64; break;
                        default:
                            break;
                    }
                }
            }
            return iRetVal;
        }

        /// <summary>
        /// Both ends are inclusive and compared by day after dt is converted to local time, so a
        /// date on the end day still passes.
        /// </summary>
        public bool IsInsideDate(DateTime dt)
        {
            long date = new DateTime(dt.ToLocalTime().Year, dt.ToLocalTime().Month, dt.ToLocalTime().Day, 0, 0, 0).Ticks;

            if (_dtStartDayTicks <= date && date <= _dtEndDayTicks)
                return true;
            else
                return false;
        }

        public bool IsInsideDay(DateTime dt)
        {
            // Uses dt's DayOfWeek as passed, with no conversion to local time, unlike
            // IsInsideDate.
            DayOfWeek day = dt.DayOfWeek;

            // No list means no day restriction.
            if (_days == null)
                return true;

            if (_days.Contains(day) == true)
                return true;

            return false;
        }

        public bool IsInsideHour(DateTime dt)
        {
            // Time of day in milliseconds, with seconds included and fractions of a second
            // dropped: 08:30:15 gives 30615000.
            int time = ((dt.Hour * 3600) + (dt.Minute * 60) + dt.Second) * 1000;

            // A bound of -1 turns the check off. Otherwise the window is inclusive and does not
            // wrap past midnight, so a start later than the end matches nothing.
            if (_timeStart != -1 && _timeEnd != -1)
            {
                if (_timeStart <= time && time <= _timeEnd)
                    return true;
                else
                    return false;
            }
            else
                return true;
        }


        /// <summary>
        /// Gets instant integer value with objects string
        /// </summary>
        /// <param name="presence"></param>
        /// <param name="enumObjectType"></param>
        /// <returns></returns>
        public static Int32 GetInstantIntByString(EPresenceType presence, string enumObjectType)
        {
            // Starts at -1, which is returned for an unknown presence, an unmatched name or any
            // exception. Successful values follow the same tens-plus-state scheme as
            // GetInstantInt.
            Int32 iretX = -1;
            Object enumObject = null;

            try
            {
                // A null name is accepted only for Basic.
                if (null == enumObjectType)
                {
                    if (EPresenceType.Basic == presence)
                        iretX = (int)EPresenceType.Basic * 10;
                    else
                        iretX = -1;

                    return iretX;
                }

                switch (presence)
                {
                    case EPresenceType.Basic:
                        iretX = (int)EPresenceType.Basic * 10;
                        break;

                    case EPresenceType.Calendar:
                        iretX = (int)EPresenceType.Calendar * 10;

                        // Names match without regard to case, by comparing the upper-cased forms
                        // of the enum names.
                        if (enumObjectType.ToUpper() == ECalendarState.Busy.ToString().ToUpper()) enumObject = ECalendarState.Busy;
                        else if (enumObjectType.ToUpper() == ECalendarState.Meeting.ToString().ToUpper()) enumObject = ECalendarState.Meeting;
                        else if (enumObjectType.ToUpper() == ECalendarState.OutOfOffice.ToString().ToUpper()) enumObject = ECalendarState.OutOfOffice;
                        else if (enumObjectType.ToUpper() == ECalendarState.Vacation.ToString().ToUpper()) enumObject = ECalendarState.Vacation;

                        try
                        {
                            // When no name matched, enumObject is still null, and unboxing it
                            // throws NullReferenceException, which sets the result to -1.
                            iretX = iretX + (int)((ECalendarState)enumObject) + 1;
                        }
                        catch { iretX = -1; }
                        
                        break;

                    case EPresenceType.TWSPresence:
                        iretX = (int)EPresenceType.TWSPresence * 10;

                        // Messaging also accepts the literal "MESSAGING" in addition to its enum
                        // name.
                        if (enumObjectType.ToUpper() == ETWSState.PhoneBusy.ToString().ToUpper()) enumObject = ETWSState.PhoneBusy;
                        else if (enumObjectType.ToUpper() == ETWSState.CalendarBusy.ToString().ToUpper()) enumObject = ETWSState.CalendarBusy;
                        else if (enumObjectType.ToUpper() == ETWSState.Offline.ToString().ToUpper()) enumObject = ETWSState.Offline;
                        else if (enumObjectType.ToUpper() == ETWSState.Available.ToString().ToUpper()) enumObject = ETWSState.Available;
                        else if (enumObjectType.ToUpper() == ETWSState.DoNotDisturb.ToString().ToUpper()) enumObject = ETWSState.DoNotDisturb;
                        else if (enumObjectType.ToUpper() == ETWSState.Messaging.ToString().ToUpper() || enumObjectType.ToUpper() == "MESSAGING") enumObject = ETWSState.Messaging;

                        try
                        {
                            iretX = iretX + (int)((ETWSState)enumObject) + 1;
                        }
                        catch { iretX = -1; }
                        
                        break;

                    case EPresenceType.Timestamp:
                        iretX = (int)EPresenceType.Timestamp * 10;
                        enumObject = null;
                        break;

                    default:
                        iretX = -1;
                        enumObject = null;
                        break;
                }
            }
            catch (Exception ex)
            {
                // Any other exception is logged through CLogger and gives -1.
                CLogger.Error(ex, true);
                iretX = -1;
            }
            return iretX;
        }

        /// <summary>
        /// Gets enum object that matches the string value
        /// </summary>
        /// <param name="presence"></param>
        /// <param name="enumObjectType"></param>
        /// <returns></returns>
        public static Object GetEnumObjectByString(EPresenceType presence, string enumObjectType)
        {
            // Returns null for a null name and for Basic or Timestamp. Otherwise it returns the
            // enum value whose name matches without regard to case, and a name that matches
            // nothing falls through to null.
            if (enumObjectType != null)
            {
                switch (presence)
                {
                    case EPresenceType.Basic: return null;

                    case EPresenceType.Calendar:
                        if (enumObjectType.ToUpper() == ECalendarState.Busy.ToString().ToUpper()) return ECalendarState.Busy;
                        else if (enumObjectType.ToUpper() == ECalendarState.Meeting.ToString().ToUpper()) return ECalendarState.Meeting;
                        else if (enumObjectType.ToUpper() == ECalendarState.OutOfOffice.ToString().ToUpper()) return ECalendarState.OutOfOffice;
                        else if (enumObjectType.ToUpper() == ECalendarState.Vacation.ToString().ToUpper()) return ECalendarState.Vacation;
                        break;

                    case EPresenceType.TWSPresence:
                        if (enumObjectType.ToUpper() == ETWSState.PhoneBusy.ToString().ToUpper()) return ETWSState.PhoneBusy;
                        else if (enumObjectType.ToUpper() == ETWSState.CalendarBusy.ToString().ToUpper()) return ETWSState.CalendarBusy;
                        else if (enumObjectType.ToUpper() == ETWSState.Offline.ToString().ToUpper()) return ETWSState.Offline;
                        else if (enumObjectType.ToUpper() == ETWSState.Available.ToString().ToUpper()) return ETWSState.Available;
                        else if (enumObjectType.ToUpper() == ETWSState.DoNotDisturb.ToString().ToUpper()) return ETWSState.DoNotDisturb;
                        else if (enumObjectType.ToUpper() == ETWSState.Messaging.ToString().ToUpper()) return ETWSState.Messaging;
                        break;
                    case EPresenceType.Timestamp: return null;
                    default: return null;
                }
            }

            return null;
        }

        #endregion
    }
}
