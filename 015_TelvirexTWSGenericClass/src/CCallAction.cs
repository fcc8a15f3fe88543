/*
 * Holds a set of yes/no flags, one per call operation such as release, answer, hold, transfer or
 * conference, packaged as a data contract so the whole set can be serialized and passed around as
 * one object. Each flag is a plain property over a private field, with no checks or side effects.
 * reset() clears part of the set so the same instance can be reused.
 */
using System;

namespace Telvirex.TWS.GenericClass
{
    /// <summary>
    /// The class is marked both for classic field serialization and as a data contract.
    /// DataContractSerializer writes only the members carrying DataMember, so it reaches the
    /// private fields below through their properties.
    /// </summary>
    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public class CCallAction
    {
        /// <summary>
        /// These fields default to false, so a newly built instance reports no action as set until
        /// a caller turns one on.
        /// </summary>
        bool _Release;
        bool _Answer;
        bool _AnswerWithVideo;
        bool _Hold;
        bool _UnHold;
        bool _Recover;
        bool _Transfer;
        bool _Swaphold;
        bool _Conference;
        bool _DropConference;
        bool _HoldConference;
        bool _UnholdConference;
        bool _Callback;
        bool _SingleStepTransfer;
        bool _DivertCall;
        bool _MultiTransfer;
        /// <summary>
        /// EmitDefaultValue = false leaves a flag out of the serialized output while it is false,
        /// so a payload lists only the flags that are set, and a reader treats a missing one as
        /// false. For example, an object with only Hold set to true serializes to just a Hold
        /// member.
        /// </summary>
        [System.Runtime.Serialization.DataMember(EmitDefaultValue = false)]
        public bool Release
        {
            get
            {
                return _Release;
            }
            set
            {
                _Release = value;
            }
        }
        [System.Runtime.Serialization.DataMember(EmitDefaultValue = false)]
        public bool Answer
        {
            get
            {
                return _Answer;
            }
            set
            {
                _Answer = value;
            }
        }
        /// <summary>
        /// AnswerWithVideo is kept apart from Answer, and setting one does not change the other.
        /// </summary>
        [System.Runtime.Serialization.DataMember(EmitDefaultValue = false)]
        public bool AnswerWithVideo
        {
            get
            {
                return _AnswerWithVideo;
            }
            set
            {
                _AnswerWithVideo = value;
            }
        }
        [System.Runtime.Serialization.DataMember(EmitDefaultValue = false)]
        public bool Hold
        {
            get
            {
                return _Hold;
            }
            set
            {
                _Hold = value;
            }
        }
        [System.Runtime.Serialization.DataMember(EmitDefaultValue = false)]
        public bool UnHold
        {
            get
            {
                return _UnHold;
            }
            set
            {
                _UnHold = value;
            }
        }
        [System.Runtime.Serialization.DataMember(EmitDefaultValue = false)]
        public bool Recover
        {
            get
            {
                return _Recover;
            }
            set
            {
                _Recover = value;
            }
        }
        [System.Runtime.Serialization.DataMember(EmitDefaultValue = false)]
        public bool Transfer
        {
            get
            {
                return _Transfer;
            }
            set
            {
                _Transfer = value;
            }
        }
        [System.Runtime.Serialization.DataMember(EmitDefaultValue = false)]
        public bool Swaphold
        {
            get
            {
                return _Swaphold;
            }
            set
            {
                _Swaphold = value;
            }
        }
        [System.Runtime.Serialization.DataMember(EmitDefaultValue = false)]
        public bool Conference
        {
            get
            {
                return _Conference;
            }
            set
            {
                _Conference = value;
            }
        }
        [System.Runtime.Serialization.DataMember(EmitDefaultValue = false)]
        public bool DropConference
        {
            get
            {
                return _DropConference;
            }
            set
            {
                _DropConference = value;
            }
        }
        [System.Runtime.Serialization.DataMember(EmitDefaultValue = false)]
        public bool HoldConference
        {
            get
            {
                return _HoldConference;
            }
            set
            {
                _HoldConference = value;
            }
        }
        [System.Runtime.Serialization.DataMember(EmitDefaultValue = false)]
        public bool UnholdConference
        {
            get
            {
                return _UnholdConference;
            }
            set
            {
                _UnholdConference = value;
            }
        }
        [System.Runtime.Serialization.DataMember(EmitDefaultValue = false)]
        public bool Callback
        {
            get
            {
                return _Callback;
            }
            set
            {
                _Callback = value;
            }
        }
        [System.Runtime.Serialization.DataMember(EmitDefaultValue = false)]
        public bool SingleStepTransfer
        {
            get
            {
                return _SingleStepTransfer;
            }
            set
            {
                _SingleStepTransfer = value;
            }
        }
        [System.Runtime.Serialization.DataMember(EmitDefaultValue = false)]
        public bool DivertCall
        {
            get
            {
                return _DivertCall;
            }
            set
            {
                _DivertCall = value;
            }
        }
        /// <summary>
        /// Unlike the other flags, this one has no EmitDefaultValue = false, so it is written even
        /// when false and always appears in the payload.
        /// </summary>
        [System.Runtime.Serialization.DataMember()]
        public bool MultiTransfer
        {
            get
            {
                return _MultiTransfer;
            }
            set
            {
                _MultiTransfer = value;
            }
        }
        /// <summary>
        /// Adding the call to the conference in progress.
        /// </summary>
        [System.Runtime.Serialization.DataMember(EmitDefaultValue = false)]
        public bool AddToConference { get; set; }
        /// <summary>
        /// Sets nine flags back to false: Release, Answer, Hold, UnHold, Recover, Transfer,
        /// Swaphold, Conference and Callback. AnswerWithVideo, DropConference, HoldConference,
        /// UnholdConference, SingleStepTransfer, DivertCall, MultiTransfer and AddToConference keep
        /// their values, so a caller reusing an instance must clear those itself.
        /// </summary>
        public void reset()
        {
            Release = false;
            Answer = false;
            Hold = false;
            UnHold = false;
            Recover = false;
            Transfer = false;
            Swaphold = false;
            Conference = false;
            Callback = false;
        }
    }
}
