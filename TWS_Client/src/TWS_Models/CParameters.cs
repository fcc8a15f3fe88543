/*
 * Typed access to the user's stored parameters, through the single CParameters.Instance. Its
 * private constructor builds one CMiniParameterExt per parameter, each holding a CMiniParameter
 * named after its own property and a default value. Reading TypedValue converts the stored text,
 * and writing it stores text and then notifies. Because each stored name equals its property name,
 * the PropertyChanged raised on CParameters names the wrapper property a binding watches.
 */
using System;
using System.Globalization;
using GalaSoft.MvvmLight;
using TWS_Database;
using TWS_Models.Interfaces;
using TWS_Models.Messenger;

namespace TWS_Models
{
    /// <summary>
    /// A user parameter typed as the client reads it. Setting it stores the text value, raises the
    /// change on its owner and sends PREFERENCECHANGED under the parameter's name.
    /// </summary>
    public class CMiniParameterExt<T> : IMiniParameterExt<T>
    {
        /// <summary>
        /// Called with the parameter's name after each set; in CParameters this is
        /// RaisePropertyChanged.
        /// </summary>
        readonly Action<string> _changed;
        /// <summary>
        /// Returned whenever the stored Value is null or empty.
        /// </summary>
        readonly T _default;

        public CMiniParameterExt(string name, T defaultValue, Action<string> changed)
        {
            // Value starts unset, so TypedValue returns the default until something writes Value.
            MiniParameter = new CMiniParameter { Name = name };
            _default = defaultValue;
            _changed = changed;
        }

        public CMiniParameter MiniParameter { get; }

        public T TypedValue
        {
            get
            {
                // Empty text also counts as unset: setting a string parameter such as
                // SidebarPreference to "" reads back as its default, null.
                if (string.IsNullOrEmpty(MiniParameter.Value))
                    return _default;
                // The invariant culture makes "True" or "12" parse the same on any machine; text
                // that does not convert, such as "yes" for a bool, throws FormatException.
                return (T)Convert.ChangeType(MiniParameter.Value, typeof(T), CultureInfo.InvariantCulture);
            }
            set
            {
                // A bool stores "True" or "False" and an int stores "12"; a null value stores "",
                // which then reads back as the default.
                MiniParameter.Value = Convert.ToString(value, CultureInfo.InvariantCulture);
                // The owner is notified before the message goes out. Nothing compares the new
                // value with the old, so writing the same value notifies again.
                _changed(MiniParameter.Name);
                // Receivers that filter on the key get only this parameter's changes.
                CMessengerManager.PREFERENCECHANGED.Send(MiniParameter, MiniParameter.Name);
            }
        }
    }

    /// <summary>
    /// The user's parameters the client reads.
    /// </summary>
    public class CParameters : ObservableObject
    {
        /// <summary>
        /// The constructor is private, so this is the only instance.
        /// </summary>
        public static CParameters Instance { get; } = new CParameters();

        CParameters()
        {
            // nameof keeps the stored name and the property name equal. Defaults are null for
            // text, false for flags and 0 for DivertMethod.
            SidebarPreference = new CMiniParameterExt<string>(nameof(SidebarPreference), null, RaisePropertyChanged);
            DisplayAlertToCloseTWS = new CMiniParameterExt<bool>(nameof(DisplayAlertToCloseTWS), false, RaisePropertyChanged);
            ShortcutKeysExternal = new CMiniParameterExt<bool>(nameof(ShortcutKeysExternal), false, RaisePropertyChanged);
            EnabledUserSync = new CMiniParameterExt<bool>(nameof(EnabledUserSync), false, RaisePropertyChanged);
            IncomingCallFileId = new CMiniParameterExt<string>(nameof(IncomingCallFileId), null, RaisePropertyChanged);
            CallingQueueFileId = new CMiniParameterExt<string>(nameof(CallingQueueFileId), null, RaisePropertyChanged);
            NotificationFileId = new CMiniParameterExt<string>(nameof(NotificationFileId), null, RaisePropertyChanged);
            AddMessageInChatFileId = new CMiniParameterExt<string>(nameof(AddMessageInChatFileId), null, RaisePropertyChanged);
            ShareTelephonyPresence = new CMiniParameterExt<bool>(nameof(ShareTelephonyPresence), false, RaisePropertyChanged);
            ActivateMWINotify = new CMiniParameterExt<bool>(nameof(ActivateMWINotify), false, RaisePropertyChanged);
            RtpCodecOnly = new CMiniParameterExt<string>(nameof(RtpCodecOnly), null, RaisePropertyChanged);
            DivertMethod = new CMiniParameterExt<int>(nameof(DivertMethod), 0, RaisePropertyChanged);
        }

        public CMiniParameterExt<string> SidebarPreference { get; }
        public CMiniParameterExt<bool> DisplayAlertToCloseTWS { get; }
        public CMiniParameterExt<bool> ShortcutKeysExternal { get; }
        public CMiniParameterExt<bool> EnabledUserSync { get; }
        public CMiniParameterExt<string> IncomingCallFileId { get; }
        public CMiniParameterExt<string> CallingQueueFileId { get; }
        public CMiniParameterExt<string> NotificationFileId { get; }
        public CMiniParameterExt<string> AddMessageInChatFileId { get; }
        public CMiniParameterExt<bool> ShareTelephonyPresence { get; }
        public CMiniParameterExt<bool> ActivateMWINotify { get; }
        public CMiniParameterExt<string> RtpCodecOnly { get; }
        public CMiniParameterExt<int> DivertMethod { get; }
    }
}
