/*
 * Code-behind for the caller header control. It rebuilds two tooltips from live data each time
 * they open: one with the user, server, device and service details, the other with the active
 * profile and a hint that depends on whether the control is enabled. It also subscribes to
 * language changes while loaded and refreshes the presence text binding so it reflects the new
 * language.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Controls;

namespace TWS_Caller
{
    /// <summary>
    /// Logique d'interaction pour CallerHeader.xaml
    /// </summary>
    public partial class CallerHeader : UserControl
    {
        public CallerHeader()
        {
            InitializeComponent();

            // The LANGUAGECHANGED subscription made below is dropped on Unloaded, so a header
            // removed from the tree stops receiving language changes.
            this.Unloaded += CallerHeader_Unloaded;
            TWS_Models.Messenger.CMessengerManager.LANGUAGECHANGED.Receive(this, onLanguageChanged);
        }

        private void CallerHeader_Unloaded(object sender, System.Windows.RoutedEventArgs e)
        {
            TWS_Models.Messenger.CMessengerManager.LANGUAGECHANGED.Unreceive(this, onLanguageChanged);
        }

        private void onLanguageChanged(string obj)
        {
            // UpdateTarget forces the binding to re-read its source, so a bound value built from
            // localized text is recomputed without the source property changing. If the TextBox
            // has no binding, the null-conditional skips the call.
            this.displayCurrentPresence.GetBindingExpression(TextBox.TextProperty)?.UpdateTarget();
        }

        private void device_ToolTipOpening(object sender, ToolTipEventArgs e)
        {
            // The tooltip is rebuilt and replaced on every opening, so it always shows current
            // values. The element's DataContext must be a MainViewModel, or the cast below throws.
            if(sender is System.Windows.FrameworkElement s)
            {
                DaldaLia.ViewModels.MainViewModel vm = (DaldaLia.ViewModels.MainViewModel)s.DataContext;
                StringBuilder sb = new StringBuilder();
                sb.Append(TWS_Localizing.Languages.Language.Username + " : " + vm.MyUser.User.UserInfos.Username);
                sb.AppendLine();
                sb.Append(TWS_Localizing.Languages.Language.ServerName + " : " + vm.MyUser.ServerInfos.Servername);
                sb.AppendLine();
                sb.Append(TWS_Localizing.Languages.Language.MyIp + " : " + vm.MyUser.ServerInfos.Ip);
                sb.AppendLine();
                // If MonitoredDevice is null, the number part is empty, and the comparison below
                // is made against null.
                sb.Append(TWS_Localizing.Languages.Language.SupervisedNumber + " : " + vm.MyUser.MonitoredDevice?.Number);
                // The extra line appears only when the monitored number differs from the server's
                // supervised number. For example, monitored 201 and supervised 200 adds a
                // MyCurrentDevice line showing 200; if they are equal, the line is left out.
                if(vm.MyUser.MonitoredDevice?.Number != vm.MyUser.ServerInfos.SupervisedNumber)
                {
                    sb.AppendLine();
                    sb.Append(TWS_Localizing.Languages.Language.MyCurrentDevice + " : " + vm.MyUser.ServerInfos.SupervisedNumber);
                }
                sb.AppendLine();
                sb.Append(TWS_Localizing.Languages.Language.EventService + " : " + TWS_Localizing.LangHelper.GetString(vm.MyUser.ServerInfos.EventServerInfos));
                sb.AppendLine();
                sb.Append(TWS_Localizing.Languages.Language.CTIService + " : " + TWS_Localizing.LangHelper.GetString(vm.MyUser.ServerInfos.SupervisionServerInfos));
                ToolTipService.SetToolTip(s, sb.ToString());
            }
        }

        private void profilesChoosend_ToolTipOpening(object sender, ToolTipEventArgs e)
        {
            try
            {
                if (sender is System.Windows.FrameworkElement s)
                {
                    DaldaLia.ViewModelLocator vm = (DaldaLia.ViewModelLocator)s.DataContext;
                    StringBuilder sb = new StringBuilder();
                    // First throws if no profile is active. The catch below logs that case, and
                    // the tooltip is not replaced.
                    sb.AppendLine(TWS_Localizing.Languages.Language.ActiveProfile + " : " + vm.Preferences.Profiles.MyProfilesLight.First(x => x.IsActive).Name);
                    // IsEnabled chooses the second line. An enabled element shows the
                    // choose-profile hint; a disabled one shows the
                    // cannot-change-during-communication text. The ?? guard keeps a missing
                    // resource string from being appended as null.
                    if (s.IsEnabled)
                    {
                        sb.Append((TWS_Localizing.Languages.Language.ChooseProfile) ?? "");
                    }
                    else
                    {
                        sb.Append((TWS_Localizing.Languages.Language.CannotChangeProfileDuringCommunication) ?? "");
                    }
                    ToolTipService.SetToolTip(s, sb.ToString());
                }
            }
            catch(Exception ex)
            {
                TWS_Logger.CLogger.Error(ex);
            }
        }
    }
}
