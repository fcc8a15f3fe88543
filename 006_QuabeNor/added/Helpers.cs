// Holds stand-ins besides the client code: CheckWebView2 (the WebView2 runtime check) and HookKeyboard (a Windows keyboard hook).
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using TWS_Logger;

namespace QuabeNor.Xaml
{
    public static class XamlTools
    {
        /// <summary>
        /// The descendants of type T of an element, depth first.
        /// </summary>
        public static IEnumerable<T> FindVisualChildren<T>(DependencyObject parent) where T : DependencyObject
        {
            if (parent == null)
                yield break;
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                if (child is T found)
                    yield return found;
                foreach (T descendant in FindVisualChildren<T>(child))
                    yield return descendant;
            }
        }

        /// <summary>
        /// The application's resource of that key, null when there is none.
        /// </summary>
        public static T GetResource<T>(string key) where T : class
        {
            return Application.Current?.TryFindResource(key) as T;
        }
    }

    /// <summary>
    /// Stand-in for the check and update of the WebView2 runtime (the video plug-in, a Windows component
    /// that cannot be had here): Update reports that it is not available.
    /// </summary>
    public class CheckWebView2
    {
        public static CheckWebView2 Instance { get; } = new CheckWebView2();

        public void Update()
        {
            CLogger.Warn("WebView2 runtime: not available on this system");
        }
    }
}

namespace QuabeNor.Extensions
{
    public static class UiExtensions
    {
        /// <summary>
        /// Runs the action on the application's UI thread (at once when already on it).
        /// </summary>
        public static void ExecOnUiThread(this Application application, Action action)
        {
            if (application.Dispatcher.CheckAccess())
                action();
            else
                application.Dispatcher.Invoke(action);
        }

        /// <summary>
        /// Measures and arranges an element not yet shown, so its ActualWidth and ActualHeight are known.
        /// </summary>
        public static void InitialiseMeasure(this FrameworkElement element)
        {
            element.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            element.Arrange(new Rect(element.DesiredSize));
        }

        public static Color ToColor(this string color)
        {
            return (Color)ColorConverter.ConvertFromString(color);
        }
    }
}

namespace QuabeNor.WindowsHook
{
    public static class HookTools
    {
        /// <summary>
        /// Gives back the memory the client no longer uses.
        /// </summary>
        public static void FreeMemory()
        {
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();
        }
    }

    /// <summary>
    /// Stand-in for the client's global keyboard hook (Windows SetWindowsHookEx, not in this repository):
    /// nothing subscribes to it here, so UnsubscribeAll has nothing to release.
    /// </summary>
    public static class HookKeyboard
    {
        public static void UnsubscribeAll()
        {
            CLogger.Debug("No keyboard hook to release");
        }
    }
}
