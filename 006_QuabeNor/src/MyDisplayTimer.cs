/*
 * Content control that only carries a Text dependency property, for a template to display a timer
 * value.
 */
using System.Windows;
using System.Windows.Controls;

namespace QuabeNor
{
    public class MyDisplayTimer : ContentControl
    {
        #region Properties

        //TimerDisplay
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.RegisterAttached("Text", typeof(string), typeof(MyDisplayTimer), new PropertyMetadata(null));

        /// <summary>
        /// Defaults to null until a binding or setter supplies text.
        /// </summary>
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        #endregion Properties

        public MyDisplayTimer()
        {
        }
    }
}
