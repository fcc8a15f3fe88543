using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace QuabeNor
{
    // The library's base controls: the WPF controls under the names the client's code and XAML use; their
    // look comes from the client's styles.

    public class MyButton : Button { }

    public class MyIconButton : Button { }

    public class MyIconControl : Control { }

    public class MyGrid : Grid { }

    public class MyTextBlock : TextBlock { }

    public class MyTextBox : TextBox { }

    public class MyListBox : ListBox { }

    public class MyRadioButton : RadioButton { }

    public class MyToggleButton : ToggleButton { }

    /// <summary>
    /// A window of the client.
    /// </summary>
    public class WindowBase : Window { }

    /// <summary>
    /// A button shown as a link: its text, and the address it opens when clicked (NavigateUri, in the
    /// browser; TargetName names the browser window).
    /// </summary>
    public class MyHyperlinkButton : Button
    {
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(MyHyperlinkButton), new PropertyMetadata(null, (d, e) => ((MyHyperlinkButton)d).Content = e.NewValue));
        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }

        public static readonly DependencyProperty TextWrappingProperty = DependencyProperty.Register("TextWrapping", typeof(TextWrapping), typeof(MyHyperlinkButton), new PropertyMetadata(TextWrapping.NoWrap));
        public TextWrapping TextWrapping { get => (TextWrapping)GetValue(TextWrappingProperty); set => SetValue(TextWrappingProperty, value); }

        public static readonly DependencyProperty NavigateUriProperty = DependencyProperty.Register("NavigateUri", typeof(Uri), typeof(MyHyperlinkButton), new PropertyMetadata(null));
        public Uri NavigateUri { get => (Uri)GetValue(NavigateUriProperty); set => SetValue(NavigateUriProperty, value); }

        public static readonly DependencyProperty TargetNameProperty = DependencyProperty.Register("TargetName", typeof(string), typeof(MyHyperlinkButton), new PropertyMetadata(null));
        public string TargetName { get => (string)GetValue(TargetNameProperty); set => SetValue(TargetNameProperty, value); }

        protected override void OnClick()
        {
            base.OnClick();
            if (NavigateUri != null && NavigateUri.IsAbsoluteUri)
                Process.Start(NavigateUri.AbsoluteUri);
        }
    }

    /// <summary>
    /// Asks the user a question in a message box (the placement, size and relative parent of the
    /// library's own popup are not kept); true for Yes/OK, false for No, null when dismissed.
    /// </summary>
    public static class MyPopup
    {
        public enum EPopupAction { Ok, YesNo }

        public enum EPlacementPopup { TOP, BOTTOM, LEFT, RIGHT, CENTER }

        public static bool? Open(string message, FrameworkElement relativeParent, EPopupAction action, EPlacementPopup placement, string title, double width, double height, double maxWidth, bool isModal)
        {
            MessageBoxResult result = MessageBox.Show(message, title, action == EPopupAction.YesNo ? MessageBoxButton.YesNo : MessageBoxButton.OK);
            switch (result)
            {
                case MessageBoxResult.Yes:
                case MessageBoxResult.OK:
                    return true;
                case MessageBoxResult.No:
                    return false;
                default:
                    return null;
            }
        }
    }
}

namespace QuabeNor.Components
{
    /// <summary>
    /// A log target's configuration in the preferences (its parts come from its template).
    /// </summary>
    public class MyLogConfiguration : Control { }
}

namespace QuabeNor.Contacts.Infocard
{
    /// <summary>
    /// A contact card shown as the tooltip of an element: the content, with the binding as its data.
    /// </summary>
    public class CInfocard
    {
        public void Init(FrameworkElement element, object content, object binding)
        {
            element.ToolTip = new ToolTip { Content = content, DataContext = binding };
        }
    }
}

namespace QuabeNor.Theme
{
    /// <summary>
    /// The client's theme: elements under the mouse are shown opaque, the others blended.
    /// </summary>
    public class ThemeManager
    {
        public static ThemeManager Instance { get; } = new ThemeManager();

        const double BlendingOpacity = 0.8;

        public void BlendingAllElements(FrameworkElement element)
        {
            element.Opacity = element.IsMouseOver ? 1.0 : BlendingOpacity;
        }
    }
}
