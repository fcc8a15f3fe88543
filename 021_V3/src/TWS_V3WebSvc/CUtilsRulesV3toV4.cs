/*
 * Converts rule data between the V3 web service shapes and V4 types in both directions. It handles
 * day-of-week lists and ";"-separated day strings, phone-type enums and contact phone keys, and
 * forward types split into a short type and an origin. It also covers presence states packed into
 * one integer, and rule filters. GetV4RuleFilters calls GetV4PhoneType and GetV3RuleContacts calls
 * GetV3PhoneType to carry the phone type of person filters. All members are static and keep no
 * state; CopyObject copies same-named public members between unrelated types by reflection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TWS_Constants;
using TWS_Context;
using TWS_Database;

namespace TWS_V3WebSvc
{
    class CUtilsRulesV3toV4
    {
        #region Days of week
        /// <summary>
        /// Null input yields all seven V3 values. Otherwise each V4 day is looked up by name in
        /// ERuleDays and its numeric value is written, joined by ";". For two days whose ERuleDays
        /// values are 1 and 4 the result is "1;4", and an empty list gives "".
        /// </summary>
        public static string GetV3Days(List<ERuleDaysOfWeek> daysV4)
        {
            string days = "1;2;4;8;16;32;64";

            if (daysV4 != null)
            {
                days = "";
                foreach (ERuleDaysOfWeek d in daysV4)
                {//1;2;4;8;16;32;64
                    days += ((int)(Enum.Parse(typeof(ERuleDays), d.ToString()))).ToString() + ";";
                }
                // Trims the trailing separator, so "1;4;" becomes "1;4".
                if (!string.IsNullOrEmpty(days) && days.Length > 0)
                    days = days.Substring(0, days.Length - 1);
            }
            return days;
        }

        /// <summary>
        /// Reverse of GetV3Days: each number is cast to ERuleDays and that name is parsed as
        /// ERuleDaysOfWeek. Blank input gives null.
        /// </summary>
        public static List<ERuleDaysOfWeek> GetV4Days(string daysV3)
        {
            List<ERuleDaysOfWeek> days = null;
            if (!String.IsNullOrWhiteSpace(daysV3))
            {
                string[] dayssv3 = daysV3.Split(';');
                // Seven entries give null, the value GetV3Days turns back into all seven days;
                // only the count is checked, not which numbers are present. A non-numeric or empty
                // entry, as in "1;;2", makes Convert.ToInt32 throw to the caller.
                if (dayssv3 != null && dayssv3.Length > 0 && dayssv3.Length != 7)
                {
                    days = new List<ERuleDaysOfWeek>();
                    foreach (string d in dayssv3)
                    {
                        days.Add((ERuleDaysOfWeek)(Enum.Parse(typeof(ERuleDaysOfWeek), ((ERuleDays)Convert.ToInt32((d))).ToString())));
                    }
                }
            }
            return days;
        }

        #endregion Days of week

        #region Phone Types
        /// <summary>
        /// Maps a V4 phone key to the V3 type by exact, case-sensitive match; any other key, such
        /// as "work2" or null, gives None.
        /// </summary>
        public static EDirectoryPhoneType GetV3PhoneType(string v4PhoneType)
        {
            EDirectoryPhoneType result = EDirectoryPhoneType.None;
            switch (v4PhoneType)
            {
                case "assistant":
                    result = EDirectoryPhoneType.Assistant;
                    break;
                case "mobile":
                    result = EDirectoryPhoneType.Mobile;
                    break;
                case "home":
                    result = EDirectoryPhoneType.Home;
                    break;
                case "work":
                    result = EDirectoryPhoneType.Work;
                    break;
                case "standard":
                    result = EDirectoryPhoneType.Standard;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Finds the key of the V4 person's phone entry to use for a filter. It first looks for an
        /// exact phone entry whose value equals fwdNumber, then for a key derived from the V3 type.
        /// Returns String.Empty when the person or its phone list is null.
        /// </summary>
        public static string GetV4PhoneType(EDirectoryPhoneType phoneTypeV3, CContact personV4, string fwdNumber)
        {
            string PersonPhoneType = String.Empty;
            if (personV4 != null && personV4.Phones != null)
            {
                if (!String.IsNullOrWhiteSpace(fwdNumber)) // can't be null if fwdNumber
                    foreach (CContactInfo ci in personV4.Phones)
                        if (ci != null && ci.Type == EContactInfoType.Phone && ci.Value == fwdNumber)
                        {
                            PersonPhoneType = ci.Key;
                            break;
                        }
                // This loop only checks that at least one non-null phone entry exists; its body
                // runs once and breaks.
                if (String.IsNullOrWhiteSpace(PersonPhoneType))
                    foreach (CContactInfo phone in personV4.Phones)
                        if (phone != null && phone.Type == EContactInfoType.Phone)
                        {
                            // Assistant is also the key used for None or any unlisted V3 type.
                            string phonekey = EContactInfoKey.assistant;
                            switch (phoneTypeV3)
                            {
                                case EDirectoryPhoneType.Assistant:
                                    phonekey = EContactInfoKey.assistant;
                                    break;
                                case EDirectoryPhoneType.Mobile:
                                    phonekey = EContactInfoKey.mobile;
                                    break;
                                case EDirectoryPhoneType.Home:
                                    phonekey = EContactInfoKey.home;
                                    break;
                                case EDirectoryPhoneType.Work:
                                    phonekey = EContactInfoKey.work;
                                    break;
                                case EDirectoryPhoneType.Standard:
                                    phonekey = EContactInfoKey.standard;
                                    break;
                            }
                            // Matches by substring: phonekey "mobile" with keys "home" and
                            // "mobile2" gives "mobile2". The first entry with a non-blank value
                            // wins, and no match gives null rather than an empty string.
                            PersonPhoneType = personV4.Phones.Where(ci => (!String.IsNullOrWhiteSpace(ci.Value) && ci.Key.IndexOf(phonekey) >= 0)).Select(ci => ci.Key).FirstOrDefault();
                            break;
                        }
            }
            return PersonPhoneType;
        }
        #endregion Phone Types

        #region ForwardTypes

        /// <summary>
        /// V4 Enum = None = 0, Unconditional = 1, Busy = 2, NoAnswer = 3, OutOfReach = 4, DND = 5, NotSet = 6
        /// </summary>
        public static EForwardTypeShort GetV4ForwardTypeShort(EForwardType fwdType)
        {
            // Collapses the plain, Out and In variants of each V3 forward type into one short
            // type; NoAnswer maps directly and any other value stays None.
            EForwardTypeShort result = EForwardTypeShort.None;
            switch (fwdType)
            {
                case EForwardType.None:
                case EForwardType.NoneOut:
                case EForwardType.NoneIn:
                    result = EForwardTypeShort.None;
                    break;
                case EForwardType.Unconditional:
                case EForwardType.UnconditionalOut:
                case EForwardType.UnconditionalIn:
                    result = EForwardTypeShort.Unconditional;
                    break;
                case EForwardType.Busy:
                case EForwardType.BusyOut:
                case EForwardType.BusyIn:
                    result = EForwardTypeShort.Busy;
                    break;
                case EForwardType.NoAnswer:
                    result = EForwardTypeShort.NoAnswer;
                    break;
            }
            return result;
        } // end of GetV4ForwardTypeShort.

        public static EForwardTypeOrigin GetV4ForwardTypeOrigin(EForwardType fwdType)
        {
            // Extracts only the direction: plain variants give Nothing, Out variants OutCall and
            // In variants InCall, while NoAnswer and any other value give Nothing. With
            // GetV4ForwardTypeShort this splits one V3 value into type and origin.
            EForwardTypeOrigin result = EForwardTypeOrigin.Nothing;
            switch (fwdType)
            {
                case EForwardType.None:
                case EForwardType.Unconditional:
                case EForwardType.Busy:
                    result = EForwardTypeOrigin.Nothing;
                    break;
                case EForwardType.NoneOut:
                case EForwardType.UnconditionalOut:
                case EForwardType.BusyOut:
                    result = EForwardTypeOrigin.OutCall;
                    break;
                case EForwardType.NoneIn:
                case EForwardType.UnconditionalIn:
                case EForwardType.BusyIn:
                    result = EForwardTypeOrigin.InCall;
                    break;
            }
            return result;
        } // end of GetV4ForwardTypeOrigin.

        #endregion ForwardTypes

        #region Instant

        /// <summary>
        /// Convert an instant status from V4 Enum to integer. Used for V3.
        /// </summary>
        public static int GetV3InstantInt(EPresenceType presence, object presenceEnumObject)
        {
            // Packs presence type and state into one integer, with the tens digit for the type and
            // the units digit for the state index plus one. A calendar state with value 2 gives 10
            // + 2 + 1 = 13. A null state object gives 0 for every type, Outlook included.
            int result = 0;
            if (presenceEnumObject != null)
            {
                switch (presence) // Types are defined in Recorder V3 Server (Cti Studio)
                {
                    case EPresenceType.None: result = 0; break;
                    case EPresenceType.TWSCalendar:
                        result = 10; // We add 10 so that V3 knows this is based on the calendar;
                        try
                        {
                            // If the object cannot be unboxed as ECalendarState, the cast throws
                            // and the whole result becomes 0, the same as None.
                            result += ((int)(ECalendarState)presenceEnumObject) + 1; // Index of Enum start at 0
                        }
                        catch (Exception ex)
                        {
                            result = 0;
                        }
                        break;
                    case EPresenceType.TWS: 
                        result = 20;
                        try
                        {
                            // Same rule as the calendar case: a TWS state with value 0 gives 21,
                            // and an object that is not an ETWSState gives 0.
                            result += ((int)(ETWSState)presenceEnumObject) + 1; // Index of Enum start at 0
                        }
                        catch (Exception ex)
                        {
                            result = 0;
                        }
                        break;
                    case EPresenceType.Outlook: result = 30; break;
                    default: result = 0; break;
                }
            }

            return result;
        }

        public static EPresenceType GetV4InstantType(int instant)
        {
            // 25 and 26 are treated as 0 before decoding, so they give None rather than TWS.
            if (instant == 25 || instant == 26)
                instant = 0;
            EPresenceType result;
            int t = 0;
            // Integer division picks the tens digit: 13 gives 1, TWSCalendar, while 42 gives 4,
            // which falls to None.
            t = Convert.ToInt32(instant / 10);
            switch (t) // Types are defined in Recorder V3 Server (Cti Studio)
            {
                case 0: result = EPresenceType.None; break;
                case 1: result = EPresenceType.TWSCalendar; break;
                case 2: result = EPresenceType.TWS; break;
                case 3: result = EPresenceType.Outlook; break;
                default: result = EPresenceType.None; break;
            }
            return result;
        }

        /// <summary>
        /// Reverses the units digit of GetV3InstantInt, so for 13 the state index is 3 - 1 = 2.
        /// Outlook, None and unknown tens digits give 0, and an instant of exactly 10 or 20 gives
        /// -1.
        /// </summary>
        public static int GetV4InstantEnum(int instant)
        {
            // Matches GetV4InstantType, so 25 and 26 decode to type None with index 0.
            if (instant == 25 || instant == 26)
                instant = 0;
            int t = 0;
            t = Convert.ToInt32(instant / 10);
            int i = Convert.ToInt32(instant % 10);
            int result = 0;
            switch (t) // Types are defined in Recorder V3 Server (Cti Studio)
            {
                case 1:
                    try
                    {
                        result = i - 1;
                    }
                    catch
                    {
                        result = 0;
                    }
                    break; // Index of TWSCalendar not from 0
                case 2:
                    try
                    {
                        result = i - 1;
                    }
                    catch
                    {
                        result = 0;
                    }
                    break; // Index of TWS not from 0
                case 3:
                    result = 0;
                    break;
                default:
                    result = 0;
                    break;
            }
            return result;

        }

        #endregion Instant

        #region Filters
        /// <summary>
        /// Builds one V4 filter per V3 rule contact, copying number, search type and filter type.
        /// ContactType is cast numerically to ERuleFilterWhatType, so both enums must share integer
        /// values. Null or empty input gives null rather than an empty list.
        /// </summary>
        public static List<CRuleFilter> GetV4RuleFilters(V3.CRuleContacts[] ruleContactsV3)
        {
            List<CRuleFilter> result = null;
            if (ruleContactsV3 != null && ruleContactsV3.Length > 0)
            {
                result = new List<CRuleFilter>();
                ruleContactsV3.ToList().ForEach(rc =>
                {
                    CRuleFilter f = new CRuleFilter();
                    f.PhoneNumber = rc.PhoneNumber;
                    f.SearchType = rc.SearchType;
                    f.WhatType = (ERuleFilterWhatType)rc.ContactType;
                    f.FilterType = rc.FilterType;

                    // Group and directory filters keep only the GUID; a person filter with a blank
                    // GUID is added with no GUID, person or phone type.
                    if (f.WhatType == ERuleFilterWhatType.ERF_WHAT_GROUP || f.WhatType == ERuleFilterWhatType.ERF_WHAT_DIRECTORY)
                        f.WhatGuid = rc.ContactGuid;
                    else if (f.WhatType == ERuleFilterWhatType.ERF_WHAT_PERSON && !String.IsNullOrWhiteSpace(rc.ContactGuid))
                    {
                        // Get the person V4 to access the phone number properly
                        f.Person = CContext.Controllers.Contacts.GetPersonForAdmin(rc.DomainGuid, rc.ContactGuid);
                        // When the lookup returns null the display name stays unset, but WhatGuid
                        // is still copied and GetV4PhoneType returns String.Empty.
                        if (f.Person != null)
                            f.PersonDisplay = f.Person.Firstname + " " + f.Person.Lastname;
                        f.WhatGuid = rc.ContactGuid;
                        // The filter's own phone number serves as the forward number, so the
                        // person's entry holding that exact number wins over the V3 phone type.
                        f.PersonPhoneType = GetV4PhoneType(rc.ContactPhoneType, f.Person, f.PhoneNumber);
                    }

                    result.Add(f);
                });
            }
            return result;
        }

        /// <summary>
        /// Reverse of GetV4RuleFilters, with the numeric cast in the other direction and null for
        /// null or empty input. For person filters the V4 phone key is mapped back through
        /// GetV3PhoneType, so a key such as "mobile2" becomes None.
        /// </summary>
        public static V3.CRuleContacts[] GetV3RuleContacts(string userGuid, List<CRuleFilter> ruleFiltersV4)
        {
            List<V3.CRuleContacts> result = null;
            if (ruleFiltersV4 != null && ruleFiltersV4.Count > 0)
            {
                result = new List<V3.CRuleContacts>();
                ruleFiltersV4.ToList().ForEach(rc =>
                {
                    V3.CRuleContacts f = new V3.CRuleContacts();
                    f.PhoneNumber = rc.PhoneNumber;
                    f.SearchType = rc.SearchType;
                    f.ContactType = (ERuleContactType)rc.WhatType;
                    f.FilterType = rc.FilterType;

                    if (f.ContactType == ERuleContactType.C_GROUP || f.ContactType == ERuleContactType.C_DIRECTORY_RULE)
                        f.ContactGuid = rc.WhatGuid;
                    else if (f.ContactType == ERuleContactType.C_PERSONAL_RULE && !String.IsNullOrWhiteSpace(rc.WhatGuid))
                    {
                        f.ContactGuid = rc.WhatGuid;
                        // The phone type is written through DBRulesContact on the V3 object rather
                        // than a direct property.
                        f.DBRulesContact.ContactPhoneType = GetV3PhoneType(rc.PersonPhoneType);
                    }

                    result.Add(f);
                });
            }
            // The list exists only when filters were given, so no filters keeps null as the
            // result.
            if (result != null)
                return result.ToArray();

            return null;
        }

        #endregion Filters

        /// <summary>
        /// Creates a U through its parameterless constructor and copies every public instance
        /// property and field of obj's runtime type into the U member of the same name. Members
        /// with no counterpart, targets without a setter or mismatched types are skipped silently,
        /// and obj must not be null.
        /// </summary>
        public static U CopyObject<U, T>(T obj)
            where T : class
        {
            U typedPort = (U)Activator.CreateInstance(typeof(U));

            PropertyInfo[] props = obj.GetType().GetProperties();
            for (int i = 0; i < props.Length; i++)
            {
                var pi = props[i];
                try
                {
                    var value = pi.GetValue(obj, null);
                    // Target properties are searched again on each pass; if U exposes two
                    // properties of that name, SingleOrDefault throws and the outer catch skips
                    // that property.
                    var sp = typedPort.GetType().GetProperties().SingleOrDefault(u => u.Name == pi.Name);
                    if (sp != null)
                        try { sp.SetValue(typedPort, value, null); }
                        catch { }
                }
                catch
                {
                }
            }

            FieldInfo[] fields = obj.GetType().GetFields();
            for (int i = 0; i < fields.Length; i++)
            {
                var fi = fields[i];
                // Unlike property reads, a field read is not inside a try, so an exception here
                // reaches the caller.
                object value = fi.GetValue(obj);
                var sf = typedPort.GetType().GetFields().SingleOrDefault(u => u.Name == fi.Name);
                if (sf != null)
                    try { sf.SetValue(typedPort, value); }
                    catch { }
            }
            return typedPort;
        }
    }
}
