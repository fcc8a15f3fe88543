/*
 * Singleton that keeps the caller windows' sidebar layout in step with preferences. Init
 * subscribes to changes of the SidebarPreference and ScreenBorder preferences. Both paths end in
 * ChangeSidebarPreference, which parses the stored string into ESidebarPreferences and applies it
 * to CallerLoader's main and hidden windows.
 */
using GalaSoft.MvvmLight.Messaging;
using System;
using System.Windows;
using System.Windows.Controls;
using TWS_Caller.Enums;
using QuabeNor;
using TWS_Database;
using TWS_Models.Messenger;
using DaldaLia;

namespace TWS_Caller.Preferences
{
    public class CallerPreferences
    {
        #region Singleton

        private static readonly object _locker = new object();
        /// <summary>
        /// Created eagerly, so the null check in Instance finds it already set.
        /// </summary>
        private static CallerPreferences _instance = new CallerPreferences();

        public static CallerPreferences Instance
        {
            get
            {
                lock (_locker)
                {
                    if (_instance == null)
                        _instance = new CallerPreferences();
                    return _instance;
                }
            }
        }

        private CallerPreferences()
        {}

        #endregion


        public void Init()
        {
            CMessengerManager.PREFERENCECHANGED.Receive(this, "SidebarPreference", onChange_SidebarPreference);
            CMessengerManager.PREFERENCECHANGED.Receive(this, "ScreenBorder", onChange_ScreenBorder);
        }

        /// <summary>
        /// A screen border change reapplies the current sidebar preference read from Parameters,
        /// since the message content here is the border value, not the sidebar value.
        /// </summary>
        private void onChange_ScreenBorder(NotificationMessage<CMiniParameter> obj)
        {
            ChangeSidebarPreference(DaldaLia.ViewModelLocator.Parameters.SidebarPreference.TypedValue);
        }

        private void onChange_SidebarPreference(NotificationMessage<CMiniParameter> obj)
        {
            ChangeSidebarPreference(obj.Content.Value);
        }

        public void ChangeSidebarPreference(string value)
        {
            ESidebarPreferences result;
            // Enum.TryParse is case-sensitive and also accepts numeric strings. Null, empty or
            // unknown text, such as "Foo", falls back to IsFreeDisplay.
            if(!Enum.TryParse(value, out result))
            {
                result = ESidebarPreferences.IsFreeDisplay;
            }

            // CallerLoader.Caller and CallerHide must both be non-null here; showCaller creates
            // both before its own call to this method.
            CallerLoader.Caller.SetSidebarePreference(result);
            CallerLoader.CallerHide.SetSidebarePreference(result);
        }
    }
}
