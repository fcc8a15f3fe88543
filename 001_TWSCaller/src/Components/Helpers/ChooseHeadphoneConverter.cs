/*
 * Picks the icon style for the headphone glyph from the SIP plugin in use. A POLYCOM value gets
 * the "IconStyle.HeadphonePJ" style from application resources. Any other enum value, or a value
 * that is not an EPluginSIP at all, gets "IconStyle.Headphone". FindResource throws if the key is
 * missing from application resources.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using TWS_Constants;

namespace TWS_Caller.Components.Helpers
{
    public class ChooseHeadphoneConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if ((value is EPluginSIP))
            {
                EPluginSIP pluginSip = (EPluginSIP)value;
                if (pluginSip == EPluginSIP.POLYCOM)
                {
                    return (Style)Application.Current.FindResource("IconStyle.HeadphonePJ");
                }
                else
                {
                    return (Style)Application.Current.FindResource("IconStyle.Headphone");
                }
            }
            return (Style)Application.Current.FindResource("IconStyle.Headphone");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The converter is one-way, so bindings using it must not write back.
            throw new NotImplementedException();
        }
    }
}
