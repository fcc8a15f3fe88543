/*
 * Phone keypad panel that turns button clicks and window-level key presses into DTMF tones. Every
 * key goes through execAction, which runs Command with the matching SDtmf value, appends the
 * character to the display box and plays its tone. Key presses also locate the button whose Tag
 * matches the character and play a short press animation on it. A semaphore shared by all panels
 * serialises key handling and spaces keys at least 250 ms apart.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Ioc;
using QuabeNor.Xaml;
using TWS_Logger;
using TWS_Models;
using TWS_Models.Interfaces;
using TWS_Models.Structs;

namespace QuabeNor
{
    public class MyPanelDTMF : Control
    {
        #region Fields

        /// <summary>
        /// Template part "displayBox" that shows the digits entered so far.
        /// </summary>
        private MyTextBox _myTextBox;
        /// <summary>
        /// The window whose KeyUp this panel listens to. It is kept so Unloaded can detach the
        /// handler.
        /// </summary>
        private Window _hostWindow;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Receives an SDtmf value for each key. While it is null, keys change nothing: no text, no
        /// tone, though the key animation still runs.
        /// </summary>
        public static readonly DependencyProperty CommandProperty = DependencyProperty.RegisterAttached("Command", typeof(ICommand), typeof(MyPanelDTMF), new FrameworkPropertyMetadata(null));
        public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }

        #endregion Properties

        #region Init

        public MyPanelDTMF()
        {
            Unloaded += myPanelDTMF_Unloaded;
            Loaded += myPanelDTMF_Loaded;
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // The direct cast expects the template to contain a MyTextBox named "displayBox".
            _myTextBox = (MyTextBox)GetTemplateChild("displayBox");
            _myTextBox.TextChanged += _myTextBox_TextChanged;

            // Only buttons already in the visual tree when the template is applied get the click
            // handler.
            foreach (MyButton b in XamlTools.FindVisualChildren<MyButton>(this))
            {
                b.Click += onButtonClick;
            }
        }

        private void myPanelDTMF_Loaded(object sender, RoutedEventArgs e)
        {
            // Listening on the whole window lets the keypad respond wherever the focus is inside
            // that window.
            Window w = Window.GetWindow(this);
            w.SizeToContent = SizeToContent.WidthAndHeight;
            w.KeyUp += MyPanelDTMF_KeyUp;
            _hostWindow = w;
            w.Background = new SolidColorBrush(Colors.Transparent); ;
        }

        private void myPanelDTMF_Unloaded(object sender, RoutedEventArgs e)
        {
            // Detaching here keeps a window that outlives the panel from calling back into it.
            if (_hostWindow != null)
            {
                _hostWindow.KeyUp -= MyPanelDTMF_KeyUp;
                _hostWindow = null;
            }

            //clear textbox
            if (_myTextBox != null)
            {
                // Each unload starts the next display with an empty box.
                _myTextBox.Text = string.Empty;
            }
        }

        #endregion Init

        #region Event

        //https://www.dcode.fr/clavier-telephone
        private static SemaphoreSlim _locker = new SemaphoreSlim(1, 1);

        private async void MyPanelDTMF_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                // The semaphore is static with a count of one, so key-ups from every panel
                // instance run one at a time.
                await _locker.WaitAsync();

                // Escape clears only the display box. It sends no command and plays no tone.
                switch (e.Key)
                {
                    case Key.Escape:
                        _myTextBox.Text = string.Empty;
                        break;

                    case Key.NumPad0:
                        execKey("0");
                        break;

                    case Key.NumPad1:
                        execKey("1");
                        break;

                    case Key.NumPad2:
                        execKey("2");
                        break;

                    case Key.NumPad3:
                        execKey("3");
                        break;

                    case Key.NumPad4:
                        execKey("4");
                        break;

                    case Key.NumPad5:
                        execKey("5");
                        break;

                    case Key.NumPad6:
                        execKey("6");
                        break;

                    case Key.NumPad7:
                        execKey("7");
                        break;

                    case Key.NumPad8:
                        execKey("8");
                        break;

                    case Key.NumPad9:
                        execKey("9");
                        break;

                    // The multiply key and the OEM5 key both produce "*".
                    case Key.Multiply:
                    case Key.Oem5:
                        execKey("*");
                        break;

                    case Key.Add:
                    // The add key and the top-row 3 key both produce "#". The numeric keypad
                    // digits are the only keys mapped to digits.
                    case Key.D3:
                        execKey("#");
                        break;
                }

                // Holding the lock during this delay spaces keys out. Three quick presses are
                // handled at about 0, 250 and 500 ms.
                await Task.Delay(250);
            }
            catch (Exception ex)
            {
                CLogger.Error(ex);
            }
            finally
            {
                // Released in finally, so an exception in a handler cannot leave later keys
                // waiting forever.
                _locker.Release();
            }
        }

        private void _myTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (sender is MyTextBox t)
            {
                // Keeps the newest digits visible when the entry grows wider than the box.
                t.ScrollToEnd();
            }
        }

        private void onButtonClick(object sender, RoutedEventArgs e)
        {
            if (sender is MyButton b)
            {
                // Clicks use the button's CommandParameter as the key character.
                execAction(b.CommandParameter.ToString());
            }
        }

        private void execKey(string value)
        {
            // Keyboard input finds its button by comparing each button's Tag text with the key
            // character.
            MyButton button = XamlTools.FindVisualChildren<MyButton>(this).Where(u => u.Tag.ToString() == value).FirstOrDefault();
            // A fresh storyboard is built on each press.
            animate().Begin(button);
            execAction(value);
        }

        private void execAction(string value)
        {
            if (Command != null)
            {
                // The command runs first, then the text is appended and the tone is played.
                Command.Execute(getTouch(value));
                _myTextBox.Text += value;
                playSound(value);
            }
        }

        #endregion Event

        #region DTMF sound

        /// <summary>
        ///     Jouer le son DTMF lié à la touche
        /// </summary>
        private void playSound(string touch)
        {
            // The audio manager is resolved from the IoC container under the key "DTMFSound" on
            // every key press.
            IAudioManager am = SimpleIoc.Default.GetInstance<IAudioManager>("DTMFSound");
            // The volume is reset to 50 before each tone.
            am.SetVolume(50);

            switch (touch)
            {
                case "0":
                    am.PlaySound(DefaultSound.DTMF_0);
                    break;

                case "1":
                    am.PlaySound(DefaultSound.DTMF_1);
                    break;

                case "2":
                    am.PlaySound(DefaultSound.DTMF_2);
                    break;

                case "3":
                    am.PlaySound(DefaultSound.DTMF_3);
                    break;

                case "4":
                    am.PlaySound(DefaultSound.DTMF_4);
                    break;

                case "5":
                    am.PlaySound(DefaultSound.DTMF_5);
                    break;

                case "6":
                    am.PlaySound(DefaultSound.DTMF_6);
                    break;

                case "7":
                    am.PlaySound(DefaultSound.DTMF_7);
                    break;

                case "8":
                    am.PlaySound(DefaultSound.DTMF_8);
                    break;

                case "9":
                    am.PlaySound(DefaultSound.DTMF_9);
                    break;

                case "*":
                    am.PlaySound(DefaultSound.DTMF_Star);
                    break;

                case "#":
                    am.PlaySound(DefaultSound.DTMF_Sharp);
                    break;
            }
        }

        #endregion DTMF sound

        #region Conversion

        /// <summary>
        /// Maps the characters 0 to 9, * and # to their SDtmf members.
        /// </summary>
        private SDtmf getTouch(string touch)
        {
            switch (touch)
            {
                case "0":
                    return SDtmf.DTMF_0;

                case "1":
                    return SDtmf.DTMF_1;

                case "2":
                    return SDtmf.DTMF_2;

                case "3":
                    return SDtmf.DTMF_3;

                case "4":
                    return SDtmf.DTMF_4;

                case "5":
                    return SDtmf.DTMF_5;

                case "6":
                    return SDtmf.DTMF_6;

                case "7":
                    return SDtmf.DTMF_7;

                case "8":
                    return SDtmf.DTMF_8;

                case "9":
                    return SDtmf.DTMF_9;

                case "*":
                    return SDtmf.DTMF_Star;

                case "#":
                    return SDtmf.DTMF_Sharp;
            }

            // Any other character yields a default SDtmf value.
            return new SDtmf();
        }

        #endregion Conversion

        #region Animation

        private Storyboard animate()
        {
            // The button's RenderTransform needs ScaleX and ScaleY properties, such as a
            // ScaleTransform, for these property paths to resolve.
            Storyboard storyboard = new Storyboard();
            // The first phase shrinks the button from scale 1 to 0.9 over 0.2 s.
            DoubleAnimation a = new DoubleAnimation { From = 1, To = 0.9, Duration = new Duration(System.TimeSpan.FromSeconds(0.2)) };
            Storyboard.SetTargetProperty(a, new PropertyPath("RenderTransform.ScaleX"));
            storyboard.Children.Add(a);

            DoubleAnimation b = new DoubleAnimation { From = 1, To = 0.9, Duration = new Duration(System.TimeSpan.FromSeconds(0.2)) };
            Storyboard.SetTargetProperty(b, new PropertyPath("RenderTransform.ScaleY"));
            storyboard.Children.Add(b);

            // The second phase starts at 0.2 s and returns to scale 1 over another 0.2 s, so one
            // press takes 0.4 s in total.
            DoubleAnimation c = new DoubleAnimation { To = 1, BeginTime = System.TimeSpan.FromSeconds(0.2), Duration = new Duration(System.TimeSpan.FromSeconds(0.2)) };
            Storyboard.SetTargetProperty(c, new PropertyPath("RenderTransform.ScaleX"));
            storyboard.Children.Add(c);

            DoubleAnimation d = new DoubleAnimation { To = 1, BeginTime = System.TimeSpan.FromSeconds(0.2), Duration = new Duration(System.TimeSpan.FromSeconds(0.2)) };
            Storyboard.SetTargetProperty(d, new PropertyPath("RenderTransform.ScaleY"));
            storyboard.Children.Add(d);

            return storyboard;
        }

        #endregion Animation
    }
}
