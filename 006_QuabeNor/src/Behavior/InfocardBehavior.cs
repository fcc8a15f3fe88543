/*
 * Defines the attached properties Content and Binding for WPF elements. When Content changes on a
 * FrameworkElement, a new CInfocard is created and given the element, the new content and the
 * current Binding value.
 */
using System.Windows;
using QuabeNor.Contacts.Infocard;

namespace QuabeNor.Behavior
{
    public static class InfocardBehavior
    {
        /// <summary>
        /// The callback runs only when the value actually changes. Each new Content value builds
        /// another CInfocard, and leaving it at the null default builds none.
        /// </summary>
        public static readonly DependencyProperty ContentProperty = DependencyProperty.RegisterAttached("Content", typeof(object), typeof(InfocardBehavior), new PropertyMetadata(null, onAttach));

        public static object GetContent(DependencyObject dp)
        {            
            return dp.GetValue(ContentProperty);
        }

        public static void SetContent(DependencyObject dp, object value)
        {
            dp.SetValue(ContentProperty, value);
        }

        public static readonly DependencyProperty BindingProperty = DependencyProperty.RegisterAttached("Binding", typeof(object), typeof(InfocardBehavior), new PropertyMetadata(null, onBindingChanged));

        public static object GetBinding(DependencyObject dp)
        {
            return dp.GetValue(BindingProperty);
        }

        public static void SetBinding(DependencyObject dp, object value)
        {
            dp.SetValue(BindingProperty, value);
        }

        private static void onAttach(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is FrameworkElement fe)
            {
                CInfocard ext = new CInfocard();
                // Binding is read at this moment, so it must be set before Content for its value
                // to reach Init.
                ext.Init(fe, GetContent(d), GetBinding(d));
            } 
        }

        private static void onBindingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }
    }
}
