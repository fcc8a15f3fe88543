/*
 * Code-behind for the footer bar. It opens the statistics and PRATTLEWINDOW views through
 * messenger messages, and builds a status tooltip on demand. That tooltip shows the version, a
 * build date decoded from the file version, the user, the server, IP addresses, the supervised
 * number and the service states. It listens for server events and, one second after each one,
 * reads the connection state on the UI thread. It also sizes the button grid to its visible
 * children when that grid loads.
 */
using GalaSoft.MvvmLight.Ioc;
using Sharpnado.TaskMonitoring;
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;
using TWS_Caller.Views;
using QuabeNor;
using TWS_Constants;
using TWS_DataStandard;
using TWS_DataStandard.Helpers;
using TWS_HeadsetManager;
using TWS_Localizing.Languages;
using TWS_Logger;
using TWS_Models.Helpers;
using TWS_Models.Messenger;
using DaldaLia;
using DaldaLia.ViewModels;

namespace TWS_Caller.Components
{
    /// <summary>
    /// Logique d'interaction pour MyFooter.xaml
    /// </summary>
    public partial class MyFooter : UserControl
    {
        bool grandi_parole = false;

        [DllImport("KERNEL32.DLL", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        static internal extern bool SetProcessWorkingSetSize(IntPtr pProcess, int dwMinimumWorkingSetSize, int dwMaximumWorkingSetSize);

        [DllImport("KERNEL32.DLL", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        internal static extern IntPtr GetCurrentProcess();

        public MyFooter()
        {
            InitializeComponent();
            // Registers this control as a receiver of generic server events for as long as the
            // messenger holds the registration.
            CMessengerManager.GENERICEVENT_SERVER.Receive(this, onServerEvent);
        }

        void onServerEvent(GalaSoft.MvvmLight.Messaging.NotificationMessage<TWS_Models.Messenger.CServerEvent> obj)
        {
            // The one-second delay lets the server information settle before it is read.
            // CheckBeginInvokeOnUi moves the reads onto the UI thread, because the continuation
            // runs on a pool thread.
            Task.Delay(1000).ContinueWith(t =>
            {
                SimpleIoc.Default.GetInstance<TWS_Models.Interfaces.IDispatcherHelper>().CheckBeginInvokeOnUi(() =>
                {
                    // The state counts as connected only when the event server reports connected,
                    // with null taken as false, and the supervision status text is exactly
                    // "Connected" or "Connecting".
                    bool connecting = ((ViewModelLocator.CurrentUser.ServerInfos.EventServerConnected ?? false)
                   && ((ViewModelLocator.CurrentUser.ServerInfos.SupervisionServerInfos == "Connected") || (ViewModelLocator.CurrentUser.ServerInfos.SupervisionServerInfos == "Connecting")));

                    bool isSoftNotSupervisedState = ((ViewModelLocator.CurrentUser.MonitoredDevice.IsSoftphoneNotSupervised) && connecting);
                });
            });
        }

        private void MyIconButton_Click(object sender, RoutedEventArgs e)
        {
            CMessengerManager.STATS_OPEN.Send();
        }

        private void MyIconButton_Click_1(object sender, RoutedEventArgs e)
        {
        }




        private void test(object obj)
        {
        }

        /// <summary>
        /// The tooltip text is rebuilt each time it opens, so it reflects the current user and
        /// server state. Any exception is logged and the previous tooltip stays.
        /// </summary>
        private void Grid_ToolTipOpening(object sender, ToolTipEventArgs e)
        {
         
            try
            {
                FrameworkElement ctn = sender as FrameworkElement;
                if (ctn != null)
                {
                    string version = Assembly.GetExecutingAssembly().GetName().Version.ToString();
                    string version2 = Assembly.GetEntryAssembly().GetName().Version.ToString();
                    string fileVersion = FileVersionInfo.GetVersionInfo(Assembly.GetEntryAssembly().Location).FileVersion;
                    var t = getDate(fileVersion);

                    StringBuilder sb = new StringBuilder();
                    sb.Append("Welvonia TWS v." + fileVersion);
                    sb.AppendLine();
                    sb.Append("Date : " + t);
                    sb.AppendLine();
                    sb.Append(TWS_Localizing.Languages.Language.Username + " : " + ViewModelLocator.CurrentUser.User.UserInfos.Username);
                    sb.AppendLine();
                    sb.Append(TWS_Localizing.Languages.Language.ServerName + " : " + ViewModelLocator.CurrentUser.ServerInfos.Servername);
                    // The SIP proxy line appears only for softphone users.
                    if (ViewModelLocator.CurrentUser.IsSoftphone)
                    {
                        sb.AppendLine();
                        sb.Append(TWS_Localizing.Languages.Language.ProxySip + " : " + (ViewModelLocator.CurrentUser.MonitoredDevice?.SipConfiguration?.Proxy ?? null));
                    }
                    sb.AppendLine();
                    sb.Append(TWS_Localizing.Languages.Language.MyIp + " : " + ViewModelLocator.CurrentUser.ServerInfos.Ip);
                    // The IP the server sees is appended only for softphones, and only when it is
                    // known and differs from the local IP.
                    if ((ViewModelLocator.CurrentUser.IsSoftphone) &&
                       (!string.IsNullOrEmpty(ViewModelLocator.CurrentUser.ServerInfos.IpFromServer))
                       && (ViewModelLocator.CurrentUser.ServerInfos.Ip != ViewModelLocator.CurrentUser.ServerInfos.IpFromServer))
                    {
                        sb.Append(" / " + ViewModelLocator.CurrentUser.ServerInfos.IpFromServer);
                    }
                    sb.AppendLine();
                    sb.Append(TWS_Localizing.Languages.Language.SupervisedNumber + " : " + (ViewModelLocator.CurrentUser.MonitoredDevice?.Number ?? null));
                    // A second device line is added only when the monitored device number differs
                    // from the number the server reports as supervised.
                    if (ViewModelLocator.CurrentUser.MonitoredDevice?.Number != ViewModelLocator.CurrentUser.ServerInfos.SupervisedNumber)
                    {
                        sb.AppendLine();
                        sb.Append(TWS_Localizing.Languages.Language.MyCurrentDevice + " : " + ViewModelLocator.CurrentUser.ServerInfos.SupervisedNumber);
                    }
                    sb.AppendLine();
                    sb.Append(TWS_Localizing.Languages.Language.EventService + " : " + TWS_Localizing.LangHelper.GetString(ViewModelLocator.CurrentUser.ServerInfos.EventServerInfos));
                    sb.AppendLine();
                    sb.Append(TWS_Localizing.Languages.Language.CTIService + " : " + TWS_Localizing.LangHelper.GetString(ViewModelLocator.CurrentUser.ServerInfos.SupervisionServerInfos));
                    ToolTipService.SetToolTip(ctn, sb.ToString());
                }
            }
            catch (Exception ex)
            {
                CLogger.Error(ex);
            }
        }

        /// <summary>
        /// Decodes a build date from the third segment of the file version, read as two-digit year,
        /// two-digit ISO week and one-digit weekday. For example, 24153 gives year 2024, week 15,
        /// day 3. The Monday of that week minus one day, plus 3, is the Wednesday. A version with
        /// fewer than three segments, or a segment that fails to parse, falls back to the entry
        /// assembly's last write date; only a parse failure is logged.
        /// </summary>
        string getDate(string fileVersion)
        {
            try
            {
                string[] versionDecomposed = fileVersion.Split('.');
                if (versionDecomposed.Length >= 3)
                {
                    string parseDate = versionDecomposed[2];

                    int year = int.Parse(parseDate.Substring(0, 2));
                    int weekOfYear = int.Parse(parseDate.Substring(2, 2));
                    int dayOfWeek = int.Parse(parseDate.Substring(4, 1));


                    DateTime dt = FirstDateOfWeekISO8601(2000 + year, weekOfYear);
                    DateTime dt1 = dt.AddDays(-1);
                    DateTime dt2 = dt1.AddDays(dayOfWeek);

                    return dt2.ToString("dd/MM/yy");
                }
            }
            catch(Exception ex)
            {
                CLogger.Error(ex);
            }
            return File.GetLastWriteTime(Assembly.GetEntryAssembly().Location).ToShortDateString();
        }

        /// <summary>
        /// Finds the Monday of the given week by anchoring on the Thursday of the year's first
        /// week, since under the FirstFourDayWeek rule with weeks starting Monday, the week holding
        /// that Thursday is week 1. When the anchor falls in week 1, weekOfYear - 1 whole weeks are
        /// added, and stepping back three days lands on Monday.
        /// </summary>
        public DateTime FirstDateOfWeekISO8601(int year, int weekOfYear)
        {
            DateTime jan1 = new DateTime(year, 1, 1);
            // The offset is negative when January 1 falls on Friday, Saturday or Sunday, which
            // moves the anchor into the previous December.
            int daysOffset = (int)DayOfWeek.Thursday - (int)jan1.DayOfWeek;

            DateTime firstNontrivialThursday = jan1.AddDays(daysOffset);

            var cal = CultureInfo.CurrentCulture.Calendar;
            int firstWeek = cal.GetWeekOfYear(firstNontrivialThursday, CalendarWeekRule.FirstFourDayWeek, DayOfWeek.Monday);

            var weekNum = weekOfYear;
            if (firstWeek == 1)
            {
                weekNum -= 1;
            }

            return firstNontrivialThursday.AddDays(weekNum * 7).AddDays(-3);
        }

        private void MyIconButton_Click_2(object sender, RoutedEventArgs e)
        {
            ((CMessenger<object>)CMessengerManager.PRATTLEWINDOW_OPEN).Send();
        }

        private void Grid_Loaded(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Sets the column count of uGrid to the number of visible children when the grid loads, so
        /// hidden buttons leave no empty cells. Visibility changes after loading do not update the
        /// count.
        /// </summary>
        private void uGrid_Loaded(object sender, RoutedEventArgs e)
        {
            UniformGrid ugr = sender as UniformGrid;
            if (ugr != null)
            {
                var visibles = ugr.Children.Cast<FrameworkElement>().Where(u => u.IsVisible).ToArray();
                uGrid.Columns = visibles.Length;
            }
        }
    }
}
