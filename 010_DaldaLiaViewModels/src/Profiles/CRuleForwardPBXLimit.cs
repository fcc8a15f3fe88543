/*
 * Static rules for which call-forward features each PBX type supports. Values lazily builds a
 * boolean matrix: one axis is the position of each EPbxType value, the other the position of each
 * EForwardType value, both in Enum.GetValues order. The two list methods build, for one PBX type,
 * the forward origins and short forward kinds to offer, filtered by the caller's permission flags.
 * Both list methods fall back to a single default entry when filtering leaves nothing, and log
 * their inputs and results at debug level.
 */
using System;
using System.Collections.ObjectModel;
using TWS_Constants;
using TWS_Logger;

namespace DaldaLia.ViewModels.Profiles
{
    public class CRuleForwardPBXLimit
    {
        /// <summary>
        /// Indexed [pbx position, forward position], where positions are indices into
        /// Enum.GetValues (ordered by underlying value), not the enum values themselves. Null until
        /// Values is first read.
        /// </summary>
        private static bool[,] _constantValues;

        private static void FillValues()
        {
            var vEPbxTypeValues = Enum.GetValues(typeof(EPbxType));
            var vEForwardTypeValues = Enum.GetValues(typeof(EForwardType));
            // A new bool array is all false, so the switch only has to set supported cells to
            // true.
            _constantValues = new bool[vEPbxTypeValues.Length, vEForwardTypeValues.Length];

            for (var i = 0; i < vEPbxTypeValues.Length; i++)
            {
                for (var j = 0; j < vEForwardTypeValues.Length; j++)
                {
                    // Each enum entry is compared through its int value; each case group enables a
                    // fixed set of forward types for that row.
                    switch ((int)vEPbxTypeValues.GetValue(i))
                    {
                        case (int)EPbxType.AASTRA:
                        case (int)EPbxType.AASTRA_nVX:
                            // This group supports ALL, ALL_INTERNAL, PBX_CONDITIONNAL and
                            // BLOCK_EXTERNAL.
                            if ((int)vEForwardTypeValues.GetValue(j) == (int)EForwardType.ALL || 
                                (int)vEForwardTypeValues.GetValue(j) == (int)EForwardType.ALL_INTERNAL ||
                                (int)vEForwardTypeValues.GetValue(j) == (int)EForwardType.PBX_CONDITIONNAL || 
                                (int)vEForwardTypeValues.GetValue(j) == (int)EForwardType.BLOCK_EXTERNAL)
                            {
                                _constantValues[i, j] = true;
                            }

                            break;
                        case (int)EPbxType.ALCATEL:
                        case (int)EPbxType.SIP:
                        case (int)EPbxType.ALCATEL_OXE:
                            // This group supports ALL, ALL_EXTERNAL and BLOCK_EXTERNAL, the same
                            // set as the default case.
                            if ((int)vEForwardTypeValues.GetValue(j) == (int)EForwardType.ALL ||
                                (int)vEForwardTypeValues.GetValue(j) == (int)EForwardType.ALL_EXTERNAL ||
                                (int)vEForwardTypeValues.GetValue(j) == (int)EForwardType.BLOCK_EXTERNAL)
                            {
                                _constantValues[i, j] = true;
                            }

                            break;
                        case (int)EPbxType.AALIS:
                        case (int)EPbxType.APPLE:
                        case (int)EPbxType.SkypeForBusiness:
                        case (int)EPbxType.WebRTC:
                        case (int)EPbxType.ZOOM:
                            // This group supports every forward type except SERVICE.
                            if ((int)vEForwardTypeValues.GetValue(j) != (int)EForwardType.SERVICE)
                            {
                                _constantValues[i, j] = true;
                            }

                            break;
                        case (int)EPbxType.AVAYA_OS:
                        case (int)EPbxType.SCCP:
                        case (int)EPbxType.TOP:
                            // This group supports only ALL.
                            if ((int)vEForwardTypeValues.GetValue(j) == (int)EForwardType.ALL)
                            {
                                _constantValues[i, j] = true;
                            }

                            break;
                        case (int)EPbxType.EASY:
                            // This single-type case supports ALL and ALL_EXTERNAL.
                            if ((int)vEForwardTypeValues.GetValue(j) == (int)EForwardType.ALL ||
                                (int)vEForwardTypeValues.GetValue(j) == (int)EForwardType.ALL_EXTERNAL)
                            {
                                _constantValues[i, j] = true;
                            }

                            break;
                        case (int)EPbxType.VIRTUAL:
                            // This single-type case supports ALL and SERVICE.
                            if ((int)vEForwardTypeValues.GetValue(j) == (int)EForwardType.ALL ||
                                (int)vEForwardTypeValues.GetValue(j) == (int)EForwardType.SERVICE)
                            {
                                _constantValues[i, j] = true;
                            }

                            break;
                        case (int)EPbxType.TIGASE:
                            // Same rule as the ALL-only group above, written as its own case.
                            if ((int)vEForwardTypeValues.GetValue(j) == (int)EForwardType.ALL)
                            {
                                _constantValues[i, j] = true;
                            }

                            break;
                        // Any PBX type not listed above gets ALL, ALL_EXTERNAL and BLOCK_EXTERNAL.
                        default:
                            if ((int)vEForwardTypeValues.GetValue(j) == (int)EForwardType.ALL ||
                                (int)vEForwardTypeValues.GetValue(j) == (int)EForwardType.ALL_EXTERNAL ||
                                (int)vEForwardTypeValues.GetValue(j) == (int)EForwardType.BLOCK_EXTERNAL)
                            {
                                _constantValues[i, j] = true;
                            }
                            break;
                    }
                }
            }
        }
      
        /// <summary>
        /// Built on first read and cached. Every caller receives the same array instance, so a
        /// write into it changes what later readers see.
        /// </summary>
        public static bool[,] Values
        {
            get
            {
                if (_constantValues == null)
                {
                    FillValues();
                }
                return _constantValues;
            }
        }
        /// <summary>
        /// Origins are added in the order ALL, INTERNAL, EXTERNAL, each gated by its flag. Only the
        /// first case group can offer INTERNAL and EXTERNAL. For example, a type from that group
        /// with authInternal = false yields ALL, EXTERNAL.
        /// </summary>
        public static ObservableCollection<EForwardTypeOrigin> ForwardTypeOriginList(EPbxType myPBX, bool authAll = true, bool authInternal = true, bool authExternal = true)
        {
            CLogger.Debug($"myPBX:{myPBX}, authAll:{authAll}, authInternal:{authInternal}, authExternal:{authExternal}");
            var retVal = new ObservableCollection<EForwardTypeOrigin>();
            switch (myPBX)
            {
                case EPbxType.AASTRA:
                case EPbxType.ALCATEL:
                case EPbxType.AALIS:
                case EPbxType.AASTRA_nVX:
                case EPbxType.ALCATEL_OXE:
                case EPbxType.APPLE:
                case EPbxType.AVAYA:
                case EPbxType.SkypeForBusiness:
                case EPbxType.WebRTC:
                case EPbxType.ZOOM:
                    if (authAll)
                    {
                        retVal.Add(EForwardTypeOrigin.ALL);
                    }

                    if (authInternal)
                    {
                        retVal.Add(EForwardTypeOrigin.INTERNAL);
                    }

                    if (authExternal)
                    {
                        retVal.Add(EForwardTypeOrigin.EXTERNAL);
                    }

                    break;
                // This group and the default both offer ALL alone.
                case EPbxType.AVAYA_OS:
                case EPbxType.ELIOM:
                case EPbxType.SIP:
                case EPbxType.SCCP:
                case EPbxType.EASY:
                case EPbxType.VIRTUAL:
                case EPbxType.TOP:
                case EPbxType.TIGASE:
                    if (authAll)
                    {
                        retVal.Add(EForwardTypeOrigin.ALL);
                    }

                    break;
                default:
                    if (authAll)
                    {
                        retVal.Add(EForwardTypeOrigin.ALL);
                    }

                    break;
            }

            // When the flags remove every origin (for example authAll = false on an ALL-only
            // type), ALL is added anyway, so the list is never empty.
            if (retVal.Count == 0)
            {
                retVal.Add(EForwardTypeOrigin.ALL);
            }
            CLogger.Debug("ForwardTypeOriginList:" + string.Join("-", retVal));
            return retVal;
        }
        /// <summary>
        /// Entries are added in the order immediate, busy, no answer, expert, each gated by its
        /// flag and by what the PBX group supports.
        /// </summary>
        public static ObservableCollection<EForwardTypeShort> ForwardTypeShortListByPBX(EPbxType myPBX, bool authImmediate = true, bool authBusy = true, bool authNoAnswer = true, bool authPersonalNumber = true)
        {
            CLogger.Debug($"myPBX:{myPBX}, authImmediate:{authImmediate}, authBusy:{authBusy}, authNoAnswer:{authNoAnswer}, authPersonalNumber:{authPersonalNumber}");
            var retVal = new ObservableCollection<EForwardTypeShort>();
            switch (myPBX)
            {
                // This group offers immediate and no answer, but no busy.
                case EPbxType.AASTRA:
                case EPbxType.AASTRA_nVX:
                    if (authImmediate)
                    {
                        retVal.Add(EForwardTypeShort.DEFAULT_IMMEDIATE);
                    }

                    if (authNoAnswer)
                    {
                        retVal.Add(EForwardTypeShort.DEFAULT_NOANSWER);
                    }
                    break;
                case EPbxType.AALIS:
                case EPbxType.ALCATEL:
                case EPbxType.ALCATEL_OXE:
                case EPbxType.APPLE:
                case EPbxType.AVAYA:
                case EPbxType.SkypeForBusiness:
                case EPbxType.WebRTC:
                case EPbxType.ZOOM:
                    // This group and the default both offer immediate, busy and no answer.
                    if (authImmediate)
                    {
                        retVal.Add(EForwardTypeShort.DEFAULT_IMMEDIATE);
                    }

                    if (authBusy)
                    {
                        retVal.Add(EForwardTypeShort.DEFAULT_BUSY);
                    }

                    if (authNoAnswer)
                    {
                        retVal.Add(EForwardTypeShort.DEFAULT_NOANSWER);
                    }

                    break;
                // This group offers immediate only.
                case EPbxType.AVAYA_OS:
                case EPbxType.SCCP:
                case EPbxType.TOP:
                    if (authImmediate)
                    {
                        retVal.Add(EForwardTypeShort.DEFAULT_IMMEDIATE);
                    }

                    break;
                case EPbxType.ELIOM:
                case EPbxType.SIP:
                case EPbxType.TIGASE:
                case EPbxType.VIRTUAL:
                    // This group offers immediate, plus EXPERT for every member except the one
                    // excluded by the inner test.
                    if (authImmediate)
                    {
                        retVal.Add(EForwardTypeShort.DEFAULT_IMMEDIATE);
                    }

                    if (myPBX != EPbxType.TIGASE &&
                        authPersonalNumber)
                    {
                        retVal.Add(EForwardTypeShort.EXPERT);
                    }
                    break;
                // This single-type case offers immediate and busy.
                case EPbxType.EASY:
                    if (authImmediate)
                    {
                        retVal.Add(EForwardTypeShort.DEFAULT_IMMEDIATE);
                    }

                    if (authBusy)
                    {
                        retVal.Add(EForwardTypeShort.DEFAULT_BUSY);
                    }
                    break;
                default:
                    if (authImmediate)
                    {
                        retVal.Add(EForwardTypeShort.DEFAULT_IMMEDIATE);
                    }

                    if (authBusy)
                    {
                        retVal.Add(EForwardTypeShort.DEFAULT_BUSY);
                    }

                    if (authNoAnswer)
                    {
                        retVal.Add(EForwardTypeShort.DEFAULT_NOANSWER);
                    }

                    break;
            }

            // When the flags remove everything (for example authImmediate = false on an
            // immediate-only type), DEFAULT_IMMEDIATE is added anyway, so the list always has at
            // least one entry.
            if (retVal.Count == 0)
            {
                retVal.Add(EForwardTypeShort.DEFAULT_IMMEDIATE);
            }
            CLogger.Debug("ForwardTypeShortListByPBX:" + string.Join("-", retVal));
            return retVal;
        }
    }
}
