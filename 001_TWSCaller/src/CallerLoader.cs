/*
 * Plugin loader, exported through MEF as an ILoader, that starts and stops the caller window. Run
 * subscribes to the open and force-close messages, initialises caller preferences, shows the main
 * window (creating its hidden companion and applying the sidebar preference), then starts
 * inactivity tracking and the external shortcut-keys window. Closing the main window may first ask
 * for confirmation. It then unregisters the softphone and desktop integration, closes every other
 * window, removes keyboard hooks and shuts the application down. The static Caller and CallerHide
 * are shared with CallerPreferences, which needs both to exist.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Ioc;
using GalaSoft.MvvmLight.Threading;
using System;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using TWS_Caller.Enums;
using TWS_Caller.Preferences;
using QuabeNor;
using QuabeNor.Extensions;
using QuabeNor.WindowsHook;
using QuabeNor.Xaml;
using TWS_Database;
using TWS_Localizing;
using TWS_Models;
using TWS_Models.Enums;
using TWS_Models.Interfaces;
using TWS_Models.Messenger;
using DaldaLia.ViewModels.Main;
using TWS_Logger;

namespace TWS_Caller
{
    [Export(typeof(ILoader))]
    public class CallerLoader : ILoader
    {
        /// <summary>
        /// Set once, on the first showCaller call, and kept for the process lifetime. Later open
        /// requests only restore and activate this same window.
        /// </summary>
        public static MyCaller Caller
        {
            get;
            private set;
        }

        public static MyCallerHide CallerHide
        {
            get;
            private set;
        }

        private ShortcutKeysExternal _externalShortcutKeys;

        #region Methods

        /// <summary>
        /// Only a change to the ShortcutKeysExternal parameter re-evaluates whether the external
        /// shortcut window should exist; other parameter changes are ignored.
        /// </summary>
        private void parameters_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "ShortcutKeysExternal")
            {
                ShortcutKeysManager();
            }
        }

        public void Close()
        {}

        public void Run(object parameter)
        {
            TWS_Models.Messenger.CMessengerManager.CALLER_OPEN.Receive(this, onOpenCaller);
            TWS_Models.Messenger.CMessengerManager.APPLICATIONS_FORCE_CLOSE_ALL.Receive(this, onForceClose);

            // Runs before showCaller so the sidebar and screen border preference subscriptions
            // exist by the time the window is created.
            CallerPreferences.Instance.Init();

            showCaller();

            Preferences.CInactivityTime.Init();

            DaldaLia.ViewModelLocator.Parameters.PropertyChanged += parameters_PropertyChanged;

            ShortcutKeysManager();

            HookTools.FreeMemory();
        }

        private void onOpenCaller(string obj)
        {
            showCaller();
        }

        private void showCaller()
        {
            Application.Current.ExecOnUiThread(() =>
            {
                if (Caller == null)
                {
                    Caller = new MyCaller()
                    {
                        WindowStartupLocation = WindowStartupLocation.Manual
                    };
                    // Minimizing the window triggers HookTools.FreeMemory; restoring it does
                    // nothing.
                    Caller.StateChanged += (s, e) =>
                    {
                        if (Caller.WindowState == WindowState.Minimized)
                        {
                            HookTools.FreeMemory();
                        }
                    };
                    Caller.Closing += caller_Closing;

                    Caller.Show();

                    // CallerHide must be created before ChangeSidebarPreference runs, because that
                    // method calls SetSidebarePreference on both Caller and CallerHide.
                    CallerHide = MyCallerHide.Init();
                    CallerPreferences.Instance.ChangeSidebarPreference(DaldaLia.ViewModelLocator.Parameters.SidebarPreference.TypedValue);

                    Preferences.CInactivityTime.Init();
                }
                else
                {
                    Caller.WindowState = WindowState.Normal;
                    Caller.Activate();
                }
            });
        }

        private void caller_Closing(object sender, CancelEventArgs e)
        {
            // With the alert enabled, the close is cancelled first, because MyPopup.Open is
            // awaited as a result here. Only an explicit true answer re-allows it; false or null
            // leaves the window open. The popup is anchored to the window's SystemButtonClose
            // button if FindChild finds one.
            if (DaldaLia.ViewModelLocator.Parameters.DisplayAlertToCloseTWS.TypedValue)
            {
                MyIconButton relativeParent = FindChild<MyIconButton>(sender as FrameworkElement, "SystemButtonClose");

                e.Cancel = true;

                bool? result = MyPopup.Open(TWS_Localizing.Languages.Language.AreYouSureClose, relativeParent, MyPopup.EPopupAction.YesNo, MyPopup.EPlacementPopup.BOTTOM, TWS_Localizing.Languages.Language.Closing, double.NaN, double.NaN, double.NaN, true);

                if (result == true)
                {
                    e.Cancel = false;
                    close(sender);
                }
            }
            else
            {
                close(sender);
            }
        }

        /// <summary>
        /// Teardown runs in this order: softphone shortcut cleanup and unregistration (softphone
        /// users only), desktop integration unregistration, closing every window except the sender,
        /// keyboard hook removal, then Application.Shutdown. The sender is skipped because it is
        /// already closing, or, when it is null, nothing is skipped.
        /// </summary>
        private void close(object sender)
        {
            Application.Current.ExecOnUiThread(() =>
            {
                TWS_Logger.CLogger.Debug($"IsSoftphone={DaldaLia.ViewModelLocator.CurrentUser.IsSoftphone}");
                if (DaldaLia.ViewModelLocator.CurrentUser.IsSoftphone)
                {
                    DaldaLia.ViewModelLocator.Instance.Main.ShortcutKeys.OnClose();
                    CSoftphoneManager.Unregister();
                    TWS_Logger.CLogger.Debug("Softphone Unregister sent");
                }
                DesktopIntegrationManager.Unregister();

                foreach (Window window in System.Windows.Application.Current.Windows)
                {
                    lock (_locker)
                    {
                        if (window != sender)
                        {
                            // The cast makes the call bind to WindowBase's own Close if that type
                            // declares one. Any other window gets the plain Window.Close.
                            if (window is WindowBase)
                                (window as WindowBase).Close();
                            else
                                window.Close();
                        }
                    }
                }

                Application.Current.ExecOnUiThread(() =>
                {
                    HookKeyboard.UnsubscribeAll();
                });

                TWS_Logger.CLogger.Debug("ShuttingDown");

                Application.Current.Shutdown();
            });
        }

        /// <summary>
        /// The closing handler is detached first, so no confirmation popup appears and
        /// caller_Closing does not run again when Shutdown closes the main window. If Caller is
        /// null, close(null) skips no window and closes them all.
        /// </summary>
        private void onForceClose(string obj)
        {
            CLogger.Info("TWS closed by other !");
            Application.Current.ExecOnUiThread(() =>
            {
                if (Caller != null)
                    Caller.Closing -= caller_Closing;
                close(Caller);
            });
        }

        /// <summary>
        /// Depth-first search of the visual tree for the first element of type T. With a name, it
        /// matches only a FrameworkElement with that Name. With a null or empty name, the first T
        /// wins. Returns null for a null parent or when nothing matches. An element of type T whose
        /// name does not match is not searched further down.
        /// </summary>
        public static T FindChild<T>(DependencyObject parent, string childName)
           where T : DependencyObject
        {
            if (parent == null) return null;

            T foundChild = null;

            int childrenCount = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < childrenCount; i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                // If the child is not of the request child type child
                T childType = child as T;
                if (childType == null)
                {
                    // recursively drill down the tree
                    foundChild = FindChild<T>(child, childName);

                    // If the child is found, break so we do not overwrite the found child. 
                    if (foundChild != null) break;
                }
                else if (!string.IsNullOrEmpty(childName))
                {
                    var frameworkElement = child as FrameworkElement;
                    // If the child's name is set for search
                    if (frameworkElement != null && frameworkElement.Name == childName)
                    {
                        // if the child's name is of the request name
                        foundChild = (T)child;
                        break;
                    }
                }
                else
                {
                    // child element found.
                    foundChild = (T)child;
                    break;
                }
            }

            return foundChild;
        }

        /// <summary>
        /// Keeps at most one external shortcut-keys window in step with ShortcutKeys.IsExternal.
        /// When true, it shows a new window or activates the existing one. When false, it closes
        /// the window and clears the field, so a later true creates a fresh window. The check runs
        /// on the UI thread through the dispatcher helper.
        /// </summary>
        public void ShortcutKeysManager()
        {
            SimpleIoc.Default.GetInstance<IDispatcherHelper>().CheckBeginInvokeOnUi(new System.Action(() =>
            {
                if (DaldaLia.ViewModelLocator.Instance.Main.ShortcutKeys.IsExternal)
                {
                    if (_externalShortcutKeys == null)
                    {
                        _externalShortcutKeys = new ShortcutKeysExternal();
                        _externalShortcutKeys.Show();
                    }
                    else
                    {
                        _externalShortcutKeys.Activate();
                    }
                }
                else
                {
                    if (_externalShortcutKeys != null)
                    {
                        _externalShortcutKeys.Close();
                        _externalShortcutKeys = null;
                    }
                }
            }));
        }

        #endregion

        #region LogicChecker

        /// <summary>
        /// Static lock shared by all instances. In close it wraps each individual window close.
        /// </summary>
        private static readonly object _locker = new object();

        #endregion

    }
}
