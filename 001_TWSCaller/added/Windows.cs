// Holds a stand-in besides the client code: CInactivityTime (Windows inactivity watch, not in this repository).
using System;
using System.Windows;
using QuabeNor;
using TWS_Caller.Enums;
using TWS_Logger;

namespace TWS_Caller
{
    /// <summary>
    /// The main window of the client. It loads the client's resources into the application the first
    /// time it is made; its sidebar preference keeps it above the other windows unless it is displayed
    /// freely.
    /// </summary>
    public class MyCaller : WindowBase
    {
        static readonly Uri ResourcesUri = new Uri("pack://application:,,,/TWS_Caller;component/added/Themes/CallerResources.xaml");
        static bool _resourcesLoaded;

        public MyCaller()
        {
            if (!_resourcesLoaded && Application.Current != null)
            {
                Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = ResourcesUri });
                _resourcesLoaded = true;
            }
            Title = "TWS";
        }

        public void SetSidebarePreference(ESidebarPreferences preference)
        {
            Topmost = preference != ESidebarPreferences.IsFreeDisplay;
        }
    }

    /// <summary>
    /// The strip left on the screen's edge when the caller is a hidden sidebar: shown only with that
    /// preference.
    /// </summary>
    public class MyCallerHide : WindowBase
    {
        MyCallerHide()
        {
            WindowStyle = WindowStyle.None;
            ShowInTaskbar = false;
            Topmost = true;
        }

        public static MyCallerHide Init()
        {
            return new MyCallerHide();
        }

        public void SetSidebarePreference(ESidebarPreferences preference)
        {
            if (preference == ESidebarPreferences.IsHideSidebar)
                Show();
            else
                Hide();
        }
    }

    /// <summary>
    /// The window showing the user's shortcut keys when they are set to be external.
    /// </summary>
    public class ShortcutKeysExternal : WindowBase
    {
        public ShortcutKeysExternal()
        {
            Title = "Shortcut keys";
            SizeToContent = SizeToContent.WidthAndHeight;
        }
    }
}

namespace TWS_Caller.Preferences
{
    /// <summary>
    /// Stand-in for the client's inactivity watch (Windows GetLastInputInfo, which sets the user away after
    /// the inactivity time of the preferences; not in this repository): Init only logs that it is not available here.
    /// </summary>
    public static class CInactivityTime
    {
        public static void Init()
        {
            CLogger.Debug("Inactivity watch: not available on this system");
        }
    }
}
