/*
 * Maps a notification count to a taskbar progress state. A value whose text is "0" gives None,
 * which clears the indicator, and any other value gives Indeterminate.
 */
using System;
using System.Windows.Data;

namespace TWS_Caller.Components.Helpers
{
    public class NotificationTaskBarStatusConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value.ToString() == "0") return System.Windows.Shell.TaskbarItemProgressState.None;
            return System.Windows.Shell.TaskbarItemProgressState.Indeterminate;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
