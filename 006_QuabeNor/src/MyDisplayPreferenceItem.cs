/*
 * Lets a global mini-parameter decide, once at load time, whether this control is shown and
 * whether it can be edited.
 */
using System.Windows;
using System.Windows.Controls;
using TWS_Models.Interfaces;

namespace QuabeNor
{
    /// <summary>
    /// - Optional property (Parameter) for xaml customisation
    /// - Manage contextual visibility and editability from a global parameter - loaded event
    /// </summary>
    public class MyDisplayPreferenceItem : UserControl
    {
        /// <summary>
        /// Two-way by default, so a plain XAML binding also writes back to the source.
        /// </summary>
        public static readonly DependencyProperty ParameterProperty = DependencyProperty.RegisterAttached("Parameter", typeof(object), typeof(MyDisplayPreferenceItem), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        public object Parameter { get => GetValue(ParameterProperty); set => SetValue(ParameterProperty, value); }

        public MyDisplayPreferenceItem()
        {
            Loaded += loaded;
        }

        private void loaded(object sender, RoutedEventArgs e)
        {
            // Any other Parameter value, null included, leaves IsEnabled and Visibility as set in
            // XAML. The check runs only on Loaded, so later changes to the parameter do not update
            // the control.
            if (Parameter is IMiniParameterExt miniParameter)
            {
                IsEnabled = miniParameter.MiniParameter.IsEditable;
                Visibility = miniParameter.MiniParameter.IsDisplay ? Visibility.Visible : Visibility.Collapsed;
            }
        }
    }
}
