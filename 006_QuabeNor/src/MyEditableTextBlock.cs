/*
 * Text box that shows a read-only display part and switches to an editor on double-click. Return
 * or losing focus commits the edit, and Escape restores the text it had when editing began.
 * _oldText holds that starting text only while editing. ActiveEditMode swaps the visibility of the
 * two template parts, so it needs OnApplyTemplate to have found both of them.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using TWS_Logger;

namespace QuabeNor
{
    public class MyEditableTextBlock : MyTextBox
    {
        #region Fields

        private ScrollViewer _textEditor;
        private MyTextBlock _textDisplay;
        /// <summary>
        /// Set on entering edit mode and reset to null on leaving it. execute uses it both to
        /// restore blank input and to decide whether the command fires.
        /// </summary>
        private string _oldText;

        #endregion Fields

        #region Properties

        public static readonly DependencyProperty IsInEditModeProperty = DependencyProperty.Register("IsInEditMode", typeof(bool), typeof(MyEditableTextBlock), new PropertyMetadata(false));

        public bool IsInEditMode { get => (bool)GetValue(IsInEditModeProperty); set => SetValue(IsInEditModeProperty, value); }

        public static readonly DependencyProperty CommandEditFinishProperty = DependencyProperty.Register("CommandEditFinish", typeof(ICommand), typeof(MyEditableTextBlock), new PropertyMetadata(null));
        public ICommand CommandEditFinish { get => (ICommand)GetValue(CommandEditFinishProperty); set => SetValue(CommandEditFinishProperty, value); }

        public static readonly DependencyProperty ClearTextOnEditProperty = DependencyProperty.Register("ClearTextOnEdit", typeof(bool), typeof(MyEditableTextBlock), new PropertyMetadata(false));
        public bool ClearTextOnEdit { get => (bool)GetValue(ClearTextOnEditProperty); set => SetValue(ClearTextOnEditProperty, value); }

        #endregion Properties

        #region Init

        public MyEditableTextBlock()
        {
            try
            {
                Focusable = true;
                LostFocus += myEditableTextBlock_LostFocus;
            }
            catch (System.Exception e)
            {
                CLogger.Error(e);
            }
        }

        private void myEditableTextBlock_LostFocus(object sender, RoutedEventArgs e)
        {
            execute();
        }

        /// <summary>
        /// Expects template parts named PART_ContentHost (a ScrollViewer) and PART_ContentDisplay
        /// (a MyTextBlock). A missing part simply gets no handler here.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            _textEditor = (ScrollViewer)GetTemplateChild("PART_ContentHost");
            if (_textEditor != null)
            {
                _textEditor.KeyDown += textEditor_KeyDown;
            }

            _textDisplay = (MyTextBlock)GetTemplateChild("PART_ContentDisplay");
            if (_textDisplay != null)
            {
                _textDisplay.MouseLeftButtonDown += textDisplay_MouseLeftButtonDown;
            }
        }

        #endregion Init

        #region Event

        private void textEditor_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key == Key.Return)
                {
                    // Leaving edit mode before execute ensures the check at the end of this method
                    // sees the mode as finished.
                    IsInEditMode = false;
                    e.Handled = true;
                    execute();
                }
                else if (e.Key == Key.Escape)
                {
                    IsInEditMode = false;
                    // Escape discards the edit without running CommandEditFinish.
                    Text = _oldText;
                    e.Handled = true;
                }

                if (!IsInEditMode)
                {
                    // After Return, execute has already called this, so the second call just
                    // re-applies the same display state.
                    ActiveEditMode(false);
                }
            }
            catch (System.Exception ex)
            {
                CLogger.Error(ex);
            }
        }

        private void textDisplay_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount == 2)
            {
                ActiveEditMode(true);
                if (ClearTextOnEdit)
                {
                    // Cleared after ActiveEditMode saved the old text, so Escape or blank input
                    // can still bring back the earlier value.
                    Text = string.Empty;
                }
            }
        }

        #endregion Event

        #region Execute

        /// <summary>
        /// Example: editing starts from "Alpha" and the user types "Beta". The text is not blank,
        /// differs from "Alpha", and "Alpha" is not blank, so CommandEditFinish receives "Beta".
        /// Blank input restores "Alpha" and fires nothing.
        /// </summary>
        private void execute()
        {
            if (string.IsNullOrWhiteSpace(Text))
            {
                Text = _oldText;
            }
            else if (Text != _oldText && !string.IsNullOrWhiteSpace(_oldText))
            {
                // Outside an edit session _oldText is null, so a LostFocus then never fires the
                // command.
                CommandEditFinish?.Execute(Text);
            }

            ActiveEditMode(false);
        }

        /// <summary>
        ///     Affichage champs Édition ou Affichage
        /// </summary>
        public void ActiveEditMode(bool activate)
        {
            if (activate)
            {
                _oldText = Text;
                IsInEditMode = true;
                IsReadOnly = false;
                _textEditor.Visibility = Visibility.Visible;
                _textDisplay.Visibility = Visibility.Collapsed;
            }
            else
            {
                _oldText = null;
                IsReadOnly = true;
                IsInEditMode = false;
                _textEditor.Visibility = Visibility.Collapsed;
                _textDisplay.Visibility = Visibility.Visible;
            }
        }

        #endregion Execute
    }
}
