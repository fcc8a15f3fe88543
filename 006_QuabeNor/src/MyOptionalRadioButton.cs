using System.Windows;

namespace QuabeNor
{
    /// <summary>
    /// MyOptionalRadioButton extends the MyRadioButton by adding the "IsOptional" property
    /// When "IsOptional" is true, the control behaves like a MyRadioButton at a single bind
    /// but can be unchecked if it is clicked on again.
    /// </summary>
    public class MyOptionalRadioButton : MyRadioButton
    {
        #region Dependency and Clr properties

        /// <summary>
        /// Defaults to true, so a plain instance can be unchecked by a second click.
        /// </summary>
        public static DependencyProperty IsOptionalProperty = DependencyProperty.Register("IsOptional", typeof(bool), typeof(MyOptionalRadioButton), new PropertyMetadata(true, (obj, args) => ((MyOptionalRadioButton)obj).onIsOptionalChanged(args)));

        public bool IsOptional { get => (bool)GetValue(IsOptionalProperty); set => SetValue(IsOptionalProperty, value); }

        #endregion Dependency and Clr properties

        #region Event handling

        private void onIsOptionalChanged(DependencyPropertyChangedEventArgs args)
        {
        }

        #endregion Event handling

        #region Event triggering

        protected override void OnClick()
        {
            // Captured before base.OnClick, which checks the button; after that call the prior
            // state can no longer be told.
            bool? preChecked = IsChecked;

            base.OnClick();

            if (IsOptional)
            {
                if (preChecked == true)
                {
                    IsChecked = false;
                }
            }
        }

        #endregion Event triggering
    }
}
