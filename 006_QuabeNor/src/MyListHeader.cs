/*
 * Toggle button heading a foldable list, whose checked state mirrors the IsFold flag of a display
 * object. Loading copies IsFold into IsChecked first and only then subscribes to Checked and
 * Unchecked, so that initial sync does not run CommandFold. Each later toggle writes IsFold back
 * and passes the display object to CommandFold. The header is disabled when no fold command is
 * set.
 */
using System.Windows;
using System.Windows.Input;
using TWS_Localizing.Languages;
using TWS_Models;
using TWS_Models.Interfaces;

namespace QuabeNor
{
    public class MyListHeader : MyToggleButton
    {
        #region Properties

        //Title
        public static readonly DependencyProperty TitleProperty = DependencyProperty.RegisterAttached("Title", typeof(string), typeof(MyListHeader), new PropertyMetadata(null));

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        //TwsDisplay
        public static readonly DependencyProperty TwsDisplayProperty = DependencyProperty.RegisterAttached("TwsDisplay", typeof(ITwsDisplay), typeof(MyListHeader), new PropertyMetadata(null));

        public ITwsDisplay TwsDisplay
        {
            get { return (ITwsDisplay)GetValue(TwsDisplayProperty); }
            set { SetValue(TwsDisplayProperty, value); }
        }

        //CommandFold
        public static readonly DependencyProperty CommandFoldProperty = DependencyProperty.RegisterAttached("CommandFold", typeof(ICommand), typeof(MyListHeader), new PropertyMetadata(null));

        public ICommand CommandFold
        {
            get { return (ICommand)GetValue(CommandFoldProperty); }
            set { SetValue(CommandFoldProperty, value); }
        }

        #endregion Properties

        public MyListHeader()
        {
            Loaded += onLoaded;
        }

        private void onLoaded(object sender, RoutedEventArgs e)
        {
            if (TwsDisplay != null)
            {
                // Set before the Checked and Unchecked handlers are attached below, so this sync
                // does not run the fold command.
                IsChecked = TwsDisplay.IsFold;

                //For special case
                if (TwsDisplay is CHeaderList cHeaderList && cHeaderList.Name == TWS_Localizing.Languages.Language.Lists.ToUpper())
                {
                    // The header named after the upper-cased localized "Lists" text becomes inert.
                    // Its command is dropped, it is disabled and unfocusable, and mouse-downs are
                    // swallowed in the preview phase.
                    CommandFold = null;

                    IsEnabled = false;
                    Focusable = false;
                    PreviewMouseDown += DisabledListHeaderMouseDown;
                }
            }
            Checked += onChecked;
            Unchecked += onUnchecked;

            //Etat par défaut
            if (CommandFold == null)
            {
                // Covers both a header with no bound command and the special case above.
                IsEnabled = false;
            }
        }

        private void DisabledListHeaderMouseDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        #region Event

        /// <summary>
        ///     Masquage d'une liste
        /// </summary>
        private void onUnchecked(object sender, RoutedEventArgs e)
        {
            // Unchecked stores IsFold = false, then hands the display object to the command.
            IsChecked = TwsDisplay.IsFold = false;
            CommandFold?.Execute(TwsDisplay);
        }

        /// <summary>
        ///     Affichage d'une liste
        /// </summary>
        private void onChecked(object sender, RoutedEventArgs e)
        {
            // Checked corresponds to IsFold = true.
            IsChecked = TwsDisplay.IsFold = true;
            CommandFold?.Execute(TwsDisplay);
        }

        #endregion Event
    }
}
